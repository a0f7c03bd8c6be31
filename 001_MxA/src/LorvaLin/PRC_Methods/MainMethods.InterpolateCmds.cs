/*
 * Densifies a robot command list in two passes so that each motion is represented by closely
 * spaced points. The first pass splits every LIN move into intermediate LIN commands from the
 * previous end pose. It also replaces every CIR and SPL move with LIN commands placed on its
 * spline points, and inverse kinematics then gives those points their joint values. Originals and
 * generated points are merged by cmdid, whose fractional values place each point between cmdid - 1
 * and its source command, and are passed through PRC_EqualizeKinematics. The second pass inserts
 * AXIS commands with linearly blended joint values before each PTP and AXIS move, fills their tool
 * planes by forward kinematics, and the re-sorted list replaces the caller's list.
 */
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorvaLin.PRC_Methods
{
    public partial class MainMethods
    {
        /// <summary>
        /// Reads cmds[0] before looping, so the list must hold at least one command. robot.robtype
        /// chooses between the 6-axis and the iiwa 7-axis solvers. settings.lininterpolationres
        /// sets the point spacing for LIN and joint moves and the index step for CIR and SPL.
        /// settings.rt_active decides whether generated points get interpolated timestamps. Through
        /// ref, cmds is replaced by a new sorted list rather than edited in place.
        /// </summary>
        public static void PRC_InterpolateCmds(ref List<PRC_CommandData> cmds, PRC_RobotData robot, PRC_GUISettings settings)
        {
            // Commands that pass through the first pass: each original LIN and every command that
            // is not LIN, CIR or SPL. CIR and SPL commands are never added, so only their
            // generated LIN points survive.
            List<PRC_CommandData> cmdstemp = new List<PRC_CommandData>();
            // Generated LIN points from the first pass; their joint values are replaced by inverse
            // kinematics results after the loop.
            List<PRC_CommandData> newcmds = new List<PRC_CommandData>();
            // Receives every command of the sorted first-pass result for the final merge.
            List<PRC_CommandData> templist = new List<PRC_CommandData>();
            // Generated AXIS points from the second pass, which carry only joint values until
            // forward kinematics fills in their planes.
            List<PRC_CommandData> buffer = new List<PRC_CommandData>();
            // External axis types in robot order; entries 0 to 3 go to PRC_AdjustAxval for e01 to
            // e04, and the Count checks below keep those lookups in range.
            List<int> axes = new List<int>();
            foreach (PRC_ExtAxData v in robot.externalaxes)
                axes.Add(v.type);
            // Start state of the current move: the previous command's tool plane, joint values and
            // timestamp.
            Plane oldpln = new Plane();
            PRC_AxVals oldaxval = new PRC_AxVals();
            // Kind of the preceding command; the LIN branch only uses it to detect an AXIS
            // predecessor.
            PRC_CommandType closedlooptype = PRC_CommandType.AXIS;
            // Copy of the most recent AXIS command, seeded with the first command; the LIN branch
            // tests its external axis values.
            PRC_CommandData addnextcmd = new PRC_CommandData(cmds[0]);
            double oldtimestamp = 0.0d;
            int k = 0;
            while (k < cmds.Count)
            {
                // At k == 0 only an AXIS first command seeds the start state; later iterations
                // take it from cmds[k - 1] when that is a motion command, and otherwise keep the
                // values of the last one read.
                if (k == 0 && cmds.Count > 0 && cmds[0].cmdtype == PRC_CommandType.AXIS)
                {
                    oldpln = cmds[0].PTPAxisMove.pln_tool;
                    oldaxval = cmds[0].PTPAxisMove.axisvals;
                    oldtimestamp = cmds[0].timestamp;
                }
                else if (cmds[k - 1].cmdtype == PRC_CommandType.LIN || cmds[k - 1].cmdtype == PRC_CommandType.PTP)
                {
                    closedlooptype = PRC_CommandType.LIN;
                    oldpln = AuxMethods.PRC_ClonePLN(cmds[k - 1].LINPTPMove.pln_tool);
                    oldaxval = cmds[k - 1].LINPTPMove.axisvals;
                    oldtimestamp = cmds[k - 1].timestamp;
                }
                else if (cmds[k - 1].cmdtype == PRC_CommandType.AXIS)
                {
                    closedlooptype = PRC_CommandType.AXIS;
                    oldpln = AuxMethods.PRC_ClonePLN(cmds[k - 1].PTPAxisMove.pln_tool);
                    oldaxval = cmds[k - 1].PTPAxisMove.axisvals;
                    addnextcmd = new PRC_CommandData(cmds[k - 1]);
                    oldtimestamp = cmds[k - 1].timestamp;
                }
                else if (cmds[k - 1].cmdtype == PRC_CommandType.SPL || cmds[k - 1].cmdtype == PRC_CommandType.CIR)
                {
                    closedlooptype = PRC_CommandType.SPL;
                    // A SPL or CIR predecessor ends at the last entries of its plane and
                    // axis-value lists, so those become the start state.
                    oldpln = AuxMethods.PRC_ClonePLN(cmds[k - 1].SPLCIRmove.pln_tool[cmds[k - 1].SPLCIRmove.pln_tool.Count - 1]);
                    oldaxval = cmds[k - 1].SPLCIRmove.axisvals[cmds[k - 1].SPLCIRmove.axisvals.Count - 1];
                    oldtimestamp = cmds[k - 1].timestamp;
                }

                // LIN: emits intermediate LIN points from the start pose toward this target, then
                // keeps the original command as the final point.
                if (cmds[k].cmdtype == PRC_CommandType.LIN)
                {
                    PRC_AxVals targetaxval = cmds[k].LINPTPMove.axisvals;
                    Plane targetpln = cmds[k].LINPTPMove.pln_tool;
                    // After an AXIS move with any nonzero external axis value, the LIN's Cartesian
                    // target is recomputed by forward kinematics from its own joint values, using
                    // a copy of the preceding AXIS command as template. That plane feeds the
                    // distance and the next start pose. The 7-axis case below does the same with
                    // the iiwa solver.
                    if (closedlooptype == PRC_CommandType.AXIS && addnextcmd.PTPAxisMove != null && robot.robtype == PRC_KinematicType.robot6dof
                        && (addnextcmd.PTPAxisMove.axisvals.e01_val != 0d || addnextcmd.PTPAxisMove.axisvals.e02_val != 0d || addnextcmd.PTPAxisMove.axisvals.e03_val != 0d || addnextcmd.PTPAxisMove.axisvals.e04_val != 0d))
                    {
                        PRC_CommandData fkcmd = new PRC_CommandData(cmds[k - 1]);
                        fkcmd.PTPAxisMove.axisvals = cmds[k].LINPTPMove.axisvals;
                        fkcmd.PTPAxisMove.iostate = cmds[k].LINPTPMove.iostate;
                        fkcmd.additionaldata = cmds[k].additionaldata;
                        List<PRC_CommandData> fklist = new List<PRC_CommandData>();
                        fklist.Add(fkcmd);
                        fklist = KinematicMethods.PRC_ForwardKinematic(fklist, robot);
                        targetpln = fklist[0].PTPAxisMove.pln_tool;
                    }
                    else if (closedlooptype == PRC_CommandType.AXIS && addnextcmd.PTPAxisMove != null && robot.robtype == PRC_KinematicType.robot7dof
                        && (addnextcmd.PTPAxisMove.axisvals.e01_val != 0d || addnextcmd.PTPAxisMove.axisvals.e02_val != 0d || addnextcmd.PTPAxisMove.axisvals.e03_val != 0d || addnextcmd.PTPAxisMove.axisvals.e04_val != 0d))
                    {
                        PRC_CommandData fkcmd = new PRC_CommandData(cmds[k - 1]);
                        fkcmd.PTPAxisMove.axisvals = cmds[k].LINPTPMove.axisvals;
                        fkcmd.PTPAxisMove.iostate = cmds[k].LINPTPMove.iostate;
                        fkcmd.additionaldata = cmds[k].additionaldata;
                        List<PRC_CommandData> fklist = new List<PRC_CommandData>();
                        fklist.Add(fkcmd);
                        fklist = iiwaSunriseMethods.PRC_iiwa_ForwardKinematic(fklist, robot);
                        targetpln = fklist[0].PTPAxisMove.pln_tool;
                    }

                    // Straight-line distance between the start and target tool origins; a NaN
                    // result counts as zero length.
                    double dx = Vector3d.Subtract(new Vector3d((PRC_MathSharpDX.Matrix)oldpln.Origin), new Vector3d((PRC_MathSharpDX.Matrix)targetpln.Origin)).Length;
                    if (double.IsNaN(dx))
                        dx = 0d;
                    // dy is the number of points to insert. With resolution 5 and distance 23, dy
                    // is 4.6, Convert.ToInt32 rounds it to 5, and the ratios run from 1/5.6 to
                    // 5/5.6 (about 0.89), so the target itself is not duplicated. A zero distance
                    // still yields 10 / resolution points, e.g. 2 at ratios 1/3 and 2/3 for
                    // resolution 5, so an orientation change in place is still sampled.
                    double dy = Math.Abs(dx / settings.lininterpolationres);
                    if (dy == 0d)
                        dy = 1d / settings.lininterpolationres * 10d;

                    int km = 0;
                    while (km < Convert.ToInt32(dy))
                    {
                        double interporatio = (km + 1) / (dy + 1d);
                        // The blend ends at the tool plane stored in the command.
                        Plane interppln = AuxMethods.PRC_InterpolatePlane(oldpln, cmds[k].LINPTPMove.pln_tool, interporatio);
                        // Each present external axis, up to four, passes its target value through
                        // PRC_AdjustAxval against the start value and its axis type before the
                        // joint values are blended.
                        if (robot.externalaxes.Count > 0)
                            targetaxval.e01_val = AuxMethods.PRC_AdjustAxval(targetaxval.e01_val, oldaxval.e01_val, axes[0]);
                        if (robot.externalaxes.Count > 1)
                            targetaxval.e02_val = AuxMethods.PRC_AdjustAxval(targetaxval.e02_val, oldaxval.e02_val, axes[1]);
                        if (robot.externalaxes.Count > 2)
                            targetaxval.e03_val = AuxMethods.PRC_AdjustAxval(targetaxval.e03_val, oldaxval.e03_val, axes[2]);
                        if (robot.externalaxes.Count > 3)
                            targetaxval.e04_val = AuxMethods.PRC_AdjustAxval(targetaxval.e04_val, oldaxval.e04_val, axes[3]);
                        PRC_AxVals interpaxval = AuxMethods.PRC_InterpolateAxVals(oldaxval, targetaxval, interporatio);
                        PRC_CommandData lindata = new PRC_CommandData(cmds[k]);
                        // cmdid becomes cmdid - 1 + ratio, a fraction below cmdid, so the later
                        // sort by cmdid puts the point ahead of its source command.
                        lindata.cmdid = lindata.cmdid - 1.0d + interporatio;
                        // Cartesian values are derived from the blended plane, with IsToolAxisX
                        // from additionaldata selecting the tool-axis convention.
                        lindata.LINPTPMove.cartesianvals = CodeGenMethods.PRC_PLNtoXYZABC(interppln, cmds[k].additionaldata.IsToolAxisX());
                        lindata.LINPTPMove.axisvals = interpaxval;
                        lindata.LINPTPMove.pln_tool = interppln;
                        lindata.LINPTPMove.iostate.update = false;
                        lindata.additionaldata = cmds[k].additionaldata;
                        // With real-time output active, the timestamp is blended linearly between
                        // the previous and the target timestamps by the same ratio.
                        if (settings.rt_active)
                            lindata.timestamp = oldtimestamp + (cmds[k].timestamp - oldtimestamp) * interporatio;
                        newcmds.Add(lindata);
                        km = km + 1;
                    }

                    oldpln = AuxMethods.PRC_ClonePLN(targetpln);
                    oldaxval = new PRC_AxVals(targetaxval);
                    cmdstemp.Add(cmds[k]);
                }
                else if (cmds[k].cmdtype == PRC_CommandType.CIR)
                {
                    // CIR: replaced by LIN commands on sampled spline points, with the original
                    // not kept. Its first axis-value entry is the joint target for external-axis
                    // adjustment and blending.
                    PRC_AxVals targetaxval = cmds[k].SPLCIRmove.axisvals[0];
                    // The resolution, rounded and at least 1, is used here as a step through
                    // spline indices, not as a distance.
                    int increment = Convert.ToInt32(settings.lininterpolationres);
                    if (increment <= 0)
                        increment = 1;
                    // Sampling starts at spline index 1. For a 10-point spline with increment 3,
                    // indices 1, 4 and 7 are emitted at ratios 2/11, 5/11 and 8/11.
                    int lb = 1;
                    while (lb < cmds[k].SPLCIRmove.spline.Length)
                    {
                        double interporatio = (lb + 1) / (cmds[k].SPLCIRmove.spline.Length + 1d);
                        // Orientation is blended between the first and last tool planes, then the
                        // position is replaced by the spline point, so the points lie on the arc.
                        Plane interppln = AuxMethods.PRC_InterpolatePlane(cmds[k].SPLCIRmove.pln_tool[0], cmds[k].SPLCIRmove.pln_tool[cmds[k].SPLCIRmove.pln_tool.Count - 1], interporatio);
                        interppln.Origin = cmds[k].SPLCIRmove.spline[lb];
                        if (robot.externalaxes.Count > 0)
                            targetaxval.e01_val = AuxMethods.PRC_AdjustAxval(targetaxval.e01_val, oldaxval.e01_val, axes[0]);
                        if (robot.externalaxes.Count > 1)
                            targetaxval.e02_val = AuxMethods.PRC_AdjustAxval(targetaxval.e02_val, oldaxval.e02_val, axes[1]);
                        if (robot.externalaxes.Count > 2)
                            targetaxval.e03_val = AuxMethods.PRC_AdjustAxval(targetaxval.e03_val, oldaxval.e03_val, axes[2]);
                        if (robot.externalaxes.Count > 3)
                            targetaxval.e04_val = AuxMethods.PRC_AdjustAxval(targetaxval.e04_val, oldaxval.e04_val, axes[3]);
                        PRC_AxVals interpaxval = AuxMethods.PRC_InterpolateAxVals(oldaxval, targetaxval, interporatio);
                        // Builds a fresh LIN command, copying interpolation, I/O, status bit and
                        // tool state from the CIR move, and tags additionaldata with
                        // addinterpolate = CIR.
                        PRC_CommandData lindata = new PRC_CommandData();
                        lindata.cmdtype = PRC_CommandType.LIN;
                        lindata.LINPTPMove = new PRC_LINPTPmove();
                        lindata.LINPTPMove.interpolation = cmds[k].SPLCIRmove.interpolation;
                        lindata.LINPTPMove.iostate = cmds[k].SPLCIRmove.iostate;
                        lindata.LINPTPMove.isLIN = true;
                        lindata.LINPTPMove.statusbit = cmds[k].SPLCIRmove.statusbit;
                        lindata.LINPTPMove.toolstate = cmds[k].SPLCIRmove.toolstate;
                        lindata.cmdid = cmds[k].cmdid - 1.0d + interporatio;
                        lindata.LINPTPMove.cartesianvals = CodeGenMethods.PRC_PLNtoXYZABC(interppln, cmds[k].additionaldata.IsToolAxisX());
                        lindata.LINPTPMove.axisvals = interpaxval;
                        lindata.LINPTPMove.pln_tool = interppln;
                        lindata.LINPTPMove.iostate.update = false;
                        lindata.additionaldata = cmds[k].additionaldata;
                        lindata.additionaldata["addinterpolate"] = "CIR";
                        newcmds.Add(lindata);
                        lb += increment;
                    }

                    oldpln = AuxMethods.PRC_ClonePLN(newcmds[newcmds.Count - 1].LINPTPMove.pln_tool);
                    oldaxval = new PRC_AxVals(targetaxval);
                }
                else if (cmds[k].cmdtype == PRC_CommandType.SPL)
                {
                    // SPL: like CIR, replaced by LIN commands on spline points, but orientation is
                    // blended per segment between consecutive main points.
                    PRC_AxVals targetaxval = cmds[k].SPLCIRmove.axisvals[0];
                    int increment = Convert.ToInt32(settings.lininterpolationres);
                    if (increment <= 0)
                        increment = 1;
                    // Each segment pairs consecutive entries of mainindices, and segment mb is
                    // bounded by tool planes mb and mb + 1; main indices 0, 20, 45 give segments
                    // [0,20] and [20,45].
                    List<List<int>> segments = new List<List<int>>();
                    int lq = 0;
                    while (lq < cmds[k].SPLCIRmove.spline.mainindices.Count - 1)
                    {
                        var indices = new List<int>();
                        indices.Add(cmds[k].SPLCIRmove.spline.mainindices[lq]);
                        indices.Add(cmds[k].SPLCIRmove.spline.mainindices[lq + 1]);
                        segments.Add(indices);
                        lq = lq + 1;
                    }

                    int lt = 0;
                    // lt steps by increment from 0; once it passes the last index it is clamped to
                    // Length - 1, so the final spline point is reached and the break after it ends
                    // the loop.
                    while (lt < cmds[k].SPLCIRmove.spline.Length + increment)
                    {
                        if (lt > cmds[k].SPLCIRmove.spline.Length - 1d)
                            lt = Convert.ToInt32(cmds[k].SPLCIRmove.spline.Length - 1d);
                        double interporatio = 0d;
                        Plane plane1 = null;
                        Plane plane2 = null;
                        int mb = 0;
                        // Scans every segment and keeps the last one containing lt. At a shared
                        // boundary the later segment therefore wins with ratio 0, starting from
                        // the same main plane where the earlier one would end at ratio 1.
                        while (mb < segments.Count)
                        {
                            if (lt >= segments[mb][0] && lt <= segments[mb][1])
                            {
                                // Position of lt within its segment: for segment [10, 20] and lt
                                // 14 this is 1 - 6/10 = 0.4.
                                interporatio = 1.0d - Convert.ToDouble(segments[mb][1] - lt) / Convert.ToDouble(segments[mb][1] - segments[mb][0]);
                                plane1 = cmds[k].SPLCIRmove.pln_tool[mb];
                                plane2 = cmds[k].SPLCIRmove.pln_tool[mb + 1];
                            }

                            mb = mb + 1;
                        }

                        // An index that no segment covers produces no point.
                        if (plane1 != null && plane2 != null)
                        {
                            Plane interppln = AuxMethods.PRC_InterpolatePlane(plane1, plane2, interporatio);
                            interppln.Origin = cmds[k].SPLCIRmove.spline[lt];
                            if (robot.externalaxes.Count > 0)
                                targetaxval.e01_val = AuxMethods.PRC_AdjustAxval(targetaxval.e01_val, oldaxval.e01_val, axes[0]);
                            if (robot.externalaxes.Count > 1)
                                targetaxval.e02_val = AuxMethods.PRC_AdjustAxval(targetaxval.e02_val, oldaxval.e02_val, axes[1]);
                            if (robot.externalaxes.Count > 2)
                                targetaxval.e03_val = AuxMethods.PRC_AdjustAxval(targetaxval.e03_val, oldaxval.e03_val, axes[2]);
                            if (robot.externalaxes.Count > 3)
                                targetaxval.e04_val = AuxMethods.PRC_AdjustAxval(targetaxval.e04_val, oldaxval.e04_val, axes[3]);
                            PRC_AxVals interpaxval = AuxMethods.PRC_InterpolateAxVals(oldaxval, targetaxval, interporatio);
                            PRC_CommandData lindata = new PRC_CommandData();
                            lindata.cmdtype = PRC_CommandType.LIN;
                            lindata.LINPTPMove = new PRC_LINPTPmove();
                            lindata.LINPTPMove.interpolation = cmds[k].SPLCIRmove.interpolation;
                            lindata.LINPTPMove.iostate = cmds[k].SPLCIRmove.iostate;
                            lindata.LINPTPMove.isLIN = true;
                            lindata.LINPTPMove.statusbit = cmds[k].SPLCIRmove.statusbit;
                            lindata.LINPTPMove.toolstate = cmds[k].SPLCIRmove.toolstate;
                            // cmdid advances by lt / Length: with 50 spline points, index 25 gives
                            // cmdid - 0.5, and the last index stays below cmdid.
                            lindata.cmdid = cmds[k].cmdid - 1.0d + Convert.ToDouble(lt) / Convert.ToDouble(cmds[k].SPLCIRmove.spline.Length);
                            lindata.LINPTPMove.cartesianvals = CodeGenMethods.PRC_PLNtoXYZABC(interppln, cmds[k].additionaldata.IsToolAxisX());
                            lindata.LINPTPMove.axisvals = interpaxval;
                            lindata.LINPTPMove.pln_tool = interppln;
                            lindata.LINPTPMove.iostate.update = false;
                            lindata.additionaldata = cmds[k].additionaldata;
                            lindata.additionaldata["addinterpolate"] = "SPL";
                            newcmds.Add(lindata);
                            if (lt == cmds[k].SPLCIRmove.spline.Length - 1d)
                                break;
                        }

                        lt += increment;
                    }

                    oldpln = AuxMethods.PRC_ClonePLN(newcmds[newcmds.Count - 1].LINPTPMove.pln_tool);
                    oldaxval = new PRC_AxVals(targetaxval);
                }
                else
                {
                    // PTP, AXIS and other command types pass through unchanged; PTP and AXIS moves
                    // are densified in the second pass.
                    cmdstemp.Add(cmds[k]);
                }

                k = k + 1;
            }

            // Inverse kinematics over all generated LIN points, with the iiwa solver for 7-axis
            // robots; the commands still hold the blended joint values when passed in.
            List<PRC_AxVals> ikvals;
            if (robot.robtype == PRC_KinematicType.robot7dof)
                ikvals = iiwaSunriseMethods.PRC_iiwa_InverseKinematic(newcmds, robot);
            else
                ikvals = KinematicMethods.PRC_InverseKinematic(newcmds, robot);
            // Results are written back by index, replacing the blended joint values of the first
            // ikvals.Count commands.
            int mn = 0;
            while (mn < ikvals.Count)
            {
                newcmds[mn].LINPTPMove.axisvals = ikvals[mn];
                mn = mn + 1;
            }

            cmdstemp.AddRange(newcmds);
            // OrderBy is stable, so a generated point sharing a cmdid with a kept command stays
            // after it; the fractional ids slot each generated point before its source.
            List<PRC_CommandData> sortedcmds = cmdstemp.OrderBy(d => d.cmdid).ToList();
            PRC_EqualizeKinematics(ref sortedcmds, robot, false);
            // The second pass restarts from a fresh start state, seeded only when the sorted list
            // begins with an AXIS command.
            oldpln = new Plane();
            oldaxval = new PRC_AxVals();
            if (sortedcmds.Count > 0 && sortedcmds[0].cmdtype == PRC_CommandType.AXIS)
            {
                oldpln = sortedcmds[0].PTPAxisMove.pln_tool;
                oldaxval = sortedcmds[0].PTPAxisMove.axisvals;
                oldtimestamp = sortedcmds[0].timestamp;
            }

            Plane ptptargetpln = Plane.Unset;
            PRC_AxVals ptptargetaxval = new PRC_AxVals();
            int mq = 0;
            while (mq < sortedcmds.Count)
            {
                // Start state is the previous command's end pose; for LIN and PTP moves whose tool
                // is external, externalToolPln replaces pln_tool.
                if (mq != 0)
                {
                    if (sortedcmds[mq - 1].cmdtype == PRC_CommandType.LIN || sortedcmds[mq - 1].cmdtype == PRC_CommandType.PTP)
                    {
                        if (sortedcmds[mq - 1].LINPTPMove.toolstate.tooldata.isExternal)
                            oldpln = AuxMethods.PRC_ClonePLN(sortedcmds[mq - 1].LINPTPMove.externalToolPln);
                        else
                            oldpln = AuxMethods.PRC_ClonePLN(sortedcmds[mq - 1].LINPTPMove.pln_tool);
                        oldaxval = sortedcmds[mq - 1].LINPTPMove.axisvals;
                        oldtimestamp = sortedcmds[mq - 1].timestamp;
                    }
                    else if (sortedcmds[mq - 1].cmdtype == PRC_CommandType.AXIS)
                    {
                        oldpln = AuxMethods.PRC_ClonePLN(sortedcmds[mq - 1].PTPAxisMove.pln_tool);
                        oldaxval = sortedcmds[mq - 1].PTPAxisMove.axisvals;
                        oldtimestamp = sortedcmds[mq - 1].timestamp;
                    }
                    else if (sortedcmds[mq - 1].cmdtype == PRC_CommandType.SPL || sortedcmds[mq - 1].cmdtype == PRC_CommandType.CIR)
                    {
                        oldpln = AuxMethods.PRC_ClonePLN(sortedcmds[mq - 1].SPLCIRmove.pln_tool[sortedcmds[mq - 1].SPLCIRmove.pln_tool.Count - 1]);
                        oldaxval = sortedcmds[mq - 1].SPLCIRmove.axisvals[sortedcmds[mq - 1].SPLCIRmove.axisvals.Count - 1];
                        oldtimestamp = sortedcmds[mq - 1].timestamp;
                    }
                }

                // PTP and AXIS moves after the first command get intermediate AXIS points with
                // linearly blended joint values, their count set by the Cartesian distance between
                // tool origins.
                if (mq != 0 && (sortedcmds[mq].cmdtype == PRC_CommandType.PTP || sortedcmds[mq].cmdtype == PRC_CommandType.AXIS))
                {
                    if (sortedcmds[mq].cmdtype == PRC_CommandType.AXIS)
                    {
                        ptptargetpln = sortedcmds[mq].PTPAxisMove.pln_tool;
                        ptptargetaxval = sortedcmds[mq].PTPAxisMove.axisvals;
                    }
                    else if (sortedcmds[mq].cmdtype == PRC_CommandType.PTP)
                    {
                        if (sortedcmds[mq].LINPTPMove.toolstate.tooldata.isExternal)
                            ptptargetpln = AuxMethods.PRC_ClonePLN(sortedcmds[mq].LINPTPMove.externalToolPln);
                        else
                            ptptargetpln = sortedcmds[mq].LINPTPMove.pln_tool;
                        ptptargetaxval = sortedcmds[mq].LINPTPMove.axisvals;
                    }

                    double dist = Vector3d.Subtract(new Vector3d((PRC_MathSharpDX.Matrix)oldpln.Origin), new Vector3d((PRC_MathSharpDX.Matrix)ptptargetpln.Origin)).Length;
                    if (double.IsNaN(dist))
                        dist = 0d;
                    // Unlike the LIN branch there is no minimum, so a target within half a
                    // resolution step gets no points even if joints turn. Distance 12 with
                    // resolution 5 gives 2.4, rounded to 2, at ratios 1/3 and 2/3.
                    int steps = Convert.ToInt32(Math.Abs(dist / settings.lininterpolationres));
                    int nc = 0;
                    while (nc < steps)
                    {
                        double interporatio = (nc + 1d) / (steps + 1d);
                        PRC_AxVals interpaxval = AuxMethods.PRC_InterpolateAxVals(oldaxval, ptptargetaxval, interporatio);
                        PRC_CommandData ptpdata = new PRC_CommandData();
                        // A PTP source becomes an AXIS command whose new PTPAxisMove carries the
                        // blended joints plus speed, I/O and tool state from its LINPTPMove. An
                        // AXIS source only has its joint values replaced. Either way cmdid is
                        // cmdid - 1 + ratio.
                        if (sortedcmds[mq].cmdtype == PRC_CommandType.PTP)
                        {
                            ptpdata = new PRC_CommandData(sortedcmds[mq]);
                            ptpdata.cmdid = ptpdata.cmdid - 1.0d + interporatio;
                            ptpdata.PTPAxisMove = new PRC_PTPAxismove(interpaxval, "", ptpdata.LINPTPMove.speed, ptpdata.LINPTPMove.iostate, ptpdata.LINPTPMove.toolstate);
                            ptpdata.cmdtype = PRC_CommandType.AXIS;
                            ptpdata.PTPAxisMove.iostate.update = false;
                        }
                        else if (sortedcmds[mq].cmdtype == PRC_CommandType.AXIS)
                        {
                            ptpdata = new PRC_CommandData(sortedcmds[mq]);
                            ptpdata.cmdid = ptpdata.cmdid - 1.0d + interporatio;
                            ptpdata.PTPAxisMove.axisvals = interpaxval;
                            ptpdata.PTPAxisMove.iostate.update = false;
                        }

                        if (settings.rt_active)
                            ptpdata.timestamp = oldtimestamp + (sortedcmds[mq].timestamp - oldtimestamp) * interporatio;
                        buffer.Add(ptpdata);
                        nc = nc + 1;
                    }

                    oldaxval = new PRC_AxVals(ptptargetaxval);
                    oldpln = AuxMethods.PRC_ClonePLN(ptptargetpln);
                }

                // Every sorted command is kept, whether or not points were inserted before it.
                templist.Add(sortedcmds[mq]);
                mq = mq + 1;
            }

            // Forward kinematics computes the tool planes of the generated AXIS points from their
            // joint values, with the iiwa solver for 7-axis robots.
            if (robot.robtype == PRC_KinematicType.robot7dof)
                buffer = iiwaSunriseMethods.PRC_iiwa_ForwardKinematic(buffer, robot);
            else
                buffer = KinematicMethods.PRC_ForwardKinematic(buffer, robot);
            templist.AddRange(buffer);
            // Merge and re-sort by cmdid so each AXIS point lands before its source command, then
            // hand the new list back through the ref parameter.
            var tempsort = templist.OrderBy(d => d.cmdid).ToList();
            cmds = tempsort;
        }
    }
}
