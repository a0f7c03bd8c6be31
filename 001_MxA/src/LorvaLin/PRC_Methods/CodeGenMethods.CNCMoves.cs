/*
 * Turns a single motion command into text lines for a CNC-style output. Point-to-point and linear
 * moves become G0 and G1 lines holding X Y Z A B C, followed by up to three external axis words
 * whose letters come from the caller's cncextax list. Circular and spline moves yield only a
 * placeholder line. A separate SPTP formatter writes a brace-wrapped block with S and T bits, and
 * when savespace is set it can write only the values that changed since the previous PTP command.
 * External axis values pass through PRC_AxvalVirtualtoReal before they are written, and NaN is
 * written as zero.
 */
using System.Collections.Generic;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        /// <summary>
        /// Builds the SPTP block for one command. The result holds an optional ";tag" line, then
        /// one SPTP line. In delta mode the SPTP line may be missing, so the list can be empty.
        /// </summary>
        private static List<string> PRC_FormatSPTPTimeBlock(PRC_CommandData currentcmd, PRC_CommandData prevcmd, bool savespace, bool writetag, PRC_RobotData robot)
        {
            List<string> rs = new List<string>();

            string A1A7Only;

            // Only the E1 to E4 output numbers come from this converted copy. The cartesian values
            // and every change test use the command's own values.
            PRC_AxVals calibratedaxval = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.LINPTPMove.axisvals, robot);

            // The tag comment is written only when writetag is true and the tag is neither null
            // nor empty.
            if (writetag == true && currentcmd.additionaldata != null && currentcmd.additionaldata.GetTag() != null && currentcmd.additionaldata.GetTag() != "")
                rs.Add(";" + currentcmd.additionaldata.GetTag());

            if (savespace == true)
            {
                A1A7Only = "";

                // Delta output is used only if the previous command was PTP and its cartesian
                // object is a different instance. When both commands share one instance, nothing
                // could differ, so the full block is written instead.
                if (prevcmd.cmdtype == PRC_CommandType.PTP &&
                    !ReferenceEquals(currentcmd.LINPTPMove.cartesianvals, prevcmd.LINPTPMove.cartesianvals))
                {
                    // Each changed coordinate adds a word with a trailing comma, such as "X
                    // 12.346," for 12.34567, because 0.### rounds to three decimals. The test
                    // compares exact doubles, so a change smaller than the rounding still writes
                    // an entry whose text matches the old value.
                    if (currentcmd.LINPTPMove.cartesianvals.x_val != prevcmd.LINPTPMove.cartesianvals.x_val)
                        A1A7Only += string.Format("X {0:0.###},", currentcmd.LINPTPMove.cartesianvals.x_val);
                    if (currentcmd.LINPTPMove.cartesianvals.y_val != prevcmd.LINPTPMove.cartesianvals.y_val)
                        A1A7Only += string.Format("Y {0:0.###},", currentcmd.LINPTPMove.cartesianvals.y_val);
                    if (currentcmd.LINPTPMove.cartesianvals.z_val != prevcmd.LINPTPMove.cartesianvals.z_val)
                        A1A7Only += string.Format("Z {0:0.###},", currentcmd.LINPTPMove.cartesianvals.z_val);
                    if (currentcmd.LINPTPMove.cartesianvals.a_val != prevcmd.LINPTPMove.cartesianvals.a_val)
                        A1A7Only += string.Format("A {0:0.###},", currentcmd.LINPTPMove.cartesianvals.a_val);
                    if (currentcmd.LINPTPMove.cartesianvals.b_val != prevcmd.LINPTPMove.cartesianvals.b_val)
                        A1A7Only += string.Format("B {0:0.###},", currentcmd.LINPTPMove.cartesianvals.b_val);
                    if (currentcmd.LINPTPMove.cartesianvals.c_val != prevcmd.LINPTPMove.cartesianvals.c_val)
                        A1A7Only += string.Format("C {0:0.###},", currentcmd.LINPTPMove.cartesianvals.c_val);

                    // Change is judged on the raw axis values, but the written number is the
                    // calibrated one. If the current value is NaN, the axis is left out of the
                    // delta entirely; one unused before and given now is written.
                    if (!double.IsNaN(currentcmd.LINPTPMove.axisvals.e01_val))
                    {
                        // The entry is written only when the raw value differs. If the previous
                        // value was NaN, the comparison with NaN is always true, so the axis is
                        // written.
                        if (currentcmd.LINPTPMove.axisvals.e01_val != prevcmd.LINPTPMove.axisvals.e01_val)
                            A1A7Only += string.Format("E1 {0:0.###},", AuxMethods.PRC_NaNtoZero(calibratedaxval.e01_val));
                    }
                    if (!double.IsNaN(currentcmd.LINPTPMove.axisvals.e02_val))
                    {
                        if (currentcmd.LINPTPMove.axisvals.e02_val != prevcmd.LINPTPMove.axisvals.e02_val)
                            A1A7Only += string.Format("E2 {0:0.###},", AuxMethods.PRC_NaNtoZero(calibratedaxval.e02_val));
                    }
                    if (!double.IsNaN(currentcmd.LINPTPMove.axisvals.e03_val))
                    {
                        if (currentcmd.LINPTPMove.axisvals.e03_val != prevcmd.LINPTPMove.axisvals.e03_val)
                            A1A7Only += string.Format("E3 {0:0.###},", AuxMethods.PRC_NaNtoZero(calibratedaxval.e03_val));
                    }
                    if (!double.IsNaN(currentcmd.LINPTPMove.axisvals.e04_val))
                    {
                        if (currentcmd.LINPTPMove.axisvals.e04_val != prevcmd.LINPTPMove.axisvals.e04_val)
                            A1A7Only += string.Format("E4 {0:0.###},", AuxMethods.PRC_NaNtoZero(calibratedaxval.e04_val));
                    }

                    // If no coordinate or axis changed, no SPTP line is added, and the status and
                    // turn bits are not written either.
                    if (A1A7Only.Length > 0)
                    {
                        // This drops the trailing comma left by the last appended word. For
                        // example, "X 10,Z 5," becomes "X 10,Z 5".
                        A1A7Only = A1A7Only.Remove(A1A7Only.Length - 1);
                        // The status bit is always written as a binary literal, so a statusbit of
                        // "010" gives S 'B010'. This happens on every path that writes an SPTP
                        // line.
                        A1A7Only = A1A7Only + ", S 'B" + currentcmd.LINPTPMove.statusbit + "'";

                        // The turn word is added only when turnbit has text. An empty or null
                        // turnbit leaves T out entirely.
                        if (string.IsNullOrEmpty(currentcmd.LINPTPMove.turnbit) == false)
                            A1A7Only = A1A7Only + ", T 'B" + currentcmd.LINPTPMove.turnbit + "'";

                        A1A7Only = "SPTP {" + A1A7Only + "} ";
                        rs.Add(A1A7Only);
                    }
                }
                else
                {
                    // The full block is written when the previous command was not PTP or shares
                    // the same cartesian instance. All six cartesian values and all four E values
                    // are written, with NaN E values written as 0.
                    A1A7Only = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}",
                        currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                        currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val,
                        AuxMethods.PRC_NaNtoZero(calibratedaxval.e01_val), AuxMethods.PRC_NaNtoZero(calibratedaxval.e02_val),
                        AuxMethods.PRC_NaNtoZero(calibratedaxval.e03_val), AuxMethods.PRC_NaNtoZero(calibratedaxval.e04_val));

                    A1A7Only = A1A7Only + ", S 'B" + currentcmd.LINPTPMove.statusbit + "'";

                    if (string.IsNullOrEmpty(currentcmd.LINPTPMove.turnbit) == false)
                        A1A7Only = A1A7Only + ", T 'B" + currentcmd.LINPTPMove.turnbit + "'";

                    A1A7Only = "SPTP {" + A1A7Only + "} ";
                    rs.Add(A1A7Only);
                }
            }
            else
            {
                // When savespace is off, the full block is written every time, in the same form as
                // the fallback above.
                A1A7Only = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}",
                    currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                    currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val,
                    AuxMethods.PRC_NaNtoZero(calibratedaxval.e01_val), AuxMethods.PRC_NaNtoZero(calibratedaxval.e02_val),
                    AuxMethods.PRC_NaNtoZero(calibratedaxval.e03_val), AuxMethods.PRC_NaNtoZero(calibratedaxval.e04_val));

                A1A7Only = A1A7Only + ", S 'B" + currentcmd.LINPTPMove.statusbit + "'";

                if (string.IsNullOrEmpty(currentcmd.LINPTPMove.turnbit) == false)
                    A1A7Only = A1A7Only + ", T 'B" + currentcmd.LINPTPMove.turnbit + "'";

                A1A7Only = "SPTP {" + A1A7Only + "} ";
                rs.Add(A1A7Only);
            }
            return rs;
        }

        /// <summary>
        /// Builds one G1 line for a linear move, or returns an empty list when the move repeats the
        /// end point of a preceding circular or spline move.
        /// </summary>
        private static List<string> PRC_FormatLINCNC(PRC_CommandData currentcmd, PRC_CommandData prevcmd, List<string> cncextax, bool savespace,
            bool writetag, PRC_RobotData robot)
        {
            List<string> rs = new List<string>();

            PRC_AxVals calibratedaxval = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.LINPTPMove.axisvals, robot);

            // A CIR or SPL command stores its points in lists, and the last entry of each list is
            // where that move ends.
            if(prevcmd.cmdtype == PRC_CommandType.CIR ||
                prevcmd.cmdtype == PRC_CommandType.SPL)
            {
                // If both the axis values and the cartesian values match that end point, no G1 is
                // produced, so the same point is not written twice. The single & evaluates both
                // comparisons every time.
                if (
                    AuxMethods.PRC_AxvalCompare(prevcmd.SPLCIRmove.axisvals[prevcmd.SPLCIRmove.axisvals.Count - 1], currentcmd.LINPTPMove.axisvals) &
                AuxMethods.PRC_CartCompare(prevcmd.SPLCIRmove.cartesianvals[prevcmd.SPLCIRmove.cartesianvals.Count - 1], currentcmd.LINPTPMove.cartesianvals) == true)
                    return rs;
            }
            
            // The number of configured external axes picks the line layout. cncextax must have at
            // least as many entries as the layout uses, and with more than three axes only the
            // first three are written.
            if(robot.externalaxes.Count == 0)
            {
                string linestring = string.Format("G1 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###}",
                    currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                    currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val);

                rs.Add(linestring);
            }
            else if(robot.externalaxes.Count==1)
            {
                // The letter and value are joined with no space. For example, cncextax[0] = "U"
                // with a converted e01 of 250 gives "U250" at the end of the line.
                string linestring = string.Format("G1 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###} {6}{7:0.###}",
                    currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                    currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val, 
                    cncextax[0], AuxMethods.PRC_NaNtoZero(calibratedaxval.e01_val));

                rs.Add(linestring);
            }
            else if (robot.externalaxes.Count == 2)
            {
                string linestring = string.Format("G1 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###} {6}{7:0.###} {8}{9:0.###}",
                    currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                    currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val, 
                    cncextax[0], AuxMethods.PRC_NaNtoZero(calibratedaxval.e01_val), cncextax[1], AuxMethods.PRC_NaNtoZero(calibratedaxval.e02_val));

                rs.Add(linestring);
            }
            else
            {
                // This branch covers three or more external axes and writes E1 to E3 only.
                string linestring = string.Format("G1 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###} {6}{7:0.###} {8}{9:0.###} {10}{11:0.###}",
                    currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                    currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val, 
                    cncextax[0], AuxMethods.PRC_NaNtoZero(calibratedaxval.e01_val), cncextax[1], AuxMethods.PRC_NaNtoZero(calibratedaxval.e02_val),
                    cncextax[2], AuxMethods.PRC_NaNtoZero(calibratedaxval.e03_val));

                rs.Add(linestring);
            }

            return rs;
        }

        /// <summary>
        /// Circular moves are not converted. The method returns one placeholder line and reads none
        /// of its parameters.
        /// </summary>
        public static List<string> PRC_FormatCIRCNC(PRC_CommandData cmd, bool writetag, bool oriset, PRC_RobotData robot)
        {
            List<string> rs = new List<string>();
            rs.Add("CIR NOT SUPPORTED");
            return rs;
        }

        /// <summary>
        /// Spline moves get the same treatment: one placeholder line, with no parameter read.
        /// </summary>
        private static List<string> PRC_FormatSPLCNC(PRC_CommandData cmd, bool writetag, PRC_RobotData robot)
        {
            List<string> claspoints = new List<string>();

            claspoints.Add("SPL NOT SUPPORTED");
            return claspoints;
        }

        /// <summary>
        /// Builds one G0 line using the same axis layouts as the linear formatter. Unlike that
        /// formatter, it does not skip a point shared with a preceding CIR or SPL move. It does not
        /// read prevcmd, savespace or writetag, so no tag line is ever written.
        /// </summary>
        private static List<string> PRC_FormatPTPCNC(PRC_CommandData currentcmd, PRC_CommandData prevcmd, List<string> cncextax, bool savespace,
            bool writetag, PRC_RobotData robot)
        {
            List<string> rs = new List<string>();
            // Only the external axis values use this converted copy. A NaN value is written as 0.
            PRC_AxVals trueaxval = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.LINPTPMove.axisvals, robot);

            if (robot.externalaxes.Count == 0)
            {
                string posstring = string.Format("G0 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###}",
                    currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                    currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val);
                rs.Add(posstring);
            }
            else if(robot.externalaxes.Count==1)
            {
                string posstring = string.Format("G0 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###} {6}{7:0.###}",
                    currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                    currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val, 
                    cncextax[0], AuxMethods.PRC_NaNtoZero(trueaxval.e01_val));
                rs.Add(posstring);
            }
            else if (robot.externalaxes.Count == 2)
            {
                string posstring = string.Format("G0 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###} {6}{7:0.###} {8}{9:0.###}",
                    currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                    currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val, cncextax[0],
                    AuxMethods.PRC_NaNtoZero(trueaxval.e01_val), cncextax[1], AuxMethods.PRC_NaNtoZero(trueaxval.e02_val));
                rs.Add(posstring);
            }
            else
            {
                // As in the linear formatter, three or more external axes write only the first
                // three letter and value pairs.
                string posstring = string.Format("G0 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###} {6}{7:0.###} {8}{9:0.###} {10}{11:0.###}",
                    currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                    currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val,
                    cncextax[0], AuxMethods.PRC_NaNtoZero(trueaxval.e01_val), cncextax[1], AuxMethods.PRC_NaNtoZero(trueaxval.e02_val),
                    cncextax[2], AuxMethods.PRC_NaNtoZero(trueaxval.e03_val));
                rs.Add(posstring);
            }
            return rs;
        }
    }
}
