/*
 * Walks a command list once, in order, and stamps each motion, KRL and wait command with the tool,
 * tool state and IO data in force at that point, and fills unset speeds from the last explicit
 * one. IO and tool-change commands only update that running state and are not kept in the output.
 * Axis moves are collected apart, run through forward kinematics (an iiwa-specific routine for
 * 7-axis robots), and rejoined with the rest before sorting by command id. A final pass copies the
 * status bit of the latest AXIS or PTP move onto the LIN, SPL and CIR moves after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    public partial class MainMethods
    {
        /// <summary>
        /// Replaces the caller's list through ref with the sorted result, so DIGIO, ANIO, UPDTOOL
        /// and any unlisted command types drop out of commanddata after this call.
        /// </summary>
        public static void PRC_AssignToolStatusIO(ref List<PRC_CommandData> commanddata, PRC_RobotData robot, PRC_ToolData tool, PRC_GUISettings GUIsettings)
        {
            // Set by a DIGIO or ANIO command and cleared by the next command that takes an IO
            // state, which gets update = true so the IO change is applied there once.
            bool updstatus;
            // s1spd carries the last explicit speed for AXIS and PTP moves and s2spd the one for
            // LIN, SPL and CIR, each seeded from the GUI start speeds.
            double s1spd, s2spd;
            int ts;
            int rtID = 1;
            string evalstatusbit = "";

            var totalcmds = commanddata.Count;
            var axisdata = new List<PRC_CommandData>();
            var preparedata = new List<PRC_CommandData>();
            var toollist = new List<PRC_ToolData>();
            var iolist = new List<PRC_IOData>();
            // Both lists are seeded, so reading their last element never fails even before any IO
            // or tool command is seen.
            iolist.Add(new PRC_IOData());
            toollist.Add(tool);
            int t1 = 0;
            updstatus = false;
            s1spd = GUIsettings.PTPstartspeed;
            s2spd = GUIsettings.LINstartspeed;
            ts = 0;
            rtID = 1;
            t1 = 0;

            while (t1 < totalcmds)
            {
                var b = commanddata[t1];

                if (b.cmdtype == PRC_CommandType.AXIS)
                {
                    b.PTPAxisMove.toolstate = new PRC_ToolState();
                    // The last tool in toollist is the one active at this point in the program.
                    b.PTPAxisMove.toolstate.tooldata = toollist[toollist.Count - 1];
                    b.PTPAxisMove.toolstate.toolstate = ts;
                    b.PTPAxisMove.iostate.iodata = iolist[iolist.Count - 1];
                    if (updstatus) { b.PTPAxisMove.iostate.update = true; updstatus = false; }

                    // A speed of -1 means unset: with s1spd at 50, an AXIS move at -1 gets 50,
                    // while one at 30 keeps 30 and makes 30 the default for later AXIS and PTP
                    // moves.
                    if (b.PTPAxisMove.speed == -1) { b.PTPAxisMove.speed = s1spd; }
                    else { s1spd = b.PTPAxisMove.speed; }

                    // Axis moves skip preparedata here and rejoin it only after forward kinematics
                    // below.
                    axisdata.Add(b);
                }
                else if (b.cmdtype == PRC_CommandType.LIN)
                {
                    b.LINPTPMove.toolstate = new PRC_ToolState();
                    b.LINPTPMove.toolstate.tooldata = toollist[toollist.Count - 1];
                    b.LINPTPMove.toolstate.toolstate = ts;
                    b.LINPTPMove.iostate.iodata = iolist[iolist.Count - 1];
                    if (updstatus) { b.LINPTPMove.iostate.update = true; updstatus = false; }

                    if (b.LINPTPMove.speed != -1) { s2spd = b.LINPTPMove.speed; }
                    else { b.LINPTPMove.speed = s2spd; }

                    preparedata.Add(b);
                }
                else if (b.cmdtype == PRC_CommandType.PTP)
                {
                    b.LINPTPMove.toolstate = new PRC_ToolState();
                    b.LINPTPMove.toolstate.tooldata = toollist[toollist.Count - 1];
                    b.LINPTPMove.toolstate.toolstate = ts;
                    b.LINPTPMove.iostate.iodata = iolist[iolist.Count - 1];
                    if (updstatus) { b.LINPTPMove.iostate.update = true; updstatus = false; }

                    if (b.LINPTPMove.speed != -1) { s1spd = b.LINPTPMove.speed; }
                    else { b.LINPTPMove.speed = s1spd; }

                    preparedata.Add(b);
                }
                else if (b.cmdtype == PRC_CommandType.SPL || b.cmdtype == PRC_CommandType.CIR)
                {
                    b.SPLCIRmove.toolstate = new PRC_ToolState();
                    b.SPLCIRmove.toolstate.tooldata = toollist[toollist.Count - 1];
                    b.SPLCIRmove.toolstate.toolstate = ts;
                    b.SPLCIRmove.iostate.iodata = iolist[iolist.Count - 1];
                    if (updstatus) { b.SPLCIRmove.iostate.update = true; updstatus = false; }

                    // Each spline or circle point is filled in order: with s2spd at 100, speeds
                    // [-1, 20, -1] become [100, 20, 20].
                    for (int ct = 0; ct < b.SPLCIRmove.speed.Count; ct++)
                    {
                        if (b.SPLCIRmove.speed[ct] == -1) { b.SPLCIRmove.speed[ct] = s2spd; }
                        else { s2spd = b.SPLCIRmove.speed[ct]; }
                    }

                    preparedata.Add(b);
                }
                else if (b.cmdtype == PRC_CommandType.DIGIO || b.cmdtype == PRC_CommandType.ANIO)
                {
                    // IO commands with no move between them are merged onto the previous IO state,
                    // so a DIGIO followed by an ANIO reaches the next move as one combined state.
                    if (updstatus)
                    {
                        var merged = AuxMethods.PRC_MergeIOData(iolist[iolist.Count - 1], b.iovals.iostate.iodata);
                        iolist.Add(merged);
                    }
                    else
                    {
                        iolist.Add(b.iovals.iostate.iodata);
                    }
                    updstatus = true;
                }
                else if (b.cmdtype == PRC_CommandType.UPDTOOL)
                {
                    // A negative state leaves the current tool state unchanged.
                    if (b.changetool.state >= 0) { ts = b.changetool.state; }
                    // A new tool is pushed only when it carries tool values, otherwise the
                    // previous tool stays active.
                    if (b.changetool.tool.toolvals != null) { toollist.Add(b.changetool.tool); }
                }
                else if (b.cmdtype == PRC_CommandType.KRL)
                {
                    b.customkrl.toolstate = new PRC_ToolState();
                    b.customkrl.toolstate.tooldata = toollist[toollist.Count - 1];
                    b.customkrl.toolstate.toolstate = ts;
                    b.customkrl.iostate.iodata = iolist[iolist.Count - 1];
                    if (updstatus) { b.customkrl.iostate.update = true; updstatus = false; }
                    preparedata.Add(b);
                }
                else if (b.cmdtype == PRC_CommandType.WAIT)
                {
                    // WAIT and WAITFOR get a fresh PRC_KRL with empty text built from their id and
                    // hash, so they carry tool and IO state like a KRL command.
                    b.customkrl = new PRC_KRL("", Convert.ToInt32(b.cmdid), b.hash);
                    b.customkrl.toolstate.tooldata = toollist[toollist.Count - 1];
                    b.customkrl.toolstate.toolstate = ts;
                    b.customkrl.iostate.iodata = iolist[iolist.Count - 1];
                    if (updstatus) { b.customkrl.iostate.update = true; updstatus = false; }
                    preparedata.Add(b);
                }
                else if (b.cmdtype == PRC_CommandType.WAITFOR)
                {
                    b.customkrl = new PRC_KRL("", Convert.ToInt32(b.cmdid), b.hash);
                    b.customkrl.toolstate.tooldata = toollist[toollist.Count - 1];
                    b.customkrl.toolstate.toolstate = ts;
                    b.customkrl.iostate.iodata = iolist[iolist.Count - 1];
                    if (updstatus) { b.customkrl.iostate.update = true; updstatus = false; }
                    preparedata.Add(b);
                }
                else if (b.cmdtype == PRC_CommandType.ROBOTEAM)
                {
                    // Team commands get ids rt1, rt2 and so on, counted in the order they appear.
                    b.RoboTeamCMD.RTID = "rt" + rtID.ToString();
                    rtID++;
                    preparedata.Add(b);
                }

                t1++;
            }

            // Whatever the kinematics routine returns is appended after all other commands, so the
            // order is restored by the sort below.
            if (robot.robtype == PRC_KinematicType.robot7dof)
            {
                preparedata.AddRange(iiwaSunriseMethods.PRC_iiwa_ForwardKinematic(axisdata, robot));
            }
            else
            {
                preparedata.AddRange(KinematicMethods.PRC_ForwardKinematic(axisdata, robot));
            }

            // Sorting by cmdid interleaves the kinematics results back into program order; OrderBy
            // is stable, so equal ids keep their relative order.
            var sorteddata = preparedata.OrderBy(x => x.cmdid).ToList();
            evalstatusbit = "";

            // AXIS and PTP entries set the current status bit and the LIN, SPL and CIR moves after
            // them inherit it; moves before any AXIS or PTP get an empty string.
            for (int k = 0; k < sorteddata.Count; k++)
            {
                if (sorteddata[k].cmdtype == PRC_CommandType.AXIS)
                {
                    evalstatusbit = sorteddata[k].PTPAxisMove.statusbit;
                }
                else if (sorteddata[k].cmdtype == PRC_CommandType.LIN)
                {
                    sorteddata[k].LINPTPMove.statusbit = evalstatusbit;
                }
                else if (sorteddata[k].cmdtype == PRC_CommandType.PTP)
                {
                    evalstatusbit = sorteddata[k].LINPTPMove.statusbit;
                }
                else if (sorteddata[k].cmdtype == PRC_CommandType.CIR || sorteddata[k].cmdtype == PRC_CommandType.SPL)
                {
                    sorteddata[k].SPLCIRmove.statusbit = evalstatusbit;
                }
            }

            // The caller's reference now points to the new list, not the list that was passed in.
            commanddata = sorteddata;
            return;
        }
    }
}
