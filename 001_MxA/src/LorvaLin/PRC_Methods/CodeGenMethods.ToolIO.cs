/*
 * Turns the tool and I/O state of one command, compared with the previous command, into lines of
 * output text. Both methods take the current command's tool and I/O state from whichever member
 * matches its command type, then take the previous command's tool state the same way. A tool
 * change is detected by comparing tool ids only: the first method then writes TOOL_DATA and BAS
 * lines, the second a "T… M6" line. When the current I/O state is flagged for update, each I/O
 * entry becomes an output assignment or an M code. When neither condition holds, the list comes
 * back empty.
 */
using System;
using System.Collections.Generic;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        /// <summary>
        /// Builds the tool and I/O lines for currentcmd, using prevcmd only to decide whether the
        /// tool id changed; prcsettings is read only for its hardcode flag.
        /// </summary>
        public static List<string> PRC_CompareToolValsIOVals(PRC_CommandData currentcmd, PRC_CommandData prevcmd, PRC_GUISettings prcsettings)
        {
            PRC_ToolState previoustoolstate;
            // These fresh defaults stay in place when the command type matches none of the
            // branches below, for example ROBOTEAM, so such a command is compared using a default
            // tool state.
            PRC_ToolState currenttoolstate = new PRC_ToolState();
            PRC_IOState currentiostate = new PRC_IOState();

            // LIN and PTP share the LINPTPMove member; every other type is resolved in the else
            // branch.
            bool currentisKSSmove = currentcmd.cmdtype == PRC_CommandType.LIN || currentcmd.cmdtype == PRC_CommandType.PTP;

            List<string> output;

            bool isextaxismove;

            if (currentisKSSmove)
            {
                currenttoolstate = currentcmd.LINPTPMove.toolstate;
                currentiostate = currentcmd.LINPTPMove.iostate;
            }
            else
            {
                isextaxismove = currentcmd.cmdtype == PRC_CommandType.AXIS;

                if (isextaxismove)
                {
                    currenttoolstate = currentcmd.PTPAxisMove.toolstate;
                    currentiostate = currentcmd.PTPAxisMove.iostate;
                }
                else if ((currentcmd.cmdtype == PRC_CommandType.SPL) || (currentcmd.cmdtype == PRC_CommandType.CIR))
                {
                    currenttoolstate = currentcmd.SPLCIRmove.toolstate;
                    currentiostate = currentcmd.SPLCIRmove.iostate;
                }
                else if (currentcmd.cmdtype == PRC_CommandType.KRL)
                {
                    // KRL, WAIT and WAITFOR all keep their state in customkrl, so these three
                    // branches read the same member.
                    currenttoolstate = currentcmd.customkrl.toolstate;
                    currentiostate = currentcmd.customkrl.iostate;
                }
                else if (currentcmd.cmdtype == PRC_CommandType.WAIT)
                {
                    currenttoolstate = currentcmd.customkrl.toolstate;
                    currentiostate = currentcmd.customkrl.iostate;
                }
                else if (currentcmd.cmdtype == PRC_CommandType.WAITFOR)
                {
                    currenttoolstate = currentcmd.customkrl.toolstate;
                    currentiostate = currentcmd.customkrl.iostate;
                }
            }

            // Kept as the previous state when prevcmd's type matches no branch.
            previoustoolstate = new PRC_ToolState();

            // Only the previous tool state is read; prevcmd's I/O state is never compared, so I/O
            // lines depend only on the current update flag.
            if (prevcmd.cmdtype == PRC_CommandType.LIN || prevcmd.cmdtype == PRC_CommandType.PTP)
            {
                previoustoolstate = prevcmd.LINPTPMove.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.AXIS)
            {
                previoustoolstate = prevcmd.PTPAxisMove.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.SPL || prevcmd.cmdtype == PRC_CommandType.CIR)
            {
                previoustoolstate = prevcmd.SPLCIRmove.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.KRL)
            {
                previoustoolstate = prevcmd.customkrl.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.WAIT)
            {
                previoustoolstate = prevcmd.customkrl.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.WAITFOR)
            {
                previoustoolstate = prevcmd.customkrl.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.ROBOTEAM)
            {
                // Copying the current tool state makes the ids compare equal, so a command
                // following ROBOTEAM never produces tool-change lines.
                previoustoolstate = currenttoolstate;
            }

            output = new List<string>();

            // Only toolid is compared; a change in toolvals under the same id produces no output.
            if (currenttoolstate.tooldata.toolid != previoustoolstate.tooldata.toolid)
            {
                bool hardcode = prcsettings.hardcode;

                if (hardcode)
                {
                    // With hardcode on, the frame values are written inline in X, Y, Z, A, B, C
                    // order before BAS selects the tool, e.g. toolid 2 with Z 150 and the rest 0
                    // gives "TOOL_DATA[2] = {X 0, Y 0, Z 150, A 0, B 0, C 0}".
                    output.Add("TOOL_DATA[" + currenttoolstate.tooldata.toolid.ToString() + "] = {X " + currenttoolstate.tooldata.toolvals.x_val.ToString() + ", Y " + currenttoolstate.tooldata.toolvals.y_val.ToString() + ", Z " + currenttoolstate.tooldata.toolvals.z_val.ToString() + ", A " + currenttoolstate.tooldata.toolvals.a_val.ToString() + ", B " + currenttoolstate.tooldata.toolvals.b_val.ToString() + ", C " + currenttoolstate.tooldata.toolvals.c_val.ToString() + "}");
                }
                // Written whether or not hardcode is set, so a tool change always ends with the
                // tool selection line.
                output.Add("BAS (#TOOL, " + currenttoolstate.tooldata.toolid.ToString() + ")");
            }

            // Without the update flag, all entries in iodata are ignored.
            if (currentiostate.update)
            {
                // cont only chooses between $OUT_C and $OUT for digital outputs; analog lines are
                // the same in both branches.
                if (currentiostate.iodata.cont)
                {
                    foreach (KeyValuePair<int, float> io in currentiostate.iodata)
                    {
                        // A positive key is a digital output; a zero or negative key is an analog
                        // output whose index is the absolute value, e.g. key -3 with value 0.5
                        // gives "$ANOUT[3]= 0.5".
                        if (io.Key > 0)
                        {
                            // Convert.ToBoolean turns any nonzero float into true, so key 5 with
                            // value 1 gives "$OUT_C[5]=TRUE" and value 0 gives FALSE.
                            output.Add("$OUT_C[" + io.Key.ToString() + "]=" + Convert.ToBoolean(io.Value).ToString().ToUpper());
                        }
                        else
                        {
                            output.Add("$ANOUT[" + Math.Abs(io.Key).ToString() + "]= " + io.Value.ToString());
                        }
                    }
                }
                else
                {
                    foreach (KeyValuePair<int, float> io in currentiostate.iodata)
                    {
                        if (io.Key > 0)
                        {
                            output.Add("$OUT[" + io.Key.ToString() + "]=" + Convert.ToBoolean(io.Value).ToString().ToUpper());
                        }
                        else
                        {
                            output.Add("$ANOUT[" + Math.Abs(io.Key).ToString() + "]= " + io.Value.ToString());
                        }
                    }
                }
            }
            // Tool lines come first, then I/O lines in the enumeration order of iodata.
            return output;
        }

        /// <summary>
        /// Works like PRC_CompareToolValsIOVals in choosing states and detecting a tool change, but
        /// writes a T/M6 tool call and M codes instead; prcsettings is not read.
        /// </summary>
        public static List<string> PRC_CompareCNCToolValsIOVals(PRC_CommandData currentcmd, PRC_CommandData prevcmd, PRC_GUISettings prcsettings)
        {
            PRC_ToolState previoustoolstate;
            PRC_ToolState currenttoolstate = new PRC_ToolState();
            PRC_IOState currentiostate = new PRC_IOState();
            List<string> output;

            bool isCIRorSPL;
            bool isextaxismove;

            if (currentcmd.cmdtype == PRC_CommandType.LIN || currentcmd.cmdtype == PRC_CommandType.PTP)
            {
                currenttoolstate = currentcmd.LINPTPMove.toolstate;
                currentiostate = currentcmd.LINPTPMove.iostate;
            }
            else
            {
                isextaxismove = currentcmd.cmdtype == PRC_CommandType.AXIS;

                if (isextaxismove)
                {
                    currenttoolstate = currentcmd.PTPAxisMove.toolstate;
                    currentiostate = currentcmd.PTPAxisMove.iostate;
                }
                else
                {
                    isCIRorSPL = (currentcmd.cmdtype == PRC_CommandType.SPL || currentcmd.cmdtype == PRC_CommandType.CIR);

                    if (isCIRorSPL)
                    {
                        currenttoolstate = currentcmd.SPLCIRmove.toolstate;
                        currentiostate = currentcmd.SPLCIRmove.iostate;
                    }
                    else if (currentcmd.cmdtype == PRC_CommandType.KRL)
                    {
                        currenttoolstate = currentcmd.customkrl.toolstate;
                        currentiostate = currentcmd.customkrl.iostate;
                    }
                    else if (currentcmd.cmdtype == PRC_CommandType.WAIT)
                    {
                        currenttoolstate = currentcmd.customkrl.toolstate;
                        currentiostate = currentcmd.customkrl.iostate;
                    }
                    else if (currentcmd.cmdtype == PRC_CommandType.WAITFOR)
                    {
                        currenttoolstate = currentcmd.customkrl.toolstate;
                        currentiostate = currentcmd.customkrl.iostate;
                    }
                }
            }

            // Kept as the previous state when prevcmd's type matches no branch.
            previoustoolstate = new PRC_ToolState();

            if (prevcmd.cmdtype == PRC_CommandType.LIN || prevcmd.cmdtype == PRC_CommandType.PTP)
            {
                previoustoolstate = prevcmd.LINPTPMove.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.AXIS)
            {
                previoustoolstate = prevcmd.PTPAxisMove.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.SPL || prevcmd.cmdtype == PRC_CommandType.CIR)
            {
                previoustoolstate = prevcmd.SPLCIRmove.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.KRL)
            {
                previoustoolstate = prevcmd.customkrl.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.WAIT)
            {
                previoustoolstate = prevcmd.customkrl.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.WAITFOR)
            {
                previoustoolstate = prevcmd.customkrl.toolstate;
            }
            else if (prevcmd.cmdtype == PRC_CommandType.ROBOTEAM)
            {
                // As above, copying the current state suppresses the tool-change line after a
                // ROBOTEAM command.
                previoustoolstate = currenttoolstate;
            }

            output = new List<string>();

            if (currenttoolstate.tooldata.toolid != previoustoolstate.tooldata.toolid)
            {
                // A tool change is a single line, e.g. toolid 4 gives "T4 M6"; no frame values are
                // written here.
                output.Add("T" + currenttoolstate.tooldata.toolid.ToString() + " M6");
            }

            if (currentiostate.update)
            {
                // Both branches produce the same M codes, so the cont flag has no effect on this
                // output.
                if (currentiostate.iodata.cont)
                {
                    foreach (KeyValuePair<int, float> io in currentiostate.iodata)
                    {
                        // Only positive keys produce a line; zero or negative keys give no M code.
                        if (io.Key > 0)
                        {
                            bool ionr = Convert.ToBoolean(io.Value);
                            int outputnr = io.Key - 1;
                            // Key 1 maps to outputnr 0, so an on value gives M98 and an off value
                            // gives M99; each further key adds 2.
                            outputnr = ionr ? outputnr * 2 + 98 : outputnr * 2 + 99;
                            output.Add("M" + outputnr.ToString());
                        }
                    }
                }
                else
                {
                    foreach (KeyValuePair<int, float> io in currentiostate.iodata)
                    {
                        if (io.Key > 0)
                        {
                            bool ionr = Convert.ToBoolean(io.Value);
                            int outputnr = io.Key - 1;
                            // Worked case: key 3 gives outputnr 2, so value 1 gives 2*2+98 = M102
                            // and value 0 gives 2*2+99 = M103.
                            outputnr = ionr ? outputnr * 2 + 98 : outputnr * 2 + 99;
                            output.Add("M" + outputnr.ToString());
                        }
                    }
                }
            }
            // Empty when the tool id is unchanged and no I/O update is flagged.
            return output;
        }
    }
}
