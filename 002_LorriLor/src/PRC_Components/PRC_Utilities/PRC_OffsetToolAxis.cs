/*
 * Adds approach and retract movements along the tool axis to a list of robot movement commands, as
 * a Grasshopper component. SolveInstance reads the commands, an offset distance (default 50), the
 * start and end switches and an optional speed list. It unwraps each command wrapper and hands
 * them to JallaRia.PRC_Utilities.PRC_OffsetToolAxis, then wraps the returned commands for output.
 * Input indices in SolveInstance depend on the registration order, so adding or moving an input
 * means updating both methods.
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
    public class PRC_OffsetToolAxis : GH_Component
    {
        public PRC_OffsetToolAxis() : base("Tool Axis Offset - KUKA|prc", "TOOL AXIS OFFSET", "Adds an additional LIN movement at the beginning and/or at the end of a list of robot movement commands. The LIN movement will be offset along the tool axis, e.g. for approach movements.", "KUKA|prc", "04 | Toolpath Utilities")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "1 KUKA|prc LIN/PTP/CIR/SPL movement commands is required to offset the toolpath along the toolaxis.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Offset Along Toolaxis", "OFFSET", "Offset Along Toolaxis", GH_ParamAccess.item, 50);
            pManager.AddBooleanParameter("Offset Start", "START", "If enabled offset first point", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Offset End", "END", "If enabled offset last point", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Offset Speed", "OFFSET VEL", "(Optional) Provide a list of three speed values in m/sec. The first one defines the speed with which the robot approaches the initial, offset position (Rapid), the second one how fast it moves downwards (Approach) and the third one how fast it lifts off (Retract). If only a single value is provided, it will apply to all fields. If no value is provided, the speed from the previous movement will be selected.", GH_ParamAccess.list);
            // ParamCount - 1 marks the speed list optional only while it remains the last input
            // registered.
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
            // With no commands connected the solve stops here and leaves the output empty.
            if (!DA.GetDataList(0, ghcmds)) return;

            double toolaxisoffset = 0;
            // The default of 50 means this read normally succeeds without a wire; a failure ends
            // the solve.
            if (!DA.GetData(1, ref toolaxisoffset)) return;

            bool offsetstart = true;
            if (!DA.GetData(2, ref offsetstart)) return;

            bool offsetend = true;
            if (!DA.GetData(3, ref offsetend)) return;

            List<double> offsetspeed = new List<double>();
            // The result is not checked. An unconnected speed input yields an empty list, which is
            // passed on unchanged, so the library call decides the speeds.
            DA.GetDataList(4, offsetspeed);

            cmds = new List<PRC_CommandData>();
            for (int i = 0; i <= ghcmds.Count - 1; i++)
            {
                // Any null item ends the solve with a warning, so either every command is
                // converted or nothing is output.
                if (ghcmds[i] == null) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree."); return; }
                cmds.Add(ghcmds[i].getKUKAprcCommand());
            }

            var p_ghcmds = new List<GH_PRC_CommandData>();
            // The distance, switches and speed list are passed as read, and the returned list
            // replaces cmds.
            cmds = JallaRia.PRC_Utilities.PRC_OffsetToolAxis(cmds, toolaxisoffset, offsetstart, offsetend, offsetspeed);

            foreach (var cmd in cmds)
            {
                p_ghcmds.Add(new GH_PRC_CommandData(cmd));
            }

            // Each returned command gets a fresh wrapper before being set on output 0.
            DA.SetDataList(0, p_ghcmds);
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }

        protected override Bitmap Icon => Properties.Resources.approach_toolaxis;
        public override Guid ComponentGuid
        {
            // The GUID identifies the component in saved definitions, so changing it stops
            // existing files from finding it.
            get { return new Guid("{8e52d052-a0bd-4378-b5ec-565d3db64078}"); }
        }
    }
}
