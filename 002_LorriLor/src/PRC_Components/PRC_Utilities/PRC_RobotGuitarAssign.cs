/*
 * Parses two comma-separated text sequences into two robot command lists: one moves a finger tool
 * between given points, presses, drives digital outputs and swaps tools, and the other replays
 * chosen groups of plectrum movement commands at set speeds. SolveInstance reads all inputs and
 * parses both sequences. It then checks that both sides ask for the same number of linked steps,
 * builds the plectrum list and then the finger list, and writes them to the two outputs. Every
 * linked step on either side emits a pair of PROG sync commands, which is why the counts must
 * agree before anything is built. Each finger branch looks at the entries before and after it to
 * choose which approach and retreat moves to skip, and calls GuitarSolenoid for the output pulse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Grasshopper.Kernel;
using Rhino.Geometry;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;
using LorvaLin.PRC_Classes;
using JallaRia;
using Grasshopper;
using System.Windows.Forms;
using Newtonsoft.Json;


namespace LorriLor.PRC_Components.PRC_Utilities
{
    // PRC_Commands alone would name the component namespace LorriLor.PRC_Components.PRC_Commands.
    using PRC_Commands = JallaRia.PRC_Commands;
    using PRC_Tools = JallaRia.PRC_Tools;
    /// <summary>
    /// Grasshopper component with eleven inputs and two command-list outputs; all the work happens
    /// in SolveInstance, and GuitarSolenoid is a static helper it calls once per pulse.
    /// </summary>
    public class PRC_RobotGuitarAssign : GH_Component
    {
        /// <summary>
        /// Registers the display name, nickname, description, tab and panel strings with
        /// Grasshopper; no other state is set up here.
        /// </summary>
        public PRC_RobotGuitarAssign()
            : base("Guitarcode", "GUITAR", "Internal, used for the Lorvane project.", "KUKA|prc", "07 | Internal")
        {
        }

        #region I/O

        /// <summary>
        /// Registration order fixes the indexes 0 to 10 that SolveInstance reads with GetData and
        /// GetDataList, so inserting or reordering a parameter here needs the matching index
        /// changes there.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Each item is one finger step written as five comma fields: type, point index, link
            // flag, solenoid value and a number that, when 0 or more, replaces all movement with a
            // variable assignment.
            pManager.AddTextParameter("Finger Robot Sequence", "FINGER", "Finger Robot Sequence", GH_ParamAccess.list);
            // Each item is one plectrum step written as four comma fields: group index into
            // Plectrum Movement, signed speed, wait in seconds and link flag.
            pManager.AddTextParameter("Plectrum Robot Sequence", "PLECTRUM", "Plectrum Robot Sequence", GH_ParamAccess.list);
            // Full width of the vibrato swing along X; half of it is the first offset, so the
            // default 1 swings 0.5 to either side of the press point.
            pManager.AddNumberParameter("Y Vibrato Range", "V RANGE", "Y Vibrato Range", GH_ParamAccess.item, 1);
            // Base height unit for every finger approach: the pick pose sits at half of it, the up
            // pose at once and the down pose at four times it above each point.
            pManager.AddNumberParameter("Finger Safety Distance", "F DIS", "Finger Safety Distance", GH_ParamAccess.item, 10);
            // Tool made active again when a run of Long or LongSlide steps ends and a different
            // step type follows.
            pManager.AddParameter(new GH_PRC_ToolData_param(), "Finger Tool", "F TOOL", "Finger Tool", GH_ParamAccess.item);
            // Tool made active when a run of Long or LongSlide steps begins, either at the first
            // entry or after any other type.
            pManager.AddParameter(new GH_PRC_ToolData_param(), "Capo Tool", "C TOOL", "Capo Tool", GH_ParamAccess.item);
            // Each item must carry a command collector; a plectrum step's index picks which item's
            // commands get rebuilt, retimed and appended.
            pManager.AddParameter(new GH_PRC_CommandData_param(), "Plectrum Movement", "PLECTRUM MOV", "Grouped plectrum movement commands.", GH_ParamAccess.list);
            // Indexed by each finger step's point index, so this list must be longer than the
            // largest index any step uses.
            pManager.AddPointParameter("Finger Points", "F PTS", "Finger Points", GH_ParamAccess.list);
            // Read by Bend steps at the same index as Finger Points, so it must cover every index
            // that a Bend step uses.
            pManager.AddPointParameter("Finger Bend Points", "F BENDPTS", "Finger Bend Points", GH_ParamAccess.list);
            // Seconds passed to GuitarSolenoid as the wait between driving an output FALSE and
            // restoring all outputs to TRUE.
            pManager.AddNumberParameter("Solenoid Down", "S Down", "Solenoid Down For", GH_ParamAccess.item, 0.3);
            // Speed given to the two slide moves of Slide, VibratoSlide and LongSlide steps; every
            // other finger move uses a fixed 100.
            pManager.AddNumberParameter("Slide Vel","S VEL","SLide Velocity", GH_ParamAccess.item, 30);
        }

        /// <summary>
        /// Output 0 receives the finger command list and output 1 the plectrum command list,
        /// matching the two SetDataList calls at the end of SolveInstance.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "Finger Robot Commands", "F CMDS", "Finger Robot Commands", GH_ParamAccess.list);
            pManager.AddParameter(new GH_PRC_CommandData_param(), "Plectrum Robot Commands", "P CMDS", "Plectrum Robot Commands", GH_ParamAccess.list);
        }

        #endregion

        /// <summary>
        /// Runs the whole pipeline in one pass: read inputs, parse both sequences, compare sync
        /// counts, build plectrum commands, build finger commands, then wrap both lists for output.
        /// Every early return leaves both outputs unset for this solve.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region Input Variables Declarations
            // These start values are overwritten by the fetches below; the defaults registered on
            // the inputs are what apply when an input is left unconnected.
            List<string> finger_sequence = new List<string>();
            List<string> plectrum_sequence = new List<string>();
            double vibrato_range = 1.0;
            double finger_dis = 10.0;
            GH_PRC_ToolData GH_finger_tool = null;
            PRC_ToolData finger_tool = null;
            GH_PRC_ToolData GH_capo_tool = null;
            PRC_ToolData capo_tool = null;
            List<GH_PRC_CommandData> GH_plectrum_movement_cmds = new List<GH_PRC_CommandData>();
            List<PRC_CommandData> plectrum_movement_cmds = new List<PRC_CommandData>();
            List<Point3d> finger_pts = new List<Point3d>();
            List<Point3d> finger_bend_pts = new List<Point3d>();
            double solenoiddown = 0.0;
            double slidevelocity = 30;
            // A fetch that fails ends the solve at once, so a missing tool, list or number
            // produces no output at all rather than a partial list.
            if (!DA.GetDataList(0, finger_sequence))
                return;
            if (!DA.GetDataList(1, plectrum_sequence))
                return;
            if (!DA.GetData(2, ref vibrato_range))
                return;
            if (!DA.GetData(3, ref finger_dis))
                return;
            // The two tool inputs are registered without defaults, so a tool must be connected
            // before the conversion on the next lines can run.
            if (!DA.GetData(4, ref GH_finger_tool))
                return;
            finger_tool = GH_finger_tool.getKUKAprcTool();
            if (!DA.GetData(5, ref GH_capo_tool))
                return;
            capo_tool = GH_capo_tool.getKUKAprcTool();
            if (!DA.GetDataList(6, GH_plectrum_movement_cmds))
                return;
            // Every grouped movement item is converted up front; a single null item abandons the
            // whole solve with a warning rather than skipping that item.
            foreach (GH_PRC_CommandData cmd in GH_plectrum_movement_cmds)
            {
                if (cmd == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree.");
                    return;
                }
                plectrum_movement_cmds.Add(cmd.getKUKAprcCommand());
            }
            if (!DA.GetDataList(7, finger_pts))
                return;
            if (!DA.GetDataList(8, finger_bend_pts))
                return;
            if (!DA.GetData(9, ref solenoiddown))
                return;
            if (!DA.GetData(10, ref slidevelocity))
                return;
            #endregion
            #region Commands & CommandData assignment

            // fingersynch and plectrumsynch count linked steps on each side; both sides later emit
            // two sync commands per counted step, so equal counts mean equal sync totals.
            List<FingerData> fingerdata = new List<FingerData>();
            List<PlectrumData> plectrumdata = new List<PlectrumData>();
            int fingersynch = 0;
            int plectrumsynch = 0;
            // Every field access assumes at least five comma fields; Convert.ToBoolean accepts
            // only true or false in any letter case and throws on other text such as 1.
            foreach (string i in finger_sequence)
            {
                string[] fields = i.Split(',');
                FingerData Data = new FingerData();
                Data.type = fields[0];
                Data.pos = Convert.ToInt32(fields[1]);
                Data.link = Convert.ToBoolean(fields[2]);
                // Both branches parse the same two remaining fields; the only difference is that a
                // linked step may raise fingersynch.
                if (Data.link)
                {
                    // The solenoid field is read with invariant culture, so 3.25 means case 3 with
                    // a 0.25 second pre-wait on any machine locale, and a negative value disables
                    // the pulse.
                    Data.solenoid = Convert.ToDouble(fields[3], CultureInfo.InvariantCulture);
                    Data.quantec = Convert.ToInt32(fields[4]);
                    // Counts only the linked steps that the builder below turns into movement:
                    // quantec of -1 or less, and for LongSlide only when the entry before it is
                    // Long or LongSlide. Example: Long, LongSlide, LongSlide all linked count 3,
                    // while a linked LongSlide right after a General counts 0 and later emits
                    // nothing.
                    if (Data.quantec <= -1 && (!Data.type.Equals("LongSlide") || (fingerdata.Count > 0 && (fingerdata[fingerdata.Count - 1].type.Equals("Long") | fingerdata[fingerdata.Count - 1].type.Equals("LongSlide")))))
                    {
                        fingersynch += 1;
                    }
                    fingerdata.Add(Data);
                }
                else
                {
                    Data.solenoid = Convert.ToDouble(fields[3], CultureInfo.InvariantCulture);
                    Data.quantec = Convert.ToInt32(fields[4]);
                    fingerdata.Add(Data);
                }
            }

            // Plectrum text is read as pos, vel, wait, link; only the wait field uses invariant
            // culture, so 0.5 is parsed with a dot whatever the locale.
            foreach (string i in plectrum_sequence)
            {
                string[] fields = i.Split(',');
                PlectrumData Data = new PlectrumData();
                Data.pos = Convert.ToInt32(fields[0]);
                Data.vel = Convert.ToInt32(fields[1]);
                Data.wait = Convert.ToDouble(fields[2], CultureInfo.InvariantCulture);
                Data.link = Convert.ToBoolean(fields[3]);
                // Every linked plectrum step counts, because each one always receives its pair of
                // sync commands below, whatever its wait or speed.
                if (Data.link)
                {
                    plectrumsynch += 1;
                }
                plectrumdata.Add(Data);
            }

            // Stops with a warning naming both counts before any command is built, so either both
            // lists are produced or neither is.
            if (plectrumsynch != fingersynch)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Not the same number of synchronisation commands. There are " + plectrumsynch + " plectrum sync commands and " + fingersynch + " finger sync commands. Check your sync lines.");
                return;
            }

            // Plectrum commands are appended group by group in sequence order; the same group
            // index may appear many times, each time rebuilt as new command objects.
            List<PRC_CommandData> movecmds = new List<PRC_CommandData>();
            foreach (PlectrumData plectrumdataset in plectrumdata)
            {
                #region PLECTRUM WAIT TIME CONVERSIONS
                List<PRC_CommandData> plectrumwait = new List<PRC_CommandData>();
                // pos selects the group by zero-based index, and each command in that group is
                // passed through the PRC_CommandData constructor before the speed changes below
                // are made on the results.
                foreach (PRC_CommandData cmd in plectrum_movement_cmds[plectrumdataset.pos].CMDCollector.cmds)
                {
                    plectrumwait.Add(new PRC_CommandData(cmd));
                }
                int velocity = 0;
                int setup = 0;
                // Sets every non-WAIT command's speed to the absolute value of vel, so the sign
                // only decides the playing direction. Example: vel -40 gives speed 40 on each move
                // and, below, a reversed command order.
                while (setup < plectrumwait.Count)
                {
                    velocity = 0;
                    if (plectrumdataset.vel > 0)
                    {
                        velocity = plectrumdataset.vel;
                    }
                    else
                    {
                        velocity = plectrumdataset.vel * -1;
                    }
                    // WAIT commands are skipped because only moves carry LINPTPMove speed settings
                    // here.
                    if (plectrumwait[setup].cmdtype != PRC_CommandType.WAIT)
                    {
                        plectrumwait[setup].LINPTPMove.speed = velocity;
                    }
                    setup += 1;
                }
                // A vel of 0 or less plays the group backwards; vel 0 additionally sets speed 0 on
                // every move.
                if (plectrumdataset.vel <= 0)
                {
                    plectrumwait.Reverse();
                }
                // A linked step gets one sync object inserted after the first command and the same
                // object added again at the end, with any positive wait between them. Example:
                // group A, B, C with wait 0.5 becomes A, sync, B, C, wait 0.5, sync. Inserting at
                // index 1 needs at least one command in the group, otherwise List.Insert throws.
                if (plectrumdataset.link)
                {
                    PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                    plectrumwait.Insert(1, sync);
                    if (plectrumdataset.wait > 0)
                    {
                        PRC_CommandData wait = PRC_Commands.PRC_Wait(plectrumdataset.wait);
                        plectrumwait.Add(wait);
                    }
                    plectrumwait.Add(sync);
                }
                else if (plectrumdataset.wait > 0)
                {
                    PRC_CommandData wait = PRC_Commands.PRC_Wait(plectrumdataset.wait);
                    plectrumwait.Add(wait);
                }
                // Each finished group is appended whole, so plectrum output order follows the
                // plectrum sequence exactly.
                movecmds.AddRange(plectrumwait);
                #endregion
            }

            // synch counts finger sync commands as they are emitted; the vibrato code embeds synch
            // + 1 as its loop limit, so it must be incremented right where each sync is added and
            // in the same order.
            int synch = 0;
            List<PRC_CommandData> commandlist = new List<PRC_CommandData>();
            // Serves as the X axis of the finger planes, with rightNormal as Y; their cross
            // product is +Z, so every General-style plane faces straight up with its X axis along
            // -Y.
            Vector3d noteThickness = new Vector3d(0, -1, 0);
            // Header block emitted once before the first finger step: sets outputs 101 to 106
            // TRUE, sets two variables to 0 and ends with HALT.
            string cmdtype_gp = "$OUT[101] = TRUE" + Environment.NewLine;
            cmdtype_gp += "$OUT[102] = TRUE" + Environment.NewLine;
            cmdtype_gp += "$OUT[103] = TRUE" + Environment.NewLine;
            cmdtype_gp += "$OUT[104] = TRUE" + Environment.NewLine;
            cmdtype_gp += "$OUT[105] = TRUE" + Environment.NewLine;
            cmdtype_gp += "$OUT[106] = TRUE" + Environment.NewLine;
            cmdtype_gp += "TOKR180GUITAR = 0" + Environment.NewLine;
            cmdtype_gp += "TOGUITARSLAVE = 0" + Environment.NewLine;
            cmdtype_gp += "HALT" + Environment.NewLine;
            commandlist.Add(PRC_Commands.PRC_KRL(cmdtype_gp));
            // ci is the index of the current entry in fingerdata, kept in step with the foreach so
            // each branch can read the entries before and after it.
            int ci = 0;
            foreach (FingerData fingerdataset in fingerdata)
            {

                Point3d loc = new Point3d();
                // pos indexes finger_pts for every entry, including those with quantec 0 or more
                // that emit only a variable assignment, so their pos must also be in range.
                loc = finger_pts[fingerdataset.pos];
                Plane xy; Plane up; Plane down; double halffingerdis;
                // The three normals give two plane orientations: General-style planes use
                // noteThickness and rightNormal, Long-style planes use leftNormal and frontNormal,
                // which is the same +Z facing plane turned 180 degrees about Z.
                Vector3d rightNormal = new Vector3d(1, 0, 0);
                Vector3d leftNormal = new Vector3d(0, 1, 0);
                Vector3d frontNormal = new Vector3d(-1, 0, 0);
                // With finger_dis 10 the poses sit at Z+0 for the press (xy), Z+5 for pick, Z+10
                // for up and Z+40 for down, so down is the highest pose despite its name.
                halffingerdis = finger_dis / 2;
                // quantec of -1 or less makes this a movement step chosen by type; 0 or more skips
                // all movement and ignores the link flag, matching how fingersynch was counted.
                if (fingerdataset.quantec <= -1)
                {
                    if (fingerdataset.type.Equals("General"))
                    {
                        #region Normal Pick
                        xy = new Plane(loc, noteThickness, rightNormal);
                        up = new Plane(new Point3d(loc.X, loc.Y, loc.Z + finger_dis), noteThickness, rightNormal);
                        down = new Plane(new Point3d(loc.X, loc.Y, loc.Z + (finger_dis * 4)), noteThickness, rightNormal);
                        // above and pick are built on every pass but only added when the finger is
                        // not already resting on this point; all point-to-point moves in this
                        // branch run at speed 100 with the same two text settings.
                        PRC_CommandData above = PRC_Commands.PRC_PTPMove(up.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        PRC_CommandData pick = PRC_Commands.PRC_PTPMove(new Plane(new Point3d(loc.X, loc.Y, loc.Z + halffingerdis), noteThickness, rightNormal).PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        if (ci > 0)
                        {
                            // Skips the approach when the previous entry was a General, Slide or
                            // VibratoSlide at the same pos, since those steps leave the finger at
                            // the press pose when the next step is a General at the same pos.
                            if (!(fingerdata[ci - 1].type.Equals("General") && fingerdataset.pos == fingerdata[ci - 1].pos) && !((fingerdata[ci - 1].type.Equals("Slide") | fingerdata[ci - 1].type.Equals("VibratoSlide")) && fingerdataset.pos == fingerdata[ci - 1].pos))
                            {
                                commandlist.Add(above);
                                commandlist.Add(pick);
                            }
                        }
                        else
                        {
                            commandlist.Add(above);
                            commandlist.Add(pick);
                        }
                        // press is added twice, once before the sync and pulse and once after, so
                        // the closing sync follows a repeated move to the same press pose.
                        PRC_CommandData press = PRC_Commands.PRC_PTPMove(xy.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        commandlist.Add(press);
                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        // A negative solenoid value skips the pulse entirely; any value of 0 or
                        // more adds the GuitarSolenoid block between the two syncs.
                        if (fingerdataset.solenoid >= 0)
                        {
                            commandlist.Add(GuitarSolenoid(fingerdataset.solenoid, solenoiddown));
                        }
                        commandlist.Add(press);
                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        PRC_CommandData back = PRC_Commands.PRC_PTPMove(up.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        // The exit depends on the next entry: no retreat before a slide or a
                        // same-pos General so that step starts from the press pose; before a Long,
                        // back and then down so the capo tool change in the Long branch follows a
                        // move to the highest pose; otherwise just back. The last entry always
                        // retreats to up.
                        if (ci + 1 < fingerdata.Count)
                        {
                            if (fingerdata[ci + 1].type.Equals("Slide") | fingerdata[ci + 1].type.Equals("VibratoSlide"))
                            {
                                //Next movement is a slide, the finger stays on the string
                            }
                            else if (fingerdata[ci + 1].type.Equals("General") && fingerdataset.pos == fingerdata[ci + 1].pos)
                            {
                                //Next movement is a pick at the same pos
                            }
                            else if (fingerdata[ci + 1].type.Equals("Long"))
                            {
                                PRC_CommandData last = PRC_Commands.PRC_PTPMove(down.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                                commandlist.Add(back);
                                commandlist.Add(last);
                            }
                            else
                            {
                                commandlist.Add(back);
                            }
                        }
                        else
                        {
                            commandlist.Add(back);
                        }
                        #endregion
                    }
                    else if (fingerdataset.type.Equals("Slide"))
                    {
                        #region Slide
                        // Slide builds the same three planes as General but reaches the press pose
                        // by sliding from the previous point instead of dropping from above.
                        xy = new Plane(loc, noteThickness, rightNormal);
                        up = new Plane(new Point3d(loc.X, loc.Y, loc.Z + finger_dis), noteThickness, rightNormal);
                        down = new Plane(new Point3d(loc.X, loc.Y, loc.Z + (finger_dis * 4)), noteThickness, rightNormal);
                        // Reads the previous entry's point, so a Slide expects an entry before it;
                        // the slide starts from wherever that entry left the finger.
                        Point3d prev = finger_pts[fingerdata[ci - 1].pos];
                        Vector3d finger_difference = Point3d.Subtract(xy.Origin, prev);
                        // The first slide target is the midpoint of the previous and current
                        // points, lifted 0.7 in Z. Example: from (0,0,0) to (20,0,0) the path
                        // passes (10,0,0.7) before reaching (20,0,0).
                        Point3d middle_point = prev + (finger_difference / 2);
                        middle_point.Z = middle_point.Z + 0.7;
                        // Both slide moves take slidevelocity and pass NaN and -1 for the
                        // remaining settings, unlike the fixed-speed overload used for approach
                        // and retreat moves.
                        PRC_CommandData first = PRC_Commands.PRC_PTPMove(new Plane(middle_point, noteThickness, rightNormal).PRC_RHtoPRC_Plane(), slidevelocity, Double.NaN, Double.NaN, Double.NaN, -1, "010", "C_PTP");
                        PRC_CommandData pickSlide = PRC_Commands.PRC_PTPMove(xy.PRC_RHtoPRC_Plane(), slidevelocity, Double.NaN, Double.NaN, Double.NaN, -1, "010", "C_PTP");
                        // The first sync is emitted before the slide moves here, whereas General
                        // emits it only after the press.
                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        commandlist.Add(first);
                        commandlist.Add(pickSlide);
                        if (fingerdataset.solenoid >= 0)
                        {
                            commandlist.Add(GuitarSolenoid(fingerdataset.solenoid, solenoiddown));
                        }
                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        PRC_CommandData last = PRC_Commands.PRC_PTPMove(up.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        // Stays on the string when the next entry is a slide or a General at the
                        // same pos; the Long and default exits are the same as General's.
                        if (ci + 1 < fingerdata.Count)
                        {
                            if (fingerdata[ci + 1].type.Equals("Slide") | fingerdata[ci + 1].type.Equals("VibratoSlide") | (fingerdata[ci + 1].type.Equals("General") && fingerdataset.pos == fingerdata[ci + 1].pos))
                            {
                                //Next movement is a slide/gp at the same pos
                            }
                            else if (fingerdata[ci + 1].type.Equals("Long"))
                            {
                                PRC_CommandData lastdown = PRC_Commands.PRC_PTPMove(down.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                                commandlist.Add(last);
                                commandlist.Add(lastdown);
                            }
                            else
                            {
                                commandlist.Add(last);
                            }
                        }
                        else
                        {
                            commandlist.Add(last);
                        }
                        #endregion
                    }
                    else if (fingerdataset.type.Equals("Vibrato"))
                    {
                        #region Vibrato
                        // Vibrato always approaches from above through up and pick, with no check
                        // of the previous entry's pos.
                        xy = new Plane(loc, noteThickness, rightNormal);
                        up = new Plane(new Point3d(loc.X, loc.Y, loc.Z + finger_dis), noteThickness, rightNormal);
                        down = new Plane(new Point3d(loc.X, loc.Y, loc.Z + (finger_dis * 4)), noteThickness, rightNormal);
                        PRC_CommandData pick = PRC_Commands.PRC_PTPMove(new Plane(new Point3d(loc.X, loc.Y, loc.Z + halffingerdis), noteThickness, rightNormal).PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        PRC_CommandData above = PRC_Commands.PRC_PTPMove(up.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        commandlist.Add(above);
                        commandlist.Add(pick);
                        PRC_CommandData press = PRC_Commands.PRC_PTPMove(xy.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        commandlist.Add(press);
                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        if (fingerdataset.solenoid >= 0)
                        {
                            commandlist.Add(GuitarSolenoid(fingerdataset.solenoid, solenoiddown));
                        }
                        // Vibrato code: sets $VEL.CP to 2.0, shifts X by -range/2, then alternates
                        // +range and -range while FROMGUITARSLAVE is below synch + 1. Example:
                        // range 1 and synch 4 give -0.5, then +1 and -1 repeated until
                        // FROMGUITARSLAVE reaches 5, each pass ending 0.5 below the press point.
                        // When linked, synch + 1 is the count the closing sync below brings synch
                        // to.
                        string cmds = "$VEL.CP=2.0" + Environment.NewLine;
                        cmds += "LIN_REL {X " + (vibrato_range / -2).ToString(CultureInfo.InvariantCulture) + "}" + Environment.NewLine;
                        cmds += "WHILE (FROMGUITARSLAVE < " + (synch + 1) + ")" + Environment.NewLine;
                        cmds += "LIN_REL {X " + vibrato_range.ToString(CultureInfo.InvariantCulture) + "}" + Environment.NewLine;
                        cmds += "LIN_REL {X " + (vibrato_range * -1).ToString(CultureInfo.InvariantCulture) + "}" + Environment.NewLine;
                        cmds += "ENDWHILE";
                        // The whole oscillation goes out as one raw code command, so its loop runs
                        // on the controller rather than as separate moves in this list.
                        commandlist.Add(PRC_Commands.PRC_KRL(cmds));
                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        PRC_CommandData last = PRC_Commands.PRC_PTPMove(up.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        // Unlike General and Slide, a following General at the same pos still gets
                        // the retreat to up; only a following slide keeps the finger down.
                        if (ci + 1 < fingerdata.Count)
                        {
                            if (fingerdata[ci + 1].type.Equals("Slide") | fingerdata[ci + 1].type.Equals("VibratoSlide"))
                            {
                                //Next movement is a slide
                            }
                            else if (fingerdata[ci + 1].type.Equals("Long"))
                            {
                                PRC_CommandData lastdown = PRC_Commands.PRC_PTPMove(down.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                                commandlist.Add(last);
                                commandlist.Add(lastdown);
                            }
                            else
                            {
                                commandlist.Add(last);
                            }
                        }
                        else
                        {
                            commandlist.Add(last);
                        }
                        #endregion
                    }
                    else if (fingerdataset.type.Equals("VibratoSlide"))
                    {
                        #region VibratoSlide
                        // VibratoSlide combines the Slide approach with the Vibrato block: the
                        // same lifted midpoint path at slidevelocity, then the same oscillation
                        // bounded by synch + 1.
                        xy = new Plane(loc, noteThickness, rightNormal);
                        up = new Plane(new Point3d(loc.X, loc.Y, loc.Z + finger_dis), noteThickness, rightNormal);
                        down = new Plane(new Point3d(loc.X, loc.Y, loc.Z + (finger_dis * 4)), noteThickness, rightNormal);
                        Point3d prev = finger_pts[fingerdata[ci - 1].pos];
                        Vector3d finger_difference = Point3d.Subtract(xy.Origin, prev);
                        Point3d middle_point = prev + (finger_difference / 2);
                        middle_point.Z = middle_point.Z + 0.7;
                        PRC_CommandData first = PRC_Commands.PRC_PTPMove(new Plane(middle_point, noteThickness, rightNormal).PRC_RHtoPRC_Plane(), slidevelocity, Double.NaN, Double.NaN, Double.NaN, -1, "010", "C_PTP");
                        PRC_CommandData pickSlide = PRC_Commands.PRC_PTPMove(xy.PRC_RHtoPRC_Plane(), slidevelocity, Double.NaN, Double.NaN, Double.NaN, -1, "010", "C_PTP");
                        // As in Slide, the opening sync precedes the slide moves, so synch already
                        // includes it when the loop limit below is written.
                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        commandlist.Add(first);
                        commandlist.Add(pickSlide);
                        if (fingerdataset.solenoid >= 0)
                        {
                            commandlist.Add(GuitarSolenoid(fingerdataset.solenoid, solenoiddown));
                        }
                        string cmds = "$VEL.CP=2.0" + Environment.NewLine;
                        cmds += "LIN_REL {X " + (vibrato_range / -2).ToString(CultureInfo.InvariantCulture) + "}" + Environment.NewLine;
                        cmds += "WHILE (FROMGUITARSLAVE < " + (synch + 1) + ")" + Environment.NewLine;
                        cmds += "LIN_REL {X " + vibrato_range.ToString(CultureInfo.InvariantCulture) + "}" + Environment.NewLine;
                        cmds += "LIN_REL {X " + (vibrato_range * -1).ToString(CultureInfo.InvariantCulture) + "}" + Environment.NewLine;
                        cmds += "ENDWHILE";
                        commandlist.Add(PRC_Commands.PRC_KRL(cmds));
                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        PRC_CommandData last = PRC_Commands.PRC_PTPMove(up.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        // Same exit rules as Slide: stay down before a slide or a same-pos
                        // General, up then down before a Long, otherwise up.
                        if (ci + 1 < fingerdata.Count)
                        {
                            if (fingerdata[ci + 1].type.Equals("Slide") | fingerdata[ci + 1].type.Equals("VibratoSlide") | (fingerdata[ci + 1].type.Equals("General") && fingerdataset.pos == fingerdata[ci + 1].pos))
                            {
                                //Next movement is a slide/gp at the same pos
                            }
                            else if (fingerdata[ci + 1].type.Equals("Long"))
                            {
                                PRC_CommandData lastdown = PRC_Commands.PRC_PTPMove(down.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                                commandlist.Add(last);
                                commandlist.Add(lastdown);
                            }
                            else
                            {
                                commandlist.Add(last);
                            }
                        }
                        else
                        {
                            commandlist.Add(last);
                        }
                        #endregion
                    }
                    else if (fingerdataset.type.Equals("Bend"))
                    {
                        #region Bend
                        // The bend target comes from the bend point list at the same pos as the
                        // finger point, so pos must be valid in both lists.
                        Point3d coordinates = finger_bend_pts[fingerdataset.pos];
                        xy = new Plane(loc, noteThickness, rightNormal);
                        up = new Plane(new Point3d(loc.X, loc.Y, loc.Z + finger_dis), noteThickness, rightNormal);
                        down = new Plane(new Point3d(loc.X, loc.Y, loc.Z + (finger_dis * 4)), noteThickness, rightNormal);
                        // below is the bend point itself and belowup sits finger_dis above it, so
                        // the final retreat lifts from the bend point rather than from loc.
                        Plane below = new Plane(coordinates, noteThickness, rightNormal);
                        Plane belowup = new Plane(new Point3d(coordinates.X, coordinates.Y, coordinates.Z + finger_dis), noteThickness, rightNormal);
                        PRC_CommandData pick = PRC_Commands.PRC_PTPMove(new Plane(new Point3d(loc.X, loc.Y, loc.Z + halffingerdis), noteThickness, rightNormal).PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        PRC_CommandData getReady = PRC_Commands.PRC_PTPMove(up.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        // Bend always approaches from above through up and pick, like Vibrato,
                        // whatever the previous entry was.
                        commandlist.Add(getReady);
                        commandlist.Add(pick);
                        PRC_CommandData commence_down = PRC_Commands.PRC_PTPMove(xy.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        commandlist.Add(commence_down);

                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }

                        // The bend is two straight moves at speed 2: out to the bend point and
                        // back to the press pose, both before the pulse, so the pulse is added
                        // after the return to xy.
                        PRC_CommandData tilt_action = PRC_Commands.PRC_LINMove(below.PRC_RHtoPRC_Plane(), 2, "");
                        commandlist.Add(tilt_action);
                        PRC_CommandData tilt_undo = PRC_Commands.PRC_LINMove(xy.PRC_RHtoPRC_Plane(), 2, "");
                        commandlist.Add(tilt_undo);
                        if (fingerdataset.solenoid >= 0)
                        {
                           commandlist.Add(GuitarSolenoid(fingerdataset.solenoid, solenoiddown));
                        }

                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        PRC_CommandData release = PRC_Commands.PRC_PTPMove(belowup.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        // Before a slide the press move is repeated so the slide starts from xy;
                        // before a Long, release then down; otherwise release to belowup. The last
                        // entry always releases.
                        if (ci + 1 < fingerdata.Count)
                        {
                            if (fingerdata[ci + 1].type.Equals("Slide") | fingerdata[ci + 1].type.Equals("VibratoSlide"))
                            {
                                commandlist.Add(commence_down);
                            }
                            else if (fingerdata[ci + 1].type.Equals("Long"))
                            {
                                PRC_CommandData lastdown = PRC_Commands.PRC_PTPMove(down.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                                commandlist.Add(release);
                                commandlist.Add(lastdown);
                            }
                            else
                            {
                                commandlist.Add(release);
                            }
                        }
                        else
                        {
                            commandlist.Add(release);
                        }
                        #endregion
                    }
                    else if (fingerdataset.type.Equals("Long"))
                    {
                        #region Long
                        // Long steps use the turned plane orientation; the press, pick, up and
                        // down heights are the same as for General.
                        xy = new Plane(loc, leftNormal, frontNormal);
                        up = new Plane(new Point3d(loc.X, loc.Y, loc.Z + finger_dis), leftNormal, frontNormal);
                        down = new Plane(new Point3d(loc.X, loc.Y, loc.Z + (finger_dis * 4)), leftNormal, frontNormal);
                        PRC_CommandData pick = PRC_Commands.PRC_PTPMove(new Plane(new Point3d(loc.X, loc.Y, loc.Z + halffingerdis), leftNormal, frontNormal).PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        // Switches to capo_tool and moves to the down pose only when a run of Long
                        // or LongSlide steps begins: at the first entry or after any other type.
                        // Example: General, Long, Long changes tool once, before the first Long.
                        if (ci == 0)
                        {
                            PRC_CommandData pickBeforeSlide = PRC_Commands.PRC_PTPMove(down.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                            PRC_CommandData change_toolraise = PRC_Tools.PRC_ChangeTool(capo_tool);
                            commandlist.Add(change_toolraise);
                            commandlist.Add(pickBeforeSlide);
                        }
                        else if (!fingerdata[ci - 1].type.Equals("Long") & !fingerdata[ci - 1].type.Equals("LongSlide"))
                        {
                            PRC_CommandData pickBeforeSlide = PRC_Commands.PRC_PTPMove(down.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                            PRC_CommandData change_toolraise = PRC_Tools.PRC_ChangeTool(capo_tool);
                            commandlist.Add(change_toolraise);
                            commandlist.Add(pickBeforeSlide);
                        }
                        PRC_CommandData getReadyFixed = PRC_Commands.PRC_PTPMove(up.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        // Within a run, a step at the same pos as the previous Long or LongSlide
                        // skips the approach, because that step stayed at the press pose.
                        if (ci > 0)
                        {
                            if (!(fingerdata[ci - 1].type.Equals("Long") && fingerdata[ci].pos == fingerdata[ci - 1].pos) && !(fingerdata[ci - 1].type.Equals("LongSlide") && fingerdata[ci].pos == fingerdata[ci - 1].pos))
                            {
                                commandlist.Add(getReadyFixed);
                                commandlist.Add(pick);
                            }
                        }
                        else
                        {
                            commandlist.Add(getReadyFixed);
                            commandlist.Add(pick);
                        }
                        // commence is added twice around the first sync, as General does with
                        // press, but here the pulse follows the second copy.
                        PRC_CommandData commence = PRC_Commands.PRC_PTPMove(xy.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        commandlist.Add(commence);
                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        commandlist.Add(commence);
                        if (fingerdataset.solenoid >= 0)
                        {
                            commandlist.Add(GuitarSolenoid(fingerdataset.solenoid, solenoiddown));
                        }
                        if (fingerdataset.link)
                        {
                            PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                            commandlist.Add(sync);
                            synch += 1;
                        }
                        PRC_CommandData getReadyFixedCommence = PRC_Commands.PRC_PTPMove(up.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                        // Two separate checks on the next entry: the first decides whether to lift
                        // to up (skipped before a LongSlide or a same-pos Long), the second
                        // returns to finger_tool through the down pose when the run ends. Example:
                        // Long then General lifts to up, moves to down, then changes tool. The
                        // last entry lifts to up and keeps capo_tool active.
                        if (ci + 1 < fingerdata.Count)
                        {
                            if (!(fingerdata[ci + 1].type.Equals("LongSlide") | (fingerdata[ci + 1].type.Equals("Long") && fingerdata[ci].pos == fingerdata[ci + 1].pos)))
                            {
                                commandlist.Add(getReadyFixedCommence);
                            }
                            if (!fingerdata[ci + 1].type.Equals("Long") && !fingerdata[ci + 1].type.Equals("LongSlide"))
                            {
                                PRC_CommandData pickAfterSlide = PRC_Commands.PRC_PTPMove(down.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                                PRC_CommandData change_toollower = PRC_Tools.PRC_ChangeTool(finger_tool);
                                commandlist.Add(pickAfterSlide);
                                commandlist.Add(change_toollower);
                            }
                        }
                        else
                        {
                            commandlist.Add(getReadyFixedCommence);
                        }
                        #endregion
                    }
                    else if (fingerdataset.type.Equals("LongSlide"))
                    {
                        #region LongSlide
                        // A LongSlide only produces commands right after a Long or LongSlide
                        // entry. Anywhere else it emits nothing, and its link flag does not add
                        // to the finger sync count.
                        if (ci > 0 && (fingerdata[ci - 1].type.Equals("Long") | fingerdata[ci - 1].type.Equals("LongSlide")))
                        {
                            // Slides from the previous Long or LongSlide point like Slide does,
                            // but with the turned orientation; the guard above ensures ci - 1
                            // exists here.
                            xy = new Plane(loc, leftNormal, frontNormal);
                            up = new Plane(new Point3d(loc.X, loc.Y, loc.Z + finger_dis), leftNormal, frontNormal);
                            down = new Plane(new Point3d(loc.X, loc.Y, loc.Z + (finger_dis * 4)), leftNormal, frontNormal);
                            Point3d previous = finger_pts[fingerdata[ci - 1].pos];
                            Vector3d finger_difference = Point3d.Subtract(xy.Origin, previous);
                            Point3d middle_point = previous + (finger_difference / 2);
                            middle_point.Z = middle_point.Z + 0.7;
                            // The midpoint is lifted 0.7 in Z as in Slide, and both slide moves
                            // use slidevelocity.
                            PRC_CommandData first = PRC_Commands.PRC_PTPMove(new Plane(middle_point, leftNormal, frontNormal).PRC_RHtoPRC_Plane(), slidevelocity, Double.NaN, Double.NaN, Double.NaN, -1, "010", "C_PTP");
                            PRC_CommandData pick = PRC_Commands.PRC_PTPMove(xy.PRC_RHtoPRC_Plane(), slidevelocity, Double.NaN, Double.NaN, Double.NaN, -1, "010", "C_PTP");
                            if (fingerdataset.link)
                            {
                                PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                                commandlist.Add(sync);
                                synch += 1;
                            }
                            commandlist.Add(first);
                            commandlist.Add(pick);
                            if (fingerdataset.solenoid >= 0)
                            {
                               commandlist.Add(GuitarSolenoid(fingerdataset.solenoid, solenoiddown));
                            }
                            if (fingerdataset.link)
                            {
                                PRC_CommandData sync = JallaRia.PRC_Utilities.PRC_Sync(LorvaLin.PRC_Classes.PRC_RTSyncType.PROG);
                                commandlist.Add(sync);
                                synch += 1;
                            }
                            PRC_CommandData last = PRC_Commands.PRC_PTPMove(up.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                            // Exit mirrors Long: stay down before another LongSlide or a same-pos
                            // Long, lift to up otherwise, and at the last entry lift to up without
                            // changing tool.
                            if (ci + 1 < fingerdata.Count)
                            {
                                if (!(fingerdata[ci + 1].type.Equals("LongSlide") || (fingerdata[ci + 1].type.Equals("Long") && fingerdata[ci].pos == fingerdata[ci + 1].pos)))
                                {
                                    commandlist.Add(last);
                                }
                                // When leaving the Long run here, the tool change is added after
                                // the move to the high clearance pose.
                                if (!fingerdata[ci + 1].type.Equals("Long") && !fingerdata[ci + 1].type.Equals("LongSlide"))
                                {
                                    PRC_CommandData pickAfterSlide = PRC_Commands.PRC_PTPMove(down.PRC_RHtoPRC_Plane(), 100, "010", "C_PTP");
                                    PRC_CommandData change_toollower = PRC_Tools.PRC_ChangeTool(finger_tool);
                                    commandlist.Add(pickAfterSlide);
                                    commandlist.Add(change_toollower);
                                }
                            }
                            else
                            {
                                commandlist.Add(last);
                            }
                        }
                        #endregion
                    }
                }
                else
                {
                    #region Additional commands
                    // Emits only an assignment, e.g. quantec 3 gives TOKR180GUITAR = 3, with no
                    // movement, sync or pulse. Neighbour checks in other branches compare only
                    // type and pos, so this entry's type still affects their approach and retreat
                    // choices.
                    commandlist.Add(PRC_Commands.PRC_KRL("TOKR180GUITAR = " + fingerdataset.quantec.ToString()));
                    #endregion
                }

                // Advanced after every entry, including ones that emit nothing, so ci always
                // matches the foreach position used for neighbour lookups.
                ci += 1;
            }

            #endregion
            #region Movecmds Assignment

            // Wraps each plectrum command in the Grasshopper data type so the list can be set on
            // an output; order is kept unchanged.
            List<GH_PRC_CommandData> _planar_move_cmds = new List<GH_PRC_CommandData>();
            foreach (PRC_CommandData cmd in movecmds)
            {
                _planar_move_cmds.Add(new GH_PRC_CommandData(cmd));
            }

            #endregion
            #region Command Assignment

            // Same wrapping for the finger commands, starting with the header block and keeping
            // emission order.
            List<GH_PRC_CommandData> _gh_commandlist = new List<GH_PRC_CommandData>();
            foreach (PRC_CommandData cmd in commandlist)
            {
                _gh_commandlist.Add(new GH_PRC_CommandData(cmd));
            }

            #endregion
            // Finger commands go to output 0 and plectrum commands to output 1, in the order
            // registered in RegisterOutputParams.
            DA.SetDataList(0, _gh_commandlist);
            DA.SetDataList(1, _planar_move_cmds);

        }        

        /// <summary>
        /// Builds one pluck as KRL. The integer part of input chooses the case, and the fractional
        /// part is the wait in seconds before the pulse. Example: input 3.25 waits 0.25 s, sets
        /// $OUT[103] FALSE, waits solenoiddown seconds, then sets 101 to 106 TRUE again. Case 7
        /// drives 101 to 107 FALSE together and sets all seven TRUE again. An integer part outside
        /// 0 to 7 returns an empty command object.
        /// </summary>
        public static PRC_CommandData GuitarSolenoid(double input, double solenoiddown)
        {
            PRC_CommandData str1= new PRC_CommandData();
            // Math.Floor rounds toward negative infinity, so a negative input gives a case below 0
            // and matches nothing; the caller in this class only passes values of 0 or more.
            int a = Convert.ToInt32(Math.Floor(input));
            // Both waits are formatted with invariant culture so the generated text always uses a
            // dot as decimal separator, whatever the machine locale.
            string down = solenoiddown.ToString(CultureInfo.InvariantCulture);
            string up = (input - a).ToString(CultureInfo.InvariantCulture);
            switch (a)
            {
                // Case 0 writes every output TRUE both before and after the wait, so it keeps the
                // timing of a pulse without driving any output FALSE.
                case 0: 
                    str1 = PRC_Commands.PRC_KRL("WAIT SEC "+up+Environment.NewLine +
                        "$OUT[101] = TRUE"+Environment.NewLine +
                        "$OUT[102] = TRUE"+Environment.NewLine +
                        "$OUT[103] = TRUE"+Environment.NewLine +
                        "$OUT[104] = TRUE"+Environment.NewLine +
                        "$OUT[105] = TRUE"+Environment.NewLine +
                        "$OUT[106] = TRUE" + Environment.NewLine +
                        "WAIT SEC "+down+Environment.NewLine +
                        "$OUT[101] = TRUE"+Environment.NewLine +
                        "$OUT[102] = TRUE"+Environment.NewLine +
                        "$OUT[103] = TRUE"+Environment.NewLine +
                        "$OUT[104] = TRUE"+Environment.NewLine +
                        "$OUT[105] = TRUE"+Environment.NewLine +
                        "$OUT[106] = TRUE");
                    return str1;
                // Cases 1 to 6 each drive exactly one output FALSE, 100 plus the case number, for
                // the down time; outputs 101 to 106 are all TRUE afterwards.
                case 1:
                    str1 = PRC_Commands.PRC_KRL("WAIT SEC " + up + Environment.NewLine +
                        "$OUT[101] = FALSE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE" + Environment.NewLine +
                        "WAIT SEC " + down + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE");
                    return str1;
                case 2:
                    str1 = PRC_Commands.PRC_KRL("WAIT SEC " + up + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = FALSE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE" + Environment.NewLine +
                        "WAIT SEC " + down + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE");
                    return str1;
                case 3:
                    str1 = PRC_Commands.PRC_KRL("WAIT SEC " + up + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = FALSE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE" + Environment.NewLine +
                        "WAIT SEC " + down + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE");
                    return str1;
                case 4:
                    str1 = PRC_Commands.PRC_KRL("WAIT SEC " + up + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = FALSE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE" + Environment.NewLine +
                        "WAIT SEC " + down + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE");
                    return str1;
                case 5:
                    str1 = PRC_Commands.PRC_KRL("WAIT SEC " + up + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = FALSE" + Environment.NewLine +
                        "$OUT[106] = TRUE" + Environment.NewLine +
                        "WAIT SEC " + down + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE");
                    return str1;
                case 6:
                    str1 = PRC_Commands.PRC_KRL("WAIT SEC " + up + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = FALSE" + Environment.NewLine +
                        "WAIT SEC " + down + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE");
                    return str1; 
                // Only this case touches output 107, so after any other case 107 keeps whatever
                // state it already had.
                case 7:
                    str1 = PRC_Commands.PRC_KRL("WAIT SEC " + up + Environment.NewLine +
                        "$OUT[101] = FALSE" + Environment.NewLine +
                        "$OUT[102] = FALSE" + Environment.NewLine +
                        "$OUT[103] = FALSE" + Environment.NewLine +
                        "$OUT[104] = FALSE" + Environment.NewLine +
                        "$OUT[105] = FALSE" + Environment.NewLine +
                        "$OUT[106] = FALSE" + Environment.NewLine +
                        "$OUT[107] = FALSE" + Environment.NewLine +
                        "WAIT SEC " + down + Environment.NewLine +
                        "$OUT[101] = TRUE" + Environment.NewLine +
                        "$OUT[102] = TRUE" + Environment.NewLine +
                        "$OUT[103] = TRUE" + Environment.NewLine +
                        "$OUT[104] = TRUE" + Environment.NewLine +
                        "$OUT[105] = TRUE" + Environment.NewLine +
                        "$OUT[106] = TRUE" + Environment.NewLine +
                        "$OUT[107] = TRUE");
                    return str1;
            }
            // Reached only when no case matched; the caller still adds this object to the finger
            // command list.
            return str1;
        }

        #region System Variables
        /// <summary>
        /// Grasshopper identifies saved instances of this component by this Guid, so changing it
        /// would stop existing definitions from finding the component.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{eec46c79-bb70-4716-b2e3-dd536a90f3ec}"); }
        }

        public override GH_Exposure Exposure
        {
            // Returns whatever the shared internal-exposure helper gives back for primary, so the
            // panel placement is decided there.
            get { return LorriLor.PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetInternalComponentExposure(GH_Exposure.primary); }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                // Uses the prcframe bitmap from the project resources as the component icon.
                return LorriLor.Properties.Resources.prcframe;
            }
        }

        #endregion
    }
}
