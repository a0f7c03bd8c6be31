using System.Collections.Generic;
using LorvaLin.PRC_Classes;
using LorvaLin.Geometry;
namespace LorvaLin.PRC_Methods
{
    public partial class MainMethods
    {
        /// <summary>
        /// Assigns each command its time stamp in place. The list must hold at least one command. A
        /// wait command's incoming time stamp is read as its wait time.
        /// </summary>
        public static void PRC_SetTimecode(ref List<PRC_CommandData> cmds, PRC_RobotData robot, PRC_GUISettings settings)
        {
            // This names the same list, not a copy, so every change below is made to the caller's
            // list.
            List<PRC_CommandData> newcmds = cmds;
            int numcmds = newcmds.Count;

            // At the beginning, time stamp is set to 0
            double currtimestamp = 0;
            newcmds[0].timestamp = 0;
            // Positions of previous and current commands
            Point3d p1 = new Point3d();
            Point3d p2 = new Point3d();
            // Axis values of previous and current commands
            PRC_AxVals a1 = new PRC_AxVals();
            PRC_AxVals a2 = new PRC_AxVals();
            // Speed and distance between current and previous commands
            double end_speed = 0.0;
            double d = 0.0;
            // Duration of the current command
            double t = 0.0;

            for (int j = 1; j < numcmds; j++)
            {
                PRC_CommandData prevCommand = newcmds[j - 1];
                // Access command data of current command
                PRC_CommandData currCommand = newcmds[j];

                if (currCommand.cmdtype == PRC_CommandType.WAIT)
                {
                    // The time stamp of a wait command holds its wait time
                    double waittime = currCommand.timestamp;

                    // Index offset to the last movement command before the wait command
                    int prevIndex = 1;
                    while (prevIndex < 100 && prevIndex <= j)
                    {
                        PRC_CommandType prevType = newcmds[j - prevIndex].cmdtype;
                        // Only these five types count as movements for the wait lookup.
                        if (prevType == PRC_CommandType.LIN || prevType == PRC_CommandType.AXIS || prevType == PRC_CommandType.PTP || prevType == PRC_CommandType.CIR || prevType == PRC_CommandType.SPL)
                        {
                            break;
                        }
                        prevIndex++;
                    }

                    // If no movement is found within 99 commands, the wait command stays unchanged
                    // and adds no time.
                    if (prevIndex < 100 && prevIndex <= j)
                    {
                        // Replace the wait command by a copy of the last movement command that carries the wait command's IO state
                        PRC_CommandData waitCommand = new PRC_CommandData(newcmds[j - prevIndex]);
                        waitCommand.PRC_SetIOState(newcmds[j].customkrl.iostate);
                        newcmds[j] = waitCommand;
                        // The wait time was read before the replacement, because the copy's time
                        // stamp is overwritten here.
                        newcmds[j].timestamp = currtimestamp + waittime;
                        currtimestamp += waittime;
                    }
                    continue;
                }

                // Set start position and start axis values from the previous command
                if (prevCommand.cmdtype == PRC_CommandType.AXIS)
                {
                    p1 = prevCommand.PTPAxisMove.pln_tool.Origin;
                    a1 = prevCommand.PTPAxisMove.axisvals;
                }
                else if (prevCommand.cmdtype == PRC_CommandType.PTP || prevCommand.cmdtype == PRC_CommandType.LIN)
                {
                    p1 = prevCommand.LINPTPMove.pln_tool.Origin;
                    if (prevCommand.LINPTPMove.toolstate.tooldata.isExternal)
                    {
                        p1 = prevCommand.LINPTPMove.externalToolPln.Origin;
                    }
                    a1 = prevCommand.LINPTPMove.axisvals;
                }
                else if (prevCommand.cmdtype == PRC_CommandType.CIR || prevCommand.cmdtype == PRC_CommandType.SPL)
                {
                    // A curve's end pose is its last plane and last axis values.
                    p1 = prevCommand.SPLCIRmove.pln_tool[prevCommand.SPLCIRmove.pln_tool.Count - 1].Origin;
                    a1 = prevCommand.SPLCIRmove.axisvals[prevCommand.SPLCIRmove.axisvals.Count - 1];
                }

                if (currCommand.cmdtype == PRC_CommandType.AXIS)
                {
                    // Set end position
                    p2 = currCommand.PTPAxisMove.pln_tool.Origin;

                    // Distance beween p1 and p2
                    Vector3d subtr = Point3d.Subtract(p2, p1);
                    d = subtr.Length;

                    // Set end axis values for axis-specific velocity check
                    a2 = currCommand.PTPAxisMove.axisvals;

                    // Speed percentage relative to 10m/s
                    end_speed = 10000 * currCommand.PTPAxisMove.speed;
                }
                else if (currCommand.cmdtype == PRC_CommandType.PTP || currCommand.cmdtype == PRC_CommandType.LIN)
                {
                    // Set end position
                    p2 = currCommand.LINPTPMove.pln_tool.Origin;
                    bool ext2 = currCommand.LINPTPMove.toolstate.tooldata.isExternal;
                    if (ext2)
                    {
                        p2 = currCommand.LINPTPMove.externalToolPln.Origin;
                    }

                    // Distance between p1 and p2
                    Vector3d subtr = Point3d.Subtract(p2, p1);
                    d = subtr.Length;

                    // Set end axis values for axis-specific velocity check
                    a2 = currCommand.LINPTPMove.axisvals;

                    if (currCommand.LINPTPMove.isLIN)
                    {
                        // Convert m/s to mm/s
                        end_speed = currCommand.LINPTPMove.speed * 1000;
                    }
                    else
                    {
                        // Speed percentage relative to 10m/s
                        end_speed = 10000 * currCommand.LINPTPMove.speed;
                    }
                }
                else if (currCommand.cmdtype == PRC_CommandType.CIR || currCommand.cmdtype == PRC_CommandType.SPL)
                {
                    // Total movement length
                    d = currCommand.SPLCIRmove.spline.Length;
                    end_speed = 0;

                    // Add speeds of all segments
                    for (int curr_seg = 0; curr_seg < currCommand.SPLCIRmove.speed.Count; curr_seg++)
                    {
                        end_speed += currCommand.SPLCIRmove.speed[curr_seg];
                    }

                    // Average speed in mm/s
                    end_speed = end_speed / currCommand.SPLCIRmove.speed.Count * 1000;

                    // Axis values of start and end point of the curve
                    a1 = currCommand.SPLCIRmove.axisvals[0];
                    a2 = currCommand.SPLCIRmove.axisvals[currCommand.SPLCIRmove.axisvals.Count - 1];
                }
                else
                {
                    // With zero distance the duration comes only from the minimum below.
                    d = 0;
                    end_speed = 1;
                }

                // A zero speed would make d / end_speed infinite or undefined, so 100 mm/s is used
                // instead.
                if (end_speed == 0)
                {
                    end_speed = 100;
                }

                // Duration of trajectory
                t = d / end_speed;

                // Axis-specific velocity percentage and resulting duration
                double max_vel_percent = 100;
                double max_ax_speed = 0;
                if (currCommand.cmdtype == PRC_CommandType.PTP)
                {
                    max_vel_percent = currCommand.LINPTPMove.speed;
                    // The result is compared directly with t, so it is used as a duration.
                    max_ax_speed = AuxMethods.PRC_AxisSpeed(max_vel_percent, a1, a2, robot.robotgeo.axvel, false);
                }
                else if (currCommand.cmdtype == PRC_CommandType.AXIS)
                {
                    max_vel_percent = currCommand.PTPAxisMove.speed;
                    max_ax_speed = AuxMethods.PRC_AxisSpeed(max_vel_percent, a1, a2, robot.robotgeo.axvel, false);
                }
                else if (currCommand.cmdtype == PRC_CommandType.LIN)
                {
                    max_vel_percent = 100;
                    // The last argument differs by whether the move covers any distance, so a move
                    // with no distance still gets an axis-based duration.
                    bool hasDistance = t > 0;
                    if (hasDistance)
                    {
                        max_ax_speed = AuxMethods.PRC_AxisSpeed(max_vel_percent, a1, a2, robot.robotgeo.axvel, true);
                    }
                    else
                    {
                        max_ax_speed = AuxMethods.PRC_AxisSpeed(max_vel_percent, a1, a2, robot.robotgeo.axvel, false);
                    }
                }

                // Use the axis-specific duration if the axes need longer
                if (max_ax_speed > t)
                {
                    t = max_ax_speed;
                }

                // Every command takes at least a minimal amount of time
                if (t == 0)
                {
                    // The minimum keeps time stamps strictly increasing after each move.
                    t = 1e-06;
                }

                // Add time difference for execution time of current command to current time stamp
                currCommand.timestamp = currtimestamp + t;
                currtimestamp += t;
            }

            // Stretch or shrink the commands of each time block to the block's set duration
            if (settings.usetimeblocks)
            {
                bool isBlocking = false;
                int blockStartID = -1;
                int blockID = -1;

                for (int k = 0; k <= numcmds; k++)
                {
                    int currBlockID = k < numcmds ? newcmds[k].additionaldata.GetTimeBlockID() : -1;

                    // An ID of -1 means the command belongs to no time block.
                    if (currBlockID != -1 && !isBlocking)
                    {
                        // Start of a new time block
                        blockStartID = k;
                        blockID = currBlockID;
                        isBlocking = true;
                    }
                    else if (isBlocking && currBlockID != blockID)
                    {
                        // The previous command ended the time block
                        double t1 = newcmds[blockStartID].timestamp;
                        // The set duration is stored on the block's last command.
                        double t2 = newcmds[k - 1].additionaldata.GetTimeBlockVal() + t1;
                        double t3 = newcmds[k - 1].timestamp;
                        // For example, a block that starts at 2 and ends at 5 with a set value of
                        // 6 gives t2 = 8 and r2 = 6 / 3 = 2.
                        double r2 = (t2 - t1) / (t3 - t1);

                        double dt_add = 0;

                        // Array of time stamps
                        List<double> times_new = new List<double>();

                        // The first command of the block keeps its stamp. Everything after it is
                        // recomputed.
                        for (int l = blockStartID + 1; l < numcmds; l++)
                        {
                            if (l > k - 1)
                            {
                                // Commands after the block are shifted by the change of the block's duration
                                times_new.Add(newcmds[l].timestamp + dt_add);
                            }
                            else
                            {
                                // Commands inside the block are scaled to the block's duration
                                times_new.Add(newcmds[l - 1].timestamp + (newcmds[l].timestamp - newcmds[l - 1].timestamp) * r2 + dt_add);
                                // After the block's last command this equals t2 - t3, which is 3
                                // in the example above.
                                dt_add = times_new[times_new.Count - 1] - newcmds[l].timestamp;
                            }
                        }

                        int timeIndex = 0;
                        // Assign new time stamps
                        for (int l = blockStartID + 1; l < numcmds; l++)
                        {
                            newcmds[l].timestamp = times_new[timeIndex];
                            timeIndex++;
                        }

                        isBlocking = currBlockID != -1;
                        blockStartID = isBlocking ? k : -1;
                        blockID = currBlockID;
                    }
                }
            }

            cmds = newcmds;
            return;
        }
    }
}
