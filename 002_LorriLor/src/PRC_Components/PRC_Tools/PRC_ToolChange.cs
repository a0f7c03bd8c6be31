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
    public class PRC_ToolChange : GH_Component
    {
        /// <summary>
        /// The class constructor, defining the most important aspects of the component.
        /// </summary>
        public PRC_ToolChange()
          : base("Change Tool - KUKA|prc", "CHANGE TOOL",
              "Changes the currently used tool at the robot. This component will not e.g. intialize a physical toolchange, but instructs the robot to use a different tool number.",
              "KUKA|prc", "03 | Virtual Tool")
        { }

        /// <summary>
        /// This is the region of the component in which all inputs are defined.
        /// The ZERO index input has to be a KUKA|prc Tool (number/geometry combination).
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // A single tool input at index 0; unlike the legacy component there is no
            // geometry-only flag.
            pManager.AddParameter(new GH_PRC_ToolData_param(), "KUKA|prc Tool", "TOOL", "New KUKA|prc Tool to change to.", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the region of the component in which all outputs are defined.
        /// The ZERO index output has to be a KUKA|prc Command.
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The command only switches the active tool number; it does not trigger a physical
            // tool change.
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command instructing a tool change.", GH_ParamAccess.item);
        }

        /// <summary>
        /// This class is called when a new instance of the component has to be calculated.
        /// 
        /// </summary>
        /// <param name="DA">Required; no changes necessary of component extension.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // create temp variables
            GH_PRC_ToolData data = new GH_PRC_ToolData();

            // check if data is inserted correctly, if not return empty error text and return the function immediately. Otherwise write value into temp variable.
            if (!DA.GetData(0, ref data)) { return; }

            // Launch the method
            // Also native KUKA|prc method which outputs a command to change tools
            GH_PRC_CommandData changeTool = new GH_PRC_CommandData(JallaRia.PRC_Tools.PRC_ChangeTool(data.Value));

            // output the commands
            DA.SetData(0, changeTool);
        }

        /// <summary>
        /// The Exposure property controls where in the panel a component icon
        /// will appear. There are seven possible locations (primary to septenary),
        /// each of which can be combined with the GH_Exposure.obscure flag, which
        /// ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Secondary places the icon in the second section of the Virtual Tool panel.
            get { return GH_Exposure.secondary; }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            // Same icon as the legacy component; the two are told apart by name and Guid.
            get { return Resources.changetool; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// It is vital this Guid doesn't change otherwise old ghx files
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Distinct from the legacy component's Guid so that both can load side by side; it
            // must never change.
            get { return new Guid("{3c64b5f4-3dab-42f3-9e7b-8d56814500c0}"); }
        }
    }
}
