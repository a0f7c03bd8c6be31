/*
 * Grasshopper component that either merges several commands into one grouped command or splits
 * grouped commands back into their parts. Which of the two happens depends on which of its two
 * optional list inputs is filled. SolveInstance unwraps the Grasshopper wrappers into plain
 * PRC_CommandData and rejects the case where both lists hold items. It then delegates to
 * JallaRia.PRC_Utilities.PRC_Group or PRC_Ungroup and rewraps the results for output. With both
 * inputs empty, nothing is written to the output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using LorvaLin.PRC_Classes;
using LorriLor.PRC_IOClasses;
using JallaRia;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_GroupComponent_LEGACY : GH_Component
    {
        
        public PRC_GroupComponent_LEGACY()
            : base("Group/Ungroup Commands - KUKA|prc",
                "GROUP",
                "Groups and ungroups commands.",
                "KUKA|prc", 
                "05 | Utilities")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "Group Commands", "GROUP",
                "Connect commands to group.", GH_ParamAccess.list);
            pManager.AddParameter(new GH_PRC_CommandData_param(), "Unroup Commands", "UNGROUP",
                "Connect commands to ungroup.", GH_ParamAccess.list);
            // Both inputs are optional so either list may stay unconnected; the check in
            // SolveInstance ensures only one of them is used per solve.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "Grouped/Ungrouped Commands", "CMDS", 
                "Grouped/Ungrouped Commands", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_PRC_CommandData> groupCommands = new List<GH_PRC_CommandData>();
            List<GH_PRC_CommandData> ungroupCommands = new List<GH_PRC_CommandData>();
            // The return values are ignored: an unconnected input leaves its list empty, which the
            // count checks below treat as unused.
            DA.GetDataList(0, groupCommands);
            DA.GetDataList(1, ungroupCommands);

            List<PRC_CommandData> groupcmds = new List<PRC_CommandData>();
            List<PRC_CommandData> ungroupcmds = new List<PRC_CommandData>();

            // Each wrapper is converted to its underlying command in input order, so the list
            // handed to PRC_Group follows the order of the connected items.
            int j = 0;
            while (j <= groupCommands.Count - 1)
            {
                groupcmds.Add(groupCommands[j].getKUKAprcCommand());
                j++;
            }

            ungroupcmds = new List<PRC_CommandData>();
            int i = 0;
            while (i <= ungroupCommands.Count - 1)
            {
                ungroupcmds.Add(ungroupCommands[i].getKUKAprcCommand());
                i++;
            }

            // Example: two commands on GROUP and one on UNGROUP give counts 2 and 1. An error is
            // shown and no output is set.
            if (groupcmds.Count > 0 && ungroupcmds.Count > 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                    "Connect either commands to group or ungroup, but not both at the same time!");
                return;
            }

            if (groupcmds.Count > 0)
            {
                // Grouping yields one command, written as the single item of the output.
                DA.SetData(0, new GH_PRC_CommandData(JallaRia.PRC_Utilities.PRC_Group(groupcmds)));
                return;
            }

            if (ungroupcmds.Count > 0)
            {
                List<GH_PRC_CommandData> GH_ungroupedCmds = new List<GH_PRC_CommandData>();
                // Each input command is expanded separately and its parts are appended in turn.
                // Ungrouping A and B therefore yields A's parts followed by B's parts.
                foreach (PRC_CommandData prcCommandData in ungroupcmds)
                {
                    foreach (PRC_CommandData Cmd in JallaRia.PRC_Utilities.PRC_Ungroup(prcCommandData))
                    {
                        GH_ungroupedCmds.Add(new GH_PRC_CommandData(Cmd));
                    }
                }
                DA.SetDataList(0, GH_ungroupedCmds);
            }

        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.robmerge; }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // Hidden keeps the component off the ribbon panels.
                return GH_Exposure.hidden;
            }
        }
        

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{2b98a88a-bd9c-4edc-99df-d4de09283686}"); }
        }
    }
}
