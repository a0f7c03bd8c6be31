using System;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

using LorriLor.Properties;
using LorriLor.PRC_IOClasses;

namespace LorriLor.PRC_Components.PRC_Tools
{
    /// <summary>
    /// The PRC_ToolChange Class inherits from the GH_Component Class.
    /// This is the class creating the toolchange component including all inputs & outputs.
    /// </summary>
    public class PRC_ToolChangeLEGACY : GH_Component
    {
        /// <summary>
        /// The class constructor, defining the most important aspects of the component.
        /// </summary>
        public PRC_ToolChangeLEGACY()
          : base("OLD Change Tool - KUKA|prc", "CHANGE TOOL",
              "Changes the currently used tool at the robot. This component will not e.g. intialize a physical toolchange, but instructs the robot to use a different tool number.",
              "KUKA|prc", "03 | Virtual Tool")
        { }

        /// <summary>
        /// This is the region of the component in which all inputs are defined.
        /// The ZERO index input has to be a bool, the ONE index input a KUKA|prc Tool (number/geometry combination).
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The default of false keeps the input optional: without a connection, GetData at
            // index 0 still succeeds and a normal tool change is produced.
            pManager.AddBooleanParameter("Update only Geometry", "ONLY GEO", "If this option is enabled, only the simulation geometry will change, without affecting the robot code. Use it e.g. for changing the state of a gripper.", GH_ParamAccess.item, false);
            // The tool is read at index 1, after the boolean, so these two registrations must keep
            // their order.
            pManager.AddParameter(new GH_PRC_ToolData_param(), "KUKA|prc Tool", "TOOL", "New KUKA|prc Tool to change to.", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the region of the component in which all outputs are defined.
        /// The ZERO index output has to be a KUKA|prc Command.
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The output is a KUKA|prc command, not a tool, so it must be wired into a command
            // list rather than a tool input.
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command instructing a tool change", GH_ParamAccess.item);
        }

        /// <summary>
        /// This class is called when a new instance of the component has to be calculated.
        /// 
        /// </summary>
        /// <param name="DA">Required; no changes necessary of component extension.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // create temp variables
            bool geoOnly = false;
            // Placeholder instance; GetData replaces it with the connected tool.
            GH_PRC_ToolData data = new GH_PRC_ToolData();

            // check if data is inserted correctly, if not return empty error text and return the function immediately. Otherwise write value into temp variable.
            if (!DA.GetData(0, ref geoOnly)) { return; }
            // With no tool connected the solve stops here, no command is emitted and no remark is
            // shown.
            if (!DA.GetData(1, ref data)) { return; }

            // Launch the method
            // Also native KUKA|prc method which outputs a command to change tools
            LorvaLin.PRC_Classes.PRC_CommandData changeTool = JallaRia.PRC_Tools.PRC_ChangeTool(data.Value);

            // The remark is added on every solve that reaches this point, so it appears whenever
            // the component produces output.
            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "This component is outdated and only included for compatibility reasons.");

            // output the commands
            GH_PRC_CommandData output = new GH_PRC_CommandData(changeTool);
            // The command is wrapped in the Grasshopper goo type so the command parameter can
            // carry it.
            DA.SetData(0, output);
        }

        /// <summary>
        /// The Exposure property controls where in the panel a component icon
        /// will appear. There are seven possible locations (primary to septenary),
        /// each of which can be combined with the GH_Exposure.obscure flag, which
        /// ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Hidden keeps the component out of the toolbar while still letting saved definitions
            // that contain it load.
            get { return GH_Exposure.hidden; }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            // Shares its icon with the current Change Tool component.
            get { return Resources.changetool; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// It is vital this Guid doesn't change otherwise old ghx files
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Must differ from the current Change Tool Guid and never change, or definitions saved
            // with this component fail to load it.
            get { return new Guid("{13fde8dd-89f7-4383-a2ce-81126717165e}"); }
        }
    }
}
