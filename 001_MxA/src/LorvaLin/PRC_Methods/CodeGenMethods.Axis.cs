/*
 * Turns a joint-space move command into robot program lines: PRC_FormatAxis writes a PTP line, and
 * PRC_FormatAxisSPL writes an SPTP line with a joint speed clause. Both take the current and the
 * previous command. When savespace is set and the previous command was also an axis move, only the
 * axes whose values changed are written; otherwise all six robot axes and four external axes are
 * written. A1 to A6 are written as given, while E1 to E4 are first converted by
 * AuxMethods.PRC_AxvalVirtualtoReal using the robot data and then passed through PRC_NaNtoZero.
 * Each method can then attach the command's tag as a trailing remark and returns a list with zero
 * lines, one motion line or one tag-only line.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        // PRC_FormatAxis

        private static List<String> PRC_FormatAxis(PRC_CommandData currentcmd, PRC_CommandData prevcmd, bool savespace, bool writetag, PRC_RobotData robot)
        {
            // Holds the converted axis values. It is assigned only in the savespace branch, and
            // only its E fields are read.
            PRC_AxVals e;
            string axisprog = "";

            bool check = false;

            List<String> prog = new List<String>();

            if (savespace)
            {
                e = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.PTPAxisMove.axisvals, robot);
                axisprog = "";
                // check is false when the previous command was not an axis move or when the two
                // value sets do not compare unequal. Both cases fall to the else branch, which
                // writes every value.
                check = prevcmd.cmdtype == PRC_CommandType.AXIS && currentcmd.PTPAxisMove.axisvals != prevcmd.PTPAxisMove.axisvals;

                // Only the values that have changed, e.g. "A1 0.00, A2 0.00, A3 0.00, A4 0.00, A5 0.00, A6 0.00, E1 0.00, E2 0.00, E3 0.00, E4 0.00" in PTP form
                if (check)
                {
                    // Each changed axis adds its label, its value and a trailing comma. The 0.###
                    // format keeps up to three decimals and drops trailing zeros, so 12.5 prints
                    // as 12.5 and 1.23456 as 1.235. Two doubles that differ but print the same
                    // text, such as 1.2341 and 1.2342, still count as changed.
                    if (currentcmd.PTPAxisMove.axisvals.a01_val != prevcmd.PTPAxisMove.axisvals.a01_val)
                    {
                        axisprog += String.Format("A1 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a01_val);
                    }
                    if (currentcmd.PTPAxisMove.axisvals.a02_val != prevcmd.PTPAxisMove.axisvals.a02_val)
                    {
                        axisprog += String.Format("A2 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a02_val);
                    }
                    if (currentcmd.PTPAxisMove.axisvals.a03_val != prevcmd.PTPAxisMove.axisvals.a03_val)
                    {
                        axisprog += String.Format("A3 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a03_val);
                    }
                    if (currentcmd.PTPAxisMove.axisvals.a04_val != prevcmd.PTPAxisMove.axisvals.a04_val)
                    {
                        axisprog += String.Format("A4 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a04_val);
                    }
                    if (currentcmd.PTPAxisMove.axisvals.a05_val != prevcmd.PTPAxisMove.axisvals.a05_val)
                    {
                        axisprog += String.Format("A5 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a05_val);
                    }
                    if (currentcmd.PTPAxisMove.axisvals.a06_val != prevcmd.PTPAxisMove.axisvals.a06_val)
                    {
                        axisprog += String.Format("A6 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a06_val);
                    }
                    // NaN != NaN is true, so without the IsNaN check an unused external axis would
                    // count as changed on every move. An axis that was unused before and is given
                    // now counts as changed. The change is detected on the given values, but the
                    // converted value is written.
                    if (currentcmd.PTPAxisMove.axisvals.e01_val != prevcmd.PTPAxisMove.axisvals.e01_val && !double.IsNaN(currentcmd.PTPAxisMove.axisvals.e01_val))
                    {
                        // Only the change test uses the given value. The written number comes from
                        // the converted set e, so it can differ from the value that was compared.
                        axisprog += String.Format("E1 {0:0.###},", AuxMethods.PRC_NaNtoZero(e.e01_val));
                    }
                    if (currentcmd.PTPAxisMove.axisvals.e02_val != prevcmd.PTPAxisMove.axisvals.e02_val && !double.IsNaN(currentcmd.PTPAxisMove.axisvals.e02_val))
                    {
                        axisprog += String.Format("E2 {0:0.###},", AuxMethods.PRC_NaNtoZero(e.e02_val));
                    }
                    if (currentcmd.PTPAxisMove.axisvals.e03_val != prevcmd.PTPAxisMove.axisvals.e03_val && !double.IsNaN(currentcmd.PTPAxisMove.axisvals.e03_val))
                    {
                        axisprog += String.Format("E3 {0:0.###},", AuxMethods.PRC_NaNtoZero(e.e03_val));
                    }
                    if (currentcmd.PTPAxisMove.axisvals.e04_val != prevcmd.PTPAxisMove.axisvals.e04_val && !double.IsNaN(currentcmd.PTPAxisMove.axisvals.e04_val))
                    {
                        axisprog += String.Format("E4 {0:0.###},", AuxMethods.PRC_NaNtoZero(e.e04_val));
                    }

                    // axisprog stays empty when check was true but no single field passed its
                    // test, for example when the only external axes that differ are NaN now. Then
                    // no motion line is added.
                    if (axisprog.Length > 0)
                    {
                        // Drops the comma left by the last appended axis. For example, if A1
                        // changed from 10 to 12.5 and A3 from 0 to -4, then 'A1 12.5,A3 -4,'
                        // becomes 'PTP {A1 12.5,A3 -4} ' followed by the interpolation text.
                        axisprog = axisprog.Remove(axisprog.Length - 1);
                        axisprog = "PTP {" + axisprog + "} " + currentcmd.PTPAxisMove.interpolation;
                        prog.Add(axisprog);
                    }
                }
                // If it is the first axis command add all values
                else
                {
                    // Every E axis is written here, including ones that are NaN in the command,
                    // after conversion and PRC_NaNtoZero. Entries are separated by a comma and a
                    // space, unlike the changed-only form.
                    axisprog = String.Format("A1 {0:0.###}, A2 {1:0.###}, A3 {2:0.###}, A4 {3:0.###}, A5 {4:0.###}, A6 {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}", currentcmd.PTPAxisMove.axisvals.a01_val, currentcmd.PTPAxisMove.axisvals.a02_val, currentcmd.PTPAxisMove.axisvals.a03_val, currentcmd.PTPAxisMove.axisvals.a04_val, currentcmd.PTPAxisMove.axisvals.a05_val, currentcmd.PTPAxisMove.axisvals.a06_val, AuxMethods.PRC_NaNtoZero(e.e01_val), AuxMethods.PRC_NaNtoZero(e.e02_val), AuxMethods.PRC_NaNtoZero(e.e03_val), AuxMethods.PRC_NaNtoZero(e.e04_val));
                    axisprog = "PTP {" + axisprog + "} " + currentcmd.PTPAxisMove.interpolation;
                    prog.Add(axisprog);
                }
            }
            // Without saving space always write all values
            else
            {
                // Builds the same full line as the savespace fallback. The conversion is repeated
                // here because e is assigned only in the savespace branch.
                PRC_AxVals real = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.PTPAxisMove.axisvals, robot);
                string fullprog = String.Format("A1 {0:0.###}, A2 {1:0.###}, A3 {2:0.###}, A4 {3:0.###}, A5 {4:0.###}, A6 {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}", currentcmd.PTPAxisMove.axisvals.a01_val, currentcmd.PTPAxisMove.axisvals.a02_val, currentcmd.PTPAxisMove.axisvals.a03_val, currentcmd.PTPAxisMove.axisvals.a04_val, currentcmd.PTPAxisMove.axisvals.a05_val, currentcmd.PTPAxisMove.axisvals.a06_val, AuxMethods.PRC_NaNtoZero(real.e01_val), AuxMethods.PRC_NaNtoZero(real.e02_val), AuxMethods.PRC_NaNtoZero(real.e03_val), AuxMethods.PRC_NaNtoZero(real.e04_val));
                fullprog = "PTP {" + fullprog + "} " + currentcmd.PTPAxisMove.interpolation;
                prog.Add(fullprog);
            }

            // Add the tag to the last line, or on its own line if nothing was written
            bool checktag = (writetag && currentcmd.additionaldata?.GetTag() != null) ? false : true;
            // checktag is false only when writetag is set, additionaldata is non-null and its tag
            // is non-null. That is why additionaldata is dereferenced below without a null check.
            if (checktag == false)
            {
                if (prog.Count > 0)
                {
                    // The tag becomes a remark after ' ;' on the motion line, giving 'PTP {...} '
                    // + interpolation + ' ;' + tag.
                    prog[prog.Count - 1] += " ;" + currentcmd.additionaldata.GetTag();
                }
                else
                {
                    // With no motion line, an empty tag writes nothing, so the list can be
                    // returned empty.
                    if (currentcmd.additionaldata.GetTag() != "")
                    {
                        prog.Add(";" + currentcmd.additionaldata.GetTag());
                    }
                }
            }
            // Callers get at most one line: a motion line with or without a remark, or a remark
            // alone.
            return prog;
        }

        // PRC_FormatAxisSPL

        private static List<String> PRC_FormatAxisSPL(PRC_CommandData currentcmd, PRC_CommandData prevcmd, bool savespace, bool writetag, PRC_RobotData robot)
        {
            PRC_AxVals e;
            string axisprog = "";

            // Speed is formatted with no decimals, so 37.6 rounds to 38. The trailing space
            // separates this clause from the trigger.
            string vel = String.Format("WITH $VEL_AXIS[1] = SVEL_JOINT({0:0}) ", currentcmd.PTPAxisMove.speed);
            string trigger = "";
            bool check = false;

            // Any non-empty interpolation text switches on the C_SPL keyword, but the text itself
            // is not written in this form. interpolation must not be null, because Equals is
            // called on it.
            if (!currentcmd.PTPAxisMove.interpolation.Equals(""))
            {
                trigger = "C_SPL";
            }

            List<String> prog = new List<String>();

            if (savespace)
            {
                e = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.PTPAxisMove.axisvals, robot);
                axisprog = "";
                // This is the same test as in PRC_FormatAxis. A previous command that is not an
                // axis move, or value sets that compare equal, send the method to the full-line
                // branch.
                check = prevcmd.cmdtype == PRC_CommandType.AXIS && currentcmd.PTPAxisMove.axisvals != prevcmd.PTPAxisMove.axisvals;

                // Only the values that have changed, e.g. "A1 0.00, A2 0.00, A3 0.00, A4 0.00, A5 0.00, A6 0.00, E1 0.00, E2 0.00, E3 0.00, E4 0.00" in SPTP form
                if (check)
                {
                    if (currentcmd.PTPAxisMove.axisvals.a01_val != prevcmd.PTPAxisMove.axisvals.a01_val)
                    {
                        axisprog += String.Format("A1 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a01_val);
                    }
                    if (currentcmd.PTPAxisMove.axisvals.a02_val != prevcmd.PTPAxisMove.axisvals.a02_val)
                    {
                        axisprog += String.Format("A2 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a02_val);
                    }
                    if (currentcmd.PTPAxisMove.axisvals.a03_val != prevcmd.PTPAxisMove.axisvals.a03_val)
                    {
                        axisprog += String.Format("A3 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a03_val);
                    }
                    if (currentcmd.PTPAxisMove.axisvals.a04_val != prevcmd.PTPAxisMove.axisvals.a04_val)
                    {
                        axisprog += String.Format("A4 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a04_val);
                    }
                    if (currentcmd.PTPAxisMove.axisvals.a05_val != prevcmd.PTPAxisMove.axisvals.a05_val)
                    {
                        axisprog += String.Format("A5 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a05_val);
                    }
                    if (currentcmd.PTPAxisMove.axisvals.a06_val != prevcmd.PTPAxisMove.axisvals.a06_val)
                    {
                        axisprog += String.Format("A6 {0:0.###},", currentcmd.PTPAxisMove.axisvals.a06_val);
                    }
                    // NaN != NaN is true, so without the IsNaN check an unused external axis would
                    // be written on every move. An axis that was unused before and is given now is
                    // written. The converted value is written.
                    if (currentcmd.PTPAxisMove.axisvals.e01_val != prevcmd.PTPAxisMove.axisvals.e01_val && !double.IsNaN(currentcmd.PTPAxisMove.axisvals.e01_val))
                    {
                        axisprog += String.Format("E1 {0:0.###},", AuxMethods.PRC_NaNtoZero(e.e01_val));
                    }
                    if (currentcmd.PTPAxisMove.axisvals.e02_val != prevcmd.PTPAxisMove.axisvals.e02_val && !double.IsNaN(currentcmd.PTPAxisMove.axisvals.e02_val))
                    {
                        axisprog += String.Format("E2 {0:0.###},", AuxMethods.PRC_NaNtoZero(e.e02_val));
                    }
                    if (currentcmd.PTPAxisMove.axisvals.e03_val != prevcmd.PTPAxisMove.axisvals.e03_val && !double.IsNaN(currentcmd.PTPAxisMove.axisvals.e03_val))
                    {
                        axisprog += String.Format("E3 {0:0.###},", AuxMethods.PRC_NaNtoZero(e.e03_val));
                    }
                    if (currentcmd.PTPAxisMove.axisvals.e04_val != prevcmd.PTPAxisMove.axisvals.e04_val && !double.IsNaN(currentcmd.PTPAxisMove.axisvals.e04_val))
                    {
                        axisprog += String.Format("E4 {0:0.###},", AuxMethods.PRC_NaNtoZero(e.e04_val));
                    }

                    // axisprog is empty when no single field passed its test. In that case no SPTP
                    // line is written, and only a tag line can follow.
                    if (axisprog.Length > 0)
                    {
                        axisprog = axisprog.Remove(axisprog.Length - 1);
                        // For example, if only A2 changed to 45, the speed is 30 and the
                        // interpolation is non-empty, the line is 'SPTP {A2 45} WITH $VEL_AXIS[1]
                        // = SVEL_JOINT(30) C_SPL'. With empty interpolation, the line ends with
                        // the space after the speed clause.
                        axisprog = "SPTP {" + axisprog + "} " + vel + trigger;
                        prog.Add(axisprog);
                    }
                }
                // If it is the first axis command add all values
                else
                {
                    // Writes the full line, with robot axes as given and external axes converted.
                    // It is used for the first axis move and whenever check is false.
                    axisprog = String.Format("A1 {0:0.###}, A2 {1:0.###}, A3 {2:0.###}, A4 {3:0.###}, A5 {4:0.###}, A6 {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}", currentcmd.PTPAxisMove.axisvals.a01_val, currentcmd.PTPAxisMove.axisvals.a02_val, currentcmd.PTPAxisMove.axisvals.a03_val, currentcmd.PTPAxisMove.axisvals.a04_val, currentcmd.PTPAxisMove.axisvals.a05_val, currentcmd.PTPAxisMove.axisvals.a06_val, AuxMethods.PRC_NaNtoZero(e.e01_val), AuxMethods.PRC_NaNtoZero(e.e02_val), AuxMethods.PRC_NaNtoZero(e.e03_val), AuxMethods.PRC_NaNtoZero(e.e04_val));
                    axisprog = "SPTP {" + axisprog + "} " + vel + trigger;
                    prog.Add(axisprog);
                }
            }
            // Without saving space always write all values
            else
            {
                // The conversion is done here because e is assigned only in the savespace branch.
                PRC_AxVals real = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.PTPAxisMove.axisvals, robot);
                string fullprog = String.Format("A1 {0:0.###}, A2 {1:0.###}, A3 {2:0.###}, A4 {3:0.###}, A5 {4:0.###}, A6 {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}", currentcmd.PTPAxisMove.axisvals.a01_val, currentcmd.PTPAxisMove.axisvals.a02_val, currentcmd.PTPAxisMove.axisvals.a03_val, currentcmd.PTPAxisMove.axisvals.a04_val, currentcmd.PTPAxisMove.axisvals.a05_val, currentcmd.PTPAxisMove.axisvals.a06_val, AuxMethods.PRC_NaNtoZero(real.e01_val), AuxMethods.PRC_NaNtoZero(real.e02_val), AuxMethods.PRC_NaNtoZero(real.e03_val), AuxMethods.PRC_NaNtoZero(real.e04_val));
                fullprog = "SPTP {" + fullprog + "} " + vel + trigger;
                prog.Add(fullprog);
            }

            // Add the tag to the last line, or on its own line if nothing was written
            bool checktag = (writetag && currentcmd.additionaldata?.GetTag() != null) ? false : true;
            // Follows the same tag rule as PRC_FormatAxis: this is reached only with non-null
            // additionaldata and a non-null tag.
            if (checktag == false)
            {
                if (prog.Count > 0)
                {
                    prog[prog.Count - 1] += " ;" + currentcmd.additionaldata.GetTag();
                }
                else if (currentcmd.additionaldata.GetTag() != "")
                {
                    // A remark line on its own is added only when no SPTP line was produced and
                    // the tag is non-empty.
                    prog.Add(";" + currentcmd.additionaldata.GetTag());
                }
            }

            return prog;
        }
    }
}
