/*
 * Adds tangential lead-in and lead-out movements to a list of robot movement commands, as a
 * Grasshopper component. SolveInstance reads the commands, one offset distance (default 50), the
 * start and end switches and an optional single speed. It unwraps each command wrapper and passes
 * them to JallaRia.PRC_Utilities.PRC_OffsetTangential, then wraps the returned commands for
 * output. The read, unwrap, call and rewrap steps match the safe-plane and tool-axis components,
 * except that this one takes a single speed rather than a list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using LorvaLin.PRC_Classes;
using LorriLor.PRC_IOClasses;
using Rhino.Geometry;
using JallaRia;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_OffsetTangential : GH_Component
    {
        public PRC_OffsetTangential() : base("Tangential Offset - KUKA|prc", "TANGENTIAL OFFSET", "Adds an additional LIN movement at the beginning and/or at the end of a list of robot movement commands. The LIN movement will be offset tangentially, e.g. to start a toolpath outside of the material.", "KUKA|prc", "04 | Toolpath Utilities")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The description asks for at least two commands, but that count is not checked here,
            // so a shorter list goes straight to the library call.
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "At least 2 KUKA|prc LIN/PTP/CIR/SPL movement commands are required to offset the toolpath.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Tangential Offset", "OFFSET", "Tangential offset distance", GH_ParamAccess.item, 50);
            pManager.AddBooleanParameter("Offset Start", "START", "If enabled offset first point", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Offset End", "END", "If enabled offset last point", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Offset Speed","OFFSET VEL","(Optional) The speed in m/sec to move to the first position at the start, and the last offset position in the end. Set the regular process speed via the movement component's speed input.", GH_ParamAccess.item);
            pManager[pManager.ParamCount - 1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "List of KUKA|prc Commands with offset start and/or end position.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var cmds = new List<PRC_CommandData>();
            var ghcmds = new List<GH_PRC_CommandData>();
            if (!DA.GetDataList(0, ghcmds)) return;

            double tangentialoffset = 0;
            // The offset has a default of 50, so this read normally succeeds with nothing wired.
            if (!DA.GetData(1, ref tangentialoffset)) return;

            bool offsetstart = true;
            if (!DA.GetData(2, ref offsetstart)) return;

            bool offsetend = true;
            if (!DA.GetData(3, ref offsetend)) return;

            // When the optional speed input is empty, GetData leaves the variable untouched and
            // its result is ignored, so the library call receives -1. For example, no speed wired
            // gives offsetspeed = -1.
            double offsetspeed = -1;
            DA.GetData(4, ref offsetspeed);

            cmds = new List<PRC_CommandData>();
            for (int i = 0; i <= ghcmds.Count - 1; i++)
            {
                // A null item aborts the solve with a warning before the library call, so no
                // partial list is produced.
                if (ghcmds[i]==null) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree."); return; }
                cmds.Add(ghcmds[i].getKUKAprcCommand());
            }
            var p_ghcmds = new List<GH_PRC_CommandData>();
            // The distance and both switches are passed exactly as read, and the call runs even
            // when both switches are false.
            cmds = JallaRia.PRC_Utilities.PRC_OffsetTangential(cmds, tangentialoffset, offsetstart, offsetend, offsetspeed);

            foreach (var cmd in cmds)
            {
                p_ghcmds.Add(new GH_PRC_CommandData(cmd));
            }

            // The library's result is the only output, and it replaces the original command list.
            DA.SetDataList(0, p_ghcmds);
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override Bitmap Icon => Properties.Resources.alongtoolpath;
        public override Guid ComponentGuid
        {
            // The GUID identifies the component in saved definitions, so changing it stops
            // existing files from finding it.
            get { return new Guid("{2d0b8610-85a6-4aac-b47c-7087838f6a28}"); }
        }
    }
}
