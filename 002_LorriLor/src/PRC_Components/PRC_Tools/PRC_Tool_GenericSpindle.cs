using System;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

using LorriLor.Properties;
using LorriLor.PRC_IOClasses;

namespace LorriLor.PRC_Components.PRC_Tools
{
    /// <summary>
    /// The PRC_Tool_GenericSpindle Class inherits from the GH_Component Class.
    /// This is the class creating the spindle tool component including all inputs & outputs.
    /// </summary>
    public class PRC_Tool_GenericSpindle : GH_Component
    {
        /// <summary>
        /// The class constructor, defining the most important aspects of the component.
        /// </summary>
        public PRC_Tool_GenericSpindle()
          : base("Generic Spindle - KUKA|prc", "SPINDLE",
              "Tool definition of the standard KUKA spindle by HSD.",
              "KUKA|prc", "03 | Virtual Tool")
        { }

        /// <summary>
        /// This is the region of the component in which all inputs are defined.
        /// The ZERO index input has to be a double, the ONE index input a double and the TWO index input an int.
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Defaults of 100 length, 10 diameter and tool number 6 let the component output a
            // tool with nothing connected.
            pManager.AddNumberParameter("Tool Length", "LENGTH", "Tool Length", GH_ParamAccess.item, 100);
            pManager.AddNumberParameter("Tool Diameter", "DIAMETER", "Tool Diameter", GH_ParamAccess.item, 10);
            // The tool number ends up in the robot code and must equal the number the tool is
            // stored under at the robot.
            pManager.AddIntegerParameter("Tool Number", "ID", "Use the same tool number as the tool is saved as at the robot", GH_ParamAccess.item, 6);
        }

        /// <summary>
        /// This is the region of the component in which all outputs are defined.
        /// The ZERO index output has to be a KUKA|prc Tool.
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_ToolData_param(), "KUKA|prc Tool", "TOOL", "KUKA|prc Tool", GH_ParamAccess.item);
        }

        /// <summary>
        /// This class is called when a new instance of the component has to be calculated.
        /// 
        /// </summary>
        /// <param name="DA">Required; no changes necessary of component extension.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // create temp variables
            double length = 0;
            // Placeholders only; GetData writes the input or the registered default.
            double diameter = 0;
            int number = 0;

            // check if data is inserted correctly, if not return empty error text and return the function immediately. Otherwise write value into temp variable.
            if (!DA.GetData(0, ref length)) { return; }
            // Indices 0, 1 and 2 follow the registration order above; keep both in step.
            if (!DA.GetData(1, ref diameter)) { return; }
            // Returning here on any failed read means no tool is output for this solve.
            if (!DA.GetData(2, ref number)) { return; }

            // Launch the method
            // Native legacy KUKA|prc method that creates a tool for a generic HSD spindle
            GH_PRC_ToolData toolData = new GH_PRC_ToolData(JallaRia.PRC_Tools.PRC_GenericSpindleLegacy(length, number));

            // set output
            DA.SetData(0, toolData);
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
            // Icon resource for the HSD spindle; it must exist in the project resources.
            get { return Resources.spindel_gross; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// It is vital this Guid doesn't change otherwise old ghx files
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved definitions reference this Guid; it must stay unchanged.
            get { return new Guid("{59376802-7b01-41ba-80ba-65322f26123e}"); }
        }
    }
}
