using System;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

using LorriLor.Properties;
using LorriLor.PRC_IOClasses;

namespace LorriLor.PRC_Components.PRC_Tools
{
    /// <summary>
    /// The PRC_Tool_KressSpindle Class inherits from the GH_Component Class.
    /// This is the class creating the Kress spindle tool component including all inputs & outputs.
    /// </summary>
    public class PRC_Tool_KressSpindle : GH_Component
    {
        /// <summary>
        /// The class constructor, defining the most important aspects of the component.
        /// </summary>
        public PRC_Tool_KressSpindle()
          : base("Kress 1050 Spindle - KUKA|prc", "KRESS SPINDLE",
              "Tool definition of a Kress 1050 compact milling spindle with custom mount.",
              "KUKA|prc", "03 | Virtual Tool")
        { }

        /// <summary>
        /// This is the region of the component in which all inputs are defined.
        /// The ZERO index input has to be a double, the ONE index input a double and the TWO index input an int.
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Defaults of 50 length, 6 diameter and tool number 6 let the component produce a tool
            // with no inputs connected.
            pManager.AddNumberParameter("Tool Length", "LENGTH", "Tool Length", GH_ParamAccess.item, 50);
            pManager.AddNumberParameter("Tool Diameter", "DIAMETER", "Tool Diameter", GH_ParamAccess.item, 6);
            // The tool number goes into the robot code, so it has to match the number under which
            // the tool is stored on the controller.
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
            GH_PRC_ToolData value = null;
            // Placeholders; the registered defaults overwrite them when nothing is connected.
            double length = 0;
            double diameter = 0;
            int number = 0;

            // check if data is inserted correctly, if not return empty error text and return the function immediately. Otherwise write value into temp variable.
            if (!DA.GetData(0, ref length)) { return; }
            // Diameter is read at index 1; the length (index 0) and number (index 2) indices must
            // match the registration order.
            if (!DA.GetData(1, ref diameter)) { return; }
            // Any failed read returns before a tool is built, leaving the output empty.
            if (!DA.GetData(2, ref number)) { return; }

            // Use the native KUKA|prc method which delivers a valid KUKA|prc tool
            value = new GH_PRC_ToolData(JallaRia.PRC_Tools.PRC_KressSpindleLegacy(length, number));

            // set output
            DA.SetData(0, value);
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
            // Icon resource specific to this spindle; it must exist in the project resources.
            get { return Resources.kress1050; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// It is vital this Guid doesn't change otherwise old ghx files
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved definitions reference this Guid; changing it breaks loading of existing files.
            get { return new Guid("{c7e68bfd-694d-46ec-9204-a302ab9713fb}"); }
        }
    }
}
