/*
 * Turns one motion command into text lines for a robot program file. There are two forms: a PTP
 * line with the Cartesian pose, the external axes E1 to E4, the status and turn bits and the
 * interpolation text, or an SPTP spline line with a joint velocity and an optional C_SPL. Both
 * methods read the current command's LINPTPMove and convert its virtual axis values with
 * AuxMethods.PRC_AxvalVirtualtoReal and the robot data. In savespace mode, PRC_FormatPTP compares
 * against prevcmd and writes only the values that changed, so the caller must pass the command
 * written just before. When writetag is set, a command's tag is added as a ';' comment.
 */
using LorvaLin.PRC_Classes;
using System;
using System.Collections.Generic;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        #region FormattingMethods

        /// <summary>
        /// formats the currentcmd values into a PTP string to write into a SRC file
        /// </summary>
        private static List<string> PRC_FormatPTP(PRC_CommandData currentcmd, PRC_CommandData prevcmd, Boolean savespace, bool writetag, PRC_RobotData robot)
        {
            // Returns at most one line. That line is the move (with the tag possibly appended), or
            // a lone tag comment when savespace left out the move, or nothing at all.
            string ptpString = "";
            List<string> formattedlist = new List<string>();
            // realaxis supplies the external axis values that are written out. The virtual values
            // in axisvals are still the ones compared in the delta branch below.
            PRC_AxVals realaxis = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.LINPTPMove.axisvals, robot);

            // Without savespace every field is written, whatever the previous command held.
            if (!savespace)
            {
                // The format 0.### keeps up to three decimals and drops trailing zeros, e.g.
                // 12.34567 gives 12.346 and 5.0 gives 5.
                ptpString = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}",
                    currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                    currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val,
                    AuxMethods.PRC_NaNtoZero(realaxis.e01_val), AuxMethods.PRC_NaNtoZero(realaxis.e02_val), AuxMethods.PRC_NaNtoZero(realaxis.e03_val), AuxMethods.PRC_NaNtoZero(realaxis.e04_val));

                // Writes the status bits as S 'B followed by statusbit and a closing quote.
                ptpString = ptpString + ", S 'B" + currentcmd.LINPTPMove.statusbit + "'";
                // The T field is written only when turnbit is non-empty, so a command without turn
                // bits carries no T entry.
                if (!string.IsNullOrEmpty(currentcmd.LINPTPMove.turnbit))
                {
                    ptpString = ptpString + ", T 'B" + currentcmd.LINPTPMove.turnbit + "'";
                }
                // The interpolation text follows the closing brace as given, so an empty value
                // leaves the line ending in "} ".
                ptpString = "PTP {" + ptpString + "} " + currentcmd.LINPTPMove.interpolation;
                formattedlist.Add(ptpString);
            }
            else
            {
                ptpString = "";

                // Delta mode is used only when the previous command was also a PTP and
                // cartesianvals compare unequal with !=. Any other previous type, or a pose that
                // compares equal, falls to the full line in the else branch.
                if (prevcmd.cmdtype == PRC_CommandType.PTP && currentcmd.LINPTPMove.cartesianvals != prevcmd.LINPTPMove.cartesianvals)
                {
                    // Each Cartesian field is written, with a trailing comma, only when it differs
                    // from the previous value by exact double comparison. For example, previous X
                    // 100, Y 50 and current X 100, Y 60 gives just "Y 60,".
                    if (currentcmd.LINPTPMove.cartesianvals.x_val != prevcmd.LINPTPMove.cartesianvals.x_val)
                    {
                        ptpString += string.Format("X {0:0.###},",
                            currentcmd.LINPTPMove.cartesianvals.x_val);
                    }

                    if (currentcmd.LINPTPMove.cartesianvals.y_val != prevcmd.LINPTPMove.cartesianvals.y_val)
                    {
                        ptpString += string.Format("Y {0:0.###},",
                            currentcmd.LINPTPMove.cartesianvals.y_val);
                    }

                    if (currentcmd.LINPTPMove.cartesianvals.z_val != prevcmd.LINPTPMove.cartesianvals.z_val)
                    {
                        ptpString += string.Format("Z {0:0.###},",
                            currentcmd.LINPTPMove.cartesianvals.z_val);
                    }

                    if (currentcmd.LINPTPMove.cartesianvals.a_val != prevcmd.LINPTPMove.cartesianvals.a_val)
                    {
                        ptpString += string.Format("A {0:0.###},",
                            currentcmd.LINPTPMove.cartesianvals.a_val);
                    }

                    if (currentcmd.LINPTPMove.cartesianvals.b_val != prevcmd.LINPTPMove.cartesianvals.b_val)
                    {
                        ptpString += string.Format("B {0:0.###},",
                            currentcmd.LINPTPMove.cartesianvals.b_val);
                    }

                    if (currentcmd.LINPTPMove.cartesianvals.c_val != prevcmd.LINPTPMove.cartesianvals.c_val)
                    {
                        ptpString += string.Format("C {0:0.###},",
                            currentcmd.LINPTPMove.cartesianvals.c_val);
                    }

                    // External axes are compared on the virtual values but written as the real
                    // values from realaxis. An axis is left out when the current value is NaN, so a
                    // NaN axis never appears in a delta line; one unused before and given now is
                    // written.
                    if (currentcmd.LINPTPMove.axisvals.e01_val != prevcmd.LINPTPMove.axisvals.e01_val && !double.IsNaN(currentcmd.LINPTPMove.axisvals.e01_val))
                    {
                        ptpString += string.Format("E1 {0:0.###},",
                            AuxMethods.PRC_NaNtoZero(realaxis.e01_val));
                    }

                    if (currentcmd.LINPTPMove.axisvals.e02_val != prevcmd.LINPTPMove.axisvals.e02_val && !double.IsNaN(currentcmd.LINPTPMove.axisvals.e02_val))
                    {
                        ptpString += string.Format("E2 {0:0.###},",
                             AuxMethods.PRC_NaNtoZero(realaxis.e02_val));
                    }

                    if (currentcmd.LINPTPMove.axisvals.e03_val != prevcmd.LINPTPMove.axisvals.e03_val && !double.IsNaN(currentcmd.LINPTPMove.axisvals.e03_val))
                    {
                        ptpString += string.Format("E3 {0:0.###},",
                             AuxMethods.PRC_NaNtoZero(realaxis.e03_val));
                    }

                    if (currentcmd.LINPTPMove.axisvals.e04_val != prevcmd.LINPTPMove.axisvals.e04_val && !double.IsNaN(currentcmd.LINPTPMove.axisvals.e04_val))
                    {
                        ptpString += string.Format("E4 {0:0.###},",
                             AuxMethods.PRC_NaNtoZero(realaxis.e04_val));
                    }

                    // An empty string here means no listed field changed, and then no move line is
                    // added. A change in status bits, turn bits or interpolation alone produces no
                    // line.
                    if (ptpString.Length > 0)
                    {
                        // Drops the last trailing comma, so "Y 60," becomes "Y 60" before the
                        // status field is appended with its own leading comma.
                        ptpString = ptpString.Remove(ptpString.Length - 1);

                        ptpString = ptpString + ", S 'B" + currentcmd.LINPTPMove.statusbit + "'";
                        if (!string.IsNullOrEmpty(currentcmd.LINPTPMove.turnbit))
                        {
                            ptpString = ptpString + ", T 'B" + currentcmd.LINPTPMove.turnbit + "'";
                        }
                        // Continuing the example, this gives PTP {Y 60, S 'B...'} followed by the
                        // interpolation, with T present only when turnbit is set.
                        ptpString = "PTP {" + ptpString + "} " + currentcmd.LINPTPMove.interpolation;
                        formattedlist.Add(ptpString);
                    }
                }
                else
                {
                    // Builds the same full line as the non-savespace branch. It is used for the
                    // first move after a non-PTP command or when the pose compares equal.
                    ptpString = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}",
                        currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val,
                        currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val,
                        AuxMethods.PRC_NaNtoZero(realaxis.e01_val), AuxMethods.PRC_NaNtoZero(realaxis.e02_val), AuxMethods.PRC_NaNtoZero(realaxis.e03_val), AuxMethods.PRC_NaNtoZero(realaxis.e04_val));

                    ptpString = ptpString + ", S 'B" + currentcmd.LINPTPMove.statusbit + "'";
                    if (!string.IsNullOrEmpty(currentcmd.LINPTPMove.turnbit))
                    {
                        ptpString = ptpString + ", T 'B" + currentcmd.LINPTPMove.turnbit + "'";
                    }
                    ptpString = "PTP {" + ptpString + "} " + currentcmd.LINPTPMove.interpolation;
                    formattedlist.Add(ptpString);
                }
            }

            // The tag is written only when writetag is set, additionaldata exists and GetTag
            // returns neither empty nor null.
            if (writetag && currentcmd.additionaldata != null && currentcmd.additionaldata.GetTag() != "" && currentcmd.additionaldata.GetTag() != null)
            {
                // Normally the tag follows the move as " ;tag". When savespace left out the move,
                // the tag is added alone as ";tag" so it still reaches the file.
                if (formattedlist.Count > 0)
                {
                    formattedlist[formattedlist.Count - 1] = formattedlist[formattedlist.Count - 1] + " ;" + currentcmd.additionaldata.GetTag();
                }
                else
                {
                    formattedlist.Add(";" + currentcmd.additionaldata.GetTag());
                }
            }

            return formattedlist;
        }

        /// <summary>
        /// formats the PTP command into spline
        /// </summary>
        private static List<string> PRC_FormatSPTP(PRC_CommandData currentcmd, PRC_CommandData prevcmd, int vel, bool writetag, PRC_RobotData robot)
        {
            List<string> formattedlist = new List<string>();
            // vel is formatted with 0, giving a plain integer, e.g. 50 gives SVEL_JOINT(50). The
            // trailing space separates it from a following C_SPL.
            string sptpString1 = string.Format("WITH $VEL_AXIS[1] = SVEL_JOINT({0:0}) ", vel);
            string sptpString2 = "";
            // Uses the same virtual-to-real conversion as PRC_FormatPTP, so E1 to E4 are written
            // as real values here too.
            PRC_AxVals realaxis = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.LINPTPMove.axisvals, robot);

            // SPTP has no savespace mode and prevcmd is not read, so every Cartesian and external
            // axis field is written on each call.
            string ptpString = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}",
                currentcmd.LINPTPMove.cartesianvals.x_val, currentcmd.LINPTPMove.cartesianvals.y_val, currentcmd.LINPTPMove.cartesianvals.z_val, currentcmd.LINPTPMove.cartesianvals.a_val, currentcmd.LINPTPMove.cartesianvals.b_val, currentcmd.LINPTPMove.cartesianvals.c_val,
                AuxMethods.PRC_NaNtoZero(realaxis.e01_val), AuxMethods.PRC_NaNtoZero(realaxis.e02_val), AuxMethods.PRC_NaNtoZero(realaxis.e03_val), AuxMethods.PRC_NaNtoZero(realaxis.e04_val));

            ptpString = ptpString + ", S 'B" + currentcmd.LINPTPMove.statusbit + "'";
            if (!string.IsNullOrEmpty(currentcmd.LINPTPMove.turnbit))
            {
                ptpString = ptpString + ", T 'B" + currentcmd.LINPTPMove.turnbit + "'";
            }

            // Any non-empty interpolation turns on C_SPL, as for SPTP from axis values. The
            // interpolation value itself is not written into the SPTP line.
            if (!currentcmd.LINPTPMove.interpolation.Equals(""))
            {
                sptpString2 = "C_SPL";
            }

            // An example result is SPTP {X 1, ..., S 'B...'} WITH $VEL_AXIS[1] = SVEL_JOINT(50)
            // C_SPL. Without interpolation, the line ends in a space after the velocity.
            ptpString = "SPTP {" + ptpString + "} " + sptpString1 + sptpString2;

            formattedlist.Add(ptpString);
            // Tag handling matches PRC_FormatPTP. The move line was just added, so a present tag
            // is appended to it as " ;tag".
            if (writetag && currentcmd.additionaldata != null && currentcmd.additionaldata.GetTag() != "" && currentcmd.additionaldata.GetTag() != null)
            {
                if (formattedlist.Count > 0)
                {
                    formattedlist[formattedlist.Count - 1] = formattedlist[formattedlist.Count - 1] + " ;" + currentcmd.additionaldata.GetTag();
                }
                else
                {
                    formattedlist.Add(";" + currentcmd.additionaldata.GetTag());
                }
            }

            return formattedlist;
        }

        #endregion FormattingMethods
    }
}
