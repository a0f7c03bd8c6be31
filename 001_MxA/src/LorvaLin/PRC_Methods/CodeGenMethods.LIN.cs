/*
 * Turns linear motion commands into robot program text lines and outputs those lines.
 * PRC_CheckLINRelevance decides, for one index of a command list, whether a linear move should be
 * emitted at all. PRC_FormatLIN and PRC_FormatSLIN each build the lines for one command from that
 * command and the one before it. Both formatters return an empty list when the move lands exactly
 * on the last point of a preceding CIR or SPL move, and both print E1 to E4 from axis values
 * converted by PRC_AxvalVirtualtoReal, with NaN printed as 0. The two string helpers either write
 * a finished list of lines to a file or join it into one string.
 */
using System.Collections.Generic;
using System.Text;
using LorvaLin.NetCoreAux.IO;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        /// <summary>
        /// Returns whether command i must be output; the checks read cmds[i].LINPTPMove, so it is
        /// meant for commands that carry a linear or point-to-point move.
        /// </summary>
        public static bool PRC_CheckLINRelevance(List<PRC_CommandData> cmds, int i)
        {
            bool relevance = false;
            // The first and the last command are always kept, whatever their neighbours are.
            if(i == 0 | i == cmds.Count - 1)
            {
                relevance = true;
            }
            else
            {
                // A move that follows a CIR and only repeats that arc's last cartesian point is
                // dropped. The comparison goes through PRC_CartCompareRound with an argument of 1,
                // so the match is the rounded one, not an exact one.
                if(cmds[i-1].cmdtype == PRC_CommandType.CIR && AuxMethods.PRC_CartCompareRound(cmds[i].LINPTPMove.cartesianvals,cmds[i-1].SPLCIRmove.cartesianvals[cmds[i-1].SPLCIRmove.cartesianvals.Count-1],1))
                {
                    relevance = false;
                }
                else if((i+1 <= cmds.Count - 1 ? cmds[i+1].cmdtype == PRC_CommandType.CIR : false) && (i > 0 ? cmds[i-1].cmdtype == PRC_CommandType.LIN : false))
                {
                    if(AuxMethods.PRC_CartCompareRound(cmds[i].LINPTPMove.cartesianvals, cmds[i-1].LINPTPMove.cartesianvals, 1) && AuxMethods.PRC_AxvalCompare(cmds[i].LINPTPMove.axisvals,cmds[i-1].LINPTPMove.axisvals))
                    {
                        relevance = false;
                    }
                    else
                    {
                        relevance = true;
                    }
                }
                else
                {
                    // Every other arrangement of neighbours keeps the move.
                    relevance = true;
                }
            }
            return relevance;
        }

        /// <summary>
        /// The second argument is the full file path, and the file is written with append set to
        /// false. Each string becomes one line, and the writer is closed after the loop.
        /// </summary>
        private static void PRC_DoWriteKRL(List<string> data, string directory)
        {
            StreamWriter file = new StreamWriter(directory, false);
            foreach(string line in data)
            {
                file.WriteLine(line);
            }
            file.Close();
        }

        private static string PRC_AssembleStringList(List<string> data)
        {
            StringBuilder builder = new StringBuilder();
            // The loop stops one element early so the result has no trailing line break:
            // ["a","b","c"] becomes "a", newline, "b", newline, "c". The list must hold at least
            // one element, because the last one is read by index.
            for(int i = 0; i < data.Count - 1; i++)
            {
                builder.Append(data[i]).AppendLine();
            }
            builder.Append(data[data.Count-1]);
            string allcontent = builder.ToString();
            return allcontent;
        }

        private static List<string> PRC_FormatLIN(PRC_CommandData currentcmd, PRC_CommandData prevcmd, bool savespace, bool writetag, PRC_RobotData robot)
        {
            List<string> cmdlist = new List<string>();
            // The converted values are used only for the printed E1 to E4 numbers. The change
            // checks further down compare the unconverted axis values.
            PRC_AxVals axvals = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.LINPTPMove.axisvals,robot);
            if(prevcmd.cmdtype == PRC_CommandType.CIR | prevcmd.cmdtype == PRC_CommandType.SPL)
            {
                // This is an exact comparison of both axis and cartesian values, unlike the
                // rounded one in PRC_CheckLINRelevance. On a match the method returns at once, so
                // no tag is written either.
                bool addpref = (AuxMethods.PRC_AxvalCompare(prevcmd.SPLCIRmove.axisvals[prevcmd.SPLCIRmove.axisvals.Count-1],currentcmd.LINPTPMove.axisvals) & AuxMethods.PRC_CartCompare(prevcmd.SPLCIRmove.cartesianvals[prevcmd.SPLCIRmove.cartesianvals.Count-1],currentcmd.LINPTPMove.cartesianvals)) ? false:true;
                if(!addpref)
                {
                    return cmdlist;
                }
            }
            if(savespace)
            {
                string cartesianvalues = "";
                // Incremental output is used only when the previous command is a LIN and its
                // cartesian value object is a different instance. If the instance is the same, or
                // the previous command is of another type, the full line is written.
                bool changed = (prevcmd.cmdtype == PRC_CommandType.LIN) ? !object.ReferenceEquals(currentcmd.LINPTPMove.cartesianvals, prevcmd.LINPTPMove.cartesianvals) : false;
                if(changed)
                {
                    bool x = (currentcmd.LINPTPMove.cartesianvals.x_val == prevcmd.LINPTPMove.cartesianvals.x_val) ? false:true;
                    bool y = (currentcmd.LINPTPMove.cartesianvals.y_val == prevcmd.LINPTPMove.cartesianvals.y_val) ? false:true;
                    bool z = (currentcmd.LINPTPMove.cartesianvals.z_val == prevcmd.LINPTPMove.cartesianvals.z_val) ? false:true;
                    // An E axis counts as changed only if it differs and the current value is not
                    // NaN. Since NaN never equals NaN, an axis without a value would otherwise be
                    // reported as changed every time.
                    bool e1 = (currentcmd.LINPTPMove.axisvals.e01_val == prevcmd.LINPTPMove.axisvals.e01_val) ? false : !double.IsNaN(currentcmd.LINPTPMove.axisvals.e01_val) ? true : false;
                    bool e2 = (currentcmd.LINPTPMove.axisvals.e02_val == prevcmd.LINPTPMove.axisvals.e02_val) ? false : !double.IsNaN(currentcmd.LINPTPMove.axisvals.e02_val) ? true : false;
                    bool e3 = (currentcmd.LINPTPMove.axisvals.e03_val == prevcmd.LINPTPMove.axisvals.e03_val) ? false : !double.IsNaN(currentcmd.LINPTPMove.axisvals.e03_val) ? true : false;
                    bool e4 = (currentcmd.LINPTPMove.axisvals.e04_val == prevcmd.LINPTPMove.axisvals.e04_val) ? false : !double.IsNaN(currentcmd.LINPTPMove.axisvals.e04_val) ? true : false;
                    bool a = (currentcmd.LINPTPMove.cartesianvals.a_val == prevcmd.LINPTPMove.cartesianvals.a_val) ? false:true;
                    bool b = (currentcmd.LINPTPMove.cartesianvals.b_val == prevcmd.LINPTPMove.cartesianvals.b_val) ? false:true;
                    bool c = (currentcmd.LINPTPMove.cartesianvals.c_val == prevcmd.LINPTPMove.cartesianvals.c_val) ? false:true;
                    // Changed components are appended in the fixed order X Y Z A B C E1 to E4,
                    // each followed by a comma. The 0.### format keeps up to three decimals, so
                    // 12.34567 prints as 12.346 and 5.0 prints as 5.
                    if(x)
                    {
                        cartesianvalues += string.Format("X {0:0.###},", currentcmd.LINPTPMove.cartesianvals.x_val);
                    }
                    if(y)
                    {
                        cartesianvalues += string.Format("Y {0:0.###},", currentcmd.LINPTPMove.cartesianvals.y_val);
                    }
                    if(z)
                    {
                        cartesianvalues += string.Format("Z {0:0.###},", currentcmd.LINPTPMove.cartesianvals.z_val);
                    }
                    if(a)
                    {
                        cartesianvalues += string.Format("A {0:0.###},", currentcmd.LINPTPMove.cartesianvals.a_val);
                    }
                    if(b)
                    {
                        cartesianvalues += string.Format("B {0:0.###},", currentcmd.LINPTPMove.cartesianvals.b_val);
                    }
                    if(c)
                    {
                        cartesianvalues += string.Format("C {0:0.###},", currentcmd.LINPTPMove.cartesianvals.c_val);
                    }
                    if(e1)
                    {
                        cartesianvalues += string.Format("E1 {0:0.###},",AuxMethods.PRC_NaNtoZero(axvals.e01_val));
                    }
                    if(e2)
                    {
                        cartesianvalues += string.Format("E2 {0:0.###},",AuxMethods.PRC_NaNtoZero(axvals.e02_val));
                    }
                    if(e3)
                    {
                        cartesianvalues += string.Format("E3 {0:0.###},",AuxMethods.PRC_NaNtoZero(axvals.e03_val));
                    }
                    if(e4)
                    {
                        cartesianvalues += string.Format("E4 {0:0.###},",AuxMethods.PRC_NaNtoZero(axvals.e04_val));
                    }
                    // If nothing changed, no LIN line is produced. Otherwise the trailing comma is
                    // cut off: with only X moving to 150, the line is "LIN {X 150} " followed by
                    // the interpolation text.
                    if(cartesianvalues.Length > 0)
                    {
                        cartesianvalues = cartesianvalues.Remove(cartesianvalues.Length-1);
                        cartesianvalues = "LIN {" + cartesianvalues + "} " +  currentcmd.LINPTPMove.interpolation;
                        cmdlist.Add(cartesianvalues);
                    }
                }
                else
                {
                    // A full line with all ten values is written when there is no earlier LIN
                    // instance to compare against.
                    cartesianvalues = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}",
                                                    currentcmd.LINPTPMove.cartesianvals.x_val,currentcmd.LINPTPMove.cartesianvals.y_val,currentcmd.LINPTPMove.cartesianvals.z_val,currentcmd.LINPTPMove.cartesianvals.a_val,currentcmd.LINPTPMove.cartesianvals.b_val,currentcmd.LINPTPMove.cartesianvals.c_val,
                                                    AuxMethods.PRC_NaNtoZero(axvals.e01_val),AuxMethods.PRC_NaNtoZero(axvals.e02_val),AuxMethods.PRC_NaNtoZero(axvals.e03_val),AuxMethods.PRC_NaNtoZero(axvals.e04_val));
                    cartesianvalues = "LIN {" + cartesianvalues + "} " +  currentcmd.LINPTPMove.interpolation;
                    cmdlist.Add(cartesianvalues);
                }
            }
            else
            {
                string cartesianvalues = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}",
                                                        currentcmd.LINPTPMove.cartesianvals.x_val,currentcmd.LINPTPMove.cartesianvals.y_val,currentcmd.LINPTPMove.cartesianvals.z_val,currentcmd.LINPTPMove.cartesianvals.a_val,currentcmd.LINPTPMove.cartesianvals.b_val,currentcmd.LINPTPMove.cartesianvals.c_val,
                                                        AuxMethods.PRC_NaNtoZero(axvals.e01_val),AuxMethods.PRC_NaNtoZero(axvals.e02_val),AuxMethods.PRC_NaNtoZero(axvals.e03_val),AuxMethods.PRC_NaNtoZero(axvals.e04_val));
                
                cartesianvalues = "LIN {" + cartesianvalues + "} " +  currentcmd.LINPTPMove.interpolation;
                cmdlist.Add(cartesianvalues);
            }
            // A non-empty tag goes after " ;" on the last line. If incremental output produced no
            // line, the tag becomes its own line starting with ";".
            if(writetag)
            {
                if(currentcmd.additionaldata != null)
                {
                    if(currentcmd.additionaldata.GetTag() != "" & currentcmd.additionaldata.GetTag() != null)
                    {
                        if(cmdlist.Count > 0)
                        {
                            cmdlist[cmdlist.Count-1] = cmdlist[cmdlist.Count-1] + " ;" + currentcmd.additionaldata.GetTag();
                        }
                        else
                        {
                            cmdlist.Add(";" + currentcmd.additionaldata.GetTag());
                        }
                    }
                }
            }
            return cmdlist;
        }

        /// <summary>
        /// Builds the SLIN form, which always writes all ten values, whatever savespace does in
        /// PRC_FormatLIN. The velocity goes into a WITH clause placed before the interpolation
        /// text: a vel of 0.25 yields "WITH $VEL=SVEL_CP(0.25) ".
        /// </summary>
        private static List<string> PRC_FormatSLIN(PRC_CommandData currentcmd, PRC_CommandData prevcmd, double vel, bool writetag, PRC_RobotData robot)
        {
            List<string> cmdlist = new List<string>();
            PRC_AxVals axvals = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.LINPTPMove.axisvals,robot);
            if(prevcmd.cmdtype == PRC_CommandType.CIR | prevcmd.cmdtype == PRC_CommandType.SPL)
            {
                // This uses the same exact-match skip after a CIR or SPL as PRC_FormatLIN, and it
                // also returns without a tag.
                bool addpref = (AuxMethods.PRC_AxvalCompare(prevcmd.SPLCIRmove.axisvals[prevcmd.SPLCIRmove.axisvals.Count-1],currentcmd.LINPTPMove.axisvals) & AuxMethods.PRC_CartCompare(prevcmd.SPLCIRmove.cartesianvals[prevcmd.SPLCIRmove.cartesianvals.Count-1],currentcmd.LINPTPMove.cartesianvals)) ? false:true;
                if(!addpref)
                {
                    return cmdlist;
                }
            }
            string cartesianvalues = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}",
                                                    currentcmd.LINPTPMove.cartesianvals.x_val,currentcmd.LINPTPMove.cartesianvals.y_val,currentcmd.LINPTPMove.cartesianvals.z_val,currentcmd.LINPTPMove.cartesianvals.a_val,currentcmd.LINPTPMove.cartesianvals.b_val,currentcmd.LINPTPMove.cartesianvals.c_val,
                                                    AuxMethods.PRC_NaNtoZero(axvals.e01_val),AuxMethods.PRC_NaNtoZero(axvals.e02_val),AuxMethods.PRC_NaNtoZero(axvals.e03_val),AuxMethods.PRC_NaNtoZero(axvals.e04_val));
            
            string velocity = string.Format("WITH $VEL=SVEL_CP({0:0.###}) ",vel);
            cartesianvalues = "SLIN {" + cartesianvalues + "} " +  velocity + currentcmd.LINPTPMove.interpolation;
            cmdlist.Add(cartesianvalues);
            // The tag is attached with the same rules as in PRC_FormatLIN. Here the SLIN line has
            // always been added by this point.
            if(writetag)
            {
                if(currentcmd.additionaldata != null)
                {
                    if(currentcmd.additionaldata.GetTag() != "" & currentcmd.additionaldata.GetTag() != null)
                    {
                        if(cmdlist.Count > 0)
                        {
                            cmdlist[cmdlist.Count-1] = cmdlist[cmdlist.Count-1] + " ;" + currentcmd.additionaldata.GetTag();
                        }
                        else
                        {
                            cmdlist.Add(";" + currentcmd.additionaldata.GetTag());
                        }
                    }
                }
            }
            return cmdlist;
        }
    }
}
