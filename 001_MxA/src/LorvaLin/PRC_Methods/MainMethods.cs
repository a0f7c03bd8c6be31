/*
 * Turns a list of robot commands into a program with explicit start and end moves. Each command is
 * converted to virtual axis values when external axes exist, numbered by its position and
 * tool-axis adjusted. The first motion command is then found and the ids are shifted around it.
 * When that motion is a LIN, CIR or SPL, a PTP approach move is put in front of it. An axis move
 * to the configured start axes can go before everything, and either an axis move to the end axes
 * or an empty KRL command is appended. An empty list is returned when there is no motion command.
 */
using System;
using System.Collections.Generic;
using LorvaLin.PRC_Classes;
using LorvaLin.Geometry;

namespace LorvaLin.PRC_Methods
{
    public partial class MainMethods
    {
        /// <summary>
        /// Returns a new list, but the command objects come from cmddata. Their cmdid and axis
        /// values are written in place, so the caller's list sees those changes.
        /// </summary>
        public static List<PRC_CommandData> PRC_PreprocessData(List<PRC_CommandData> cmddata, PRC_GUISettings settings, PRC_RobotData robot)
        {
            List<PRC_CommandData> newdata = new List<PRC_CommandData>();
            List<PRC_CommandData> alldata = new List<PRC_CommandData>();
            PRC_CommandData firstmove;
            List<PRC_CommandData> result;
            int count = 0;
            int lastpoint;
            while (count < cmddata.Count)
            {
                PRC_CommandData cmd = cmddata[count];

                // Without external axes the axis values pass through unchanged. SPL and CIR moves
                // hold one axis set per point, so every point is converted.
                if (robot.externalaxes.Count > 0)
                {
                    if (cmd.cmdtype == PRC_CommandType.AXIS)
                    {
                        cmd.PTPAxisMove.axisvals = AuxMethods.PRC_AxvalRealtoVirtual(cmd.PTPAxisMove.axisvals, robot);
                    }
                    else if (cmd.cmdtype == PRC_CommandType.LIN | cmd.cmdtype == PRC_CommandType.PTP)
                    {
                        cmd.LINPTPMove.axisvals = AuxMethods.PRC_AxvalRealtoVirtual(cmd.LINPTPMove.axisvals, robot);
                    }
                    else if (cmd.cmdtype == PRC_CommandType.SPL | cmd.cmdtype == PRC_CommandType.CIR)
                    {
                        for (int i = 0; i < cmd.SPLCIRmove.axisvals.Count; i++)
                        {
                            cmd.SPLCIRmove.axisvals[i] = AuxMethods.PRC_AxvalRealtoVirtual(cmd.SPLCIRmove.axisvals[i], robot);
                        }
                    }
                }

                // At first the id is simply the command's index in the input. The renumbering
                // below makes it relative to the first motion.
                cmd.cmdid = count;
                // cmd is passed by ref, so alldata receives whatever this call leaves in cmd.
                AuxMethods.PRC_AdjustToolAxisZ(ref cmd, settings.useZtoolaxis);
                alldata.Add(cmd);

                count++;
            }

            List<PRC_CommandData> prevdata = new List<PRC_CommandData>();

            // A collector counts as motion here but an AXIS move does not. AXIS commands before
            // the first motion are therefore numbered along with the leading commands.
            firstmove = alldata.Find(item => (item.cmdtype == PRC_CommandType.COLLECTOR | item.cmdtype == PRC_CommandType.PTP | item.cmdtype == PRC_CommandType.LIN | item.cmdtype == PRC_CommandType.SPL | item.cmdtype == PRC_CommandType.CIR));
            if (firstmove == null)
            {
                result = new List<PRC_CommandData>();
            }
            else
            {
                // firstid is the index just before the first motion. It is -1 when the motion is
                // the first command.
                double firstid = firstmove.cmdid - 1;

                if (firstid != -1)
                {
                    for (int i = 0; i < Convert.ToInt32(firstid) + 1; i++)
                    {
                        // Commands before the first motion get ids ending at -1. With the motion
                        // at index 3, firstid is 2 and indexes 0, 1 and 2 become -3, -2 and -1.
                        alldata[i].cmdid = alldata[i].cmdid - firstid - 1;
                    }
                }

                if (firstmove != null && firstmove.cmdtype == PRC_CommandType.COLLECTOR)
                {
                    // A collector counts only through the first motion it holds. When it holds
                    // none, the collector itself is kept.
                    PRC_CommandData innermove = firstmove.CMDCollector.cmds.Find(item => (item.cmdtype == PRC_CommandType.LIN | item.cmdtype == PRC_CommandType.PTP | item.cmdtype == PRC_CommandType.CIR | item.cmdtype == PRC_CommandType.SPL));
                    if (innermove != null)
                    {
                        firstmove = innermove;
                    }
                }

                if (firstmove != null && firstmove.cmdtype == PRC_CommandType.LIN)
                {
                    // The LIN is numbered from 1 so the approach PTP built below can take id 0.
                    // Index 3 with firstid 2 gives 3 - 2 = 1, and with firstid -1, index 0 also
                    // becomes 1.
                    for (int i = Convert.ToInt32(firstid + 1); i < alldata.Count; i++)
                    {
                        alldata[i].cmdid = alldata[i].cmdid - firstid;
                    }

                    string prevstate = "";
                    // With ASAXIS, the approach's status comes from forward kinematics of the
                    // start axes with no tool. Any other value is used directly as the status
                    // string.
                    if (settings.initialstatus.Equals("ASAXIS", StringComparison.OrdinalIgnoreCase))
                    {
                        PRC_PTPAxismove axishomeMove = new PRC_PTPAxismove(settings.robot_startax, "C_PTP", 0, null, new PRC_ToolState(new PRC_ToolData("NOTOOL", new PRC_CartesianVals(0, 0, 0, 0, 0, 0, 0), 0, null, false, 0)));
                        prevdata.Add(new PRC_CommandData(axishomeMove, 0));
                        prevdata[prevdata.Count - 1].additionaldata = PRC_AdditionalData.Clone(firstmove.additionaldata);

                        // Seven-axis robots use their own forward kinematics. Only the status bit
                        // of the first returned command is read.
                        if (robot.robtype == PRC_KinematicType.robot7dof)
                        {
                            prevstate = iiwaSunriseMethods.PRC_iiwa_ForwardKinematic(prevdata, robot)[0].PTPAxisMove.statusbit;
                        }
                        else
                        {
                            prevstate = KinematicMethods.PRC_ForwardKinematic(prevdata, robot)[0].PTPAxisMove.statusbit;
                        }
                    }
                    else
                    {
                        prevstate = settings.initialstatus;
                    }

                    // The approach PTP uses the first LIN's target plane (cloned), cartesian
                    // values, axis values, IO state and tool state. Its speed is the configured
                    // start PTP speed and its id is 0.
                    PRC_LINPTPmove linPTPmove = new PRC_LINPTPmove(isLIN: false, AuxMethods.PRC_ClonePLN(firstmove.LINPTPMove.pln_tool), prevstate, "", "C_PTP", settings.PTPstartspeed, firstmove.LINPTPMove.cartesianvals, firstmove.LINPTPMove.axisvals, firstmove.LINPTPMove.iostate, firstmove.LINPTPMove.toolstate);
                    PRC_CommandData linstartPTPmove = new PRC_CommandData(PRC_CommandType.PTP, linPTPmove, 0);
                    linstartPTPmove.additionaldata = PRC_AdditionalData.Clone(firstmove.additionaldata);
                    newdata.Add(linstartPTPmove);
                }
                else if (firstmove != null && (firstmove.cmdtype == PRC_CommandType.CIR | firstmove.cmdtype == PRC_CommandType.SPL))
                {
                    // Here the motion is offset by one more than in the LIN case. Index 3 with
                    // firstid 2 becomes 3 - 2 + 1 = 2, while the approach PTP below keeps id 0.
                    for (int i = Convert.ToInt32(firstid + 1); i < alldata.Count; i++)
                    {
                        alldata[i].cmdid = alldata[i].cmdid - firstid + 1;
                    }

                    string startstate = "";
                    if (settings.initialstatus.Equals("ASAXIS", StringComparison.OrdinalIgnoreCase))
                    {
                        PRC_PTPAxismove axishomeMove = new PRC_PTPAxismove(settings.robot_startax, "C_PTP", 0, null, new PRC_ToolState(new PRC_ToolData("NOTOOL", new PRC_CartesianVals(0, 0, 0, 0, 0, 0, 0), 0, null, false, 0)));
                        prevdata.Add(new PRC_CommandData(axishomeMove, 0));
                        prevdata[prevdata.Count - 1].additionaldata = PRC_AdditionalData.Clone(firstmove.additionaldata);

                        if (robot.robtype == PRC_KinematicType.robot7dof)
                        {
                            startstate = iiwaSunriseMethods.PRC_iiwa_ForwardKinematic(prevdata, robot)[0].PTPAxisMove.statusbit;
                        }
                        else
                        {
                            startstate = KinematicMethods.PRC_ForwardKinematic(prevdata, robot)[0].PTPAxisMove.statusbit;
                        }
                    }
                    else
                    {
                        startstate = settings.initialstatus;
                    }

                    // The approach PTP goes to the first point of the spline or circle at that
                    // point's speed. It uses the move's own interpolation string rather than
                    // C_PTP.
                    PRC_LINPTPmove firstPTPmove = new PRC_LINPTPmove(isLIN: false, firstmove.SPLCIRmove.pln_tool[0], startstate, "", firstmove.SPLCIRmove.interpolation, firstmove.SPLCIRmove.speed[0], firstmove.SPLCIRmove.cartesianvals[0], firstmove.SPLCIRmove.axisvals[0], firstmove.SPLCIRmove.iostate, firstmove.SPLCIRmove.toolstate);
                    PRC_CommandData startPTPmove = new PRC_CommandData(PRC_CommandType.PTP, firstPTPmove, 0);
                    startPTPmove.additionaldata = PRC_AdditionalData.Clone(firstmove.additionaldata);
                    newdata.Add(startPTPmove);
                }
                else
                {
                    // PTP moves, collectors without an inner motion and collectors whose first
                    // inner motion is a PTP get no approach move. The first motion takes id 0, for
                    // example 3 - 2 - 1 = 0.
                    for (int i = Convert.ToInt32(firstid + 1); i < alldata.Count; i++)
                    {
                        alldata[i].cmdid = alldata[i].cmdid - firstid - 1;
                    }
                }

                // A NaN first start axis value turns the start move off. Otherwise its id is one
                // below the smallest id present: leading commands at -3 to -1 give -4, and no
                // leading commands give -1.
                if (!Double.IsNaN(settings.robot_startax.a01_val))
                {
                    double minid = 0;
                    if (newdata.Count > 0)
                    {
                        minid = newdata[0].cmdid;
                    }
                    if (alldata[0].cmdid < minid)
                    {
                        minid = alldata[0].cmdid;
                    }

                    PRC_PTPAxismove startPTPAxmove = new PRC_PTPAxismove(AuxMethods.PRC_AxvalRealtoVirtual(settings.robot_startax, robot), "C_PTP", -1, new PRC_IOState(), new PRC_ToolState());
                    newdata.Insert(0, new PRC_CommandData(startPTPAxmove, minid - 1));
                    // Each inserted move gets a clone of the first motion's additional data rather
                    // than sharing one instance.
                    newdata[0].additionaldata = PRC_AdditionalData.Clone(firstmove.additionaldata);
                }

                // lastpoint only seeds the end move's id. That id is replaced right after by the
                // previous command's id plus one.
                lastpoint = alldata.Count;
                newdata.AddRange(alldata);

                // When not halting at the end, an axis move to the configured end axes follows the
                // last command. Otherwise an empty KRL command is appended, also taking the next
                // id.
                if (!settings.haltatend)
                {
                    PRC_PTPAxismove endPTPAxmove = new PRC_PTPAxismove(AuxMethods.PRC_AxvalRealtoVirtual(settings.robot_endax, robot), "C_PTP", -1, new PRC_IOState(), new PRC_ToolState());
                    newdata.Add(new PRC_CommandData(endPTPAxmove, lastpoint));
                    newdata[newdata.Count - 1].cmdid = newdata[newdata.Count - 2].cmdid + 1;
                    newdata[newdata.Count - 1].additionaldata = PRC_AdditionalData.Clone(firstmove.additionaldata);
                }
                else
                {
                    PRC_CommandData haltcmd = new PRC_CommandData(new PRC_KRL("", 0, 0));
                    haltcmd.cmdid = newdata[newdata.Count - 1].cmdid + 1;
                    newdata.Add(haltcmd);
                }

                result = newdata;
            }

            return result;
        }
    }
}
