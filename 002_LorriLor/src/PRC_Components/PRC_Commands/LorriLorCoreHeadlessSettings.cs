/*
 * Grasshopper component that gathers project, motion, output and display options from fourteen
 * optional inputs and packs them into one PRC_GUISettings value for headless components.
 * SolveInstance first runs a membership check and stops with an error if it fails. It then reads
 * each input over a local fallback, copies the values into an object built with
 * PRC_GUISettings(true), substitutes poses for a missing base and for start or end commands that
 * are not axis moves, and maps the resolution and display codes to flags. A non-empty expert JSON
 * string replaces the whole object, and a fresh hash is stamped last. A context menu item copies
 * default settings JSON to the clipboard as a template for that override.
 */
using Grasshopper.Kernel;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Static;
using LorriLor.PRC_GH_Methods;
using LorriLor.PRC_IOClasses;
using Newtonsoft.Json;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorriLor.PRC_Components.PRC_Commands
{
    public class LorriLorCoreHeadlessSettings : GH_Component
    {
        public LorriLorCoreHeadlessSettings()
          : base("Settings HL - KUKA|prc", "SETTINGS HL", "Defines KUKA|prc settings to be used with the headless components that do not use a custom user interface.", "KUKA|prc", "07 | Experimental")
        { }

        /// <summary>
        /// Registration order fixes the indices used by the Optional block below, and the names
        /// given here are the keys SolveInstance reads with GetData, so both places must change
        /// together.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Project name", "NAME", "Sets the name of the project.", GH_ParamAccess.item, "kukaprc_project");
            pManager.AddParameter(new GH_PRC_FrameData_param(), "Base", "BASE", "Sets the base of the robotic process.", GH_ParamAccess.item);
            pManager.AddParameter(new GH_PRC_CommandData_param(), "Start Position", "START", "Axis movement defining the start position.", GH_ParamAccess.item);
            pManager.AddParameter(new GH_PRC_CommandData_param(), "End Position", "END", "Axis movement defining the end position.", GH_ParamAccess.item);
            pManager.AddTextParameter("Initial Posture", "INIT STATUS", "Sets the initial posture via the STATUS of the robot.", GH_ParamAccess.item, "110");
            pManager.AddNumberParameter("Initial Speed", "INIT VEL", "Sets the initial speed for Cartesian movements in m/sec.", GH_ParamAccess.item, 0.25);
            pManager.AddIntegerParameter("Initial PTP Speed", "INIT PTP VEL", "Sets the initial speed for PTP movements in %.", GH_ParamAccess.item, 15);

            pManager.AddTextParameter("Project Folder", "FOLDER", "Sets the folder the KRl file should be saved to. Use the 'File Path' component, right click it and choose 'Select a directory'.", GH_ParamAccess.item, "");

            pManager.AddBooleanParameter("Save File", "SAVE", "Saves the KRL file.", GH_ParamAccess.item, true);
            pManager.AddIntegerParameter("Simulation Resolution", "RESOLUTION", "A lower value will result in a higher interpolation of the toolpath.", GH_ParamAccess.item, 10);
            pManager.AddBooleanParameter("Check Collisions", "COLLISION CHECKING", "Enables collision checking.", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Output Analysis", "ANALYSIS", "Output values from the ANALYSIS output.", GH_ParamAccess.item, false);
            pManager.AddIntegerParameter("Toolpath Display", "TOOLPATH", "Sets how the toolpath is rendered. 0 hides the toolpath and frames, 1 shows only the toolpath, 2 shows toolpath and frames.", GH_ParamAccess.item, 2);
            pManager.AddTextParameter("Expert Override", "XPERT", "Overrides the current settings with a serialized JSON file.", GH_ParamAccess.item, "");
            // Indices 0 to 13 cover all fourteen inputs registered above, so every input may stay
            // unconnected and fall back to its default; inserting a new input shifts these
            // indices.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;
            pManager[9].Optional = true;
            pManager[10].Optional = true;
            pManager[11].Optional = true;
            pManager[12].Optional = true;
            pManager[13].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_GUISettings_param(), "KUKA|prc Settings", "SETTINGS", "KUKA|prc settings to be used with the headless components that do not use a custom user interface.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Without a passing membership check the component shows an error and returns before
            // any output is set.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with support@prc-licensing.example");
                return;
            }

            // Each input is read by name into a local that already holds a fallback; when GetData
            // yields no value the local keeps it, so a name that no longer matches a registered
            // input is silently ignored.
            string PROJname = "kukaprc_project";
            DA.GetData("Project name", ref PROJname);

            GH_PRC_FrameData PROJbase = new GH_PRC_FrameData();
            DA.GetData("Base", ref PROJbase);

            GH_PRC_CommandData PROJstart  = new GH_PRC_CommandData();
            DA.GetData("Start Position", ref PROJstart);

            GH_PRC_CommandData PROJend = new GH_PRC_CommandData();
            DA.GetData("End Position", ref PROJend);

            string PROJinitstate = "110";
            DA.GetData("Initial Posture", ref PROJinitstate);

            double PROJlinstartspeed = 0.25;
            DA.GetData("Initial Speed", ref PROJlinstartspeed);

            int PROJptpstartspeed = 10;
            DA.GetData("Initial PTP Speed", ref PROJptpstartspeed);

            string PROJsavedir = "";
            DA.GetData("Project Folder", ref PROJsavedir);

            bool PROJdosave = true;
            DA.GetData("Save File", ref PROJdosave);

            int PROJlinres = 10;
            DA.GetData("Simulation Resolution", ref PROJlinres);

            bool PROJcheckallcolls = false;
            DA.GetData("Check Collisions", ref PROJcheckallcolls);

            bool PROJoutputanalysis = false;
            DA.GetData("Output Analysis", ref PROJoutputanalysis);

            int PROJtoolpathdisplay = 2;
            DA.GetData("Toolpath Display", ref PROJtoolpathdisplay);

            string PROJXpert = "";
            DA.GetData("Expert Override", ref PROJXpert);


            //Convert to PRC internal classes
            PRC_GUISettings GUISettings = new PRC_GUISettings(true)
            {
                projectname = PROJname,
            };

            // A null base becomes a frame of seven zero values.
            if (PROJbase != null)
            { GUISettings.base_cart = PROJbase.Value.cartval; }
            else
            { GUISettings.base_cart = new PRC_CartesianVals(
                    0, 0, 0,
                    0, 0, 0,
                    0);
            }

            // Joint values are taken only from an AXIS command; a null start or any other command
            // type falls back to a fixed pose with -90 and 90 as its second and third values.
            if (PROJstart != null && PROJstart.Value.cmdtype == PRC_CommandType.AXIS)
            { GUISettings.robot_startax = PROJstart.Value.PTPAxisMove.axisvals; }
            else
            {
                GUISettings.robot_startax = new PRC_AxVals(
                    0,
                    -90, 90,
                    0,
                    0,
                    0);
            }
            // NaN in e01_val to e04_val is turned into 0, so the start pose carries numbers in
            // those slots whether it came from the input or from the fallback.
            if (double.IsNaN(GUISettings.robot_startax.e01_val))
            { GUISettings.robot_startax.e01_val = 0; }
            if (double.IsNaN(GUISettings.robot_startax.e02_val))
            { GUISettings.robot_startax.e02_val = 0; }
            if (double.IsNaN(GUISettings.robot_startax.e03_val))
            { GUISettings.robot_startax.e03_val = 0; }
            if (double.IsNaN(GUISettings.robot_startax.e04_val))
            { GUISettings.robot_startax.e04_val = 0; }

            // The end pose follows the same rule as the start pose: AXIS commands only, otherwise
            // the same fallback pose, followed by the same NaN clean-up.
            if (PROJend != null && PROJend.Value.cmdtype == PRC_CommandType.AXIS)
            { GUISettings.robot_endax = PROJend.Value.PTPAxisMove.axisvals; }
            else
            {
                GUISettings.robot_endax = new PRC_AxVals(
                    0,
                    -90, 90,
                    0,
                    0,
                    0);
            }
            if (double.IsNaN(GUISettings.robot_endax.e01_val))
            { GUISettings.robot_endax.e01_val = 0; }
            if (double.IsNaN(GUISettings.robot_endax.e02_val))
            { GUISettings.robot_endax.e02_val = 0; }
            if (double.IsNaN(GUISettings.robot_endax.e03_val))
            { GUISettings.robot_endax.e03_val = 0; }
            if (double.IsNaN(GUISettings.robot_endax.e04_val))
            { GUISettings.robot_endax.e04_val = 0; }

            GUISettings.initialstatus = PROJinitstate;
            GUISettings.LINstartspeed = PROJlinstartspeed;
            GUISettings.PTPstartspeed = PROJptpstartspeed;
            GUISettings.savedir = PROJsavedir;
            GUISettings.dosave = PROJdosave;

            // Any positive resolution turns interpolation on with that value, for example 10 gives
            // lininterpolation true and lininterpolationres 10; zero or a negative value such as
            // -3 turns it off and stores 0.
            if (PROJlinres > 0)
            {
                GUISettings.lininterpolation = true;
                GUISettings.lininterpolationres = PROJlinres;
            }
            else
            {
                GUISettings.lininterpolation = false;
                GUISettings.lininterpolationres = 0;
            }
            GUISettings.checkallcolls = PROJcheckallcolls;

            GUISettings.outputanalysis = PROJoutputanalysis;

            // Code 0 hides both the toolpath and the end effector icon, 1 shows only the toolpath,
            // 2 shows both; any other code matches no branch and leaves both flags as the
            // PRC_GUISettings(true) constructor set them.
            if (PROJtoolpathdisplay == 0)
            {
                GUISettings.showtoolpath = false;
                GUISettings.showendefficon = false;
            }
            else if (PROJtoolpathdisplay == 1)
            {
                GUISettings.showtoolpath = true;
                GUISettings.showendefficon = false;
            }
            else if (PROJtoolpathdisplay == 2)
            {
                GUISettings.showtoolpath = true;
                GUISettings.showendefficon = true;
            }
            // Non-empty XPERT text replaces the entire object built above rather than merging into
            // it, so every input except the hash step below is discarded. If deserialization
            // throws, an error is reported and the settings assembled from the inputs are kept.
            if (PROJXpert != "")
            {
                try
                {
                    GUISettings = JsonConvert.DeserializeObject<PRC_GUISettings>(PROJXpert);
                }
                catch (Exception)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Failed to deserialize XPERT settings.");
                }
            }

            // The hash is assigned after any override, so a hash inside the expert JSON never
            // survives and each solve produces a new value.
            GUISettings.hash = GenerateHash.Next(32767);
            // The single settings object goes to output 0, the only output registered.
            DA.SetData(0, new GH_PRC_GUISettings(GUISettings));
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // Adds a context menu entry whose handler is Menu_GenJSONclicked, shown with the same
            // bitmap as the component icon.
            Menu_AppendItem(menu, "Copy reference for Expert Override settings to clipboard.", Menu_GenJSONclicked, Properties.Resources.lorvalinsettings, true, false);
        }
        public void Menu_GenJSONclicked(Object sender, EventArgs e)
        {
            // Serializes a freshly constructed default PRC_GUISettings, not the current inputs, so
            // the copied JSON ignores whatever is wired into the component.
            System.Windows.Forms.Clipboard.SetText(JsonConvert.SerializeObject(new PRC_GUISettings(true)));
        }

        /// <summary>
        /// Visibility in the toolbar is decided by the shared helper, with primary as the requested
        /// level.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.primary);
        protected override System.Drawing.Bitmap Icon => Properties.Resources.lorvalinsettings;
        public override Guid ComponentGuid
        {
            // Grasshopper matches saved components to this class through this GUID, so it must
            // stay fixed for existing definitions to load.
            get { return new Guid("{3aee30a6-6e94-4e48-a33d-cceae4c490da}"); }
        }
    }
}
