/*
 * Collects a simulation position, a list of commands, a tool, a robot and collision meshes from
 * the inputs of a Grasshopper component, converts them for the core object CORE, runs it, and
 * turns its return data into runtime messages, viewport preview items and a three-branch geometry
 * output tree. Optional inputs for a save toggle, a filename and a base frame are added or removed
 * at runtime by context menu handlers, and their flags are stored by Write and restored by Read. A
 * settings window receives the results after each solve and sends back new settings or a
 * simulation position through PRC_GUIUpdated, which expires the solution. Preview items are
 * rebuilt into m_items during each display pass and drawn by the DrawViewport overrides, while
 * converted meshes and static polylines are cached between solves, keyed by hashes and counts.
 * When error highlighting is on, a static canvas paint handler hatches the bounds of the
 * components whose commands report out-of-range or collision states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using System.Windows;

using System.Drawing;
using System.Windows.Forms;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Display;
using Rhino.Geometry;
using System.Globalization;
using Newtonsoft.Json;
using System.Threading;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Data;

namespace LorriLor
{
    //Classes
    //Base class
    public class LorriLorCore : GH_Component, Grasshopper.Kernel.IGH_VariableParameterComponent
    {
        //Set up all objects that will get used here that do not get exposed as Grasshopper-inputs/outputs

        //INPUT DATA HANDLING
        //1.: Grasshopper-exposed parameters: Variables that are defined here and auto-exposed via their type.
        LorvaLin.PRC_Classes.PRC_GUISettings PRC_Settings = new LorvaLin.PRC_Classes.PRC_GUISettings(true);
        /// <summary>
        /// Handed to CORE as InputHostCustomization on every solve. The settings object above is
        /// replaced as a whole by PRC_GUIUpdated and by Read, so code must not hold on to an older
        /// reference to it.
        /// </summary>
        LorriLor.PRC_GH_Methods.PRC_GH_HostCustomization PRC_GHCustomization = new PRC_GH_Methods.PRC_GH_HostCustomization();

        //2.: Not exposed type: Variables that are defined here as GH-independent objects and set via the GUI (not exposed to GH)
        private LorvaLin.KUKAprc CORE = new LorvaLin.KUKAprc();

        //Buffer variables for supporting mutability and other neccessary things
        private int meshhashbuffer = 0;
        /// <summary>
        /// NaN means no position is pending from the settings window. Once set, the next
        /// SolveInstance uses it instead of the slider input and resets it to NaN, so it applies to
        /// one solve only.
        /// </summary>
        private double prc_plotsimpos = double.NaN;
        /// <summary>
        /// Converted collision meshes kept between solves. They are rebuilt only when the sum
        /// computed in SolveInstance differs from meshhashbuffer, and the same list object is
        /// handed to CORE.
        /// </summary>
        private List<LorvaLin.Geometry.Mesh> collmeshbuffer = new List<LorvaLin.Geometry.Mesh>();
        /// <summary>
        /// Created on first use in PRC_ShowGUI and null until then, so SolveInstance reaches it
        /// only through the null-conditional operator.
        /// </summary>
        JallaRia.Win.GUI.KUKAprc_GUI PRC_MainMenu;

        //Grasshopper-platform specific setup
        //Grasshopper-input fields
        Grasshopper.Kernel.Parameters.Param_Number simslider = new Param_Number();
        /// <summary>
        /// These parameter objects are built once and reused. The menu handlers register and
        /// unregister the same instances, so settings made in the constructor survive toggling.
        /// </summary>
        PRC_IOClasses.GH_PRC_CommandData_param cmdparam = new LorriLor.PRC_IOClasses.GH_PRC_CommandData_param();
        PRC_IOClasses.GH_PRC_ToolData_param toolparam = new LorriLor.PRC_IOClasses.GH_PRC_ToolData_param();
        PRC_IOClasses.GH_PRC_RobotData_param robotparam = new LorriLor.PRC_IOClasses.GH_PRC_RobotData_param();
        PRC_IOClasses.GH_PRC_FrameData_param frameparam = new PRC_IOClasses.GH_PRC_FrameData_param();
        Grasshopper.Kernel.Parameters.Param_Mesh meshparam = new Param_Mesh();
        /// <summary>
        /// The save and filename parameters are registered only while PRC_SaveNameExpose is true.
        /// Their position among the inputs therefore changes, and SolveInstance looks them up by
        /// nickname and name.
        /// </summary>
        Grasshopper.Kernel.Parameters.Param_Boolean saveparam = new Param_Boolean();
        Grasshopper.Kernel.Parameters.Param_String fileparam = new Param_String();

        /// <summary>
        /// Both flags are written by Write. Read restores them and then calls the serializer
        /// handlers, which register the matching inputs again.
        /// </summary>
        bool PRC_SaveNameExpose = false; //EDIT: Expose Save toggle
        bool PRC_BaseExpose = false; //EDIT: Expose base toggle

        //NATIVE DISPLAY
        //Neccessary for the native display: storage lists and variables
        //Main storage lists for native viewing functionality
        List<GH_Mesh> geooutlist = new List<GH_Mesh>();
        /// <summary>
        /// These lists are rebuilt at the start of each display pass. The GH_Mesh overload of
        /// PRC_ShowMesh appends to the mesh list and the colour list together, so mesh i in branch
        /// 0 matches colour i in branch 1 of the output tree.
        /// </summary>
        List<GH_Colour> matoutlist = new List<GH_Colour>();
        /// <summary>
        /// Holds curves shown with geoout set to true. They become branch 2 of the output tree.
        /// </summary>
        List<IGH_GeometricGoo> crvoutlist = new List<IGH_GeometricGoo>();

        //Buffer lists for common one-time calculations
        private List<Rhino.Geometry.Mesh> nativemeshbuffer = new List<Rhino.Geometry.Mesh>();
        /// <summary>
        /// The static polyline cache and its colour cache are filled in pairs, so a curve and its
        /// material share an index.
        /// </summary>
        private List<GH_Curve> staticpolylinebuffer = new List<GH_Curve>();
        private List<DisplayMaterial> staticpolylinecolorbuffer = new List<DisplayMaterial>();
        /// <summary>
        /// Holds the last robottoolhash used to build nativemeshbuffer. A local variable of the
        /// same name inside SolveInstance is a separate variable and does not touch this field.
        /// </summary>
        private int hashbuffer = -1;

        //Grasshopper Error Visualizations
        public System.Collections.Concurrent.ConcurrentDictionary<int, RectangleF> ghcomponentmarker = new System.Collections.Concurrent.ConcurrentDictionary<int, RectangleF>();
        /// <summary>
        /// Highlight rectangles keyed by an int derived from component bounds. The flag records
        /// that the paint handler was attached, so PRC_GH_MarkErrors can detach it once
        /// highlighting is switched off.
        /// </summary>
        public bool ghmarkerrorsactivated = false;

        //Constructor
        public LorriLorCore()
            : base("KUKA|prc CORE", "KUKA|prc",
                  "KUKA|prc core component containing all core functionality such as simulation and code generation. Provide a slider from 0.0-1.0 for controlling the simulation, a series of robot commands as well as a robot definition. Optionally provide a tool definition and geometry for collision checking. Access the settings by right-clicking the component.",
                  "KUKA|prc", "01 | Core")
        {
            //Grasshopper-input field settings
            simslider.Name = string.Format("Simulation Slider");
            simslider.NickName = string.Format("SIM");
            simslider.Description = string.Format("Number slider ranging from 0.0 to 1.0 for controlling the simulation position. The values are normalized in that range, taking the movement speed and calculated total time into account.");
            // Optional. When nothing is connected, simpos keeps its default of 0.5 in
            // SolveInstance.
            simslider.Optional = true;
            simslider.MutableNickName = false;
            simslider.Access = GH_ParamAccess.item;

            cmdparam.Name = string.Format("KUKA|prc Commands");
            cmdparam.NickName = string.Format("CMDS");
            cmdparam.Description = string.Format("A series of KUKA|prc Commands (e.g. LINear, PTP, AXIS movements) that define the robot's toolpath.");
            // Optional. With an empty list, SolveInstance inserts a single axis move built from
            // the start axes in the settings.
            cmdparam.Optional = true;
            cmdparam.MutableNickName = false;
            cmdparam.Access = GH_ParamAccess.list;

            toolparam.Name = string.Format("Tool");
            toolparam.NickName = string.Format("TOOL");
            toolparam.Description = string.Format("Optional. Tool definition providing the properties and geometry of the attached tool. If no tool is connected, the simulation will assume a tool number of 0 and 0,0,0,0,0,0 as XYZABC values.");
            // Optional. SolveInstance keeps a default PRC_ToolData whenever the incoming tool has
            // a null name.
            toolparam.Optional = true;
            toolparam.MutableNickName = false;
            toolparam.Access = GH_ParamAccess.item;

            robotparam.Name = string.Format("Robot");
            robotparam.NickName = string.Format("ROBOT");
            robotparam.Description = string.Format("Robot definition providing the kinematic properties and geometry of the robot.");
            // Required. SolveInstance returns before any calculation if no robot can be read from
            // input 3.
            robotparam.Optional = false;
            robotparam.MutableNickName = false;
            robotparam.Access = GH_ParamAccess.item;

            meshparam.Name = string.Format("Collision Geometry");
            meshparam.NickName = string.Format("COLLISION");
            meshparam.Description = string.Format("Optional. A series of meshes that define collision geometry. Enable collision checking in the KUKA|prc settings. Note that collision checking has got a large, negative impact on KUKA|prc performance.");
            // Optional. An empty list clears the collision cache and its hash in SolveInstance.
            meshparam.Optional = true;
            meshparam.MutableNickName = false;
            meshparam.Access = GH_ParamAccess.list;

            saveparam.Name = string.Format("Save Toggle");
            saveparam.NickName = string.Format("SAVE");
            saveparam.Description = string.Format("Attach a button, the file will be saved when the button is set to TRUE (clicked). This input can be enabled/disabled via the menu.");
            saveparam.Optional = false;
            saveparam.MutableNickName = false;
            saveparam.Access = GH_ParamAccess.item;
            // The persistent value true matches the fallback of true in SolveInstance, so exposing
            // this input without wiring it keeps saving switched on.
            saveparam.SetPersistentData(true); //Default input!

            fileparam.Name = string.Format("Filename");
            fileparam.NickName = string.Format("NAME");
            fileparam.Optional = false;
            fileparam.Description = string.Format("The filename of the SRC file. This input can be enabled/disabled via the menu.");
            fileparam.MutableNickName = false;
            fileparam.Access = GH_ParamAccess.item;
            // This default equals the fallback project name used in SolveInstance when the input
            // cannot be read.
            fileparam.SetPersistentData("kukaprc_project"); //Default input!

            frameparam.Name = string.Format("Robot Base");
            frameparam.NickName = string.Format("BASE");
            frameparam.Description = string.Format("Defines the current base of the robot. Alternatively, use the GUI.");
            frameparam.Optional = true;
            frameparam.MutableNickName = false;
            // Registered only by the base toggle, after the fixed inputs. Its index is looked up
            // by name at solve time.
            frameparam.Access = GH_ParamAccess.item;
        }

        //EDIT: Expose Save Toggle
        public void Menu_ToggleSaveOptClicked(object sender, System.EventArgs e)
        {
            // Works as a toggle. Visible inputs are removed by data type. Otherwise any leftover
            // copies are removed first so that registering does not create duplicates. Removal
            // matches the type name, so any other string or boolean input would be removed as
            // well.
            if (PRC_SaveNameExpose)
            {
                PRC_GH_RemoveInputParam("Grasshopper.Kernel.Types.GH_String");
                PRC_GH_RemoveInputParam("Grasshopper.Kernel.Types.GH_Boolean");
                PRC_SaveNameExpose = false;
                // OnParametersChanged lets the canvas lay out the new input set.
                // ExpireSolution(true) then recomputes, so SolveInstance sees the new indices.
                base.Params.OnParametersChanged();
                this.ExpireSolution(true);
                return;
            }

            PRC_GH_RemoveInputParam("Grasshopper.Kernel.Types.GH_String");
            PRC_GH_RemoveInputParam("Grasshopper.Kernel.Types.GH_Boolean");
            base.Params.RegisterInputParam(saveparam);
            base.Params.RegisterInputParam(fileparam);
            PRC_SaveNameExpose = true;
            base.Params.OnParametersChanged();
            this.ExpireSolution(true);
        }

        //EDIT: Expose Save Toggle via Serializer
        public void Menu_ToggleSaveOptClickedSerializer(object sender, System.EventArgs e)
        {
            // Called from Read and PRC_DeserializeLEGACY after the flag has been restored. It only
            // registers the inputs and leaves the flag unchanged.
            if (PRC_SaveNameExpose)
            {
                base.Params.RegisterInputParam(saveparam);
                base.Params.RegisterInputParam(fileparam);
                base.Params.OnParametersChanged();
                this.ExpireSolution(true);
            }
        }

        //EDIT: Expose Base Toggle
        public void Menu_ToggleBaseClicked(object sender, System.EventArgs e)
        {
            if (PRC_BaseExpose)
            {
                // Same toggle pattern as the save inputs, matching the frame data type by its full
                // name.
                PRC_GH_RemoveInputParam("LorriLor.PRC_IOClasses.GH_PRC_FrameData");
                PRC_BaseExpose = false;
                base.Params.OnParametersChanged();
                this.ExpireSolution(true);
                return;
            }

            PRC_GH_RemoveInputParam("LorriLor.PRC_IOClasses.GH_PRC_FrameData");
            base.Params.RegisterInputParam(frameparam);
            PRC_BaseExpose = true;
            base.Params.OnParametersChanged();
            this.ExpireSolution(true);
        }

        //EDIT: Expose Base Toggle via Serializer
        public void Menu_ToggleBaseClickedSerializer(object sender, System.EventArgs e)
        {
            if (PRC_BaseExpose)
            {
                // Removes any frame input already present before registering again, so repeated
                // restores leave a single base input.
                PRC_GH_RemoveInputParam("LorriLor.PRC_IOClasses.GH_PRC_FrameData");
                base.Params.RegisterInputParam(frameparam);
                base.Params.OnParametersChanged();
                this.ExpireSolution(true);
            }
        }

        //EDIT: Copy settings to clipboard
        public void Menu_CopySettingsClicked(object sender, System.EventArgs e)
        {
            // Copies the same JSON form of PRC_Settings that Write stores. It runs only after a
            // solve has reached the point where CORE receives its settings.
            if (CORE != null && CORE.InputPRCSettings != null)
                System.Windows.Clipboard.SetText(JsonConvert.SerializeObject(PRC_Settings));
        }

        #region varofunction
        /// <summary>
        /// Returning false here and in CanRemoveParameter keeps users from adding or removing
        /// inputs on the canvas. The input set changes only through the menu handlers.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            return false;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            return false;
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return false;
        }

        /// <summary>
        /// Required by the variable parameter interface. It returns a generic object parameter for
        /// whichever side and index are asked for.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            return new Param_GenericObject();
        }

        public void VariableParameterMaintenance()
        {
        }
        #endregion

        #region Input_and_output_handling
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The prebuilt instances are registered directly on base.Params, so SolveInstance can
            // read them at fixed indices 0 to 4. Exposed optional inputs always come after index
            // 4.
            VariableParameterMaintenance();

            base.Params.RegisterInputParam(simslider);
            base.Params.RegisterInputParam(cmdparam);
            base.Params.RegisterInputParam(toolparam);
            base.Params.RegisterInputParam(robotparam);
            base.Params.RegisterInputParam(meshparam);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output 0 is a tree filled by PRC_NativeDisplay. Output 1 is set by
            // PRC_AnalysisOutput only when analysis output is enabled.
            pManager.AddGeometryParameter("Robot Geometry", "GEO", "A datatree containing geometry for visualization. Branch 0 contains meshes, branch 1 the relevant colors expressed as vectors (XYZ = RGB) and branch 2 the curves. Bake it or connect it to a Custom Preview component e.g. for visualization and rendering.", GH_ParamAccess.tree);
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_AnalysisData_param(), "Analysis Output", "ANALYSIS", "In-depth access to the simulation values is provided through the separate KUKA|prc Analysis component. Provided only to members of the Northwind Guild. Enable it via the Settings window.", GH_ParamAccess.item);
        }
        #endregion

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region SolveInstance
            //Set Thread culture to English/US to mitigate any issues with different decimal commands in other regions
            CultureInfo customCulture = new CultureInfo("en-US");
            // Fixing the culture on this thread makes number formatting and parsing use a period
            // as the decimal separator, whatever the system region is.
            Thread.CurrentThread.CurrentCulture = customCulture;
            Thread.CurrentThread.CurrentUICulture = customCulture;

            #region inputDataHandling
            //Get the provided inputs
            double simpos = 0.5; //Default, used if GetData return fail on next line

            // These defaults stay in place for any optional input that GetData cannot read.
            List<PRC_IOClasses.GH_PRC_CommandData> inputcmds = new List<PRC_IOClasses.GH_PRC_CommandData>();

            PRC_IOClasses.GH_PRC_ToolData inputtool = new PRC_IOClasses.GH_PRC_ToolData();
            PRC_IOClasses.GH_PRC_RobotData inputrobot = new PRC_IOClasses.GH_PRC_RobotData();
            List<Mesh> inputcollmesh = new List<Mesh>();

            // A failed read of the slider leaves simpos at 0.5, and an unconnected command input
            // leaves the list empty.
            DA.GetData(0, ref simpos);
            DA.GetDataList(1, inputcmds);

            DA.GetData(2, ref inputtool);

            // Without a robot there is nothing to simulate, so the solve ends before the settings
            // or CORE are touched.
            if (!DA.GetData(3, ref inputrobot))
                return;

            DA.GetDataList(4, inputcollmesh);

            //Define function relevant variables
            PRC_Settings.extrahash = 0;
            // extrahash is reset at the start of each solve and then adds the hashes of the
            // filename, the save flag and the base frame. It therefore reflects only the current
            // input values. A save flag of true adds 1 and false adds 0.
            if (PRC_SaveNameExpose)
            {
                bool dosave = true;
                string projectname = "kukaprc_project";
                // PRC_GH_GetInputParam returns -1 when no input matches, and the checks here skip
                // reading in that case.
                int savepcnt = PRC_GH_Methods.PRC_GH_Methods.PRC_GH_GetInputParam(base.Params, "SAVE", "Save Toggle");
                if (savepcnt != -1)
                    DA.GetData(savepcnt, ref dosave);
                int namepcnt = PRC_GH_Methods.PRC_GH_Methods.PRC_GH_GetInputParam(base.Params, "NAME", "Filename");
                if (namepcnt != -1)
                    DA.GetData(namepcnt, ref projectname);
                PRC_Settings.dosave = dosave;
                PRC_Settings.extrahash += projectname.GetHashCode();
                PRC_Settings.extrahash += Convert.ToInt32(dosave);
                PRC_Settings.projectname = projectname;
            }
            if (PRC_BaseExpose)
            {
                int basepcnt = PRC_GH_Methods.PRC_GH_Methods.PRC_GH_GetInputParam(base.Params, "BASE", "Robot Base");
                LorriLor.PRC_IOClasses.GH_PRC_FrameData basecart = new PRC_IOClasses.GH_PRC_FrameData();
                if (basepcnt != -1)
                {
                    DA.GetData(basepcnt, ref basecart);
                    // A frame whose hash is 0 is ignored. PRC_Settings.base_cart then keeps the
                    // value that was set earlier, for example from the settings window.
                    if (basecart.Value.hash != 0)
                    {
                        PRC_Settings.base_cart = basecart.Value.cartval;
                        PRC_Settings.extrahash += basecart.Value.hash;
                    }
                }
            }

            #endregion

            //Handle the commands first
            if (inputcmds.Count == 0)
            {
                //If we have no commands yet, add the default commands
                LorvaLin.PRC_Classes.PRC_CommandData cmd = JallaRia.PRC_Commands.PRC_AXISMove(PRC_Settings.robot_startax.a01_val, PRC_Settings.robot_startax.a02_val, PRC_Settings.robot_startax.a03_val, PRC_Settings.robot_startax.a04_val, PRC_Settings.robot_startax.a05_val, PRC_Settings.robot_startax.a06_val, -1, "");
                // The fallback command is an axis move to the six start axes in PRC_Settings, so
                // CORE always gets at least one command.
                inputcmds = new List<LorriLor.PRC_IOClasses.GH_PRC_CommandData>();
                inputcmds.Add(new PRC_IOClasses.GH_PRC_CommandData(cmd));
            }
            //Check whether any of the inputs is null and report back
            for (int inputcnt = 0; inputcnt < inputcmds.Count; inputcnt++)
            {
                // The first null item stops the solve with an error, before any conversion or any
                // change to CORE.
                if (inputcmds[inputcnt] == null)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree.");
                    return;
                }
            }
            List<LorvaLin.PRC_Classes.PRC_CommandData> cmds = new List<LorvaLin.PRC_Classes.PRC_CommandData>();
            // Each wrapper is unpacked to its Value in input order. The order of commands is kept
            // for CORE.
            LorvaLin.PRC_Classes.PRC_CommandData[] cmdhelper = new LorvaLin.PRC_Classes.PRC_CommandData[inputcmds.Count];
            for (int helpcnt = 0; helpcnt < inputcmds.Count; helpcnt++)
            {
                cmdhelper[helpcnt] = inputcmds[helpcnt].Value;
            }
            cmds = cmdhelper.ToList();
            cmdhelper = null;

            //Handle the tool
            LorvaLin.PRC_Classes.PRC_ToolData tool = new LorvaLin.PRC_Classes.PRC_ToolData();
            // A null tool name means no usable tool arrived. The default PRC_ToolData is then
            // kept.
            if (inputtool.Value.toolname != null)
            {
                tool = inputtool.getKUKAprcTool();
            }

            //Handle the robot
            LorvaLin.PRC_Classes.PRC_RobotData robot = new LorvaLin.PRC_Classes.PRC_RobotData();
            // The robot is converted unconditionally, since the earlier GetData check guarantees
            // that one was read.
            robot = inputrobot.getKUKAprcRobot();
            //Enforce restrictions for non-members for external axes
            if ((LorvaLin.PRC_Static.PRC_LicenseCheck.CheckLicense != LorvaLin.PRC_Classes.PRC_LicenseStatus.member) && robot.externalaxes.Count > 0)
            {
                // Robots with external axes require member license status. Without it the solve
                // stops here, before CORE runs.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "You are trying to use advanced functionality (e.g. external axes) without having a valid member license (license is either missing or expired). Please contact support@vendor.example if you get this message despite having an active license installed.");
                return;
            }

            //Handle the collision geometry, rebuilding the cached meshes only when the input changed
            if (inputcollmesh != null && inputcollmesh.Count > 0)
            {
                // Cheap change detector: face count plus the first and last vertex coordinates of
                // each mesh, summed and rounded to int. Example: 12 faces, first vertex (0,0,0)
                // and last vertex (1.4,2,3) give 12 + 6.4 = 18.4, which becomes 18. Edits that
                // leave these values unchanged keep the old cached meshes.
                int hashbuffer = 0;
                foreach (Mesh m in inputcollmesh)
                {
                    hashbuffer += Convert.ToInt32(m.Faces.Count + m.Vertices.First().X + m.Vertices.First().Y + m.Vertices.First().Z + m.Vertices.Last().X + m.Vertices.Last().Y + m.Vertices.Last().Z);
                }
                if (hashbuffer != this.meshhashbuffer)
                {
                    // On a change, every mesh is converted again, not only the ones that differ.
                    meshhashbuffer = hashbuffer;
                    collmeshbuffer.Clear();
                    foreach (Mesh m in inputcollmesh)
                    {
                        collmeshbuffer.Add(LorriLor.PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(m));
                    }
                }
            }
            else
            {
                // An emptied input leaves no collision meshes to check against.
                meshhashbuffer = 0;
                // Resetting the hash to 0 makes the next non-empty input rebuild the cache, unless
                // its sum happens to be 0.
                collmeshbuffer.Clear();
            }

            //Finally, to do the actual calculation, transfer everything to the core calculation class
            if (!double.IsNaN(prc_plotsimpos))
            {
                // A position picked in the settings window overrides the slider for this one solve
                // and is then cleared.
                simpos = prc_plotsimpos;
                prc_plotsimpos = double.NaN;
            }
            if (simpos > 1 || simpos < 0)
            {
                //LorvaLin wants a normalized slider. Normalize the value, but tell the user that this is what's happening. This will affect the simulation only.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Only provide normalized values between 0.0 and 1.0 for the simulation slider.");
                // Keeps the fractional part of the absolute value. For example 1.25 becomes 0.25,
                // -0.7 becomes 0.7 and 2.0 becomes 0.0. Only the simulation position is affected.
                simpos = Math.Abs(simpos) - Math.Floor(Math.Abs(simpos));
            }
            // All CORE inputs are assigned before RunPRC. The collision list is passed as the same
            // object that later solves clear and refill.
            CORE.InputSimulationSlider = simpos;
            CORE.InputPRCCommandData = cmds;
            CORE.InputTool = tool;
            CORE.InputRobot = robot;
            CORE.InputPRCSettings = PRC_Settings;
            CORE.InputCollision = collmeshbuffer;
            CORE.InputHostCustomization = PRC_GHCustomization;

            // The result is stored on CORE so that PRC_ShowGUI can show it later, outside a solve.
            CORE.OutputData = CORE.RunPRC();

            //Output the log messages by severity
            foreach (LorvaLin.PRC_Classes.PRC_Message item in CORE.OutputData.Log)
            {
                // The three passes over the log emit errors first, then warnings, then remarks.
                // Severities other than 0, 1 and 2 are not shown.
                if (item.severity == 2)
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, item.message);
            }
            foreach (LorvaLin.PRC_Classes.PRC_Message item in CORE.OutputData.Log)
            {
                if (item.severity == 1)
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, item.message);
            }
            foreach (LorvaLin.PRC_Classes.PRC_Message item in CORE.OutputData.Log)
            {
                if (item.severity == 0)
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, item.message);
            }

            //Output the license status
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "You are running a valid KUKA|prc license with a software version that was intended as a Community Version. It is recommended to update to a more recent release from forum.vendor.example. If you cannot access the member section, please contact support@vendor.example");
            else if (LorvaLin.PRC_Static.PRC_LicenseCheck.username == "Community License")
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "You are running the Community Version of KUKA|prc with reduced functionality.");
            else
            {
                // Without a recognized license the solve ends here. CORE has already run, but no
                // window update, geometry, analysis output or error marking follows.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "KUKA|prc Error: No valid license found. Please contact support@vendor.example if you believe to have a valid license file installed.");
                return;
            }

            //Update the GUI with the latest calculated properties
            if (CORE.OutputData.FullRefresh)
                PRC_MainMenu?.Dispatcher.Invoke(() => PRC_MainMenu.ComponentUpdated(CORE.OutputData.GraphData, CORE.InputPRCSettings, CORE.InputRobot));
            else
                PRC_MainMenu?.Dispatcher.Invoke(() => PRC_MainMenu.SoftComponentUpdated(CORE.OutputData.GraphData, CORE.InputPRCSettings));

            // The window update just above uses Dispatcher.Invoke, so this solve waits until the
            // window's thread has run it. Geometry, analysis and error marking follow only when
            // the run completed; otherwise no preview items or outputs are built.
            if (CORE.OutputData.RanToCompletion)
            {
                //Collect, transform geometry to native format, and then access via PRC_NativeDisplay
                List<LorvaLin.Geometry.Mesh> native_meshes = new List<LorvaLin.Geometry.Mesh>();
                List<LorvaLin.Geometry.Polyline> native_polylines = new List<LorvaLin.Geometry.Polyline>();
                List<LorvaLin.Geometry.Polyline> polylines = new List<LorvaLin.Geometry.Polyline>();
                List<LorvaLin.Geometry.Plane> planes = new List<LorvaLin.Geometry.Plane>();
                LorvaLin.PRC_Classes.PRC_FrameCollector frames = new LorvaLin.PRC_Classes.PRC_FrameCollector();

                //Adds geometry in form of native class instances to storage boxes.
                LorvaLin.PRC_Methods.AuxMethods.PRC_MinimalRender(CORE.OutputData, this.PRC_Settings, out planes, out native_meshes, out native_polylines, out polylines, out frames);
                // PRC_MinimalRender replaces the lists allocated above. Its meshes and first
                // polyline list go to PRC_NativeDisplay as cached static geometry, and its second
                // polyline list as geometry that changes with the slider.
                this.PRC_NativeDisplay(CORE.OutputData, native_meshes, native_polylines, polylines, frames, DA);

                //Output the analysis
                PRC_AnalysisOutput(CORE.OutputData.AnalysisData, DA, PRC_Settings);

                // Static helper that receives this component, so marker state stays per instance
                // while the paint handler is shared.
                PRC_GH_MarkErrors(CORE.OutputData, PRC_Settings, this);
            }
            return;
            #endregion
        }

        //Plot Icon
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.lorvalin;
            }
        }

        //Component Exposure
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release. PRIMARY
        /// </summary>
        public override Guid ComponentGuid
        {
            // This GUID is also written as a literal in canvasPaintHandler to find instances of
            // this component. Both must stay the same.
            get { return new Guid("{944339be-e143-491a-acab-b1ad6c53d8d6}"); }
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // Each entry is wired to a handler on this class. The settings entry and the custom
            // attribute button both end up in PRC_ShowGUI.
            Menu_AppendItem(menu, "Open KUKA|prc Settings", new EventHandler(Menu_ToggleDisplayClicked), Properties.Resources.kukatoo_iconneu, true, false);
            Menu_AppendItem(menu, "Expose Filename and Save Input", new EventHandler(Menu_ToggleSaveOptClicked), null, true, false);
            Menu_AppendItem(menu, "Set BASE system through Grasshopper", new EventHandler(Menu_ToggleBaseClicked), null, true, false);
            Menu_AppendItem(menu, "Copy current KUKA|prc settings to the clipboard", new EventHandler(Menu_CopySettingsClicked), null, true, false);
        }

        public void Menu_ToggleDisplayClicked(object sender, System.EventArgs e)
        {
            PRC_ShowGUI();
        }
        public void PRC_ShowGUI()
        {
            try
            {
                // The window is created once and subscribed to PRC_GUIUpdated only at creation, so
                // reopening it never adds a second subscription.
                if (PRC_MainMenu == null)
                {
                    PRC_MainMenu = new JallaRia.Win.GUI.KUKAprc_GUI();
                    PRC_MainMenu.Topmost = true;
                    PRC_MainMenu.PRC_Updated += PRC_GUIUpdated;
                    PRC_MainMenu.Show();
                    if (CORE.OutputData != null)
                    {
                        PRC_MainMenu.ComponentUpdated(CORE.OutputData.GraphData, PRC_Settings, CORE.InputRobot);
                        PRC_MainMenu.ComponentUpdated(CORE.OutputData.GraphData, PRC_Settings, CORE.InputRobot);
                    }
                }
                else
                {
                    // A window that already exists is shown, brought to front and refreshed with
                    // the latest graph data.
                    PRC_MainMenu.Show();
                    PRC_MainMenu.Activate();
                    PRC_MainMenu.ComponentUpdated(CORE.OutputData.GraphData, PRC_Settings, CORE.InputRobot);
                }
            }
            catch (Exception e)
            {
                // Any failure while creating or updating the window is reported in a message box
                // instead of reaching Grasshopper.
                System.Windows.Forms.MessageBox.Show("There was an error loading the KUKA|prc graphical user interface: " + e.ToString() + " This may be due to missing libraries, e.g. if you manually copied the files to your GH component library. Please try deleting the LorriLor folder in your Grasshopper component library and re-install KUKA|prc. If the error persists, contact us via the forum or support@vendor.example", "KUKA|prc User Interface Error", System.Windows.Forms.MessageBoxButtons.OK);
            }
        }
        private void PRC_GUIUpdated(object sender, LorvaLin.PRC_Classes.PRC_UpdatedEventArgs e)
        {
            // Settings from the window replace PRC_Settings as a whole and trigger a recompute. A
            // NaN simpos means the event carries no simulation position.
            if (e != null)
            {
                if (e.PRC_GUISettings != null)
                {
                    this.PRC_Settings = e.PRC_GUISettings;
                    this.ExpireSolution(true);
                }

                if (!double.IsNaN(e.simpos))
                {
                    prc_plotsimpos = e.simpos;
                    // The position is stored for the next solve and applied through the guarded
                    // refresh, not expired directly.
                    PRC_GHCarefulRefresh();
                }
            }
        }
        private void PRC_GHCarefulRefresh()
        {
            // Polls every 10 ms until the document leaves the Process state, then expires. This
            // avoids expiring the component while a solution is still running.
            GH_Document document = this.OnPingDocument();
            while (document.SolutionState == GH_ProcessStep.Process)
            {
                Thread.Sleep(10);
            }
            this.ExpireSolution(true);
        }

        //Custom Attributes
        public override void CreateAttributes()
        {
            // The base attributes are replaced by Attributes_Custom, whose click event
            // HandleButton routes to the settings window.
            base.CreateAttributes();
            Attributes_Custom attributes = new Attributes_Custom(this);
            attributes.PRCComponentclicked += HandleButton;
            m_attributes = attributes;
        }
        private void HandleButton(object sender, PRCComponentclickedArgs e)
        {
            // Only the button id "Settings" is handled. Other ids are ignored.
            if (e.buttonid == "Settings")
            {
                this.PRC_ShowGUI();
            }

        }

        //Native KUKA|prc visualization with speed improvements
        private System.Collections.Generic.List<GH_CustomPreviewItem> m_items;
        /// <summary>
        /// Union of bounding boxes of the previewed geometry. ClippingBox returns it so that
        /// viewports include the robot preview.
        /// </summary>
        private BoundingBox m_clipbox;
        /// <summary>
        /// Member license status keeps the given exposure. Any other status hides the component
        /// from the toolbar.
        /// </summary>
        public static GH_Exposure PRC_GH_SetComponentExposure(GH_Exposure baseexposure, LorvaLin.PRC_Classes.PRC_LicenseStatus licensestatus)
        {
            if (licensestatus == LorvaLin.PRC_Classes.PRC_LicenseStatus.member)
                return baseexposure;
            else
                return GH_Exposure.hidden;
        }
        /// <summary>
        /// Matches inputs by the full name of their data type and removes them only after the loop.
        /// Unregistering inside the index loop would shift the remaining inputs.
        /// </summary>
        public void PRC_GH_RemoveInputParam(string typetoremove)
        {
            List<IGH_Param> itemstodelete = new List<IGH_Param>();

            for (int i = 0; i < base.Params.Input.Count; i++)
            {
                if (base.Params.Input[i].Type.FullName == typetoremove)
                {
                    itemstodelete.Add(base.Params.Input[i]);
                }
                else
                    continue;
            }
            foreach (IGH_Param toRemove in itemstodelete)
            {
                base.Params.UnregisterInputParameter(toRemove);
            }
        }
        /// <summary>
        /// Analysis goes to output 1 only when enabled in the settings. Otherwise that output stays
        /// empty.
        /// </summary>
        public void PRC_AnalysisOutput(LorvaLin.PRC_Classes.PRC_AnalysisData data, IGH_DataAccess DA, LorvaLin.PRC_Classes.PRC_GUISettings settings)
        {
            if (settings.outputanalysis)
            {
                PRC_IOClasses.GH_PRC_AnalysisData analysis = new PRC_IOClasses.GH_PRC_AnalysisData(LorriLor.PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_AnalysisData(data));
                DA.SetData(1, analysis);
            }
        }
        public override BoundingBox ClippingBox
        {
            get
            {
                return this.m_clipbox;
            }
        }
        /// <summary>
        /// Clearing m_items makes both draw overrides return early until the next display pass
        /// rebuilds the list.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            this.m_items = null;
        }
        public void PRC_NativeDisplay(LorvaLin.PRC_Classes.PRC_ReturnData data, System.Collections.Generic.List<LorvaLin.Geometry.Mesh> meshes, System.Collections.Generic.List<LorvaLin.Geometry.Polyline> staticpolylines, System.Collections.Generic.List<LorvaLin.Geometry.Polyline> dynamicpolylines, LorvaLin.PRC_Classes.PRC_FrameCollector frames, IGH_DataAccess DA)
        {
            // robottoolhash changes when robot or tool geometry must be converted again, and it
            // drives the mesh cache below.
            int hashdiff = data.VisualizationData.robottoolhash;
            // The first iteration of a solve starts a new item list and an empty box. Later
            // iterations of the same solve add to them.
            if (DA.Iteration == 0)
            {
                this.m_items = new List<GH_CustomPreviewItem>();
                this.m_clipbox = BoundingBox.Empty;
            }

            //Rebuild the native meshes if none are cached, their number changed or robot and tool changed
            if (nativemeshbuffer.Count < 1 || nativemeshbuffer.Count != meshes.Count || hashdiff != hashbuffer)
            {
                // The cache holds meshes in local coordinates. Each pass duplicates and places
                // them, so robot motion alone never needs a rebuild.
                this.hashbuffer = hashdiff;
                nativemeshbuffer = new List<Rhino.Geometry.Mesh>();
                foreach (LorvaLin.Geometry.Mesh inputmesh in meshes)
                    nativemeshbuffer.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Mesh(inputmesh));
            }

            this.geooutlist = new List<GH_Mesh>();
            this.matoutlist = new List<GH_Colour>();
            this.crvoutlist = new List<IGH_GeometricGoo>();
            // meshes[i] and nativemeshbuffer[i] are paired by index. That holds because the cache
            // is rebuilt whenever the two counts differ.
            int counter = nativemeshbuffer.Count;
            // Threads of the loop below only ever set this to true, so a single transparent mesh
            // is enough to start the second pass.
            bool transparentfound = false;

            //Opaque meshes are placed in parallel, transparent ones afterwards in order
            object thisLock = new object();
            // Duplication and transformation run in parallel. Only PRC_ShowMesh is locked, because
            // it appends to shared lists. The order of opaque meshes in the outputs can therefore
            // differ between solves.
            System.Threading.Tasks.Parallel.For(0, counter, new Action<int>((i) =>
            {
                if (meshes[i].color.A == 255)
                {
                    // Maps world XY onto the mesh's position plane, which moves the cached
                    // local-space mesh to its simulated pose.
                    Transform visualisationtransform = Transform.PlaneToPlane(Plane.WorldXY, PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Plane(meshes[i].position));
                    var visualisationmesh = nativemeshbuffer[i].DuplicateMesh();
                    visualisationmesh.Transform(visualisationtransform);
                    GH_Mesh visualisationmeshgh = new GH_Mesh(visualisationmesh);
                    DisplayMaterial visual_mat = GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(meshes[i].color));
                    lock (thisLock)
                    {
                        PRC_ShowMesh(visualisationmeshgh, visual_mat, true);
                    }
                    visualisationmeshgh = null;
                }
                else
                    transparentfound = true;
            }));
            if (transparentfound)
            {
                // Meshes with alpha below 255 are added one by one in index order, after all
                // opaque ones, so they come last in m_items and in the output.
                for (int i = 0; i < counter; i++)
                {
                    if (meshes[i].color.A == 255)
                        continue;
                    else
                    {
                        Transform visualisationtransform = Transform.PlaneToPlane(Plane.WorldXY, PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Plane(meshes[i].position));
                        var visualisationmesh = nativemeshbuffer[i].DuplicateMesh();
                        visualisationmesh.Transform(visualisationtransform);
                        GH_Mesh visualisationmeshgh = new GH_Mesh(visualisationmesh);
                        DisplayMaterial visual_mat = Grasshopper.Kernel.Types.GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(meshes[i].color));
                        PRC_ShowMesh(visualisationmeshgh, visual_mat, true);
                        visualisationmeshgh = null;
                    }
                }
            }

            List<GH_Curve> polylinegoo = new List<GH_Curve>();
            List<DisplayMaterial> polylinematerials = new List<DisplayMaterial>();
            //Polyline creation with dynamic caching
            if (staticpolylines.Count > 0)
            {
                // The total number of points across the static polylines decides below whether the
                // cache may be reused.
                int pointcount = 0;
                foreach (LorvaLin.Geometry.Polyline viscurve in staticpolylines)
                {
                    pointcount += viscurve.Count;
                }

                // The cache is reused only when no refresh is requested, the cache is not empty
                // and the point count reaches the threshold. Smaller toolpaths are converted again
                // on every solve.
                if (data.VisualizationData.dorefresh || staticpolylinebuffer.Count == 0 || pointcount < LorvaLin.PRC_Static.PRC_GlobalVars.PRC_ToolPathTreshold) //Use caching for drastically faster graphics refresh
                {
                    staticpolylinebuffer.Clear();
                    staticpolylinecolorbuffer.Clear();
                    foreach (LorvaLin.Geometry.Polyline viscurve in staticpolylines)
                    {
                        //Only add valid (= more than one point) polylines to the visualization buffer list
                        if (viscurve.Count > 1)
                        {
                            var temppolyline = new GH_Curve(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Polyline(viscurve).ToNurbsCurve());
                            polylinegoo.Add(temppolyline);
                            staticpolylinebuffer.Add(temppolyline);
                            var pmat = GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(viscurve.color));
                            polylinematerials.Add(pmat);
                            staticpolylinecolorbuffer.Add(pmat);
                        }
                    }
                }
                else //Else use the caches if no refresh is requested
                {
                    // Reuses the same GH_Curve objects and materials that were cached on the last
                    // rebuild.
                    polylinegoo.AddRange(staticpolylinebuffer);
                    polylinematerials.AddRange(staticpolylinecolorbuffer);
                }
            }

            //Add dynamic polylines to the visualization (needing an update whenever the slider position changes)
            foreach (LorvaLin.Geometry.Polyline viscurve in dynamicpolylines)
            {
                //Only add valid (= more than one point) polylines to the visualization buffer list
                if (viscurve.Count > 1)
                {
                    //Polylines without known values are skipped
                    if (!double.IsNaN(viscurve[0].X))
                    {
                        // These curves depend on the slider position, so they are converted again
                        // on every pass and never cached.
                        var temppolyline = new GH_Curve(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Polyline(viscurve).ToNurbsCurve());
                        polylinegoo.Add(temppolyline);
                        polylinematerials.Add(GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(viscurve.color)));
                    }
                }
            }

            //Draw the polylines
            for (int i = 0; i < polylinegoo.Count; i++)
            {
                // Curves and materials were added in pairs, so index i matches. The GH_Curve
                // overload puts each curve in the preview and in branch 2.
                PRC_ShowWire(polylinegoo[i], polylinematerials[i], true);
            }

            List<Line> Xaxis = new List<Line>();
            List<Line> Yaxis = new List<Line>();
            List<Line> Zaxis = new List<Line>();
            DisplayMaterial XaxisMaterial = GH_Material.CreateStandardMaterial(System.Drawing.Color.Red);
            DisplayMaterial YaxisMaterial = GH_Material.CreateStandardMaterial(System.Drawing.Color.Green);
            DisplayMaterial ZaxisMaterial = GH_Material.CreateStandardMaterial(System.Drawing.Color.Blue);
            int frameval = 0;

            // Frame i is drawn as three lines from the X, Y and Z from and to lists. The loop
            // count comes from Xfrom alone.
            while (frameval < frames.Xfrom.Count)
            {
                Xaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Xfrom[frameval]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Xto[frameval])));
                Yaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Yfrom[frameval]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Yto[frameval])));
                Zaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Zfrom[frameval]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Zto[frameval])));
                frameval++;
            }
            // geoout is false, so the red, green and blue axes appear only in the viewport and not
            // in the output tree.
            this.PRC_ShowLine(Xaxis, XaxisMaterial, false);
            this.PRC_ShowLine(Yaxis, YaxisMaterial, false);
            this.PRC_ShowLine(Zaxis, ZaxisMaterial, false);

            // Output 0 is written from the lists that this pass has just filled.
            DA.SetDataTree(0, PRC_GH_CreateGeoOutputTree(this.geooutlist, this.matoutlist, this.crvoutlist));
        }
        /// <summary>
        /// Simpler display path: every mesh is converted on each call, with no cache, no position
        /// transform and no separation of transparent meshes. Polylines go through the Rhino
        /// overload of PRC_ShowWire.
        /// </summary>
        public void PRC_Display(System.Collections.Generic.List<LorvaLin.Geometry.Mesh> meshes, System.Collections.Generic.List<LorvaLin.Geometry.Polyline> polylines, LorvaLin.PRC_Classes.PRC_FrameCollector frames, IGH_DataAccess DA)
        {
            if (DA.Iteration == 0)
            {
                this.m_items = new List<GH_CustomPreviewItem>();
                this.m_clipbox = BoundingBox.Empty;
            }
            this.geooutlist = new List<GH_Mesh>();
            this.matoutlist = new List<GH_Colour>();
            this.crvoutlist = new List<IGH_GeometricGoo>();

            object thisLock = new object();
            System.Threading.Tasks.Parallel.For(0, meshes.Count, new Action<int>((i) =>
            {
                GH_Mesh visualisationmeshgh = new GH_Mesh(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Mesh(meshes[i]));
                DisplayMaterial visual_mat = GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(meshes[i].color));
                lock (thisLock)
                {
                    PRC_ShowMesh(visualisationmeshgh, visual_mat, true);
                }
                visualisationmeshgh = null;
            }));
      
            //Draw the visualization curves/points
            List<Rhino.Geometry.Polyline> drawncrvlist = new List<Rhino.Geometry.Polyline>();
            List<DisplayMaterial> drawnmatlist = new List<DisplayMaterial>();
            foreach (LorvaLin.Geometry.Polyline viscrv in polylines)
            {
                drawncrvlist.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Polyline(viscrv));
                drawnmatlist.Add(GH_Material.CreateStandardMaterial(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(viscrv.color)));
            }

            for (int i = 0; i < drawncrvlist.Count; i++)
            {
                PRC_ShowWire(drawncrvlist[i], drawnmatlist[i], true);
            }

            List<Line> Xaxis = new List<Line>();
            List<Line> Yaxis = new List<Line>();
            List<Line> Zaxis = new List<Line>();
            DisplayMaterial XaxisMaterial = GH_Material.CreateStandardMaterial(System.Drawing.Color.Red);
            DisplayMaterial YaxisMaterial = GH_Material.CreateStandardMaterial(System.Drawing.Color.Green);
            DisplayMaterial ZaxisMaterial = GH_Material.CreateStandardMaterial(System.Drawing.Color.Blue);
            int frameval = 0;

            while (frameval < frames.Xfrom.Count)
            {
                Xaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Xfrom[frameval]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Xto[frameval])));
                Yaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Yfrom[frameval]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Yto[frameval])));
                Zaxis.Add(new Line(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Zfrom[frameval]), PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Point(frames.Zto[frameval])));

                frameval++;
            }
            this.PRC_ShowLine(Xaxis, XaxisMaterial, false);
            this.PRC_ShowLine(Yaxis, YaxisMaterial, false);
            this.PRC_ShowLine(Zaxis, ZaxisMaterial, false);

            DA.SetDataTree(0, PRC_GH_CreateGeoOutputTree(this.geooutlist, this.matoutlist, this.crvoutlist));
        }

        /// <summary>
        /// Converts the polyline to a NURBS curve, adds it to the preview, optionally to branch 2,
        /// and extends m_clipbox.
        /// </summary>
        protected void PRC_ShowWire(Rhino.Geometry.Polyline viscurve, DisplayMaterial vismat, bool geoout)
        {
            IGH_GeometricGoo geo = new GH_Curve(viscurve.ToNurbsCurve());
            if (geoout)
                this.crvoutlist.Add(geo);
            GH_CustomPreviewItem gh_CustomPreviewItem = default(GH_CustomPreviewItem);
            gh_CustomPreviewItem.m_obj = (IGH_PreviewData)geo;
            gh_CustomPreviewItem.m_mat = vismat;
            gh_CustomPreviewItem.m_col = vismat.Diffuse;
            this.m_items.Add(gh_CustomPreviewItem);
            this.m_clipbox.Union(geo.Boundingbox);
        }
        /// <summary>
        /// Uses the existing GH_Curve as it is, so cached curves are not converted again. This
        /// overload does not change m_clipbox.
        /// </summary>
        protected void PRC_ShowWire(GH_Curve viscurve, DisplayMaterial vismat, bool geoout)
        {
            IGH_GeometricGoo geo = viscurve;
            if (geoout)
                this.crvoutlist.Add(geo);
            GH_CustomPreviewItem gh_CustomPreviewItem = default(GH_CustomPreviewItem);
            gh_CustomPreviewItem.m_obj = (IGH_PreviewData)geo;
            gh_CustomPreviewItem.m_mat = vismat;
            gh_CustomPreviewItem.m_col = vismat.Diffuse;
            this.m_items.Add(gh_CustomPreviewItem);
        }
        protected void PRC_ShowWire(Rhino.Geometry.Curve viscurv, DisplayMaterial vismat, bool geoout)
        {
            // Wraps an existing Rhino curve and extends the clipping box like the polyline
            // overload.
            IGH_GeometricGoo geo = new GH_Curve(viscurv);

            if (geoout)
                this.crvoutlist.Add(geo);
            GH_CustomPreviewItem gh_CustomPreviewItem = default(GH_CustomPreviewItem);
            gh_CustomPreviewItem.m_obj = (IGH_PreviewData)geo;
            gh_CustomPreviewItem.m_mat = vismat;
            gh_CustomPreviewItem.m_col = vismat.Diffuse;
            this.m_items.Add(gh_CustomPreviewItem);
            this.m_clipbox.Union(geo.Boundingbox);
        }

        /// <summary>
        /// Adds one preview item per line with the same material. No clipping box union is made
        /// here.
        /// </summary>
        protected void PRC_ShowLine(List<Rhino.Geometry.Line> viscurves, DisplayMaterial vismat, bool geoout)
        {
            IGH_GeometricGoo geo = null;
            foreach (Rhino.Geometry.Line viscurv in viscurves)
            {
                geo = new GH_Line(viscurv);
                if (geoout)
                    this.crvoutlist.Add(geo);
                GH_CustomPreviewItem gh_CustomPreviewItem = default(GH_CustomPreviewItem);
                gh_CustomPreviewItem.m_obj = (IGH_PreviewData)geo;
                gh_CustomPreviewItem.m_mat = vismat;
                gh_CustomPreviewItem.m_col = vismat.Diffuse;
                this.m_items.Add(gh_CustomPreviewItem);
            }
        }

        /// <summary>
        /// When geoout is set, this overload colours the vertices of the passed mesh in the
        /// material's diffuse colour before adding it to branch 0. It adds no entry to the colour
        /// list.
        /// </summary>
        protected void PRC_ShowMesh(Rhino.Geometry.Mesh vismesh, DisplayMaterial vismat, bool geoout)
        {
            IGH_GeometricGoo geo = new GH_Mesh(vismesh);
            if (geoout)
            {
                vismesh.VertexColors.CreateMonotoneMesh(vismat.Diffuse);
                geooutlist.Add(new GH_Mesh(vismesh));
            }
            GH_CustomPreviewItem gh_CustomPreviewItem = default(GH_CustomPreviewItem);
            gh_CustomPreviewItem.m_obj = (IGH_PreviewData)geo;
            gh_CustomPreviewItem.m_mat = vismat;
            gh_CustomPreviewItem.m_col = vismat.Diffuse;
            this.m_items.Add(gh_CustomPreviewItem);
            this.m_clipbox.Union(geo.Boundingbox);
            geo = null;
        }
        /// <summary>
        /// Appends the mesh and its colour together, which keeps branches 0 and 1 of the output
        /// tree aligned by index.
        /// </summary>
        protected void PRC_ShowMesh(Grasshopper.Kernel.Types.GH_Mesh vismesh, DisplayMaterial vismat, bool geoout)
        {
            GH_Mesh geo = vismesh;
            if (geoout)
            {
                geooutlist.Add(geo);
                matoutlist.Add(new GH_Colour(vismat.Diffuse));
            }
            GH_CustomPreviewItem gh_CustomPreviewItem = default(GH_CustomPreviewItem);
            gh_CustomPreviewItem.m_obj = geo;
            gh_CustomPreviewItem.m_mat = vismat;
            gh_CustomPreviewItem.m_col = vismat.Diffuse;
            this.m_items.Add(gh_CustomPreviewItem);
            this.m_clipbox.Union(geo.Boundingbox);
            geo = null;
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // m_items is null after ClearData and before the first display pass. Nothing is drawn
            // then.
            if (this.m_items == null)
            {
                return;
            }
            // A selected component draws all wires in the selection colour. Otherwise each item
            // uses its own colour. Mesh edges are drawn only when the global preview setting for
            // mesh edges is on.
            if (base.Attributes.Selected)
            {
                GH_PreviewWireArgs selectedargs = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour_Selected, args.DefaultCurveThickness);
                foreach (GH_CustomPreviewItem item in this.m_items)
                {
                    if (item.m_obj is GH_Mesh && !Grasshopper.CentralSettings.PreviewMeshEdges)
                        continue;
                    item.m_obj.DrawViewportWires(selectedargs);
                }
            }
            else
            {
                foreach (GH_CustomPreviewItem item in this.m_items)
                {
                    if (item.m_obj is GH_Mesh && !Grasshopper.CentralSettings.PreviewMeshEdges)
                        continue;
                    GH_PreviewWireArgs wargs = new GH_PreviewWireArgs(args.Viewport, args.Display, item.m_col, args.DefaultCurveThickness);
                    item.m_obj.DrawViewportWires(wargs);
                }
            }
        }
        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            if (this.m_items == null)
            {
                return;
            }
            // A selected component shades everything with the selection material. Otherwise each
            // item uses its own material, and exceptions in that pass are caught and dropped.
            if (base.Attributes.Selected)
            {
                GH_PreviewMeshArgs selectedargs = new GH_PreviewMeshArgs(args.Viewport, args.Display, args.ShadeMaterial_Selected, args.MeshingParameters);
                foreach (GH_CustomPreviewItem item in this.m_items)
                {
                    item.m_obj.DrawViewportMeshes(selectedargs);
                }
            }
            else
            {
                try
                {
                    foreach (GH_CustomPreviewItem item in this.m_items)
                    {
                        GH_PreviewMeshArgs args2 = new GH_PreviewMeshArgs(args.Viewport, args.Display, item.m_mat, args.MeshingParameters);
                        item.m_obj.DrawViewportMeshes(args2);
                    }
                }
                catch { }
            }
        }

        //Output Datatree creation
        protected DataTree<IGH_GeometricGoo> PRC_GH_CreateGeoOutputTree(List<GH_Mesh> meshlist, List<GH_Colour> colorlist, List<IGH_GeometricGoo> crvlist)
        {
            // Branch 0 holds the meshes, branch 1 one point per colour with RGB as XYZ (red
            // becomes the point 255,0,0), and branch 2 the curves and lines marked for output.
            DataTree<IGH_GeometricGoo> datatree = new DataTree<IGH_GeometricGoo>();

            //Handle the meshes
            foreach (var item in meshlist)
            {
                datatree.Add(item, new Grasshopper.Kernel.Data.GH_Path(0));
            }

            //Handle the colors
            foreach (GH_Colour item in colorlist)
            {
                datatree.Add(new GH_Point(new Point3d(item.Value.R, item.Value.G, item.Value.B)), new Grasshopper.Kernel.Data.GH_Path(1));
            }

            //Handle the curves
            foreach (var item in crvlist)
            {
                datatree.Add(item, new Grasshopper.Kernel.Data.GH_Path(2));
            }
            return datatree;
        }

        //Mark Grasshopper Errors
        public static void PRC_GH_MarkErrors(LorvaLin.PRC_Classes.PRC_ReturnData data, LorvaLin.PRC_Classes.PRC_GUISettings settings, LorriLorCore component)
        {
            if (settings.highlighterror)
            {
                component.ghmarkerrorsactivated = true;
                // Removing and then adding the handler keeps exactly one subscription of the
                // static handler, however many solves or instances call this.
                Instances.ActiveCanvas.CanvasPaintBackground -= canvasPaintHandler;
                Instances.ActiveCanvas.CanvasPaintBackground += canvasPaintHandler;

                GH_Document doc = component.OnPingDocument();

                // Markers are rebuilt only when this component's document is the one shown on the
                // active canvas.
                if (Instances.ActiveCanvas.Document == doc)
                {
                    // Old markers are cleared first, so fixed commands lose their hatching on the
                    // next solve.
                    component.ghcomponentmarker.Clear();

                    for (int i = 0; i < data.GraphData.Count; i++)
                    {
                        // An index_val of 1 in the out-of-range or collision state marks a command
                        // whose source component should be highlighted.
                        if (data.GraphData[i].outofrange.index_val == 1 || data.GraphData[i].collisions.index_val == 1)
                        {
                            if (data.GraphData[i].additionaldata.ContainsKey("ghguid"))
                            {
                                // The command stores the GUID of its source component as a string.
                                // FindComponent looks that component up in this document.
                                Guid guid = new Guid(data.GraphData[i].additionaldata["ghguid"]);
                                IGH_Component thiscomp = doc.FindComponent(guid);

                                float padding = 10f;

                                // The key is X + Y + 1.25 × (Width + Height), so all marked
                                // commands from one component overwrite a single rectangle.
                                // Example: bounds (100, 200, 80, 40) give key 450 and the
                                // rectangle (90, 190, 100, 75), which is 10 wider on each side, 10
                                // higher at the top and 25 lower at the bottom.
                                component.ghcomponentmarker[System.Convert.ToInt32(thiscomp.Attributes.Bounds.X + thiscomp.Attributes.Bounds.Y + thiscomp.Attributes.Bounds.Width * 1.25f + thiscomp.Attributes.Bounds.Height * 1.25f)] = new RectangleF(thiscomp.Attributes.Bounds.X - padding, thiscomp.Attributes.Bounds.Y - padding, thiscomp.Attributes.Bounds.Width + padding * 2f, thiscomp.Attributes.Bounds.Height + (padding * 3.5f));
                            }
                        }
                    }
                }
            }
            else
            {
                if (component.ghmarkerrorsactivated)
                {
                    // Detaches the shared handler when highlighting is switched off, if it was
                    // attached. Existing markers stay in the dictionary.
                    Instances.ActiveCanvas.CanvasPaintBackground -= canvasPaintHandler;
                }

                return;
            }
        }

        //Mark Grasshopper Errors - Handler
        static void canvasPaintHandler(GH_Canvas canvas)
        {
            System.Drawing.Drawing2D.HatchBrush brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal, Color.Red, Color.Transparent);
            // Draws only for the document on the active canvas. It visits every object in that
            // document.
            if (Instances.ActiveCanvas.Document == canvas.Document && canvas.Document != null)
            {
                var enumerator = canvas.Document.Objects.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var docobj = enumerator.Current;

                    // Compares with this component's ComponentGuid literal, so the cast to
                    // LorriLorCore matches only instances of this class.
                    if (docobj.ComponentGuid.Equals(new Guid("{944339be-e143-491a-acab-b1ad6c53d8d6}")))
                    {
                        var component = (LorriLorCore)docobj;
                        if (component.ghcomponentmarker.Count > 0)
                        {
                            // A snapshot of the values is taken before drawing, because a solve
                            // may clear or refill the dictionary at the same time.
                            var rectlist = component.ghcomponentmarker.Values.ToList();
                            foreach (RectangleF rect in rectlist)
                            {
                                canvas.Graphics.FillRectangle(brush, Rectangle.Round(rect));
                            }
                        }
                    }
                }
            }

            brush = null;
        }

        //Serialization and Deserialization Override
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            try
            {
                // The settings are stored as one JSON string next to the two toggle flags. If
                // writing fails partway, base.Write still runs, so the component's own data is
                // saved.
                writer.SetString("PRCsettings", JsonConvert.SerializeObject(PRC_Settings));
                writer.SetBoolean("PRC_SaveNameExpose", PRC_SaveNameExpose);
                writer.SetBoolean("PRC_BaseExpose", PRC_BaseExpose);
                return base.Write(writer);
            }
            catch
            {
                return base.Write(writer);
            }
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // A fresh default settings object is created first. It is the starting point for the
            // legacy reader when the JSON is missing or cannot be parsed.
            PRC_Settings = new LorvaLin.PRC_Classes.PRC_GUISettings(true);
            try
            {
                this.PRC_Settings = JsonConvert.DeserializeObject<LorvaLin.PRC_Classes.PRC_GUISettings>(reader.GetString("PRCsettings"));
            }
            catch
            {
                // Any failure of the JSON path falls back to reading separate legacy keys and adds
                // a remark asking the user to check the settings.
                PRC_DeserializeLEGACY(reader, ref PRC_Settings);
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "This file was generated with a previous release of KUKA|prc. Double-check carefully to make sure that everything is in order.");
            }

            //Set toggle states
            try
            {
                // Files without these flags throw here, which is caught, so the toggles stay
                // false. When a flag is present, the serializer handler registers its inputs
                // again.
                this.PRC_SaveNameExpose = reader.GetBoolean("PRC_SaveNameExpose");
                this.Menu_ToggleSaveOptClickedSerializer(this, System.EventArgs.Empty);
            }
            catch { }
            try
            {
                this.PRC_BaseExpose = reader.GetBoolean("PRC_BaseExpose");
                this.Menu_ToggleBaseClickedSerializer(this, System.EventArgs.Empty);
            }
            catch { }
            return base.Read(reader);
        }
        /// <summary>
        /// Each legacy key is read in its own try block, so a missing key leaves only that field at
        /// its default from PRC_GUISettings(true). The settings are passed by reference and are the
        /// object held in PRC_Settings.
        /// </summary>
        public void PRC_DeserializeLEGACY(GH_IO.Serialization.GH_IReader reader, ref LorvaLin.PRC_Classes.PRC_GUISettings settings)
        {
            //Set toggle states
            try
            {
                this.PRC_SaveNameExpose = reader.GetBoolean("PRC_SaveNameExpose");
                this.Menu_ToggleSaveOptClickedSerializer(this, System.EventArgs.Empty);
            }
            catch { }
            try
            {
                this.PRC_BaseExpose = reader.GetBoolean("PRC_BaseExpose");
                this.Menu_ToggleBaseClickedSerializer(this, System.EventArgs.Empty);
            }
            catch { }

            try
            {
                // The base frame is stored as six separate values plus an index. Each is read
                // alone, so a file with only some of them still gives a partial base.
                settings.base_cart.x_val = reader.GetDouble("basex");
            }
            catch { }
            try
            {
                settings.base_cart.y_val = reader.GetDouble("basey");
            }
            catch { }
            try
            {
                settings.base_cart.z_val = reader.GetDouble("basez");
            }
            catch { }
            try
            {
                settings.base_cart.a_val = reader.GetDouble("basea");
            }
            catch { }
            try
            {
                settings.base_cart.b_val = reader.GetDouble("baseb");
            }
            catch { }
            try
            {
                settings.base_cart.c_val = reader.GetDouble("basec");
            }
            catch { }
            try
            {
                settings.base_cart.index_val = reader.GetInt32("baseindex");
            }
            catch { }
            try
            {
                settings.initialstatus = reader.GetString("initialstatus");
            }
            catch { }
            try
            {
                // Start axes: six robot axes and four external axes, followed by an index. These
                // also feed the fallback axis move in SolveInstance.
                settings.robot_startax.a01_val = reader.GetDouble("starta01");
            }
            catch { }
            try
            {
                settings.robot_startax.a02_val = reader.GetDouble("starta02");
            }
            catch { }
            try
            {
                settings.robot_startax.a03_val = reader.GetDouble("starta03");
            }
            catch { }
            try
            {
                settings.robot_startax.a04_val = reader.GetDouble("starta04");
            }
            catch { }
            try
            {
                settings.robot_startax.a05_val = reader.GetDouble("starta05");
            }
            catch { }
            try
            {
                settings.robot_startax.a06_val = reader.GetDouble("starta06");
            }
            catch { }
            try
            {
                settings.robot_startax.e01_val = reader.GetDouble("starte01");
            }
            catch { }
            try
            {
                settings.robot_startax.e02_val = reader.GetDouble("starte02");
            }
            catch { }
            try
            {
                settings.robot_startax.e03_val = reader.GetDouble("starte03");
            }
            catch { }
            try
            {
                settings.robot_startax.e04_val = reader.GetDouble("starte04");
            }
            catch { }
            try
            {
                settings.robot_startax.index_val = reader.GetInt32("startindex");
            }
            catch { }
            try
            {
                // End axes use the same layout as the start axes under the "end" prefix.
                settings.robot_endax.a01_val = reader.GetDouble("enda01");
            }
            catch { }
            try
            {
                settings.robot_endax.a02_val = reader.GetDouble("enda02");
            }
            catch { }
            try
            {
                settings.robot_endax.a03_val = reader.GetDouble("enda03");
            }
            catch { }
            try
            {
                settings.robot_endax.a04_val = reader.GetDouble("enda04");
            }
            catch { }
            try
            {
                settings.robot_endax.a05_val = reader.GetDouble("enda05");
            }
            catch { }
            try
            {
                settings.robot_endax.a06_val = reader.GetDouble("enda06");
            }
            catch { }
            try
            {
                settings.robot_endax.e01_val = reader.GetDouble("ende01");
            }
            catch { }
            try
            {
                settings.robot_endax.e02_val = reader.GetDouble("ende02");
            }
            catch { }
            try
            {
                settings.robot_endax.e03_val = reader.GetDouble("ende03");
            }
            catch { }
            try
            {
                settings.robot_endax.e04_val = reader.GetDouble("ende04");
            }
            catch { }
            try
            {
                settings.robot_endax.index_val = reader.GetInt32("endindex");
            }
            catch { }
            try
            {
                settings.haltatend = reader.GetBoolean("haltatend");
            }
            catch { }
            try
            {
                // The PTP start speed is read as an int, while the LIN start speed is read as a
                // double.
                settings.PTPstartspeed = reader.GetInt32("PTPstartspeed");
            }
            catch { }
            try
            {
                settings.LINstartspeed = reader.GetDouble("LINstartspeed");
            }
            catch { }
            try
            {
                // The legacy settings hash is restored as stored. It is separate from extrahash,
                // which SolveInstance recomputes on every solve.
                settings.hash = reader.GetInt32("hash");
            }
            catch { }
            try
            {
                settings.smoothsim = reader.GetBoolean("smoothsim");
            }
            catch { }
            try
            {
                settings.checkallcolls = reader.GetBoolean("checkallcolls");
            }
            catch { }
            try
            {
                settings.krlformatting = reader.GetString("krlformatting");
            }
            catch { }
            try
            {
                settings.projectname = reader.GetString("projectname");
            }
            catch { }
            try
            {
                // The legacy key "projectdir" fills the savedir field.
                settings.savedir = reader.GetString("projectdir");
            }
            catch { }
            try
            {
                settings.linvalmin = reader.GetDouble("linvalmin");
            }
            catch { }
            try
            {
                settings.linvalmax = reader.GetDouble("linvalmax");
            }
            catch { }
            try
            {
                settings.linvalideal = reader.GetDouble("linvalideal");
            }
            catch { }
            try
            {
                settings.showallpos = reader.GetBoolean("showallpos");
            }
            catch { }
            try
            {
                settings.showendefficon = reader.GetBoolean("showendefficon");
            }
            catch { }
            try
            {
                settings.showtoolpath = reader.GetBoolean("showtoolpath");
            }
            catch { }
            try
            {
                settings.outputanalysis = reader.GetBoolean("outputanalysis");
            }
            catch { }
            try
            {
                settings.speedslider = reader.GetDouble("speedslider");
            }
            catch { }
            // Interpolation and acceleration values. Some are stored as doubles and others as
            // ints, and each is read with the matching getter.
            try
            {
                settings.int_cdis = reader.GetDouble("int_cdis");
            }
            catch { }
            try
            {
                settings.int_cori = reader.GetDouble("int_cori");
            }
            catch { }
            try
            {
                settings.int_cptp = reader.GetInt32("int_cptp");
            }
            catch { }
            try
            {
                settings.int_cvel = reader.GetInt32("int_cvel");
            }
            catch { }
            try
            {
                settings.acc_cp = reader.GetDouble("acc_cp");
            }
            catch { }
            try
            {
                settings.acc_ptp = reader.GetInt32("acc_ptp");
            }
            catch { }
            try
            {
                // Linear and rotational axis strategy flags and their fixed and dynamic values are
                // restored one field at a time.
                settings.linax_asprev = reader.GetBoolean("linax_asprev");
            }
            catch { }
            try
            {
                settings.linax_dynamic = reader.GetBoolean("linax_dynamic");
            }
            catch { }
            try
            {
                settings.linax_fixed = reader.GetBoolean("linax_fixed");
            }
            catch { }
            try
            {
                settings.linax_fixed_val = reader.GetDouble("linax_fixed_val");
            }
            catch { }
            try
            {
                settings.rotax_asprev = reader.GetBoolean("rotax_asprev");
            }
            catch { }
            try
            {
                settings.rotax_dynamic = reader.GetBoolean("rotax_dynamic");
            }
            catch { }
            try
            {
                settings.rotax_fixed = reader.GetBoolean("rotax_fixed");
            }
            catch { }
            try
            {
                settings.rotax_fixed_val = reader.GetDouble("rotax_fixed_val");
            }
            catch { }
            try
            {
                settings.rotax_dynamic_x = reader.GetDouble("rotax_dynamic_x");
            }
            catch { }
            try
            {
                settings.rotax_dynamic_y = reader.GetDouble("rotax_dynamic_y");
            }
            catch { }
            try
            {
                settings.rotax_dynamic_z = reader.GetDouble("rotax_dynamic_z");
            }
            catch { }
            try
            {
                // Output formatting switches for the generated files, including whether to split
                // files and the line count per file.
                settings.krlcompat = reader.GetBoolean("krlcompat");
            }
            catch { }
            try
            {
                settings.krlsavespace = reader.GetBoolean("krlsavespace");
            }
            catch { }
            try
            {
                settings.splitfile = reader.GetBoolean("splitfile");
            }
            catch { }
            try
            {
                settings.splitlines = reader.GetInt32("splitlines");
            }
            catch { }
            try
            {
                settings.masscustom = reader.GetBoolean("masscustom");
            }
            catch { }
            try
            {
                settings.lininterpolationres = reader.GetDouble("lininterpolationres");
            }
            catch { }
            try
            {
                settings.lininterpolation = reader.GetBoolean("lininterpolation");
            }
            catch { }
            try
            {
                settings.int_advance = reader.GetInt32("int_advance");
            }
            catch { }
            try
            {
                settings.krlresetio = reader.GetBoolean("krlresetio");
            }
            catch { }
            try
            {
                // Switches that enable the individual output formats, followed by their formatting
                // strings.
                settings.sunriseon = reader.GetBoolean("sunriseon");
            }
            catch { }
            try
            {
                settings.krlon = reader.GetBoolean("krlon");
            }
            catch { }
            try
            {
                settings.camrobon = reader.GetBoolean("camrobon");
            }
            catch { }
            try
            {
                settings.workbenchframes = reader.GetBoolean("workbenchframes");
            }
            catch { }
            try
            {
                settings.camrobformatting = reader.GetString("camrobformatting");
            }
            catch { }
            try
            {
                settings.writetag = reader.GetBoolean("writetag");
            }
            catch { }
            try
            {
                // Values for the fields starting with "rt_" come from the keys of the same name.
                settings.rt_active = reader.GetBoolean("rt_active");
            }
            catch { }
            try
            {
                settings.rt_otherrob = reader.GetInt32("rt_otherrob");
            }
            catch { }
            try
            {
                settings.rt_thisrob = reader.GetInt32("rt_thisrob");
            }
            catch { }
            try
            {
                settings.configdat = reader.GetString("configdat");
            }
            catch { }
            try
            {
                settings.overridecustompattern = reader.GetBoolean("overridecustompattern");
            }
            catch { }
            try
            {
                settings.writefold = reader.GetBoolean("writefold");
            }
            catch { }
            try
            {
                settings.hardcode = reader.GetBoolean("hardcode");
            }
            catch { }
            try
            {
                settings.cncon = reader.GetBoolean("cncon");
            }
            catch { }
            try
            {
                settings.cncformatting = reader.GetString("cncformatting");
            }
            catch { }
            try
            {
                // The legacy key "showerror" fills highlighterror, which controls the canvas
                // highlighting in PRC_GH_MarkErrors.
                settings.highlighterror = reader.GetBoolean("showerror");
            }
            catch { }
            try
            {
                settings.streamkrl = reader.GetBoolean("streamkrl");
            }
            catch { }
            try
            {
                settings.uselowresrobot = reader.GetBoolean("uselowresrobot");
            }
            catch { }
            try
            {
                settings.useZtoolaxis = reader.GetBoolean("useZtoolaxis");
            }
            catch { }
            try
            {
                // The last legacy keys are strings. A missing key leaves the default from the
                // fresh settings object.
                settings.rt_fakeinvar = reader.GetString("rt_fakeinvar");
            }
            catch { }
            try
            {
                settings.rt_fakeoutvar = reader.GetString("rt_fakeoutvar");
            }
            catch { }
        }
    }
}
