/*
 * Adds offset moves around a list of robot movement commands. SolveInstance reads the command
 * list, the X, Y and Z offset values, the start and end flags and an optional list of speeds. It
 * unwraps each Grasshopper command into its library form and passes everything to
 * JallaRia.PRC_Utilities.PRC_OffsetCartesian. The returned commands are wrapped again for output.
 * A single null item in the input aborts the whole solve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;
using LorvaLin.PRC_Classes;
using JallaRia;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_OffsetCartesian : GH_Component
    {
        public PRC_OffsetCartesian() : base("Cartesian Offset - KUKA|prc", "CARTESIAN OFFSET", "Adds an additional LIN movement at the beginning and/or at the end of a list of robot movement commands. The LIN movement will be offset according to the cartesian XYZ values.", "KUKA|prc", "04 | Toolpath Utilities")
        {
           
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "1 KUKA|prc LIN/PTP/CIR/SPL movement commands is required to offset the toolpath by Cartesian values.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Cartesian X", "X", "X Value for Cartesian Offset", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Cartesian Y", "Y", "Y Value for Cartesian Offset", GH_ParamAccess.item, 0);
            // Z defaults to 50 while X and Y default to 0, so by default the offset is a pure
            // shift along Z.
            pManager.AddNumberParameter("Cartesian Z", "Z", "Z Value for Cartesian Offset", GH_ParamAccess.item, 50);
            pManager.AddBooleanParameter("Offset Start", "START", "If enabled offset first point", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Offset End", "END", "If enabled offset last point", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Offset Speed", "OFFSET VEL", "(Optional) Provide a list of three speed values in m/sec. The first one defines the speed with which the robot approaches the initial, offset position (Rapid), the second one how fast it moves downwards (Approach) and the third one how fast it lifts off (Retract). If only a single value is provided, it will apply to all fields. If no value is provided, the speed from the previous movement will be selected.", GH_ParamAccess.list);
            // Only the speed list is optional, since every other input either has a default or is
            // the required command list.
            pManager[6].Optional = true;

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "List of KUKA|prc Commands with offset start and/or end position.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_PRC_CommandData> GH_Commands = new List<GH_PRC_CommandData>();
            List<double> cartpos= new List<double>();

            // These values are fallbacks that the GetData calls below replace.
            bool start = true;
            bool end = true;
            
            double cartx = 0;
            double carty = 0;
            double cartz = 0;

            // An empty or unreadable command list ends the solve with no output.
            if(!DA.GetDataList(0, GH_Commands)) return;

            if (!DA.GetData(1, ref cartx)) return;
            if (!DA.GetData(2, ref carty)) return;
            if (!DA.GetData(3, ref cartz)) return;
            if (!DA.GetData(4, ref start)) return;
            if (!DA.GetData(5, ref end)) return;
            // The return value is ignored. When no speeds are given, cartpos stays empty and is
            // passed on empty.
            DA.GetDataList(6, cartpos);
            List<PRC_CommandData> PRC_Commands = new List<PRC_CommandData>();
            // The loop covers every item up to Count-1 inclusive. A null stops processing entirely
            // rather than skipping that item, so nothing is output.
            for (int i = 0; i <= GH_Commands.Count-1; i++)
            {
                if (GH_Commands[i] == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree.");
                    return;
                }
                PRC_Commands.Add(GH_Commands[i].getKUKAprcCommand());
            }

            // All inputs are forwarded unchanged, and the order and number of the returned
            // commands are decided by this call.
            List<PRC_CommandData> PRC_offsetCommands = JallaRia.PRC_Utilities.PRC_OffsetCartesian(PRC_Commands, cartx, carty, cartz, start, end, cartpos);

            List<GH_PRC_CommandData> GH_offsetCommands = new List<GH_PRC_CommandData>();
            foreach (PRC_CommandData cmd in PRC_offsetCommands)
            {
                GH_offsetCommands.Add(new GH_PRC_CommandData(cmd));
            }

           
            // Each returned command is output in the order the offset call produced it.
            DA.SetDataList(0, GH_offsetCommands);
            
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // The component is placed in the primary section of its toolbar tab.
                return GH_Exposure.primary;
            }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.offsetcoord;
            }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// It is vital this Guid doesn't change otherwise old ghx files
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{27d758eb-f503-48f3-a5f9-069cf771bdfa}"); }
        }
    }
}
