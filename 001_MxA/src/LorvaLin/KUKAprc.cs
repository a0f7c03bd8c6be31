/*
 * KUKAprc runs a robot program through a staged pipeline and returns log messages, visualization
 * data and analysis data for one point on a simulation slider. RunPRC checks the inputs, then
 * folds the command hashes, settings, robot, tool and collision meshes into a single hash. Only
 * when that hash changes does it flatten, preprocess, solve, synchronize, time and check the
 * commands into BufferedPRCCommandData. Every call, cached or not, rebuilds the visualization for
 * the slider value. RunPRC_FastSinglePos shares the same caches for a single command, and
 * FastPosBuffer records which entry point filled them, so switching between the two always forces
 * a recompute.
 */
using LorvaLin.NetCoreAux.Threading;
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Static;

namespace LorvaLin
{
    public class KUKAprc
    {
        // input properties
        public List<PRC_CommandData> InputPRCCommandData = new List<PRC_CommandData>(); // preprocessed command data -> the "program"
        public PRC_RobotData InputRobot; // robot data
        public PRC_GUISettings InputPRCSettings = new PRC_GUISettings(true);
        public PRC_ToolData InputTool;
        public List<Mesh> InputCollision; // used in RunPRC, exluded in FastSinglePos method
        /// <summary>
        /// Values outside 0.0 to 1.0 are logged and folded back into that range; NaN is treated as
        /// 0.
        /// </summary>
        public double InputSimulationSlider = 0; // 0.0 - 1.0 normalized
        /// <summary>
        /// Collision checking is delegated to this object, so a host can swap in its own collision
        /// logic.
        /// </summary>
        public PRC_HostCustomizationMethods InputHostCustomization = new PRC_HostCustomizationMethods();
        // internal data
        private List<PRC_CommandData> BufferedPRCCommandData = new List<PRC_CommandData>();
        /// <summary>
        /// Rebuilt only on a full refresh of RunPRC; RunPRC_FastSinglePos returns it unchanged.
        /// </summary>
        private List<PRC_GUIData> GraphData = new List<PRC_GUIData>();
        /// <summary>
        /// Hash of the inputs that produced the current buffers; setting it to 0 forces the next
        /// call to recompute.
        /// </summary>
        private long HashBuffer = 0;
        // true when the cached buffers were built by RunPRC_FastSinglePos
        private bool FastPosBuffer = false;
        /// <summary>
        /// Kept across calls and passed by reference so visualization data can be reused when
        /// FullRefresh is false.
        /// </summary>
        private PRC_FrameCollector CartLineBuffer = new PRC_FrameCollector();
        private PRC_ToolPathBuffer ToolpathBuffer = new PRC_ToolPathBuffer();
        /// <summary>
        /// Cached from GraphData at the last RunPRC full refresh, so the warning is repeated on
        /// cached calls and by the fast single-position path.
        /// </summary>
        private bool GoodToolpath = true;
        private bool SingularityRisk = false;
        /// <summary>
        /// Refreshed only when streamkrl is set during a full refresh; otherwise the last generated
        /// string is still passed to the analysis output.
        /// </summary>
        private string KRL = "";
        // output properties
        public PRC_ReturnData OutputData = new PRC_ReturnData();
        // RunPRC optimized for sliding operation
        public PRC_ReturnData RunPRC()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            OutputData = new PRC_ReturnData();

            // check for program input
            if (InputPRCCommandData == null || InputPRCCommandData.Count < 1)
            {
                OutputData.Log.Add(new PRC_Message(1, "No KUKA|prc Commands provided."));
                return OutputData;
            }

            // KUKA|prc settings check
            if (InputPRCSettings == null)
            {
                OutputData.Log.Add(new PRC_Message(1, "No KUKA|prc Settings provided."));
                return OutputData;
            }

            // KUKA robot definition check
            if (InputRobot == null)
            {
                OutputData.Log.Add(new PRC_Message(1, "No robot model provided."));
                return OutputData;
            }

            // license check
            if (PRC_LicenseCheck.CheckLicense != PRC_LicenseStatus.member && PRC_LicenseCheck.CheckLicense != PRC_LicenseStatus.node)
            {
                OutputData.Log.Add(new PRC_Message(1, "No license found. It may have expired or is missing."));
                return OutputData;
            }

            // settings without a hash are replaced by the defaults
            if (InputPRCSettings.hash == 0) InputPRCSettings = new PRC_GUISettings(true);

            // tool definition missing
            if (InputTool == null) InputTool = new PRC_ToolData();

            // normalize slidebar input - making sure that the value is between 0.0 to 1.0
            double SimulationSlider = 0;
            if (!double.IsNaN(InputSimulationSlider)) SimulationSlider = InputSimulationSlider;
            if (SimulationSlider > 1 || SimulationSlider < 0)
            {
                OutputData.Log.Add(new PRC_Message(1, "Only provide normalized values between 0.0 and 1.0 for the simulation slider."));
                // The integer part is dropped from the absolute value, for example 1.25 becomes
                // 0.25 and -0.3 becomes 0.3; exactly 0 and 1 pass unchanged.
                SimulationSlider = Math.Abs(SimulationSlider) - Math.Floor(Math.Abs(SimulationSlider));
            }

            // program hashcode
            InputRobot.robotbase = InputPRCSettings.base_cart;
            int hashtemp = 0;
            int cmdcount = InputPRCCommandData.Count;
            // A single command contributes its own hash unchanged.
            if (cmdcount == 1)
                hashtemp = InputPRCCommandData[0].hash;
            else
            {
                // Signs alternate from one command to the next, and each term depends on the hash
                // two commands earlier. For example, hashes 5, 7, 4 give -6, then +8, then,
                // because the first hash 5 is positive, -5, for a total of -3.
                bool alternate = false;
                for (int k = 0; k < cmdcount; k++)
                {
                    // If the hash two commands back is 0 or negative, the offset becomes the index
                    // k rather than 1, and the sign for this step flips.
                    if (k < 2 || InputPRCCommandData[k - 2].hash > 0)
                    {
                        if (alternate) hashtemp += InputPRCCommandData[k].hash + 1;
                        else hashtemp -= InputPRCCommandData[k].hash + 1;
                    }
                    else
                    {
                        if (alternate) hashtemp -= InputPRCCommandData[k].hash + k;
                        else hashtemp += InputPRCCommandData[k].hash + k;
                    }
                    alternate = !alternate;
                }
            }

            // The combined value decides below whether the cached buffers can be reused.
            long hash = AuxMethods.PRC_GetHash(hashtemp, InputPRCSettings, InputRobot, InputTool, InputCollision);

            // robotarm - collaborative synchronization
            if (InputPRCSettings.rt_active)
            {
                // This robot's entry in the shared RoboTeam table is created or given the new
                // hash, so the partner robot can compare against it.
                if (PRC_RTShare.PRC_RTShareDataGlobal.ContainsKey(InputPRCSettings.rt_thisrob))
                {
                    if (PRC_RTShare.PRC_RTShareDataGlobal[InputPRCSettings.rt_thisrob] == null)
                        PRC_RTShare.PRC_RTShareDataGlobal[InputPRCSettings.rt_thisrob] = new PRC_RTSyncData(new List<PRC_RTSyncObject>(), hash);
                    else
                        PRC_RTShare.PRC_RTShareDataGlobal[InputPRCSettings.rt_thisrob].ownhash = hash;
                }
                else
                    PRC_RTShare.PRC_RTShareDataGlobal.TryAdd(InputPRCSettings.rt_thisrob, new PRC_RTSyncData(new List<PRC_RTSyncObject>(), hash));

                // force a full refresh when the other robot is out of sync
                if (hash == HashBuffer && PRC_RTShare.PRC_RTShareDataGlobal.ContainsKey(InputPRCSettings.rt_otherrob) && PRC_RTShare.PRC_RTShareDataGlobal[InputPRCSettings.rt_otherrob] != null)
                {
                    PRC_RTSyncData ownsync = PRC_RTShare.PRC_RTShareDataGlobal[InputPRCSettings.rt_thisrob];
                    PRC_RTSyncData othersync = PRC_RTShare.PRC_RTShareDataGlobal[InputPRCSettings.rt_otherrob];
                    if (!ownsync.CalcDone || ownsync.otherhash != othersync.ownhash || ownsync.ownhash != othersync.otherhash)
                        HashBuffer = 0;
                }
            }

            bool FullRefresh = false;
            // Both a changed hash and a cache built by the fast single-position path trigger a
            // full recompute.
            if (hash != HashBuffer || FastPosBuffer) // if hash is unknown
            {
                // save to cache data
                HashBuffer = hash;
                FastPosBuffer = false;

                // check for collector command
                List<PRC_CommandData> TempCmds = new List<PRC_CommandData>();
                // When the only input is a collector, its commands make up the whole program. A
                // time block ID other than -1 switches time blocks on in the shared settings.
                if (cmdcount == 1 && InputPRCCommandData[0].cmdtype == PRC_CommandType.COLLECTOR)
                {
                    if (InputPRCCommandData[0].additionaldata.GetTimeBlockID() != -1)
                        InputPRCSettings.usetimeblocks = true;
                    foreach (var cmd in InputPRCCommandData[0].CMDCollector.cmds)
                        TempCmds.Add(new PRC_CommandData(cmd));
                }
                else
                {
                    // In a mixed list, each collector is expanded in place and other commands are
                    // added as new PRC_CommandData objects, which keeps the program order.
                    for (int k = 0; k < cmdcount; k++)
                    {
                        if (InputPRCCommandData[k].cmdtype == PRC_CommandType.COLLECTOR)
                        {
                            if (InputPRCCommandData[k].additionaldata.GetTimeBlockID() != -1) // if time blocks are used
                                InputPRCSettings.usetimeblocks = true;
                            foreach (var cmd in InputPRCCommandData[k].CMDCollector.cmds)
                                TempCmds.Add(new PRC_CommandData(cmd));
                        }
                        else
                            TempCmds.Add(new PRC_CommandData(InputPRCCommandData[k]));
                    }
                }
                InputPRCCommandData = TempCmds;

                // preprocessing data
                List<PRC_CommandData> PreProCommandData = MainMethods.PRC_PreprocessData(InputPRCCommandData, InputPRCSettings, InputRobot);
                // HashBuffer is reset so that the same input is processed again on the next call
                // instead of reaching the visualization with a stale buffer.
                if (PreProCommandData.Count == 0)
                {
                    OutputData.Log.Add(new PRC_Message(2, "The program contains no movement commands."));
                    OutputData.RanToCompletion = false;
                    HashBuffer = 0;
                    return OutputData;
                }

                // global calculations
                MainMethods.PRC_SetExternalAxes(ref PreProCommandData, InputRobot, InputTool, InputPRCSettings);
                // For a seven-axis robot with more than three external axes, commands are
                // transformed from global coordinates into the robot frame after the external axes
                // are set.
                if (InputRobot.robtype == PRC_KinematicType.robot7dof && InputRobot.externalaxes.Count > 3)
                    iiwaSunriseMethods.PRC_iiwa_KMRGlobaltoRobot(ref PreProCommandData, InputRobot);

                // assign tool IO statuses for coloring (dry cuts, operations, etc) of tool display by eliminating range issues
                MainMethods.PRC_AssignToolStatusIO(ref PreProCommandData, InputRobot, InputTool, InputPRCSettings);

                // save to file
                if (InputPRCSettings.dosave)
                {
                    // A carriage return in the project name is only warned about; saving is still
                    // attempted.
                    if (InputPRCSettings.projectname.Contains('\r'))
                        OutputData.Log.Add(new PRC_Message(1, "Project name contains a carriage return. This may prevent the file from saving."));

                    if (InputPRCSettings.savedir == "")
                        OutputData.Log.Add(new PRC_Message(0, "Save directory not set, the *.src file will not be generated."));
                    else if (!Directory.Exists(InputPRCSettings.savedir))
                        OutputData.Log.Add(new PRC_Message(1, "Save directory not found, please set a save folder in the KUKA|prc settings windows. This can happen when you open a file that was created on another PC."));
                    else
                        CodeGenMethods.PRC_TaskKRLCodeGen(PreProCommandData, InputPRCSettings, InputRobot);
                }

                // kuka code generation for streaming
                if (InputPRCSettings.streamkrl)
                    KRL = CodeGenMethods.PRC_KRLCodeGen(PreProCommandData, InputPRCSettings, InputRobot, true);

                // compute actual program
                MainMethods.PRC_CalcKin(ref PreProCommandData, InputRobot);
                MainMethods.PRC_EqualizeKinematics(ref PreProCommandData, InputRobot, true);

                // robotarm - collaborative synchronization
                if (!InputPRCSettings.rt_active)
                    RoboTeamMethods.PRC_RemoveRTCommands(ref PreProCommandData);
                else
                {
                    // With RoboTeam on, timecodes have to exist before the two robots are
                    // synchronized. Without it, they are set later, after interpolation (see the
                    // non-RoboTeam branch below).
                    MainMethods.PRC_SetTimecode(ref PreProCommandData, InputRobot, InputPRCSettings);
                    RoboTeamMethods.PRC_SynchronizeRobots(ref PreProCommandData, InputPRCSettings, HashBuffer);
                    // On a sync failure, HashBuffer keeps the new hash and the buffers are left as
                    // they were. A later call with the same hash reprocesses only through the
                    // CalcDone check above.
                    if (!PRC_RTShare.PRC_RTShareDataGlobal[InputPRCSettings.rt_thisrob].CalcDone)
                    {
                        OutputData.Log.Add(new PRC_Message(1, "An error occurred while synching the robots' commands. Please check if RoboTeam is setup correctly and if both robots use the same number of synchronization commands."));
                        OutputData.RanToCompletion = false;
                        return OutputData;
                    }
                }

                if (InputPRCSettings.lininterpolation)
                    MainMethods.PRC_InterpolateCmds(ref PreProCommandData, InputRobot, InputPRCSettings);

                if (!InputPRCSettings.rt_active)
                    MainMethods.PRC_SetTimecode(ref PreProCommandData, InputRobot, InputPRCSettings);

                MainMethods.PRC_CheckReachability(ref PreProCommandData, InputRobot, InputPRCSettings);
                // The collision check returns the list that becomes the new cache; it runs last,
                // on the timed and reachability-checked commands.
                BufferedPRCCommandData = InputHostCustomization.PRC_CheckCollisions(PreProCommandData, InputRobot, InputPRCSettings, InputCollision);

                // set autosim time
                PRC_AutoSimTime.autosimtime = BufferedPRCCommandData[BufferedPRCCommandData.Count - 1].timestamp;

                FullRefresh = true;
            }

            // start of visualization part //////////////////////////////////////////

            // calculate and prepare outputs for frontend
            PRC_PreVisualOut PreVis = MainMethods.PRC_PrepareVisual(ref BufferedPRCCommandData, SimulationSlider, InputRobot, InputPRCSettings, ref ToolpathBuffer, hash);

            if (FullRefresh)
            {
                // The count passed here is the flattened command count, because
                // InputPRCCommandData was replaced above.
                GraphData = MainMethods.PRC_PrepareGUI(PreVis, InputTool, InputRobot, InputPRCCommandData.Count);
                GoodToolpath = GraphData[0].goodpath;
                SingularityRisk = GraphData[0].singularityrisk;
            }
            // Only the split point is updated on cached calls; this needs GraphData to hold at
            // least one entry from an earlier full refresh.
            GraphData[0].todisplay = PreVis.splitpt;

            PRC_VisualizationData Visual = MainMethods.PRC_CreateVisualizationData(ref CartLineBuffer, ref ToolpathBuffer, PreVis, InputRobot, InputPRCSettings, FullRefresh);
            // The KRL passed here may come from an earlier refresh when streaming is off now.
            PRC_AnalysisData Analysis = MainMethods.PRC_CreateAnalysisOutput(PreVis, InputPRCSettings, Visual.robovis, InputRobot, KRL);
            OutputData.GraphData = GraphData;

            // end of visualization part //////////////////////////////////////////

            // return data
            OutputData.VisualizationData = Visual;
            OutputData.Robot = InputRobot;

            // These warnings come from the cached flags, so they appear on every call until a full
            // refresh clears them.
            if (!GoodToolpath)
                OutputData.Log.Add(new PRC_Message(2, "The toolpaths contains collisions or unreachable positions. Proceed with care."));
            if (SingularityRisk)
                OutputData.Log.Add(new PRC_Message(1, "The toolpaths contains possible singularities that can lead to excessive axis speed. Proceed with care."));

            // assemble output and return
            OutputData.FullRefresh = FullRefresh;
            OutputData.AnalysisData = Analysis;
            OutputData.RanToCompletion = true;
            return OutputData;
        }

        // fast calculation of a single position
        public PRC_ReturnData RunPRC_FastSinglePos()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            OutputData = new PRC_ReturnData();

            // check for program input
            if (InputPRCCommandData == null || InputPRCCommandData.Count < 1)
            {
                OutputData.Log.Add(new PRC_Message(1, "No KUKA|prc Commands provided."));
                return OutputData;
            }

            // The fast path accepts exactly one command; a longer program is rejected instead of
            // being truncated.
            if (InputPRCCommandData.Count > 1)
            {
                OutputData.Log.Add(new PRC_Message(1, "Provide only a single Axis position for the fast calculation option."));
                return OutputData;
            }

            // KUKA|prc settings check
            if (InputPRCSettings == null)
            {
                OutputData.Log.Add(new PRC_Message(1, "No KUKA|prc Settings provided."));
                return OutputData;
            }

            // KUKA robot definition check
            if (InputRobot == null)
            {
                OutputData.Log.Add(new PRC_Message(1, "No robot model provided."));
                return OutputData;
            }

            // license check
            if (PRC_LicenseCheck.CheckLicense != PRC_LicenseStatus.member && PRC_LicenseCheck.CheckLicense != PRC_LicenseStatus.node)
            {
                OutputData.Log.Add(new PRC_Message(1, "No license found. It may have expired or is missing."));
                return OutputData;
            }

            // settings without a hash are replaced by the defaults
            if (InputPRCSettings.hash == 0) InputPRCSettings = new PRC_GUISettings(true);

            // tool definition missing
            if (InputTool == null) InputTool = new PRC_ToolData();

            // set safety dependent commands in case RT commands are used, otherwise this will break the program
            InputPRCSettings.showallpos = false;
            InputPRCSettings.smoothsim = false;

            // the single position is always displayed in the middle of the simulation range
            double SimulationSlider = 0.5;

            // hash program
            InputRobot.robotbase = InputPRCSettings.base_cart;
            // With the single command allowed here, the sum is just that command's hash, held in a
            // long before combining.
            long hashtemp = 0;
            for (int k = 0; k < InputPRCCommandData.Count; k++)
                hashtemp += InputPRCCommandData[k].hash;

            long hash = AuxMethods.PRC_GetHash(hashtemp, InputPRCSettings, InputRobot, InputTool, InputCollision);

            bool FullRefresh = false;
            // A recompute happens if the hash changed or if the buffers were last built by RunPRC,
            // which keeps the two paths from reusing each other's caches.
            if (hash != HashBuffer || !FastPosBuffer)
            {
                // save to cache data
                HashBuffer = hash;
                FastPosBuffer = true;

                // start of calculating part
                List<PRC_CommandData> SingleCmd = new List<PRC_CommandData>();
                // The cache is replaced by a one-element list; RunPRC's processed program is
                // dropped and has to be rebuilt the next time RunPRC runs.
                SingleCmd.Add(new PRC_CommandData(InputPRCCommandData[0]));
                BufferedPRCCommandData = SingleCmd;

                // check for external axes
                bool needsaxes = InputRobot.externalaxes.Count > 0;

                if (BufferedPRCCommandData[0].cmdtype == PRC_CommandType.AXIS)
                {
                    // Axis commands have their real axis values converted to virtual ones, so they
                    // line up with the values the later steps use.
                    BufferedPRCCommandData[0].PTPAxisMove.axisvals = AuxMethods.PRC_AxvalRealtoVirtual(BufferedPRCCommandData[0].PTPAxisMove.axisvals, InputRobot);
                }

                // The external axis step is skipped for robots without external axes.
                // Preprocessing, kinematics, timecodes, interpolation and collisions are not run
                // on this path.
                if (needsaxes)
                {
                    MainMethods.PRC_SetExternalAxes(ref BufferedPRCCommandData, InputRobot, InputTool, InputPRCSettings);
                }

                MainMethods.PRC_AssignToolStatusIO(ref BufferedPRCCommandData, InputRobot, InputTool, InputPRCSettings);
                MainMethods.PRC_CheckReachability(ref BufferedPRCCommandData, InputRobot, InputPRCSettings);
                FullRefresh = true;

                // end of calculating part
            }

            // calculate and prepare outputs for frontend
            PRC_PreVisualOut PreVis = MainMethods.PRC_PrepareVisual(ref BufferedPRCCommandData, SimulationSlider, InputRobot, InputPRCSettings, ref ToolpathBuffer, hash);

            // These flags and the GraphData returned below still hold the state from the last
            // RunPRC full refresh, and the fast path does not update them.
            if (!GoodToolpath)
                OutputData.Log.Add(new PRC_Message(2, "The toolpaths contains collisions or unreachable positions. Proceed with care."));
            if (SingularityRisk)
                OutputData.Log.Add(new PRC_Message(1, "The toolpaths contains possible singularities that can lead to excessive axis speed. Proceed with care."));

            PRC_VisualizationData Visual = MainMethods.PRC_CreateVisualizationData(ref CartLineBuffer, ref ToolpathBuffer, PreVis, InputRobot, InputPRCSettings, FullRefresh);
            // No analysis data is produced for a single position, so callers have to handle a null
            // AnalysisData.
            PRC_AnalysisData Analysis = null;

            OutputData.GraphData = GraphData;

            // return data
            OutputData.VisualizationData = Visual;
            OutputData.Robot = InputRobot;
            OutputData.FullRefresh = FullRefresh;
            OutputData.AnalysisData = Analysis;
            OutputData.RanToCompletion = true;

            return OutputData;
        }
    }
}
