/*
 * Wraps a robot command list with an approach move before its first motion and a retreat move
 * after its last motion. Each new move is a linear move to that motion's tool plane shifted by one
 * fixed vector. Both methods take the same path: they copy the input into the result while
 * expanding collectors one level into a working list, filter that list down to LIN, PTP, CIR and
 * SPL motions, then read the first and last motion's plane, axis values and IO state to build the
 * two moves. The retreat is appended and the approach is inserted at index 0, so the original
 * commands keep their order between them. PRC_OffsetCartesian takes separate speeds for the
 * approach, the first motion and the retreat, while the LEGACY variant applies one speed to all
 * three.
 */
using System.Collections.Generic;

using System.Runtime.CompilerServices;

using Newtonsoft.Json;

using LorvaLin;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_MathSharpDX;
using LorvaLin.Geometry;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Static;

namespace JallaRia
{
    /// <summary>
    /// Utilities Class for Libary
    /// </summary>
    public partial class PRC_Utilities
    {

        /// <summary>
        /// Offsets the first and last motion of a command list and adds linear approach and retreat moves
        /// </summary>
        /// <param name="cmdsin">Input commands</param>
        /// <param name="xval">Offset in X</param>
        /// <param name="yval">Offset in Y</param>
        /// <param name="zval">Offset in Z</param>
        /// <param name="startbool">Add the approach move</param>
        /// <param name="endbool">Add the retreat move</param>
        /// <param name="offsetspeed">Speeds for approach, first motion and retreat</param>
        /// <returns>Commands including the offset moves</returns>
        public static List<PRC_CommandData> PRC_OffsetCartesian(List<PRC_CommandData> cmdsin,double xval = 0, double yval = 0, double zval = 50, bool startbool = true, bool endbool = true, List<double> offsetspeed = null)
        {

            // Speeds are normalized to exactly three entries: index 0 is the approach speed, index
            // 1 overrides the speed of the first original motion, and index 2 is the retreat
            // speed.
            if (offsetspeed == null || offsetspeed.Count == 0)
            {
                offsetspeed = new List<double> { -1, -1, -1 };
            }
            else if (offsetspeed.Count == 1)
            {
                // A single speed fills all three slots, and the two Add calls grow the caller's
                // own list: a list passed as { 200 } holds { 200, 200, 200 } after the call.
                offsetspeed.Add(offsetspeed[0]);
                offsetspeed.Add(offsetspeed[0]);
            }
            else if (offsetspeed.Count != 3)
            {
                // Any other count, such as two entries, is not padded; it is discarded and
                // replaced with three -1 values.
                offsetspeed = new List<double> { -1, -1, -1 };
            }



            // outCommands receives every input command as it is, with collectors unexpanded, so
            // the output keeps the caller's structure.
            List<PRC_CommandData> outCommands = new List<PRC_CommandData>();

            List<PRC_CommandData> tempcmds = new List<PRC_CommandData>();
            // newcmds is a flattened view used only to find the first and last motion. Collectors
            // are expanded one level only, so a collector nested inside another stays a single
            // entry and its motions are never examined.
            List<PRC_CommandData> newcmds = new List<PRC_CommandData>();

            // A null cmdsin throws a NullReferenceException here, because its Count is read before
            // any check.
            for (int cmd_i = 0; cmd_i < cmdsin.Count; cmd_i++)
            {
                if (cmdsin[cmd_i].cmdtype == PRC_CommandType.COLLECTOR)
                {
                    newcmds.AddRange(cmdsin[cmd_i].CMDCollector.cmds);
                }
                else
                {
                    newcmds.Add(cmdsin[cmd_i]);
                }

                outCommands.Add(cmdsin[cmd_i]);
            }


            Vector3d offset_vec = new Vector3d(xval, yval, zval);

            for (int cmd_tp_counter = 0; cmd_tp_counter < newcmds.Count; cmd_tp_counter++)
            {
                PRC_CommandData cmd = newcmds[cmd_tp_counter];

                // Only these four motion types count, so any other command type at the start or
                // end of the list is skipped, and the offsets attach to the nearest actual moves.
                if (cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP || cmd.cmdtype == PRC_CommandType.CIR || cmd.cmdtype == PRC_CommandType.SPL)
                {
                    tempcmds.Add(cmd);
                }
            }


            // The retreat move is appended before the approach move is inserted at index 0.
            if (endbool)
            {
                // These default-constructed values are used when no motion was found, for example
                // for an empty cmdsin, so the retreat move is still created.
                Plane toolplane_last = new Plane();
                PRC_AxVals axval_last = new PRC_AxVals();
                PRC_IOState iostate_last = new PRC_IOState();

                if (tempcmds.Count > 0)
                {
                    PRC_CommandData cmdlast = tempcmds[tempcmds.Count - 1];

                    if (cmdlast.cmdtype == PRC_CommandType.PTP || cmdlast.cmdtype == PRC_CommandType.LIN)
                    {
                        toolplane_last = cmdlast.LINPTPMove.pln_tool;
                        axval_last = new PRC_AxVals(cmdlast.LINPTPMove.axisvals);
                        iostate_last = cmdlast.LINPTPMove.iostate;
                    }
                    else if (cmdlast.cmdtype == PRC_CommandType.SPL || cmdlast.cmdtype == PRC_CommandType.CIR)
                    {
                        // For spline and circular moves, the last entries of pln_tool and axisvals
                        // are taken as the motion's end. Empty lists here make the index -1, which
                        // throws.
                        toolplane_last = cmdlast.SPLCIRmove.pln_tool[cmdlast.SPLCIRmove.pln_tool.Count - 1];
                        axval_last = new PRC_AxVals(cmdlast.SPLCIRmove.axisvals[cmdlast.SPLCIRmove.axisvals.Count - 1]);
                        iostate_last = cmdlast.SPLCIRmove.iostate;
                    }
                }

                // The translation is applied to the plane returned by PRC_ClonePLN rather than to
                // toolplane_last directly. With the defaults (0, 0, 50), a tool plane whose origin
                // is at (400, 0, 600) gives a retreat target at (400, 0, 650).
                Transform offsT_end = Transform.Translation(offset_vec);
                Plane pln_end = AuxMethods.PRC_ClonePLN(toolplane_last);
                pln_end.Transform(offsT_end);
                PRC_CartesianVals xyzabc_end = CodeGenMethods.PRC_PLNtoXYZABC(pln_end, true);

                // The retreat move pairs the shifted plane with the last motion's axis values and
                // IO state, and it uses offsetspeed[2] as its speed.
                PRC_LINPTPmove ptpm_final = new PRC_LINPTPmove(true, pln_end, "", "", "", offsetspeed[2], xyzabc_end, axval_last, iostate_last, null);
                // Appended after all originals, including any trailing non-motion commands, so the
                // retreat is always the final entry.
                outCommands.Add(new PRC_CommandData(PRC_CommandType.LIN, ptpm_final, -1024));
            }

            if (startbool)
            {
                Plane toolplane_first = new Plane();
                PRC_AxVals axval_first = new PRC_AxVals();
                PRC_IOState iostate_first = new PRC_IOState();

                if (tempcmds.Count > 0)
                {
                    if (tempcmds[0].cmdtype == PRC_CommandType.PTP || tempcmds[0].cmdtype == PRC_CommandType.LIN)
                    {
                        toolplane_first = tempcmds[0].LINPTPMove.pln_tool;
                        axval_first = new PRC_AxVals(tempcmds[0].LINPTPMove.axisvals);
                        iostate_first = tempcmds[0].LINPTPMove.iostate;
                    }
                    else if (tempcmds[0].cmdtype == PRC_CommandType.SPL || tempcmds[0].cmdtype == PRC_CommandType.CIR)
                    {
                        // For spline and circular moves, index 0 of pln_tool and axisvals is taken
                        // as the start of the motion.
                        toolplane_first = tempcmds[0].SPLCIRmove.pln_tool[0];
                        axval_first = new PRC_AxVals(tempcmds[0].SPLCIRmove.axisvals[0]);
                        iostate_first = tempcmds[0].SPLCIRmove.iostate;
                    }
                }

                Transform offsT = Transform.Translation(offset_vec);
                Plane pln_new = AuxMethods.PRC_ClonePLN(toolplane_first);
                pln_new.Transform(offsT);
                PRC_CartesianVals xyzabc_final = CodeGenMethods.PRC_PLNtoXYZABC(pln_new, true);
                // The approach move uses offsetspeed[0], even when that value is -1.
                PRC_LINPTPmove ptps_f = new PRC_LINPTPmove(true, pln_new, "", "", "", offsetspeed[0], xyzabc_final, axval_first, iostate_first, null);

                // The Count check keeps tempcmds[0] from being read on an empty list. tempcmds[0]
                // is the same object that outCommands holds, either directly or inside a
                // collector, so the new speed is written into the caller's own command.
                if (offsetspeed[1] != -1 && tempcmds.Count > 0)
                {
                    if (tempcmds[0].cmdtype == PRC_CommandType.LIN || tempcmds[0].cmdtype == PRC_CommandType.PTP)
                    {
                        tempcmds[0].LINPTPMove.speed = offsetspeed[1];
                    }
                    else if (tempcmds[0].cmdtype == PRC_CommandType.SPL || tempcmds[0].cmdtype == PRC_CommandType.CIR)
                    {
                        // Only the first speed entry of a spline or circular move changes; later
                        // entries keep their values.
                        tempcmds[0].SPLCIRmove.speed[0] = offsetspeed[1];
                    }
                }

                // Inserting at the front shifts every original command up by one.
                outCommands.Insert(0, new PRC_CommandData(PRC_CommandType.LIN, ptps_f, -1024));
            }

            // The result holds cmdsin.Count entries plus one for each enabled offset move. An
            // empty input with both flags set returns just two moves built from default values.
            return outCommands;
        }

        /// <summary>
        /// Offsets the first and last motion of a command list and adds linear approach and retreat moves using a single speed
        /// </summary>
        /// <param name="cmdsin">Input commands</param>
        /// <param name="xval">Offset in X</param>
        /// <param name="yval">Offset in Y</param>
        /// <param name="zval">Offset in Z</param>
        /// <param name="startbool">Add the approach move</param>
        /// <param name="endbool">Add the retreat move</param>
        /// <param name="offsetspeed">Speed of the offset moves</param>
        /// <returns>Commands including the offset moves</returns>
        public static List<PRC_CommandData> PRC_OffsetCartesianLEGACY(List<PRC_CommandData> cmdsin, double xval = 0, double yval = 0, double zval = 50, bool startbool = true, bool endbool = true, double offsetspeed = -1)
        {
            // Follows the same steps as PRC_OffsetCartesian, but the single offsetspeed, default
            // -1, serves as the approach speed, the retreat speed and the first-motion override,
            // so there is no list to normalize or grow.
            List<PRC_CommandData> outCommands = new List<PRC_CommandData>();

            List<PRC_CommandData> tempcmds = new List<PRC_CommandData>();
            List<PRC_CommandData> newcmds = new List<PRC_CommandData>();

            for (int cmd_i = 0; cmd_i < cmdsin.Count; cmd_i++)
            {
                if (cmdsin[cmd_i].cmdtype == PRC_CommandType.COLLECTOR)
                {
                    // Collectors are expanded only one level here as well; motions inside a nested
                    // collector are not found.
                    newcmds.AddRange(cmdsin[cmd_i].CMDCollector.cmds);
                }
                else
                {
                    newcmds.Add(cmdsin[cmd_i]);
                }

                outCommands.Add(cmdsin[cmd_i]);
            }

            Vector3d offset_vec = new Vector3d(xval, yval, zval);

            for (int cmd_tp_counter = 0; cmd_tp_counter < newcmds.Count; cmd_tp_counter++)
            {
                PRC_CommandData cmd = newcmds[cmd_tp_counter];

                if (cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP || cmd.cmdtype == PRC_CommandType.CIR || cmd.cmdtype == PRC_CommandType.SPL)
                {
                    tempcmds.Add(cmd);
                }
            }

            if (endbool)
            {
                Plane toolplane_last = new Plane();
                PRC_AxVals axval_last = new PRC_AxVals();
                PRC_IOState iostate_last = new PRC_IOState();

                // When there is no motion, the retreat target is built from the default plane,
                // axis values and IO state declared above.
                if (tempcmds.Count > 0)
                {
                    PRC_CommandData cmdlast = tempcmds[tempcmds.Count - 1];

                    if (cmdlast.cmdtype == PRC_CommandType.PTP || cmdlast.cmdtype == PRC_CommandType.LIN)
                    {
                        toolplane_last = cmdlast.LINPTPMove.pln_tool;
                        axval_last = new PRC_AxVals(cmdlast.LINPTPMove.axisvals);
                        iostate_last = cmdlast.LINPTPMove.iostate;
                    }
                    else if (cmdlast.cmdtype == PRC_CommandType.SPL || cmdlast.cmdtype == PRC_CommandType.CIR)
                    {
                        toolplane_last = cmdlast.SPLCIRmove.pln_tool[cmdlast.SPLCIRmove.pln_tool.Count - 1];
                        axval_last = new PRC_AxVals(cmdlast.SPLCIRmove.axisvals[cmdlast.SPLCIRmove.axisvals.Count - 1]);
                        iostate_last = cmdlast.SPLCIRmove.iostate;
                    }
                }

                Transform offsT_end = Transform.Translation(offset_vec);
                Plane toolplane_first_l_end = AuxMethods.PRC_ClonePLN(toolplane_last);
                toolplane_first_l_end.Transform(offsT_end);

                PRC_CartesianVals xyzabc_end = CodeGenMethods.PRC_PLNtoXYZABC(toolplane_first_l_end, true);

                // The retreat move gets the same offsetspeed as the approach move and is passed -1
                // unchanged when no speed was given.
                PRC_LINPTPmove ptpm_final = new PRC_LINPTPmove(true, toolplane_first_l_end, "", "", "", offsetspeed, xyzabc_end, axval_last, iostate_last, null);
                outCommands.Add(new PRC_CommandData(PRC_CommandType.LIN, ptpm_final, -1024));
            }

            if (startbool)
            {
                Plane toolplane_first = new Plane();
                PRC_AxVals axval_first = new PRC_AxVals();
                PRC_IOState iostate_first = new PRC_IOState();

                if (tempcmds.Count > 0)
                {
                    if (tempcmds[0].cmdtype == PRC_CommandType.PTP || tempcmds[0].cmdtype == PRC_CommandType.LIN)
                    {
                        toolplane_first = tempcmds[0].LINPTPMove.pln_tool;
                        axval_first = new PRC_AxVals(tempcmds[0].LINPTPMove.axisvals);
                        iostate_first = tempcmds[0].LINPTPMove.iostate;
                    }
                    else if (tempcmds[0].cmdtype == PRC_CommandType.SPL || tempcmds[0].cmdtype == PRC_CommandType.CIR)
                    {
                        toolplane_first = tempcmds[0].SPLCIRmove.pln_tool[0];
                        axval_first = new PRC_AxVals(tempcmds[0].SPLCIRmove.axisvals[0]);
                        iostate_first = tempcmds[0].SPLCIRmove.iostate;
                    }
                }

                Transform offsT = Transform.Translation(offset_vec);
                Plane toolplane_first_l = AuxMethods.PRC_ClonePLN(toolplane_first);
                toolplane_first_l.Transform(offsT);
                PRC_CartesianVals xyzabc_final = CodeGenMethods.PRC_PLNtoXYZABC(toolplane_first_l, true);

                // A value of -1 leaves the first motion's speed untouched. Any other value gives
                // the first original motion the same speed as both offset moves, and it changes
                // the caller's command object, which is shared with outCommands.
                if (offsetspeed != -1 && tempcmds.Count > 0)
                {
                    if (tempcmds[0].cmdtype == PRC_CommandType.LIN || tempcmds[0].cmdtype == PRC_CommandType.PTP)
                    {
                        tempcmds[0].LINPTPMove.speed = offsetspeed;
                    }
                    else if (tempcmds[0].cmdtype == PRC_CommandType.SPL || tempcmds[0].cmdtype == PRC_CommandType.CIR)
                    {
                        tempcmds[0].SPLCIRmove.speed[0] = offsetspeed;
                    }
                }

                // The approach is built after the override, but the override touches only
                // tempcmds[0], so this order does not change the approach move.
                PRC_LINPTPmove ptps_f = new PRC_LINPTPmove(true, toolplane_first_l, "", "", "", offsetspeed, xyzabc_final, axval_first, iostate_first, null);
                outCommands.Insert(0, new PRC_CommandData(PRC_CommandType.LIN, ptps_f, -1024));
            }

            // As in PRC_OffsetCartesian, the original commands stay between the optional approach
            // at index 0 and the optional retreat at the end.
            return outCommands;
        }

    }
}
