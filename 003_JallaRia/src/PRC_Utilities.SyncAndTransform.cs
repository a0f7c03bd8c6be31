/*
 * Builds robot-team synchronization commands and re-places a toolpath under one or more
 * transformation frames. PRC_TransformToolpath first flattens collector commands into a single
 * list, pairing each flattened command with a frame. It then copies every command under a new
 * hash. Linear, point-to-point, circular and spline moves get their tool planes transformed and
 * their values rebuilt; other command types are copied unchanged. PRC_Sync is independent of the
 * transform path and shares only the hash generator with it.
 */
using LorvaLin;
using LorvaLin.Geometry;
using LorvaLin.PRC_MathSharpDX;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using System.Collections.Generic;

namespace JallaRia
{
    public partial class PRC_Utilities
    {
        
        /// <summary>
        /// Plain holder for one 3D-printing movement: position, extrusion value, extruder state and
        /// feedrate, with a flag for a small extrusion change.
        /// </summary>
        public class Movementcollector3DP
        {
            public double xval;
            public double yval;
            public double zval;
            public double eval;
            public bool extrudeon;
            public double feedrate;
            public bool lowextrudechange;
        }

        /// <summary>
        /// Plain holder for one general movement: a type tag, position, A/B/C angles, feedrate,
        /// I/J/K values, a target point, a wait value and a flag for a small angle change.
        /// </summary>
        public class movementCollector
        {
            public string type;
            public double xval;
            public double yval;
            public double zval;
            public double aval;
            public double bval;
            public double cval;
            public double feedrate;
            public double ival;
            public double jval;
            public double kval;
            public double xtarval;
            public double ytarval;
            public double ztarval;
            public double wait;
            public bool lowangchange;
        }

        /// <summary>
        /// Generate a synchronization command
        /// </summary>
        /// <param name="mode">PRC_RTSyncType.MASTER or SLAVE</param>
        /// <returns>Synchronization command</returns>

        public static PRC_CommandData PRC_Sync(PRC_RTSyncType mode)
        {
            // The same random value becomes both the command hash and the hash inside the team
            // command, so the two stay matched.
            int randomhash = LorvaLin.PRC_Static.GenerateHash.Next(32767);
            PRC_CommandData rc = new PRC_CommandData();
            rc.cmdtype = PRC_CommandType.ROBOTEAM;

            // Besides the mode and hash, the team command is built with an empty string and a zero
            // argument.
            PRC_RTCMD rtcmd = new PRC_RTCMD(mode, "", 0, randomhash);
            rc.RoboTeamCMD = rtcmd;
            rc.hash = randomhash;

            return rc;
        }

        /// <summary>
        /// Transforms a Toolpath with X Frames
        /// </summary>
        /// <param name="cmds">The original Toolpath</param>
        /// <param name="xform">List of X frames; 1 Frame: Transform whole Toolpath, X Frames: 1 Frame per Command of the Toolpath (applied to all Commands of a collection)</param>
        /// <returns>The transformed toolpath (same order as Input), or null if the number of Frames does not fit</returns>
        public static List<PRC_CommandData> PRC_TransformToolpath(List<PRC_CommandData> cmds, List<Matrix> xform) 
        {
            List<PRC_CommandData> rc = new List<PRC_CommandData>();
            List<PRC_CommandData> deconstructedtoolpath = new List<PRC_CommandData>();
            List<Matrix> deconstructedxform = new List<Matrix>();

            // The flattening goes only one level deep. A collector nested inside a collector lands
            // in the flat list as a COLLECTOR entry, and the final loop drops it.
            for(int i = 0; i < cmds.Count; i++)
            {
                if (cmds[i].cmdtype == PRC_CommandType.COLLECTOR)
                {
                    deconstructedtoolpath.AddRange(cmds[i].CMDCollector.cmds);

                    // Per-command frames apply only when there is exactly one frame per top-level
                    // command. Every command inside a collector then gets the collector's frame;
                    // for example, a collector of 3 moves at index 2 adds xform[2] three times.
                    if (xform.Count == cmds.Count)
                    {
                        for (int j = 0; j < cmds[i].CMDCollector.cmds.Count; j++)
                        {
                            deconstructedxform.Add(xform[i]);
                        }
                    }
                }
                else
                {
                    deconstructedtoolpath.Add(cmds[i]);

                    if (xform.Count == cmds.Count)
                    {
                        deconstructedxform.Add(xform[i]);
                    }
                }
            }

            // One frame with several top-level commands leaves the frame list empty, so that
            // single frame is stored for all commands. One frame with one command already filled
            // the list above. Any other count mismatch returns null.
            if (xform.Count == 1 && deconstructedxform.Count == 0)
            {
                deconstructedxform.Add(xform[0]);
            }
            else if (!(xform.Count == cmds.Count))
            {
                return null;
            }


            PRC_CommandData tmpcmd;
            
            for (int i = 0; i < deconstructedtoolpath.Count; i++)
            {

                // Each command is copied and given a fresh hash, so the output never shares hashes
                // with the input.
                tmpcmd = new PRC_CommandData(deconstructedtoolpath[i]);
                tmpcmd.hash = LorvaLin.PRC_Static.GenerateHash.Next(32767);
                if((tmpcmd.cmdtype == PRC_CommandType.LIN || tmpcmd.cmdtype == PRC_CommandType.PTP))
                {
                    // With one stored frame, every move uses index 0. Otherwise frame i pairs with
                    // flattened command i, and a count mismatch skips the move.
                    if(deconstructedxform.Count != 1)
                    {
                        if (deconstructedxform.Count != deconstructedtoolpath.Count)
                        {
                            continue;
                        }

                        tmpcmd.LINPTPMove.pln_tool.Transform(deconstructedxform[i]);
                    }
                    else
                    {

                        tmpcmd.LINPTPMove.pln_tool.Transform(deconstructedxform[0]);

                    }

                    // The Cartesian values are derived again from the moved tool plane, so they
                    // match the new position.
                    tmpcmd.LINPTPMove.cartesianvals = CodeGenMethods.PRC_PLNtoXYZABC(tmpcmd.LINPTPMove.pln_tool, true);
                    rc.Add(tmpcmd);

                }
                else if ((tmpcmd.cmdtype == PRC_CommandType.CIR || tmpcmd.cmdtype == PRC_CommandType.SPL))
                {
                    
                    List<Plane> SPLplanes = new List<Plane>();
                    if (deconstructedxform.Count == 1 || deconstructedxform.Count == deconstructedtoolpath.Count)
                    {
                        // Each tool plane is cloned before transforming, so the source command's
                        // planes are not moved.
                        Matrix tmpxform = deconstructedxform.Count == 1 ? deconstructedxform[0] : deconstructedxform[i];
                        for (int j = 0; j < tmpcmd.SPLCIRmove.pln_tool.Count; j++)
                        {
                            Plane tmppln = AuxMethods.PRC_ClonePLN(tmpcmd.SPLCIRmove.pln_tool[j]);
                            tmppln.Transform(tmpxform);
                            SPLplanes.Add(tmppln);
                        }
                    }

                    if (tmpcmd.cmdtype == PRC_CommandType.CIR)
                    {
                        // The rebuilt circle reads the first three transformed planes and only the
                        // first axis-value set and speed entry.
                        PRC_CommandData tmpcir = PRC_Commands.PRC_CIRMove(SPLplanes[0], SPLplanes[1], SPLplanes[2], tmpcmd.SPLCIRmove.axisvals[0].e01_val, tmpcmd.SPLCIRmove.axisvals[0].e02_val, tmpcmd.SPLCIRmove.axisvals[0].e03_val, tmpcmd.SPLCIRmove.axisvals[0].e04_val, tmpcmd.SPLCIRmove.speed[0], tmpcmd.SPLCIRmove.interpolation);

                        // When the output already holds a command, that last entry is removed and
                        // the rebuilt circle takes its place. Otherwise the circle is appended.
                        if (rc.Count > 0)
                        {
                            rc.RemoveAt(rc.Count - 1);
                            rc.Add(tmpcir);
                        }
                        else
                        {

                            rc.Add(tmpcir);

                        }
                    }
                    else
                    {
                        // A spline keeps its full speed list but only the first axis-value set.
                        PRC_CommandData tmpdata = PRC_Commands.PRC_SPLMoveLEGACY(SPLplanes, tmpcmd.SPLCIRmove.speed, tmpcmd.SPLCIRmove.axisvals[0].e01_val, tmpcmd.SPLCIRmove.axisvals[0].e02_val, tmpcmd.SPLCIRmove.axisvals[0].e03_val, tmpcmd.SPLCIRmove.axisvals[0].e04_val, tmpcmd.SPLCIRmove.interpolation); 
                        rc.Add(tmpdata);
                    }

                }
                else if (tmpcmd.cmdtype != PRC_CommandType.COLLECTOR)
                {
                    // Any other non-collector command is passed through as the re-hashed copy,
                    // with no transform applied.
                    rc.Add(tmpcmd);
                }   
            }

            return rc;
        }
        
    }
}
