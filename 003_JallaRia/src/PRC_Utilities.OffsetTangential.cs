/*
 * Wraps a robot command list with a lead-in and a lead-out. The input is flattened first, and the
 * motion commands are found. Then a straight LIN move, shifted along the path direction, is
 * appended after every command and inserted before every command. The end move is built first, so
 * the insert at index 0, which shifts every position by one, comes after the stored motion
 * positions have been used. Each direction comes from two path points, taken from spline point
 * lists for SPL/CIR moves. A lone LIN/PTP motion ends the method early with the flattened list and
 * no offsets.
 */
using System.Linq;
using System.Collections.Generic;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_MathSharpDX;
using LorvaLin.Geometry;
using LorvaLin.PRC_Static;


namespace JallaRia
{
    public partial class PRC_Utilities
    {
        /// <summary>
        /// Adds tangentially offset LIN movements before the first and after the last LIN/PTP/SPL/CIR motion.
        /// Command collections in the input are expanded into their single commands.
        /// The start offset is based on the first two points, the end offset on the last two points.
        /// </summary>

        public static List<PRC_CommandData> PRC_OffsetTangential(List<PRC_CommandData> cmdsin, double tangentialval = 50.0, bool startbool = true, bool endbool = true, double offsetspeed = -1.0)
        {
            // cmds is the flattened input and offsetcmds the result, starting as a copy of it.
            // SideActions holds the motion commands and SideActionsInt their positions in cmds,
            // which match offsetcmds until something is inserted.
            List<PRC_CommandData> cmds = new List<PRC_CommandData>();
            List<PRC_CommandData> offsetcmds = new List<PRC_CommandData>();
            List<PRC_CommandData> SideActions = new List<PRC_CommandData>();
            List<int> SideActionsInt = new List<int>();
            PRC_CommandData cmd;

            for (int x = 0; x < cmdsin.Count; x++)
            {
                if (cmdsin[x].cmdtype == PRC_CommandType.COLLECTOR)
                {
                    // Only one level is flattened: the collector's commands are added as they are,
                    // so a collector nested inside one stays whole.
                    cmds.AddRange(cmdsin[x].CMDCollector.cmds);
                }
                else
                {
                    cmds.Add(cmdsin[x]);
                }
            }

            for (int i = 0; i < cmds.Count; i++)
            {
                cmd = cmds[i];
                // Only these four types count as motions; every other command keeps its place but
                // takes no part in the direction or speed logic.
                if (cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP || cmd.cmdtype == PRC_CommandType.SPL || cmd.cmdtype == PRC_CommandType.CIR)
                {
                    SideActionsInt.Add(i);
                    SideActions.Add(cmd);
                }
                offsetcmds.Add(cmds[i]);
            }


            if (endbool)
            {
                Point3d offsetpointprev = new Point3d();
                Point3d pln_toolOPrev = new Point3d();
                PRC_AxVals axValsPrev = new PRC_AxVals();
                Plane pln_toolprev = new Plane();
                PRC_IOState IOland = new PRC_IOState();
                // With no motion at all, last is -1 and none of the branches below match, so the
                // points keep their default values.
                int last = SideActions.Count - 1;

                // A LIN/PTP end needs a second motion, since the direction runs from that motion's
                // end point to the last target.
                if (SideActions.Count > 1 && (SideActions[last].cmdtype == PRC_CommandType.LIN || SideActions[last].cmdtype == PRC_CommandType.PTP))
                {
                    offsetpointprev = SideActions[last].LINPTPMove.pln_tool.Origin;
                    axValsPrev = new PRC_AxVals(SideActions[last].LINPTPMove.axisvals);
                    pln_toolprev = SideActions[last].LINPTPMove.pln_tool;
                    IOland = SideActions[last].LINPTPMove.iostate; // Take I/O setting from last action

                    if (SideActions[last - 1].cmdtype == PRC_CommandType.LIN || SideActions[last - 1].cmdtype == PRC_CommandType.PTP)
                    {
                        pln_toolOPrev = SideActions[last - 1].LINPTPMove.pln_tool.Origin; // previous point
                    }
                    else if (SideActions[last - 1].cmdtype == PRC_CommandType.SPL || SideActions[last - 1].cmdtype == PRC_CommandType.CIR)
                    {
                        // The end of a SPL/CIR is its last tool plane, so that origin is where the
                        // final LIN/PTP starts from.
                        pln_toolOPrev = SideActions[last - 1].SPLCIRmove.pln_tool[SideActions[last - 1].SPLCIRmove.pln_tool.Count - 1].Origin;
                    }
                }
                else if (SideActions.Count >= 1 && (SideActions[last].cmdtype == PRC_CommandType.CIR || SideActions[last].cmdtype == PRC_CommandType.SPL))
                {
                    // A SPL/CIR end works on its own, because its last two spline points give the
                    // direction; the spline must hold at least two points.
                    offsetpointprev = SideActions[last].SPLCIRmove.spline[SideActions[last].SPLCIRmove.spline.Count - 1];
                    axValsPrev = new PRC_AxVals(SideActions[last].SPLCIRmove.axisvals[SideActions[last].SPLCIRmove.axisvals.Count - 1]);
                    pln_toolOPrev = SideActions[last].SPLCIRmove.spline[SideActions[last].SPLCIRmove.spline.Count - 2];
                    pln_toolprev = SideActions[last].SPLCIRmove.pln_tool[SideActions[last].SPLCIRmove.pln_tool.Count - 1];
                    IOland = SideActions[last].SPLCIRmove.iostate;
                }
                else if (SideActions.Count == 1)
                {
                    // A lone LIN/PTP motion gives no direction for a lead-out either.
                    return cmds;
                }


                // Example: previous point (0,0,0), last (0,0,100), tangentialval 50 gives
                // (0,0,100), unitized (0,0,1), scaled (0,0,50), so the lead-out target lies at
                // (0,0,150), past the path end.
                Vector3d tangsumvec = Point3d.Subtract(offsetpointprev, pln_toolOPrev);
                tangsumvec = tangsumvec.Unitize() * tangentialval;

                Transform TT = Transform.Translation(tangsumvec);
                // The translation is applied to the plane returned by PRC_ClonePLN, not to
                // pln_toolprev; only the origin moves, and the orientation stays that of the last
                // target.
                Plane pln_toolPrevplus = AuxMethods.PRC_ClonePLN(pln_toolprev);
                pln_toolPrevplus.Transform(TT);
                PRC_CartesianVals p1 = CodeGenMethods.PRC_PLNtoXYZABC(pln_toolPrevplus, true);

                // Adding the move
                GenerateHash.Next(32767);
                // The lead-out reuses the last motion's axis values and I/O state and takes
                // offsetspeed as given.
                PRC_LINPTPmove prevmove = new PRC_LINPTPmove(true, pln_toolPrevplus, "", "", "", offsetspeed, p1, axValsPrev, IOland, null);

                // Appended after all commands, including any non-motion commands that follow the
                // last motion.
                offsetcmds.Add(new PRC_CommandData(PRC_CommandType.LIN, prevmove, -1024));
            }


            if (!startbool)
            {
                // Without a lead-in, the result is the flattened list, plus the lead-out when
                // endbool was set.
                return offsetcmds;
            }

            Point3d B = new Point3d();
            Plane startpln = new Plane();
            PRC_IOState startio = new PRC_IOState();
            Point3d offsetpointC = new Point3d();
            PRC_AxVals startaxvals = new PRC_AxVals();

            if (SideActions.Count > 1 && (SideActions[0].cmdtype == PRC_CommandType.PTP || SideActions[0].cmdtype == PRC_CommandType.LIN))
            {
                // The first LIN/PTP speed is set here only when offsetspeed is not -1.0; the
                // guarded block below only repeats this for LIN/PTP.
                if (offsetspeed != -1.0) SideActions[0].LINPTPMove.speed = offsetspeed;
                B = SideActions[0].LINPTPMove.pln_tool.Origin;
                startpln = SideActions[0].LINPTPMove.pln_tool;
                startaxvals = new PRC_AxVals(SideActions[0].LINPTPMove.axisvals);
                startio = SideActions[0].LINPTPMove.iostate;

                if (SideActions[1].cmdtype == PRC_CommandType.PTP || SideActions[1].cmdtype == PRC_CommandType.LIN)
                {
                    offsetpointC = SideActions[1].LINPTPMove.pln_tool.Origin;
                }
                else if (SideActions[1].cmdtype == PRC_CommandType.SPL || SideActions[1].cmdtype == PRC_CommandType.CIR)
                {
                    // When the first motion is LIN/PTP but the second is SPL/CIR, the start point,
                    // plane and axis values are replaced by the spline's first entries, while
                    // startio stays from the first motion.
                    B = SideActions[1].SPLCIRmove.spline[0];
                    startpln = SideActions[1].SPLCIRmove.pln_tool[0];
                    startaxvals = new PRC_AxVals(SideActions[1].SPLCIRmove.axisvals[0]);
                    offsetpointC = SideActions[1].SPLCIRmove.spline[1];
                }
            }
            else if (SideActions.Count >= 1 && (SideActions[0].cmdtype == PRC_CommandType.SPL || SideActions[0].cmdtype == PRC_CommandType.CIR))
            {
                B = SideActions[0].SPLCIRmove.spline[0];
                startpln = SideActions[0].SPLCIRmove.pln_tool[0];
                startaxvals = new PRC_AxVals(SideActions[0].SPLCIRmove.axisvals[0]);
                offsetpointC = SideActions[0].SPLCIRmove.spline[1];
                startio = SideActions[0].SPLCIRmove.iostate;
            }
            else if (SideActions.Count == 1)
            {
                // A lone LIN/PTP motion gives no direction for a lead-in or a lead-out, so the
                // commands are returned as they came.
                return cmds;
            }


            Vector3d tangvecC;
            // The order is reversed, so the lead-in lies behind the start. Example: B (0,0,0), C
            // (100,0,0), tangentialval 50 gives (-50,0,0).
            tangvecC = Point3d.Subtract(B, offsetpointC);
            tangvecC = tangvecC.Unitize() * tangentialval;

            Transform SideC = Transform.Translation(tangvecC);
            Plane SidePLN1 = AuxMethods.PRC_ClonePLN(startpln); // Start
            SidePLN1.Transform(SideC);

            PRC_CartesianVals p3 = CodeGenMethods.PRC_PLNtoXYZABC(SidePLN1, true);

            // This must run before the insert at index 0, which would move every SideActionsInt
            // position off by one. For a SPL/CIR, only its first speed entry is set.
            if (offsetspeed != -1.0 && SideActionsInt.Count > 0)
            {
                if (offsetcmds[SideActionsInt[0]].cmdtype == PRC_CommandType.LIN || offsetcmds[SideActionsInt[0]].cmdtype == PRC_CommandType.PTP)
                {
                    offsetcmds[SideActionsInt[0]].LINPTPMove.speed = offsetspeed;
                }
                else if (offsetcmds[SideActionsInt[0]].cmdtype == PRC_CommandType.SPL || offsetcmds[SideActionsInt[0]].cmdtype == PRC_CommandType.CIR)
                {
                    offsetcmds[SideActionsInt[0]].SPLCIRmove.speed[0] = offsetspeed;
                }
            }

            GenerateHash.Next(32767);
            PRC_LINPTPmove SidePTP1 = new PRC_LINPTPmove(true, SidePLN1, "", "", "", offsetspeed, p3, startaxvals, startio, null);

            // Inserted at index 0, ahead of any non-motion commands that come before the first
            // motion.
            offsetcmds.Insert(0, new PRC_CommandData(PRC_CommandType.LIN, SidePTP1, -1024));

            return offsetcmds;
        }
    }
}
