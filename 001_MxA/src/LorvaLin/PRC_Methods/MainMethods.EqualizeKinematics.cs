/*
 * Rewrites a list of robot commands so that each move's joint values line up with the position
 * reached just before it. It walks the commands in order and passes the joint values of PTP, LIN,
 * CIR, SPL and some AXIS moves through AuxMethods.PRC_AdjustAxval, together with a previous target
 * that is carried from one command to the next. While doing so it records tool states beside the
 * kept commands and notes whether neighbouring tools differ. If they do and processtoolchange is
 * set, a second pass inserts an AXIS move marked with hash -2048 after each LIN, PTP, SPL or CIR
 * whose tool id differs from the next command's tool, and runs forward kinematics on that move.
 * The caller's reference is then replaced by the resulting list.
 */
using LorvaLin.PRC_Classes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorvaLin.PRC_Methods

{
    public partial class MainMethods
    {

        // Méthode d'ajustement des cinématiques
        public static void PRC_EqualizeKinematics(ref List<PRC_CommandData> cmds, PRC_RobotData robot, bool processtoolchange)
        {
            int cnt = cmds.Count; //Nombre de commandes
            // Filled in step with equalizedcmds: motion commands add their own tool, and WAIT,
            // WAITFOR and ROBOTEAM repeat one. This lets the tool-change pass read tools[j + 1] as
            // the tool of the command after index j.
            List<PRC_ToolState> tools = new List<PRC_ToolState>(); //La liste des outils utilisés
            bool isToolChanged = false;
            List<int> extaxtype = new List<int>(); //Type des axes externes 
            // Padding count so that extaxtype holds four entries, read below as extaxtype[0] to
            // extaxtype[3]. For example, one configured external axis gives 4 - 1 = 3 entries of
            // -1. With more than four configured axes this is negative, the padding loop is
            // skipped and only the first four types are read.
            int extandeadzeroaxnum = 4 - robot.externalaxes.Count; //Le nombre d'axes externes non configurés

            // Scratch variables reused by the tool-change pass for each inserted move.
            List<PRC_CommandData> extaxmovecmds; //Les commandes
            int hash;
            PRC_AxVals axisvals;
            PRC_PTPAxismove newaxismove;

            // Receives each command handled by the switch below, in input order.
            List<PRC_CommandData> equalizedcmds = new List<PRC_CommandData>();
            List<PRC_CommandData> processedcmds; //New list for added tool change commands

            // The types of the configured external axes, in order, are passed to PRC_AdjustAxval
            // for e01 onward. The value -1 fills the slots of unconfigured axes.
            for (int i = 0; i < robot.externalaxes.Count; i++)
            {
                extaxtype.Add(robot.externalaxes[i].type); //Recording the external axes
            }
            for (int n = 0; n < extandeadzeroaxnum; n++)
            {
                extaxtype.Add(-1);
            }

            // Starting reference for the first command's adjustment. When the list opens with an
            // AXIS move, that move's own joint values are used instead, so adjusting it starts
            // from its own values.
            PRC_AxVals prevtarget = new PRC_AxVals(0, -90, 90, 0, 0, 0, 0, 0, 0, 0, 0); //La position atteinte précédente
            if (cnt > 0 && cmds[0].cmdtype == PRC_CommandType.AXIS)
            {
                prevtarget = new PRC_AxVals(cmds[0].PTPAxisMove.axisvals);
            }

            #region Lauch Equalization
            //Launching the equalisation
            for (int q = 0; q < cnt; q++)
            {
                PRC_CommandData cmd = cmds[q];
                switch (cmd.cmdtype)
                {
                    // An AXIS move takes one of three paths. It is either the last command of the
                    // list, an ordinary move kept as given, or a move marked with hash -2048,
                    // which is adjusted like a LIN or PTP. The tool-change pass gives its inserted
                    // moves that -2048 marker.
                    case PRC_CommandType.AXIS:
                        tools.Add(cmd.PTPAxisMove.toolstate);
                        // The position test comes before the hash test, so a last AXIS move always
                        // takes this path whatever its hash. Here a01 to a05 stay as given, and
                        // only a06 (when allowed) and the external axes are adjusted.
                        if (q == cnt - 1)
                        {
                            PRC_AxVals lastaxisvals;
                            // a06 is adjusted only when its maximum limit exceeds 360. For
                            // example, a limit of 370 takes this branch, while a limit of 360
                            // leaves a06 unchanged in the else branch.
                            if (robot.robotgeo.max_axlimit.a06_val > 360)
                            {
                                lastaxisvals = new PRC_AxVals(cmd.PTPAxisMove.axisvals.a01_val,
                                                              cmd.PTPAxisMove.axisvals.a02_val,
                                                              cmd.PTPAxisMove.axisvals.a03_val,
                                                              cmd.PTPAxisMove.axisvals.a04_val,
                                                              cmd.PTPAxisMove.axisvals.a05_val,
                                                              AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.a06_val, prevtarget.a06_val, 1),
                                                              AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e01_val, prevtarget.e01_val, extaxtype[0]),
                                                              AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e02_val, prevtarget.e02_val, extaxtype[1]),
                                                              AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e03_val, prevtarget.e03_val, extaxtype[2]),
                                                              AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e04_val, prevtarget.e04_val, extaxtype[3]),
                                                              0);
                            }
                            else
                            {
                                lastaxisvals = new PRC_AxVals(cmd.PTPAxisMove.axisvals.a01_val,
                                                              cmd.PTPAxisMove.axisvals.a02_val,
                                                              cmd.PTPAxisMove.axisvals.a03_val,
                                                              cmd.PTPAxisMove.axisvals.a04_val,
                                                              cmd.PTPAxisMove.axisvals.a05_val,
                                                              cmd.PTPAxisMove.axisvals.a06_val,
                                                              AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e01_val, prevtarget.e01_val, extaxtype[0]),
                                                              AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e02_val, prevtarget.e02_val, extaxtype[1]),
                                                              AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e03_val, prevtarget.e03_val, extaxtype[2]),
                                                              AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e04_val, prevtarget.e04_val, extaxtype[3]),
                                                              0);
                            }
                            // Writes the adjusted joint values back into the command before it is
                            // kept.
                            cmd.PTPAxisMove.axisvals = lastaxisvals;
                            prevtarget = lastaxisvals;
                            equalizedcmds.Add(cmd);
                        }
                        else if (cmd.hash != -2048)
                        {
                            // An AXIS move without the -2048 marker is kept exactly as given, and
                            // its values become the reference for the next command.
                            prevtarget = cmd.PTPAxisMove.axisvals;
                            equalizedcmds.Add(cmd);
                        }
                        else
                        {
                            // Only a01, a04, a06 and the external axes go through PRC_AdjustAxval
                            // against the previous target; a02, a03 and a05 are copied unchanged.
                            // The robot axes pass type 1. LIN, PTP, SPL and CIR below follow the
                            // same pattern.
                            axisvals = new PRC_AxVals(AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.a01_val, prevtarget.a01_val, 1),
                                                      cmd.PTPAxisMove.axisvals.a02_val,
                                                      cmd.PTPAxisMove.axisvals.a03_val,
                                                      AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.a04_val, prevtarget.a04_val, 1),
                                                      cmd.PTPAxisMove.axisvals.a05_val,
                                                      AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.a06_val, prevtarget.a06_val, 1),
                                                      AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e01_val, prevtarget.e01_val, extaxtype[0]),
                                                      AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e02_val, prevtarget.e02_val, extaxtype[1]),
                                                      AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e03_val, prevtarget.e03_val, extaxtype[2]),
                                                      AuxMethods.PRC_AdjustAxval(cmd.PTPAxisMove.axisvals.e04_val, prevtarget.e04_val, extaxtype[3]),
                                                      0);
                            cmd.PTPAxisMove.axisvals = axisvals;
                            prevtarget = axisvals;
                            equalizedcmds.Add(cmd);
                        }
                        break;
                    case PRC_CommandType.PTP:
                    case PRC_CommandType.LIN:
                        // The tool is recorded before adjustment so that this command has its
                        // matching entry in tools.
                        tools.Add(cmd.LINPTPMove.toolstate);
                        PRC_AxVals linptpvals = new PRC_AxVals(AuxMethods.PRC_AdjustAxval(cmd.LINPTPMove.axisvals.a01_val, prevtarget.a01_val, 1),
                                                               cmd.LINPTPMove.axisvals.a02_val,
                                                               cmd.LINPTPMove.axisvals.a03_val,
                                                               AuxMethods.PRC_AdjustAxval(cmd.LINPTPMove.axisvals.a04_val, prevtarget.a04_val, 1),
                                                               cmd.LINPTPMove.axisvals.a05_val,
                                                               AuxMethods.PRC_AdjustAxval(cmd.LINPTPMove.axisvals.a06_val, prevtarget.a06_val, 1),
                                                               AuxMethods.PRC_AdjustAxval(cmd.LINPTPMove.axisvals.e01_val, prevtarget.e01_val, extaxtype[0]),
                                                               AuxMethods.PRC_AdjustAxval(cmd.LINPTPMove.axisvals.e02_val, prevtarget.e02_val, extaxtype[1]),
                                                               AuxMethods.PRC_AdjustAxval(cmd.LINPTPMove.axisvals.e03_val, prevtarget.e03_val, extaxtype[2]),
                                                               AuxMethods.PRC_AdjustAxval(cmd.LINPTPMove.axisvals.e04_val, prevtarget.e04_val, extaxtype[3]),
                                                               0);
                        // When a turn string is present, PRC_StatusAdjust reworks the adjusted
                        // values with it. Its result, not the plain adjustment, is stored in the
                        // command and becomes the next reference.
                        if (!string.IsNullOrEmpty(cmd.LINPTPMove.turnbit))
                        {
                            linptpvals = new PRC_AxVals(KinematicMethods.PRC_StatusAdjust(linptpvals, cmd.LINPTPMove.turnbit));
                        }
                        cmd.LINPTPMove.axisvals = linptpvals;
                        prevtarget = linptpvals;
                        equalizedcmds.Add(cmd);
                        break;
                    case PRC_CommandType.CIR:
                    case PRC_CommandType.SPL:
                        // One tool entry is recorded for the whole SPL or CIR command, even though
                        // it carries several points.
                        tools.Add(cmd.SPLCIRmove.toolstate);
                        {
                            int axiscnt = cmd.SPLCIRmove.axisvals.Count();
                            int axn = 0;

                            // prevtarget is updated inside this loop. Every point of the
                            // SPL/CIR move is matched against the preceding point.
                            while (axn < axiscnt)
                            {
                                // Each point is adjusted against the point before it, and the
                                // first point against the previous command's target. Points P0, P1
                                // and P2 are therefore matched as P0 against prevtarget, P1
                                // against the adjusted P0, and P2 against the adjusted P1.
                                var splcirvals = new PRC_AxVals(
                                    AuxMethods.PRC_AdjustAxval(cmd.SPLCIRmove.axisvals[axn].a01_val, prevtarget.a01_val, 1),
                                    cmd.SPLCIRmove.axisvals[axn].a02_val,
                                    cmd.SPLCIRmove.axisvals[axn].a03_val,
                                    AuxMethods.PRC_AdjustAxval(cmd.SPLCIRmove.axisvals[axn].a04_val, prevtarget.a04_val, 1),
                                    cmd.SPLCIRmove.axisvals[axn].a05_val,
                                    AuxMethods.PRC_AdjustAxval(cmd.SPLCIRmove.axisvals[axn].a06_val, prevtarget.a06_val, 1),
                                    AuxMethods.PRC_AdjustAxval(cmd.SPLCIRmove.axisvals[axn].e01_val, prevtarget.e01_val, extaxtype[0]),
                                    AuxMethods.PRC_AdjustAxval(cmd.SPLCIRmove.axisvals[axn].e02_val, prevtarget.e02_val, extaxtype[1]),
                                    AuxMethods.PRC_AdjustAxval(cmd.SPLCIRmove.axisvals[axn].e03_val, prevtarget.e03_val, extaxtype[2]),
                                    AuxMethods.PRC_AdjustAxval(cmd.SPLCIRmove.axisvals[axn].e04_val, prevtarget.e04_val, extaxtype[3]),
                                    0
                                );

                                cmd.SPLCIRmove.axisvals[axn] = splcirvals;
                                prevtarget = splcirvals;
                                axn++;
                            }

                            // After the loop the reference is the last stored point of this move,
                            // which holds the same values as the final splcirvals.
                            prevtarget = cmd.SPLCIRmove.axisvals[axiscnt - 1];
                            equalizedcmds.Add(cmd);
                        }
                        break;
                    case PRC_CommandType.WAIT:
                    case PRC_CommandType.WAITFOR:
                    case PRC_CommandType.ROBOTEAM:
                        // These commands carry no joint values, so prevtarget is left as it is and
                        // the next motion is still matched against the last move.
                        equalizedcmds.Add(cmd);
                        // WAIT, WAITFOR and ROBOTEAM repeat the last tool (or take the next
                        // motion's tool when none precedes them) so that tools stays
                        // index-aligned with equalizedcmds. The insertion pass relies on tools[j +
                        // 1] being the tool of the command after j.
                        if (tools.Count > 0)
                            tools.Add(tools[tools.Count - 1]);
                        else if (PRC_TryGetFirstTool(cmds, q + 1, out PRC_ToolState firsttool))
                            tools.Add(firsttool);
                        break;
                    // Any other command type is neither kept nor given a tool entry, so it is
                    // absent from the result.
                    default:
                        break;
                }

                //Checking if the tools have been changed
                if (tools.Count > 1 && !(tools[tools.Count - 1] == tools[tools.Count - 2]))
                {
                    // The check runs after every command and compares only the two newest tool
                    // entries with ==. Once set, the flag stays true for the rest of the loop.
                    isToolChanged = true;
                }
            }
            #endregion

            //Determine whether to add tool change commands based on the input flag
            if (isToolChanged && processtoolchange)
            {
                // Second pass: every command except the last is copied. After a LIN, PTP, SPL or
                // CIR whose tool id differs from the tool recorded for the next index, an extra
                // AXIS move is inserted. Example: a LIN with tool A followed by a LIN with tool B
                // gives LIN A, then an AXIS move with tool B at LIN A's joint values, then LIN B.
                processedcmds = new List<PRC_CommandData>();

                #region Tool changes
                // The loop stops one short of the end because it reads tools[j + 1]; the last
                // command is appended after the loop.
                for (int j = 0; j < equalizedcmds.Count - 1; j++)
                {
                    var cmd = equalizedcmds[j];
                    switch (cmd.cmdtype)
                    {
                        // AXIS moves are copied without comparing tools, so a tool change right
                        // after one inserts nothing.
                        case PRC_CommandType.AXIS:
                            processedcmds.Add(cmd);
                            break;
                        case PRC_CommandType.LIN:
                        case PRC_CommandType.PTP:
                            processedcmds.Add(cmd);
                            // Tools are compared by tool id here. Tool states that the earlier ==
                            // check found different but that share an id lead to no insertion.
                            if (cmd.LINPTPMove.toolstate.tooldata.toolid != tools[j + 1].tooldata.toolid)
                            {
                                // The -2048 marker lets the AXIS branch above recognise this move
                                // if the output is equalized again, so its values are adjusted
                                // rather than kept as given.
                                hash = -2048;
                                axisvals = cmd.LINPTPMove.axisvals;
                                // The inserted move stays at the joint values just reached and
                                // carries the next command's tool.
                                newaxismove = new PRC_PTPAxismove(axisvals, "", 10, cmd.LINPTPMove.iostate, tools[j + 1]);

                                extaxmovecmds = new List<PRC_CommandData>();
                                // The new command gets the current cmdid plus one and is given the
                                // same additionaldata as the command it follows.
                                extaxmovecmds.Add(new PRC_CommandData(newaxismove, cmd.cmdid + 1));
                                extaxmovecmds[extaxmovecmds.Count - 1].hash = hash;
                                extaxmovecmds[extaxmovecmds.Count - 1].additionaldata = cmd.additionaldata;
                                // Forward kinematics is run on a one-element list, and the first
                                // element of the returned list is what gets inserted.
                                extaxmovecmds = KinematicMethods.PRC_ForwardKinematic(extaxmovecmds, robot);
                                processedcmds.Add(extaxmovecmds[0]);
                            }
                            break;
                        case PRC_CommandType.SPL:
                        case PRC_CommandType.CIR:
                            processedcmds.Add(cmd);
                            if (cmd.SPLCIRmove.toolstate.tooldata.toolid != tools[j + 1].tooldata.toolid)
                            {
                                hash = -2048;
                                // For SPL and CIR, the inserted move uses the last point of the
                                // curve, the position reached when the curve ends.
                                axisvals = cmd.SPLCIRmove.axisvals[cmd.SPLCIRmove.axisvals.Count - 1];
                                newaxismove = new PRC_PTPAxismove(axisvals, "", 10, cmd.SPLCIRmove.iostate, tools[j + 1]);

                                extaxmovecmds = new List<PRC_CommandData>();
                                extaxmovecmds.Add(new PRC_CommandData(newaxismove, cmd.cmdid + 1));
                                extaxmovecmds[extaxmovecmds.Count - 1].hash = hash;
                                extaxmovecmds[extaxmovecmds.Count - 1].additionaldata = cmd.additionaldata;
                                extaxmovecmds = KinematicMethods.PRC_ForwardKinematic(extaxmovecmds, robot);
                                processedcmds.Add(extaxmovecmds[0]);
                            }
                            break;
                        case PRC_CommandType.WAIT:
                        case PRC_CommandType.WAITFOR:
                        case PRC_CommandType.ROBOTEAM:
                            processedcmds.Add(cmd);
                            break;
                    }
                }
                #endregion

                // The final command is appended unchanged because the loop above never reaches it.
                // equalizedcmds is not empty here, since a tool change needs at least two tool
                // entries and each entry is added alongside a kept command.
                processedcmds.Add(equalizedcmds[equalizedcmds.Count - 1]);
            }
            else
            {
                // Without a tool change, or when processtoolchange is false, the equalized list is
                // used as it is, with no extra moves.
                processedcmds = equalizedcmds;
            }

            // Replaces the caller's list reference with the new list; the list object the caller
            // passed in is not cleared or refilled.
            cmds = processedcmds;
        }

        /// <summary>
        /// Searches cmds from start onward for the first AXIS, PTP, LIN, CIR or SPL command and
        /// returns its tool, skipping commands of other types. It is used when a WAIT, WAITFOR or
        /// ROBOTEAM command comes before any tool has been recorded, so that command can take the
        /// tool of the motion that follows.
        /// </summary>
        private static bool PRC_TryGetFirstTool(List<PRC_CommandData> cmds, int start, out PRC_ToolState tool)
        {
            for (int k = start; k < cmds.Count; k++)
            {
                switch (cmds[k].cmdtype)
                {
                    case PRC_CommandType.AXIS:
                        tool = cmds[k].PTPAxisMove.toolstate;
                        return true;
                    case PRC_CommandType.PTP:
                    case PRC_CommandType.LIN:
                        tool = cmds[k].LINPTPMove.toolstate;
                        return true;
                    case PRC_CommandType.CIR:
                    case PRC_CommandType.SPL:
                        tool = cmds[k].SPLCIRmove.toolstate;
                        return true;
                }
            }
            // When no motion command follows, tool is set to its default and false is returned. In
            // that case the caller adds no tool entry.
            tool = default(PRC_ToolState);
            return false;
        }
    }
}
