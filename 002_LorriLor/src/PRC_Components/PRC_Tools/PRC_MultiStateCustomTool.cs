using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper.Kernel;
using Rhino.Geometry;

using LorriLor.Properties;
using LorriLor.PRC_IOClasses;

using LorvaLin.PRC_Classes;

namespace LorriLor.PRC_Components.PRC_Tools
{
    /// <summary>
    /// The PRC_MultiStateCustomTool Class inherits from the GH_Component Class.
    /// This is the class creating the multi state tool maker component including all inputs & outputs.
    /// </summary>
    public class PRC_MultiStateCustomTool : GH_Component
    {
        /// <summary>
        /// The class constructor, defining the most important aspects of the component.
        /// </summary>
        public PRC_MultiStateCustomTool()
          : base("Multi-State Tool - KUKA|prc", "MS TOOL",
              "Creates a tool with multiple states, e.g. open and closed gripper. Will take XYZABC values from first tool.",
              "KUKA|prc", "03 | Virtual Tool")
        { }

        /// <summary>
        /// This is the region of the component in which all inputs are defined.
        /// The ZERO index input has to be a list of KUKA|prc Tools.
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access gathers every connected tool into one solve; each list entry becomes one
            // state of the resulting tool.
            pManager.AddParameter(new GH_PRC_ToolData_param(), "KUKA|prc Tool", "TOOL", "New KUKA|prc Tool to change to.", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the region of the component in which all outputs are defined.
        /// The ZERO index output has to be a KUKA|prc Tool.
        /// </summary>
        /// <param name="pManager">Required; no changes necessary on a component extension.</param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Item access on the output: one combined tool is produced per solve, however many
            // inputs there are.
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
            List<GH_PRC_ToolData> values = new List<GH_PRC_ToolData>();

            // check if data is inserted correctly, if not return empty error text and return the function immediately. Otherwise write value into temp variable.
            if (!DA.GetDataList(0, values)) { return; }

            // create list of substitle values
            List<PRC_ToolData> tools = new List<PRC_ToolData>();
            // Input order is kept, so the first tool, which per the description supplies the
            // XYZABC values, remains first in the list.
            foreach (GH_PRC_ToolData itooldata in values)
            {
                // Only the library tool data is passed on; the Grasshopper wrapper is dropped.
                tools.Add(itooldata.Value);
            }

            // Launch the method
            // native KUKA|prc method that combines multiple tools to one tool that has multiple states displayed in Rhino
            GH_PRC_ToolData multiStateTool = new GH_PRC_ToolData(JallaRia.PRC_Tools.PRC_MultiStateCustomTool(tools));

            // set output
            DA.SetData(0, multiStateTool);
        }

        /// <summary>
        /// The Exposure property controls where in the panel a component icon
        /// will appear. There are seven possible locations (primary to septenary),
        /// each of which can be combined with the GH_Exposure.obscure flag, which
        /// ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure
        {
            // Primary places this component in the first section of the Virtual Tool panel.
            get { return GH_Exposure.primary; }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            // Icon resource for the custom tool; it must exist in the project resources.
            get { return Resources.customtool; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// It is vital this Guid doesn't change otherwise old ghx files
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved definitions reference this Guid; it must stay unchanged.
            get { return new Guid("{5c4b4e5c-2715-47f2-bebc-3ce751a5d997}"); }
        }
    }
}
