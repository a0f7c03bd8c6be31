/*
 * Turns a pre-visualization result into one GUI record per motion command and keeps the commands
 * in their original order. LIN, PTP, AXIS, SPL and CIR commands each produce a PRC_GUIData, and
 * every other command type is skipped. Each record takes its axis values, cartesian values, IO
 * state, timing, status and labels from its command. When the robot has external axes, axis and
 * status values first pass through AuxMethods.PRC_AxvalVirtualtoReal. Path-wide flags are gathered
 * across all records and written only onto the first record. PRC_PrepareGUI_Update later refreshes
 * only todisplay on that list, and PRC_GetSpecialCMDS separately filters KRL commands.
 */
using LorvaLin.PRC_Classes;
using System.Collections.Generic;

namespace LorvaLin.PRC_Methods
{
    public partial class MainMethods
    {
        /// <summary>
        /// commandcount is never compared with the number of records built; it is only copied as a
        /// string into each record.
        /// </summary>
        public static List<PRC_GUIData> PRC_PrepareGUI(PRC_PreVisualOut visout, PRC_ToolData tooldata, PRC_RobotData robot, int commandcount)
        {
            List<PRC_GUIData> guidata = new List<PRC_GUIData>();
            // transition starts true and turns false once any record's collisions or outofrange
            // has index_val 1, and it never returns to true.
            bool transition = true;
            // Only the LIN/PTP branch sets this, when outofrange.index_val is 2; AXIS, SPL and CIR
            // records never raise it.
            bool singularityrisk = false;

            List<int> numextax = new List<int>();              //Liste für GUI mit benutzten externen Achsen

            //Liste mit den externen Achsen der im Vorprozess benutzten Achsen füllen
            foreach (PRC_ExtAxData axdata in robot.externalaxes)
            {
                // krlnum values are added in the order of robot.externalaxes, so list positions
                // follow that order.
                numextax.Add(axdata.krlnum);
            }

            //Wenn es weniger als vier externe Achsen gab, dann restlichen Einträge mit 0 auffüllen
            for (int i = 0; i < 4; i++)
            {
                // The list is padded to at least four entries but never cut: one axis with krlnum
                // 3 gives [3,0,0,0], while six axes stay six.
                if (numextax.Count >= 4) break;
                numextax.Add(0);
            }

            //Alle Kommandos durchgehen
            foreach(PRC_CommandData cmd in visout.allcmds)
            {
                #region LIN und PTP Einträge für GUI

                //Fill in infos for GUI
                if (cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP)
                {
                    PRC_GUIData temp = new PRC_GUIData();

                    // Axis values, out-of-range status and collision status are either all
                    // converted or all copied unchanged, so the three stay consistent within a
                    // record.
                    if (robot.externalaxes.Count > 0)
                    {
                        temp.axvals = AuxMethods.PRC_AxvalVirtualtoReal(cmd.LINPTPMove.axisvals, robot);
                        temp.outofrange = AuxMethods.PRC_AxvalVirtualtoReal(cmd.isoutofrange, robot);
                        temp.collisions = AuxMethods.PRC_AxvalVirtualtoReal(cmd.iscollision, robot);
                    }
                    else
                    {
                        temp.axvals = cmd.LINPTPMove.axisvals;
                        temp.outofrange = cmd.isoutofrange;
                        temp.collisions = cmd.iscollision;
                    }
                    temp.cartvals = cmd.LINPTPMove.cartesianvals;
                    temp.iostate = cmd.LINPTPMove.iostate;
                    // Every record gets the same visout.splitpt; PRC_PrepareGUI_Update overwrites
                    // this field later without rebuilding the records.
                    temp.todisplay = visout.splitpt;
                    temp.time = cmd.timestamp;
                    temp.velocity = cmd.LINPTPMove.speed;
                    temp.cmdid = cmd.cmdid;
                    temp.cmdtype = cmd.cmdtype.ToString();
                    temp.robottype = robot.robotname;
                    // For example, toolname "Gripper" with toolid 2 gives "Gripper Nr. 2".
                    temp.toolinfo = tooldata.toolname + " Nr. " + tooldata.toolid.ToString();
                    temp.numbercommands = commandcount.ToString();
                    // All records hold this same list instance, so a change made through one
                    // record shows in every record.
                    temp.numextax = numextax;
                    temp.additionaldata = cmd.additionaldata;

                    // The null check is needed because additionaldata may be absent; when the key
                    // is present, its value replaces the command type label, and this happens only
                    // for LIN and PTP.
                    if (cmd.additionaldata != null && cmd.additionaldata.ContainsKey("addinterpolate"))
                    {
                        temp.cmdtype = cmd.additionaldata["addinterpolate"];
                    }

                    // index_val 1 in either status marks the whole path as not good.
                    if (temp.collisions.index_val == 1 || temp.outofrange.index_val == 1) 
                    {
                        transition = false;
                    }

                    if (temp.outofrange.index_val == 2)
                    {
                        singularityrisk = true;
                    }

                    guidata.Add(temp);
                }

                #endregion

                #region PTP Axis

                else if (cmd.cmdtype == PRC_CommandType.AXIS)
                {
                    // Mirrors the LIN/PTP branch but reads from PTPAxisMove; it applies no
                    // addinterpolate label and does not touch singularityrisk.
                    PRC_GUIData temp = new PRC_GUIData();

                    if (robot.externalaxes.Count > 0)
                    {
                        temp.axvals = AuxMethods.PRC_AxvalVirtualtoReal(cmd.PTPAxisMove.axisvals, robot);
                        temp.outofrange = AuxMethods.PRC_AxvalVirtualtoReal(cmd.isoutofrange, robot);
                        temp.collisions = AuxMethods.PRC_AxvalVirtualtoReal(cmd.iscollision, robot);
                    }
                    else
                    {
                        temp.axvals = cmd.PTPAxisMove.axisvals;
                        temp.outofrange = cmd.isoutofrange;
                        temp.collisions = cmd.iscollision;
                    }
                    temp.cartvals = cmd.PTPAxisMove.cartesianvals;
                    temp.iostate = cmd.PTPAxisMove.iostate;
                    temp.todisplay = visout.splitpt;
                    temp.time = cmd.timestamp;
                    temp.velocity = cmd.PTPAxisMove.speed;
                    temp.cmdid = cmd.cmdid;
                    temp.cmdtype = cmd.cmdtype.ToString();
                    temp.robottype = robot.robotname;
                    temp.toolinfo = tooldata.toolname + " Nr. " + tooldata.toolid.ToString();
                    temp.numbercommands = commandcount.ToString();
                    temp.numextax = numextax;
                    temp.additionaldata = cmd.additionaldata;

                    if (temp.collisions.index_val == 1 || temp.outofrange.index_val == 1)
                    {
                        transition = false;
                    }

                    guidata.Add(temp);
                }

                #endregion

                #region SPLINE an GUI anhängen

                //Falls es sich um ein SPL- oder CIR-Befehl handelt
                else if (cmd.cmdtype == PRC_CommandType.SPL || cmd.cmdtype == PRC_CommandType.CIR)
                {
                    //Saves same Values for all SPL CIR Points
                    int lasttoolindex = cmd.SPLCIRmove.pln_tool.Count - 1;
                    // lasttoolindex is the last index of pln_tool, so axis and cartesian values
                    // come from the final entry: five pln_tool entries give index 4. This assumes
                    // pln_tool is not empty and that axisvals and cartesianvals reach that index.
                    PRC_GUIData temp = new PRC_GUIData();

                    if (robot.externalaxes.Count > 0)
                    {
                        temp.axvals = AuxMethods.PRC_AxvalVirtualtoReal(cmd.SPLCIRmove.axisvals[lasttoolindex], robot);
                        temp.outofrange = AuxMethods.PRC_AxvalVirtualtoReal(cmd.isoutofrange, robot);
                        temp.collisions = AuxMethods.PRC_AxvalVirtualtoReal(cmd.iscollision, robot);
                    }
                    else
                    {
                        temp.axvals = cmd.SPLCIRmove.axisvals[lasttoolindex];
                        temp.outofrange = cmd.isoutofrange;
                        temp.collisions = cmd.iscollision;
                    }
                    temp.cartvals = cmd.SPLCIRmove.cartesianvals[lasttoolindex];
                    temp.iostate = cmd.SPLCIRmove.iostate;
                    temp.todisplay = visout.splitpt;
                    temp.time = cmd.timestamp;
                    // Velocity comes from the first speed entry, while positions come from the
                    // last entry.
                    temp.velocity = cmd.SPLCIRmove.speed[0];
                    temp.cmdid = cmd.cmdid;
                    temp.cmdtype = cmd.cmdtype.ToString();
                    temp.robottype = robot.robotname;
                    temp.toolinfo = tooldata.toolname + " Nr. " + tooldata.toolid.ToString();
                    temp.numbercommands = commandcount.ToString();
                    temp.numextax = numextax;
                    temp.additionaldata = cmd.additionaldata;

                    if (temp.collisions.index_val == 1 || temp.outofrange.index_val == 1)
                    {
                        transition = false;
                    }

                    guidata.Add(temp);
                }
                #endregion
            }

            // The flags are written only on record 0, so readers must look there. With no motion
            // commands the list stays empty and no flags are stored.
            if(guidata.Count > 0)
            {
                guidata[0].goodpath = transition;
                guidata[0].singularityrisk = singularityrisk;
            }

            return guidata;
        }

        /// <summary>
        /// Changes the given records in place and returns the same list object, not a copy; callers
        /// holding guidata see the new todisplay values.
        /// </summary>
        public static List<PRC_GUIData> PRC_PrepareGUI_Update(PRC_PreVisualOut visout, List<PRC_GUIData> guidata)
        {
            List<PRC_GUIData> guioutput;

            for(int i = 0; i < guidata.Count; i++)
            {
                guidata[i].todisplay = visout.splitpt;
            }

            guioutput = guidata;

            return guioutput;
        }

        /// <summary>
        /// Builds a new list holding only the KRL commands, in their original order; the command
        /// objects themselves are shared with allcmds, and an empty input gives an empty list.
        /// </summary>
        public static List<PRC_CommandData> PRC_GetSpecialCMDS(List<PRC_CommandData> allcmds)
        {
            List<PRC_CommandData> newallcmds = new List<PRC_CommandData>();

            foreach (PRC_CommandData cmd in allcmds)
            {
                if (cmd.cmdtype == PRC_CommandType.KRL)
                {
                    newallcmds.Add(cmd);
                }
            }

            return newallcmds;
        }
    }
}
