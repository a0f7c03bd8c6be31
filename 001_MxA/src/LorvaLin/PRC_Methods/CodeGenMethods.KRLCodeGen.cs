/*
 * Translates a list of robot commands into controller program text: KRL source (optionally with
 * CAMRob CSV side files, or split into numbered subprograms), CNC G-code, and a hand-off to the
 * iiwa Sunrise generator. PRC_KRLCodeGen treats the first command as the start pose and builds the
 * header, parameter and start-position blocks from it and the settings. It then walks the
 * remaining commands in order, emits a speed change only when the speed differs from the last one
 * written, and passes each move to a PRC_Format* helper together with its predecessor. The
 * resulting blocks are put into a line template, where whole-line placeholders such as [COMMANDS]
 * mark where each block goes. Output is either written to files under settings.savedir or returned
 * as one string.
 */
using LorvaLin.NetCoreAux.Threading;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Static;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        /// <summary>
        /// Returns the assembled text of the last enabled generator when returnstring is true. It
        /// returns an empty string when that generator wrote its file instead, and null when
        /// neither krlon nor cncon is set. cmd must hold at least one command, because cmd[0]
        /// supplies the start pose. The loops begin at index 1 and pass each command together with
        /// its predecessor to the format helpers.
        /// </summary>
        public static string PRC_KRLCodeGen(List<PRC_CommandData> cmd, PRC_GUISettings settings, PRC_RobotData robot, bool returnstring)
        {
            // Fixes the culture to en-US so every ToString and string.Format below writes numbers
            // with a '.' decimal separator, e.g. 12.5 and not 12,5, as the generated program text
            // expects.
            CultureInfo myCIintl = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = myCIintl;
            Thread.CurrentThread.CurrentUICulture = myCIintl;

            // filename keeps any directory part and is used for output paths; basefilename is cut
            // down to the last path segment and is used for DEF names, subprogram names and CSV
            // names.
            string filename = settings.projectname;
            string basefilename = settings.projectname;

            // Splits on both separator kinds, so "jobs/part1" and "jobs\part1" both give "part1";
            // a name without a separator leaves basefilename unchanged.
            string[] csplit = basefilename.Split(new char[] { '\\', '/' });
            if (csplit.Length > 1)
            {
                basefilename = csplit[csplit.Length - 1];
            }

            // In mass-customisation mode both names get the current global counter as a suffix,
            // e.g. "part1_3"; the counter is only advanced at the end of the plain KRL branch
            // below.
            if (settings.masscustom)
            {
                basefilename = basefilename + "_" + MassCustomCounter.GlobalCounter.ToString();
                filename = filename + "_" + MassCustomCounter.GlobalCounter.ToString();
            }

            List<PRC_CommandData> e = cmd;
            string subprogmessage = null;

            // The first command is the start pose: its tool data, tool id, external flag and axis
            // values feed the start-position block and the tool/base data lines, so e[0] is read
            // through PTPAxisMove whatever its command type.
            var tooldata = e[0].PTPAxisMove.toolstate.tooldata;
            var axisvals = e[0].PTPAxisMove.axisvals;
            var basecart = settings.base_cart;
            string baseid = basecart.index_val.ToString();
            string toolid = tooldata.toolid.ToString();
            bool externaltool = tooldata.isExternal;

            // Axis values are written with at most two decimals and no trailing zeros, e.g.
            // 12.3456 gives "12.35" and 90 gives "90"; the six robot axes are followed by four
            // external axes.
            string startaxes = "A1 " + string.Format("{0:0.##}", axisvals.a01_val) + ",A2 " + string.Format("{0:0.##}", axisvals.a02_val) + ",A3 " + string.Format("{0:0.##}", axisvals.a03_val) + ",A4 " + string.Format("{0:0.##}", axisvals.a04_val) + ",A5 " + string.Format("{0:0.##}", axisvals.a05_val) + ",A6 " + string.Format("{0:0.##}", axisvals.a06_val) + ",E1 " + string.Format("{0:0.##}", axisvals.e01_val) + ",E2 " + string.Format("{0:0.##}", axisvals.e02_val) + ",E3 " + string.Format("{0:0.##}", axisvals.e03_val) + ",E4 " + string.Format("{0:0.##}", axisvals.e04_val);
            // Prebuilt tool and base data lines, only emitted when settings.hardcode is set; for
            // an external tool the plain KRL branch builds swapped lines instead of using these.
            string tooldataline = "TOOL_DATA[" + toolid + "] = {X " + tooldata.toolvals.x_val.ToString() + ", Y " + tooldata.toolvals.y_val.ToString() + ", Z " + tooldata.toolvals.z_val.ToString() + ", A " + tooldata.toolvals.a_val.ToString() + ", B " + tooldata.toolvals.b_val.ToString() + ", C " + tooldata.toolvals.c_val.ToString() + "}";
            string basedataline = "BASE_DATA[" + baseid + "] = {X " + basecart.x_val.ToString() + ", Y " + basecart.y_val.ToString() + ", Z " + basecart.z_val.ToString() + ", A " + basecart.a_val.ToString() + ", B " + basecart.b_val.ToString() + ", C " + basecart.c_val.ToString() + "}";

            // Program header DEF <basefilename> ( ), inserted wherever a KRL template has a
            // [PROJECTNAME] line.
            string header = "DEF " + basefilename + " ( )";
            int n = e.Count;

            // -1 marks an unset integer setting: PTP acceleration then falls back to 100 and the
            // approximation distance to 50; otherwise the configured value is written as is.
            string ptpacc = "100";
            if (settings.acc_ptp != -1)
            {
                ptpacc = settings.acc_ptp.ToString();
            }
            string apodist = "50";
            if (settings.int_cptp != -1)
            {
                apodist = settings.int_cptp.ToString();
            }
            // With an external tool, motion is interpolated in the #TCP frame; otherwise it is
            // interpolated in #BASE.
            string ipoframe = "BASE";
            if (externaltool)
            {
                ipoframe = "TCP";
            }

            // krlon selects KRL output; camrobon then chooses between the CAMRob variant, which
            // moves runs of linear moves into CSV files, and the plain KRL variant.
            if (settings.krlon)
            {
                if (settings.camrobon)
                {
                    #region CAMRob
                    // The CAMRob template is split into lines on Environment.NewLine; each line is
                    // later either replaced by a block, when it is a placeholder, or copied
                    // verbatim.
                    List<string> camrobformatting = new List<string>(settings.camrobformatting.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                    string camrobfile = PRC_ConstructPathXPlattform(settings.savedir, filename, ".src");

                    List<string> startpos = new List<string>();
                    // Start-position fold: a comment header naming base, tool, speed and pose,
                    // optional hard-coded data, then the motion defaults and a PTP to the start
                    // axes.
                    startpos.Add(";FOLD STARTPOSITION - BASE IS " + baseid + ", TOOL IS " + toolid + ", SPEED IS " + settings.PTPstartspeed.ToString() + "%, POSITION IS " + startaxes);
                    if (settings.hardcode)
                    {
                        startpos.Add(tooldataline);
                        startpos.Add(basedataline);
                    }
                    startpos.Add("$BWDSTART = FALSE");
                    startpos.Add("PDAT_ACT = {ACC " + ptpacc + ",APO_DIST " + apodist + "}");
                    string fdat = "FDAT_ACT = {TOOL_NO " + toolid + ",BASE_NO " + baseid + ",IPO_FRAME #" + ipoframe + "}";
                    // krlcompat emits the older BAS calls for PTP data, frames and PTP velocity
                    // around FDAT_ACT; otherwise a single BAS(#PTP_PARAMS, speed) follows
                    // FDAT_ACT.
                    if (settings.krlcompat)
                    {
                        startpos.Add("BAS(#PTP_DAT)");
                        startpos.Add(fdat);
                        startpos.Add("BAS (#FRAMES)");
                        startpos.Add("BAS (#VEL_PTP," + settings.PTPstartspeed.ToString() + ")");
                    }
                    else
                    {
                        startpos.Add(fdat);
                        startpos.Add("BAS (#PTP_PARAMS," + settings.PTPstartspeed.ToString() + ")");
                    }
                    startpos.Add("PTP  {" + startaxes + "}");
                    startpos.Add(";ENDFOLD");

                    List<string> parameters = new List<string>();
                    // Parameter fold: $VEL.CP is always set to the LIN start speed, with up to
                    // eight decimals. Each further line appears only when its setting is set,
                    // where NaN marks an unset double and -1 an unset integer.
                    parameters.Add(";FOLD LIN SPEED IS " + settings.LINstartspeed.ToString() + " m/sec, INTERPOLATION SETTINGS IN FOLD");
                    parameters.Add("$VEL.CP=" + settings.LINstartspeed.ToString("0.########"));
                    if (!double.IsNaN(settings.int_cdis))
                    {
                        parameters.Add("$APO.CDIS=" + settings.int_cdis.ToString());
                    }
                    if (!double.IsNaN(settings.int_cori))
                    {
                        parameters.Add("$APO.CORI=" + settings.int_cori.ToString());
                    }
                    if (settings.int_cvel != -1)
                    {
                        parameters.Add("$APO.CVEL=" + settings.int_cvel.ToString());
                    }
                    if (!double.IsNaN(settings.acc_cp))
                    {
                        parameters.Add("$ACC.CP=" + settings.acc_cp.ToString());
                    }
                    if (settings.int_advance != -1)
                    {
                        parameters.Add("$ADVANCE=" + settings.int_advance.ToString());
                    }
                    if (settings.int_cptp != -1)
                    {
                        parameters.Add("$APO.CPTP=" + settings.int_cptp.ToString());
                    }
                    parameters.Add(";ENDFOLD");
                    // Optional reset at program start: digital outputs 1 to 8 are set to FALSE and
                    // analogue outputs 1 to 4 to 0.0.
                    if (settings.krlresetio)
                    {
                        parameters.Add(";FOLD RESET OUTPUTS TO DEFAULT VALUES (FALSE for DIGITAL, 0 for ANALOGUE");
                        parameters.Add("$OUT[1]=FALSE");
                        parameters.Add("$OUT[2]=FALSE");
                        parameters.Add("$OUT[3]=FALSE");
                        parameters.Add("$OUT[4]=FALSE");
                        parameters.Add("$OUT[5]=FALSE");
                        parameters.Add("$OUT[6]=FALSE");
                        parameters.Add("$OUT[7]=FALSE");
                        parameters.Add("$OUT[8]=FALSE");
                        parameters.Add("$ANOUT[1]=0.0");
                        parameters.Add("$ANOUT[2]=0.0");
                        parameters.Add("$ANOUT[3]=0.0");
                        parameters.Add("$ANOUT[4]=0.0");
                        parameters.Add(";ENDFOLD");
                    }

                    // v and w hold the last emitted path and PTP speed. They start at the values
                    // written in the header blocks, so a speed line is only added when a command's
                    // speed differs from them.
                    List<string> commands = new List<string>();
                    double v = settings.LINstartspeed;
                    double w = settings.PTPstartspeed;
                    // PRC_FormatCIR receives false for the first circular move and true for every
                    // later one.
                    bool CIRset = false;
                    // Holds the CSV rows of the current run of linear moves, the run's file name,
                    // and a sequence number that gives each run a distinct file name.
                    PRC_CAMRobObj camrob = new PRC_CAMRobObj();

                    // Walks every command after the start pose; each branch appends to commands in
                    // program order.
                    for (int i = 1; i < n; i++)
                    {
                        if (e[i].cmdtype == PRC_CommandType.LIN)
                        {
                            // A LIN belongs to a CSV run when the next command is also a LIN; the
                            // last command of the list never starts a run.
                            bool nextlin = false;
                            if (i + 1 < n)
                            {
                                nextlin = e[i + 1].cmdtype == PRC_CommandType.LIN;
                            }

                            // Trace for LIN, LIN, LIN, PTP: the first LIN finds an empty buffer,
                            // names the file CR<name><sequence>, emits the CR_PROCESS_FILE call
                            // and becomes row 1. The second becomes row 2. The third has no LIN
                            // after it, goes to the else-if branch as row 3, and closes the run.
                            if (nextlin)
                            {
                                // The process-file call is emitted once per run, at the run's
                                // first row, so the src calls the CSV at the point where the run
                                // begins.
                                if (camrob.csvcode.Count == 0)
                                {
                                    camrob.filename = "CR" + basefilename + camrob.sequence.ToString();
                                    commands.Add(";FOLD CAMRob.ProcessFile = " + camrob.filename + ".csv, Start record = 1(1 = BEGIN) , End record = -1(-1 = END) , Checksum = OK ('OK' = No check) ;%{PE}%MKUKATPUSER");
                                    commands.Add("CR_PROCESS_FILE(\"" + camrob.filename + ".csv\", 1, -1, \"OK\" )");
                                    commands.Add(";ENDFOLD");
                                }
                                // Rows are numbered from 1 by the current buffer size. These moves
                                // add no $VEL.CP or tool/IO comparison lines to the src and leave
                                // v unchanged.
                                camrob.csvcode.Add(PRC_CMDtoCAMRobString(e[i], camrob.csvcode.Count + 1, robot));
                            }
                            else if (camrob.csvcode.Count != 0)
                            {
                                // Last LIN of a run: its row is added and the CSV is written. The
                                // buffer is then cleared and the sequence raised, so the next run
                                // opens a new file name.
                                camrob.csvcode.Add(PRC_CMDtoCAMRobString(e[i], camrob.csvcode.Count + 1, robot));
                                PRC_DoWriteKRL(camrob.csvcode, PRC_ConstructPathXPlattform(settings.savedir, camrob.filename, ".csv"));
                                camrob.csvcode.Clear();
                                camrob.sequence++;
                            }
                            else
                            {
                                // A LIN that is neither inside nor ending a run is emitted as a
                                // normal LIN, preceded by a $VEL.CP line when its speed differs
                                // from v.
                                if (e[i].LINPTPMove.speed != v)
                                {
                                    commands.Add("$VEL.CP=" + e[i].LINPTPMove.speed.ToString("0.########"));
                                    v = e[i].LINPTPMove.speed;
                                }
                                // Tool and IO changes relative to the previous command are written
                                // before the move itself; every command type in this loop does the
                                // same.
                                commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                                commands.AddRange(PRC_FormatLIN(e[i], e[i - 1], settings.krlsavespace, settings.writetag, robot));
                            }
                        }
                        else if (e[i].cmdtype == PRC_CommandType.CIR)
                        {
                            // Circular moves in this branch emit no speed line of their own.
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(PRC_FormatCIR(e[i], settings.writetag, CIRset, robot));
                            CIRset = true;
                        }
                        else if (e[i].cmdtype == PRC_CommandType.PTP)
                        {
                            // PTP and AXIS moves share w, so a PTP speed equal to the last AXIS
                            // speed emits no new BAS(#VEL_PTP) line, and vice versa.
                            if (e[i].LINPTPMove.speed != w)
                            {
                                string speedclptp = "BAS(#VEL_PTP," + e[i].LINPTPMove.speed.ToString() + ")";
                                w = e[i].LINPTPMove.speed;
                                commands.Add(speedclptp);
                            }
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(PRC_FormatPTP(e[i], e[i - 1], settings.krlsavespace, settings.writetag, robot));
                        }
                        else if (e[i].cmdtype == PRC_CommandType.AXIS)
                        {
                            if (e[i].PTPAxisMove.speed != w)
                            {
                                string speedclaxis = "BAS(#VEL_PTP," + e[i].PTPAxisMove.speed.ToString() + ")";
                                w = e[i].PTPAxisMove.speed;
                                commands.Add(speedclaxis);
                            }
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(PRC_FormatAxis(e[i], e[i - 1], settings.krlsavespace, settings.writetag, robot));
                        }
                        else if (e[i].cmdtype == PRC_CommandType.SPL)
                        {
                            // Splines carry one speed per segment. A $VEL.CP line is written when
                            // the first speed differs from v, and v then takes the last speed, so
                            // the next move compares against the spline's final value.
                            if (e[i].SPLCIRmove.speed[0] != v)
                            {
                                string speedcl = "$VEL.CP=" + e[i].SPLCIRmove.speed[0].ToString("0.########");
                                v = e[i].SPLCIRmove.speed[0];
                                commands.Add(speedcl);
                            }
                            v = e[i].SPLCIRmove.speed[e[i].SPLCIRmove.speed.Count - 1];
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(PRC_FormatSPL(e[i], settings.writetag, robot));
                        }
                        else if (e[i].cmdtype == PRC_CommandType.KRL)
                        {
                            // Custom KRL text is copied verbatim, one list entry per line of the
                            // text.
                            string[] all = e[i].customkrl.krlcmd.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(all);
                        }
                        else if (e[i].cmdtype == PRC_CommandType.WAIT)
                        {
                            // The timestamp field serves as the wait time in seconds for WAIT
                            // commands.
                            string line = "WAIT SEC " + e[i].timestamp.ToString();
                            string[] lines = line.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(lines);
                        }
                        else if (e[i].cmdtype == PRC_CommandType.WAITFOR)
                        {
                            // For WAITFOR the timestamp field holds the input number, rounded by
                            // Convert.ToInt32: 3.0 gives WAIT FOR $IN[3], and a half such as 2.5
                            // rounds to the even number 2.
                            string line = "WAIT FOR $IN[" + Convert.ToInt32(e[i].timestamp).ToString() + "]";
                            string[] lines = line.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(lines);
                        }
                    }

                    List<string> src = new List<string>();
                    // Builds the CAMRob src from the template. Each placeholder line, matched
                    // case-insensitively and only as the whole line, is replaced by its block;
                    // [SPLITDEFS] is dropped, and every other line is copied verbatim.
                    for (int k = 0; k < camrobformatting.Count; k++)
                    {
                        if (camrobformatting[k].Equals("[PROJECTNAME]", StringComparison.OrdinalIgnoreCase))
                        {
                            src.Add(header);
                        }
                        else if (camrobformatting[k].Equals("[SETPARAMETERS]", StringComparison.OrdinalIgnoreCase))
                        {
                            src.AddRange(parameters);
                        }
                        else if (camrobformatting[k].Equals("[STARTAXPOS]", StringComparison.OrdinalIgnoreCase))
                        {
                            src.AddRange(startpos);
                        }
                        else if (camrobformatting[k].Equals("[COMMANDS]", StringComparison.OrdinalIgnoreCase))
                        {
                            src.AddRange(commands);
                        }
                        else if (!camrobformatting[k].Equals("[SPLITDEFS]", StringComparison.OrdinalIgnoreCase))
                        {
                            src.Add(camrobformatting[k]);
                        }
                    }

                    // Either returns the joined text or writes the src file; the CSV files of the
                    // runs were already written during the loop in both cases.
                    if (returnstring)
                    {
                        subprogmessage = PRC_AssembleStringList(src);
                    }
                    else
                    {
                        PRC_DoWriteKRL(src, camrobfile);
                        subprogmessage = "";
                    }
                    #endregion CAMRob
                }
                else
                {
                    #region KRL
                    // Plain KRL start block. For an external tool the ids are swapped, so the tool
                    // id is written as BASE and the base id as TOOL.
                    List<string> startpos = new List<string>();
                    if (externaltool)
                    {
                        startpos.Add(";FOLD STARTPOSITION - BASE IS " + toolid + ", TOOL IS " + baseid + ", SPEED IS " + settings.PTPstartspeed.ToString() + "%, POSITION IS " + startaxes);
                    }
                    else
                    {
                        startpos.Add(";FOLD STARTPOSITION - BASE IS " + baseid + ", TOOL IS " + toolid + ", SPEED IS " + settings.PTPstartspeed.ToString() + "%, POSITION IS " + startaxes);
                    }
                    if (settings.hardcode)
                    {
                        if (externaltool)
                        {
                            // The swap carries into the hard-coded data: tool values become
                            // BASE_DATA indexed by the tool id, and base values become TOOL_DATA
                            // indexed by the base id.
                            startpos.Add("BASE_DATA[" + toolid + "] = {X " + tooldata.toolvals.x_val.ToString() + ", Y " + tooldata.toolvals.y_val.ToString() + ", Z " + tooldata.toolvals.z_val.ToString() + ", A " + tooldata.toolvals.a_val.ToString() + ", B " + tooldata.toolvals.b_val.ToString() + ", C " + tooldata.toolvals.c_val.ToString() + "}");
                            startpos.Add("TOOL_DATA[" + baseid + "] = {X " + basecart.x_val.ToString() + ", Y " + basecart.y_val.ToString() + ", Z " + basecart.z_val.ToString() + ", A " + basecart.a_val.ToString() + ", B " + basecart.b_val.ToString() + ", C " + basecart.c_val.ToString() + "}");
                        }
                        else
                        {
                            startpos.Add(tooldataline);
                            startpos.Add(basedataline);
                        }
                    }
                    startpos.Add("$BWDSTART = FALSE");

                    // FDAT_ACT applies the same swap, so for an external tool TOOL_NO is the base
                    // id and BASE_NO the tool id.
                    string fdat;
                    if (externaltool)
                    {
                        fdat = "FDAT_ACT = {TOOL_NO " + baseid + ",BASE_NO " + toolid + ",IPO_FRAME #" + ipoframe + "}";
                    }
                    else
                    {
                        fdat = "FDAT_ACT = {TOOL_NO " + toolid + ",BASE_NO " + baseid + ",IPO_FRAME #" + ipoframe + "}";
                    }

                    if (settings.krlcompat)
                    {
                        startpos.Add("PDAT_ACT = {ACC " + ptpacc + ",APO_DIST " + apodist + "}");
                        startpos.Add("BAS(#PTP_DAT)");
                        startpos.Add(fdat);
                        startpos.Add("BAS (#FRAMES)");
                        startpos.Add("BAS (#VEL_PTP," + settings.PTPstartspeed.ToString() + ")");
                    }
                    else
                    {
                        // krc5dash2compat additionally puts the PTP start speed into PDAT_ACT as
                        // VEL.
                        if (settings.krc5dash2compat)
                        {
                            startpos.Add("PDAT_ACT = {VEL " + settings.PTPstartspeed.ToString() + ",ACC " + ptpacc + ",APO_DIST " + apodist + "}");
                        }
                        else
                        {
                            startpos.Add("PDAT_ACT = {ACC " + ptpacc + ",APO_DIST " + apodist + "}");
                        }
                        startpos.Add(fdat);
                        startpos.Add("BAS (#PTP_PARAMS," + settings.PTPstartspeed.ToString() + ")");
                    }

                    // With krlusespl the start move is an SPTP whose joint velocity is the start
                    // speed formatted without decimals, e.g. 30.6 gives SVEL_JOINT(31); otherwise
                    // it is a classic PTP.
                    if (settings.krlusespl)
                    {
                        string velclause = string.Format(" WITH $VEL_AXIS[1] = SVEL_JOINT({0:0}) ", settings.PTPstartspeed);
                        startpos.Add("SPTP  {" + startaxes + "}" + velclause);
                    }
                    else
                    {
                        startpos.Add("PTP  {" + startaxes + "}");
                    }
                    startpos.Add(";ENDFOLD");

                    List<string> parameters = new List<string>();
                    parameters.Add(";FOLD LIN SPEED IS " + settings.LINstartspeed.ToString() + " m/sec, INTERPOLATION SETTINGS IN FOLD");
                    parameters.Add("$VEL.CP=" + settings.LINstartspeed.ToString("0.########"));
                    if (!double.IsNaN(settings.int_cdis))
                    {
                        parameters.Add("$APO.CDIS=" + settings.int_cdis.ToString());
                    }
                    if (!double.IsNaN(settings.int_cori))
                    {
                        parameters.Add("$APO.CORI=" + settings.int_cori.ToString());
                    }
                    if (settings.int_cvel != -1)
                    {
                        parameters.Add("$APO.CVEL=" + settings.int_cvel.ToString());
                    }
                    if (!double.IsNaN(settings.acc_cp))
                    {
                        parameters.Add("$ACC.CP=" + settings.acc_cp.ToString());
                    }
                    // Unlike the CAMRob parameter block, a set PTP acceleration is also written
                    // for axes 1 to 6 through $ACC_AXIS.
                    if (settings.acc_ptp != -1)
                    {
                        parameters.Add("$ACC_AXIS[1]=" + settings.acc_ptp.ToString());
                        parameters.Add("$ACC_AXIS[2]=" + settings.acc_ptp.ToString());
                        parameters.Add("$ACC_AXIS[3]=" + settings.acc_ptp.ToString());
                        parameters.Add("$ACC_AXIS[4]=" + settings.acc_ptp.ToString());
                        parameters.Add("$ACC_AXIS[5]=" + settings.acc_ptp.ToString());
                        parameters.Add("$ACC_AXIS[6]=" + settings.acc_ptp.ToString());
                    }
                    if (settings.int_advance != -1)
                    {
                        parameters.Add("$ADVANCE=" + settings.int_advance.ToString());
                    }
                    if (settings.int_cptp != -1)
                    {
                        parameters.Add("$APO.CPTP=" + settings.int_cptp.ToString());
                    }
                    parameters.Add(";ENDFOLD");
                    if (settings.krlresetio)
                    {
                        parameters.Add(";FOLD RESET OUTPUTS TO DEFAULT VALUES (FALSE for DIGITAL, 0 for ANALOG");
                        parameters.Add("$OUT[1]=FALSE");
                        parameters.Add("$OUT[2]=FALSE");
                        parameters.Add("$OUT[3]=FALSE");
                        parameters.Add("$OUT[4]=FALSE");
                        parameters.Add("$OUT[5]=FALSE");
                        parameters.Add("$OUT[6]=FALSE");
                        parameters.Add("$OUT[7]=FALSE");
                        parameters.Add("$OUT[8]=FALSE");
                        parameters.Add("$ANOUT[1]=0.0");
                        parameters.Add("$ANOUT[2]=0.0");
                        parameters.Add("$ANOUT[3]=0.0");
                        parameters.Add("$ANOUT[4]=0.0");
                        parameters.Add(";ENDFOLD");
                    }

                    // Same speed tracking as the CAMRob loop: v holds the path speed and w the PTP
                    // and axis speed, each starting at the header values.
                    List<string> commands = new List<string>();
                    double v = settings.LINstartspeed;
                    double w = settings.PTPstartspeed;
                    bool CIRset = false;

                    for (int i = 1; i < n; i++)
                    {
                        // ROBOTEAM commands are only handled in this branch, and they are
                        // formatted by PRC_FormatRT without a tool/IO comparison.
                        if (e[i].cmdtype == PRC_CommandType.ROBOTEAM)
                        {
                            commands.AddRange(PRC_FormatRT(e[i], settings));
                        }
                        else if (e[i].cmdtype == PRC_CommandType.CIR)
                        {
                            // In SPL mode a circular move goes through PRC_FormatSCIR; v is
                            // updated to its first speed, but no $VEL.CP line is written here.
                            if (settings.krlusespl)
                            {
                                if (e[i].SPLCIRmove.speed[0] != v)
                                {
                                    v = e[i].SPLCIRmove.speed[0];
                                }
                                commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                                commands.AddRange(PRC_FormatSCIR(e[i], settings.writetag, CIRset, robot));
                            }
                            else
                            {
                                if (e[i].SPLCIRmove.speed[0] != v)
                                {
                                    string speedcl = "$VEL.CP=" + e[i].SPLCIRmove.speed[0].ToString("0.########");
                                    v = e[i].SPLCIRmove.speed[0];
                                    commands.Add(speedcl);
                                }
                                commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                                commands.AddRange(PRC_FormatCIR(e[i], settings.writetag, CIRset, robot));
                            }
                            CIRset = true;
                        }
                        else if (e[i].cmdtype == PRC_CommandType.PTP)
                        {
                            if (settings.krlusespl)
                            {
                                // The time-block path is used only when time blocks are enabled
                                // and the command's additional data carries a block id other than
                                // -1; that path skips the tool/IO comparison.
                                if (settings.usetimeblocks && e[i].additionaldata.GetTimeBlockID() != -1)
                                {
                                    commands.AddRange(PRC_FormatSPTPTimeBlock(e[i], e[i - 1], settings.krlsavespace, settings.writetag, robot));
                                }
                                else
                                {
                                    commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                                    // The SPTP speed is passed to the formatter as an integer
                                    // rounded by Convert.ToInt32, and w is not updated in SPL
                                    // mode.
                                    commands.AddRange(PRC_FormatSPTP(e[i], e[i - 1], Convert.ToInt32(e[i].LINPTPMove.speed), settings.writetag, robot));
                                }
                            }
                            else
                            {
                                if (e[i].LINPTPMove.speed != w)
                                {
                                    string speedclptp = "BAS(#VEL_PTP," + e[i].LINPTPMove.speed.ToString() + ")";
                                    w = e[i].LINPTPMove.speed;
                                    commands.Add(speedclptp);
                                }
                                commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                                commands.AddRange(PRC_FormatPTP(e[i], e[i - 1], settings.krlsavespace, settings.writetag, robot));
                            }
                        }
                        else if (e[i].cmdtype == PRC_CommandType.LIN)
                        {
                            // A LIN is emitted only when PRC_CheckLINRelevance accepts it for its
                            // position in the list; a rejected LIN produces no lines and leaves v
                            // unchanged.
                            if (PRC_CheckLINRelevance(e, i))
                            {
                                if (settings.krlusespl)
                                {
                                    // The speed is passed straight to PRC_FormatSLIN, so v is only
                                    // kept current and no $VEL.CP line is emitted.
                                    v = e[i].LINPTPMove.speed;
                                    commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                                    commands.AddRange(PRC_FormatSLIN(e[i], e[i - 1], e[i].LINPTPMove.speed, settings.writetag, robot));
                                }
                                else
                                {
                                    if (e[i].LINPTPMove.speed != v)
                                    {
                                        string speedcl = "$VEL.CP=" + e[i].LINPTPMove.speed.ToString("0.########");
                                        v = e[i].LINPTPMove.speed;
                                        commands.Add(speedcl);
                                    }
                                    commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                                    commands.AddRange(PRC_FormatLIN(e[i], e[i - 1], settings.krlsavespace, settings.writetag, robot));
                                }
                            }
                        }
                        else if (e[i].cmdtype == PRC_CommandType.SPL)
                        {
                            // Splines in this branch write no $VEL.CP line; v takes the speed of
                            // the spline's last segment.
                            v = e[i].SPLCIRmove.speed[e[i].SPLCIRmove.speed.Count - 1];
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(PRC_FormatSPL(e[i], settings.writetag, robot));
                        }
                        else if (e[i].cmdtype == PRC_CommandType.AXIS)
                        {
                            // In SPL mode axis moves go through PRC_FormatAxisSPL and only update
                            // w, without a BAS(#VEL_PTP) line.
                            if (settings.krlusespl)
                            {
                                w = e[i].PTPAxisMove.speed;
                                commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                                commands.AddRange(PRC_FormatAxisSPL(e[i], e[i - 1], settings.krlsavespace, settings.writetag, robot));
                            }
                            else
                            {
                                if (e[i].PTPAxisMove.speed != w)
                                {
                                    string speedclaxis = "BAS(#VEL_PTP," + e[i].PTPAxisMove.speed.ToString() + ")";
                                    w = e[i].PTPAxisMove.speed;
                                    commands.Add(speedclaxis);
                                }
                                commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                                commands.AddRange(PRC_FormatAxis(e[i], e[i - 1], settings.krlsavespace, settings.writetag, robot));
                            }
                        }
                        else if (e[i].cmdtype == PRC_CommandType.KRL)
                        {
                            string[] all = e[i].customkrl.krlcmd.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(all);
                        }
                        else if (e[i].cmdtype == PRC_CommandType.WAIT)
                        {
                            string line = "WAIT SEC " + e[i].timestamp.ToString();
                            string[] lines = line.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(lines);
                        }
                        else if (e[i].cmdtype == PRC_CommandType.WAITFOR)
                        {
                            string line = "WAIT FOR $IN[" + Convert.ToInt32(e[i].timestamp).ToString() + "]";
                            string[] lines = line.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                            commands.AddRange(PRC_CompareToolValsIOVals(e[i], e[i - 1], settings));
                            commands.AddRange(lines);
                        }
                    }

                    // When the program ends with custom KRL, the last emitted line is dropped.
                    // That line is the final piece of the split text, e.g. the empty entry left
                    // when the text ends with a newline.
                    if (e[n - 1].cmdtype == PRC_CommandType.KRL)
                    {
                        commands.RemoveAt(commands.Count - 1);
                    }

                    // The robot's own pattern replaces the settings template only when one exists
                    // and overridecustompattern is set.
                    List<string> krlformatting = new List<string>(settings.krlformatting.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                    if (robot.custompattern != null & settings.overridecustompattern)
                    {
                        krlformatting = new List<string>(robot.custompattern.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                    }
                    int len = krlformatting.Count;
                    string krlfile = PRC_ConstructPathXPlattform(settings.savedir, filename, ".src");

                    List<string> src = new List<string>();

                    // Split mode cuts the commands into chunks of splitlines lines, writes each
                    // chunk to its own subprogram file, and has the main file call them in order.
                    // With 250 commands and splitlines 100, filecount is ceil(2.5) = 3: files _1
                    // and _2 hold 100 lines, and file _3 holds the remaining 250 - 200 = 50. With
                    // no commands, filecount is 0 and no subprograms are written.
                    if (settings.splitfile)
                    {
                        int splitlines = Convert.ToInt32(settings.splitlines);
                        int filecount = (int)Math.Ceiling(Convert.ToDouble(commands.Count()) / Convert.ToDouble(splitlines));

                        // EXT declarations for every subprogram, inserted where the template has a
                        // [SPLITDEFS] line.
                        List<string> extdefs = new List<string>();
                        for (int f = 1; f <= filecount; f++)
                        {
                            extdefs.Add("EXT " + basefilename + "_" + f.ToString() + "()");
                        }

                        for (int f = 1; f <= filecount; f++)
                        {
                            // Each subprogram gets fixed file attribute lines, a DEF named from
                            // the base name and its number, its chunk of commands, and END.
                            List<string> subprog = new List<string>();
                            subprog.Add("&ACCESS RVP");
                            subprog.Add("&REL 1");
                            subprog.Add("&PARAM TEMPLATE = C:\\KRC\\Roboter\\Template\\vorgabe");
                            subprog.Add("&PARAM EDITMASK = *");
                            subprog.Add("DEF " + basefilename + "_" + f.ToString() + "()");
                            // The last chunk takes whatever remains after the full chunks, which
                            // can be fewer than splitlines lines.
                            if (f == filecount)
                            {
                                subprog.AddRange(commands.GetRange((f - 1) * splitlines, commands.Count - (f - 1) * splitlines));
                            }
                            else
                            {
                                subprog.AddRange(commands.GetRange((f - 1) * splitlines, splitlines));
                            }
                            subprog.Add("END");
                            string path = PRC_ConstructPathXPlattform(settings.savedir, filename + "_" + f.ToString(), ".src");
                            // Subprograms are always written to disk, even when returnstring asks
                            // for the main program as text.
                            PRC_DoWriteKRL(subprog, path);
                        }

                        for (int k = 0; k < len; k++)
                        {
                            if (krlformatting[k].Equals("[PROJECTNAME]", StringComparison.OrdinalIgnoreCase))
                            {
                                src.Add(header);
                            }
                            else if (krlformatting[k].Equals("[SETPARAMETERS]", StringComparison.OrdinalIgnoreCase))
                            {
                                src.AddRange(parameters);
                            }
                            else if (krlformatting[k].Equals("[STARTAXPOS]", StringComparison.OrdinalIgnoreCase))
                            {
                                src.AddRange(startpos);
                            }
                            else if (krlformatting[k].Equals("[COMMANDS]", StringComparison.OrdinalIgnoreCase))
                            {
                                // In split mode [COMMANDS] becomes one call per subprogram, in
                                // file order, so the command lines themselves never appear in the
                                // main file.
                                for (int f = 1; f <= filecount; f++)
                                {
                                    src.Add(basefilename + "_" + f.ToString() + "()");
                                }
                            }
                            else if (krlformatting[k].Equals("[SPLITDEFS]", StringComparison.OrdinalIgnoreCase))
                            {
                                src.AddRange(extdefs);
                            }
                            else
                            {
                                src.Add(krlformatting[k]);
                            }
                        }
                    }
                    else
                    {
                        // Non-split mode first replaces [BASE] with the robot's base id, and
                        // replaces [TOOL] with its tool id only when the first command is an AXIS
                        // move. These Replace calls are case-sensitive, while the placeholder
                        // checks below ignore case.
                        for (int k = 0; k < len; k++)
                        {
                            krlformatting[k] = krlformatting[k].Replace("[BASE]", robot.baseid.ToString());
                            if (cmd[0].cmdtype == PRC_CommandType.AXIS)
                            {
                                krlformatting[k] = krlformatting[k].Replace("[TOOL]", cmd[0].PTPAxisMove.toolstate.tooldata.toolid.ToString());
                            }

                            if (krlformatting[k].Equals("[PROJECTNAME]", StringComparison.OrdinalIgnoreCase))
                            {
                                src.Add(header);
                            }
                            else if (krlformatting[k].Equals("[SETPARAMETERS]", StringComparison.OrdinalIgnoreCase))
                            {
                                src.AddRange(parameters);
                            }
                            else if (krlformatting[k].Equals("[STARTAXPOS]", StringComparison.OrdinalIgnoreCase))
                            {
                                src.AddRange(startpos);
                            }
                            else if (krlformatting[k].Equals("[COMMANDS]", StringComparison.OrdinalIgnoreCase))
                            {
                                // When writefold is set, programs with more than 1000 command
                                // lines are wrapped in a fold; for example, 1200 lines get ;FOLD
                                // before them and ;ENDFOLD after.
                                if (settings.writefold & commands.Count > 1000)
                                {
                                    src.Add(";FOLD COMMANDS IN FOLD. SELECT EDIT/FOLDS/OPEN ALL FOLDS TO DISPLAY");
                                    src.AddRange(commands);
                                    src.Add(";ENDFOLD");
                                }
                                else
                                {
                                    src.AddRange(commands);
                                }
                            }
                            else if (!krlformatting[k].Equals("[SPLITDEFS]", StringComparison.OrdinalIgnoreCase))
                            {
                                src.Add(krlformatting[k]);
                            }
                        }
                    }

                    if (returnstring)
                    {
                        subprogmessage = PRC_AssembleStringList(src);
                    }
                    else
                    {
                        PRC_DoWriteKRL(src, krlfile);
                        subprogmessage = "";
                    }

                    // Advances the shared counter so the next mass-customised program gets the
                    // next suffix.
                    if (settings.masscustom)
                    {
                        MassCustomCounter.GlobalCounter++;
                    }
                    #endregion KRL
                }
            }

            #region CNCFORMATTING
            // CNC output does not depend on krlon. When both are enabled and returnstring is set,
            // the CNC text replaces the KRL text as the return value.
            if (settings.cncon)
            {
                // Fixed header: a tool change to the start tool and absolute positioning, then a
                // coordinate system numbered by the base id, defined with zero offsets and
                // switched on, then the start PTP speed as G129.
                List<string> cncheader = new List<string>();
                cncheader.Add("T" + toolid + " M6");
                cncheader.Add("G90");
                cncheader.Add("#CS OFF ALL");
                cncheader.Add("#CS DEF[" + baseid + "] [0,0,0,0,0,0] ");
                cncheader.Add("#CS ON[" + baseid + "]");
                cncheader.Add("G129=" + settings.PTPstartspeed.ToString());

                List<string> cncfooter = new List<string>();
                cncfooter.Add("#CS OFF ALL");
                cncfooter.Add("M30");

                // External axis address prefixes come from a comma-separated setting. Y1= to Y4=
                // are used when the setting is missing or does not split into exactly four parts;
                // for example, "E1=,E2=,E3=" has three parts and falls back to the defaults.
                List<string> external = new List<string>();
                if (settings.cncexternalaxes == null)
                {
                    external.Clear();
                    external.Add("Y1=");
                    external.Add("Y2=");
                    external.Add("Y3=");
                    external.Add("Y4=");
                }
                else
                {
                    external = settings.cncexternalaxes.Split(',').ToList();
                    if (external.Count != 4)
                    {
                        external.Clear();
                        external.Add("Y1=");
                        external.Add("Y2=");
                        external.Add("Y3=");
                        external.Add("Y4=");
                    }
                }

                List<string> cncprog = new List<string>();
                // feedspeed starts at -1, so the first feed-carrying move always gets an F word;
                // ptpspeed starts at the header's G129 value.
                double feedspeed = -1;
                double ptpspeed = settings.PTPstartspeed;
                // Unlike the KRL loops, the start command e[0] is emitted here too, formatted as
                // an axis move.
                cncprog.AddRange(PRC_FormatAxisCNC(e[0], external, settings.writetag, robot));

                for (int i = 1; i < e.Count; i++)
                {
                    if (e[i].cmdtype == PRC_CommandType.CIR)
                    {
                        cncprog.AddRange(PRC_CompareCNCToolVals(e[i], e[i - 1], settings));
                        cncprog.AddRange(PRC_FormatCIRCNC(e[i], settings.writetag, true, robot));
                        // The F word is appended to the last line the formatter produced. Its
                        // value is the speed times 60000 as an integer, so 0.05 gives F3000, i.e.
                        // m/s as the LIN fold labels it turned into mm/min.
                        if (e[i].SPLCIRmove.speed[0] != feedspeed)
                        {
                            cncprog[cncprog.Count - 1] = cncprog[cncprog.Count - 1] + " F" + Convert.ToInt32(e[i].SPLCIRmove.speed[0] * 60000d).ToString();
                            feedspeed = e[i].SPLCIRmove.speed[0];
                        }
                    }
                    else if (e[i].cmdtype == PRC_CommandType.AXIS)
                    {
                        // Axis and PTP moves share ptpspeed and emit a separate G129 line when it
                        // changes.
                        if (e[i].PTPAxisMove.speed != ptpspeed)
                        {
                            string move = "G129=" + e[i].PTPAxisMove.speed.ToString();
                            ptpspeed = e[i].PTPAxisMove.speed;
                            cncprog.Add(move);
                        }
                        cncprog.AddRange(PRC_CompareCNCToolVals(e[i], e[i - 1], settings));
                        cncprog.AddRange(PRC_FormatAxisCNC(e[i], external, settings.writetag, robot));
                    }
                    else if (e[i].cmdtype == PRC_CommandType.KRL)
                    {
                        // Custom KRL text is copied into the CNC program verbatim as well.
                        string[] all = e[i].customkrl.krlcmd.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                        cncprog.AddRange(PRC_CompareCNCToolVals(e[i], e[i - 1], settings));
                        cncprog.AddRange(all);
                    }
                    else if (e[i].cmdtype == PRC_CommandType.LIN)
                    {
                        // The same relevance filter as in the KRL branch applies, and only
                        // accepted LIN moves can change feedspeed.
                        if (PRC_CheckLINRelevance(e, i))
                        {
                            cncprog.AddRange(PRC_CompareCNCToolVals(e[i], e[i - 1], settings));
                            cncprog.AddRange(PRC_FormatLINCNC(e[i], e[i - 1], external, settings.krlsavespace, settings.writetag, robot));
                            if (e[i].LINPTPMove.speed != feedspeed)
                            {
                                cncprog[cncprog.Count - 1] = cncprog[cncprog.Count - 1] + " F" + Convert.ToInt32(e[i].LINPTPMove.speed * 60000d).ToString();
                                feedspeed = e[i].LINPTPMove.speed;
                            }
                        }
                    }
                    else if (e[i].cmdtype == PRC_CommandType.PTP)
                    {
                        if (e[i].LINPTPMove.speed != ptpspeed)
                        {
                            string move = "G129=" + e[i].LINPTPMove.speed.ToString();
                            ptpspeed = e[i].LINPTPMove.speed;
                            cncprog.Add(move);
                        }
                        cncprog.AddRange(PRC_CompareCNCToolVals(e[i], e[i - 1], settings));
                        cncprog.AddRange(PRC_FormatPTPCNC(e[i], e[i - 1], external, settings.krlsavespace, settings.writetag, robot));
                    }
                    else if (e[i].cmdtype == PRC_CommandType.SPL)
                    {
                        cncprog.AddRange(PRC_CompareCNCToolVals(e[i], e[i - 1], settings));
                        cncprog.AddRange(PRC_FormatSPLCNC(e[i], settings.writetag, robot));
                        if (e[i].SPLCIRmove.speed[0] != feedspeed)
                        {
                            cncprog[cncprog.Count - 1] = cncprog[cncprog.Count - 1] + " F" + Convert.ToInt32(e[i].SPLCIRmove.speed[0] * 60000d).ToString();
                            feedspeed = e[i].SPLCIRmove.speed[0];
                        }
                    }
                    else if (e[i].cmdtype == PRC_CommandType.WAIT)
                    {
                        // Dwell via G4 with the timestamp. WAITFOR and ROBOTEAM commands produce
                        // no CNC output at all.
                        string line = "G4 " + e[i].timestamp.ToString();
                        string[] lines = line.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                        cncprog.AddRange(PRC_CompareCNCToolVals(e[i], e[i - 1], settings));
                        cncprog.AddRange(lines);
                    }
                }

                // The template is chosen the same way as in the KRL branch.
                List<string> cncformat = new List<string>(settings.cncformatting.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                if (robot.custompattern != null & settings.overridecustompattern)
                {
                    cncformat = new List<string>(robot.custompattern.Split(new[] { Environment.NewLine }, StringSplitOptions.None));
                }

                string ncfile = PRC_ConstructPathXPlattform(settings.savedir, filename, ".nc");
                List<string> nc = new List<string>();
                for (int k = 0; k < cncformat.Count; k++)
                {
                    // Template lines of length 0 or 1 are skipped entirely, so blank template
                    // lines never reach the .nc output.
                    if (cncformat[k].Length > 1)
                    {
                        if (cncformat[k].Equals("[HEADER]", StringComparison.OrdinalIgnoreCase))
                        {
                            nc.AddRange(cncheader);
                        }
                        else if (cncformat[k].Equals("[PROJECTNAME]", StringComparison.OrdinalIgnoreCase))
                        {
                            // Writes the full project name after a '%', including any directory
                            // part and without the mass-custom suffix.
                            nc.Add("%" + settings.projectname);
                        }
                        else if (cncformat[k].Equals("[COMMANDS]", StringComparison.OrdinalIgnoreCase))
                        {
                            nc.AddRange(cncprog);
                        }
                        else if (cncformat[k].Equals("[FOOTER]", StringComparison.OrdinalIgnoreCase))
                        {
                            nc.AddRange(cncfooter);
                        }
                        else
                        {
                            nc.Add(cncformat[k]);
                        }
                    }
                }

                // Numbers every non-empty line as N<number>. Lines starting with '%' stay
                // unnumbered and lower the offset, so numbering continues without a gap: ["%part",
                // "T1 M6", "G90"] drops the offset to 0 and gives N1 T1 M6 and N2 G90. Empty lines
                // keep their index, so each one leaves a gap in the numbers.
                int lineoffset = 1;
                for (int k = 0; k < nc.Count; k++)
                {
                    if (nc[k].Length > 0)
                    {
                        if (nc[k][0] == '%')
                        {
                            lineoffset += -1;
                        }
                        else
                        {
                            nc[k] = "N" + (k + lineoffset).ToString() + " " + nc[k];
                        }
                    }
                }

                if (returnstring)
                {
                    subprogmessage = PRC_AssembleStringList(nc);
                }
                else
                {
                    PRC_DoWriteKRL(nc, ncfile);
                    subprogmessage = "";
                }
            }
            #endregion CNCFORMATTING

            // The Sunrise generator works on the same command list, and its result does not affect
            // the returned string.
            if (settings.sunriseon)
            {
                iiwaSunriseCodeGenMethods.PRC_iiwa_CodeGen(e, settings, robot);
            }

            // Holds the result of the last branch that set it, or null when none did.
            return subprogmessage;
        }
    }
}
