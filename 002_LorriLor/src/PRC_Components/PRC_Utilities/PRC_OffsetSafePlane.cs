/*
 * Adds extra movements tied to a safe plane to a list of robot movement commands, as a Grasshopper
 * component. SolveInstance reads the commands, the plane, the start and end switches and an
 * optional speed list. It unwraps each Grasshopper command wrapper into a plain PRC_CommandData
 * and passes everything to JallaRia.PRC_Utilities.PRC_OffsetSafePlane, after converting the plane
 * with PRC_GH_Methods.PRC_RHtoPRC_Plane. The returned commands are wrapped again and written to
 * the single output. The input indices read in SolveInstance follow the registration order in
 * RegisterInputParams, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using LorvaLin.PRC_Classes;
using LorriLor.PRC_GH_Methods;
using LorriLor.PRC_IOClasses;
using Rhino.Geometry;
using JallaRia;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_OffsetSafePlane : GH_Component
    {
        public PRC_OffsetSafePlane() : base("Safe Plane - KUKA|prc", "SAFE PLANE", "Adds an additional LIN movement at the beginning and/or at the end of a list of robot movement commands. The origin of the LINear movement will be projected onto a plane.", "KUKA|prc", "04 | Toolpath Utilities")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "1 KUKA|prc LIN/PTP/CIR/SPL movement commands is required to offset the toolpath by Cartesian values.", GH_ParamAccess.list);
            pManager.AddPlaneParameter("Safe Plane", "SAFE PLANE", "Safe plane to avoid collisions, do safety movements etc.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Offset Start", "START", "If enabled offset first point", GH_ParamAccess.item, true);
            pManager.AddBooleanParameter("Offset End", "END", "If enabled offset last point", GH_ParamAccess.item, true);
            pManager.AddNumberParameter("Offset Speed", "OFFSET VEL", "(Optional) Provide a list of three speed values in m/sec. The first one defines the speed with which the robot approaches the initial, offset position (Rapid), the second one how fast it moves downwards (Approach) and the third one how fast it lifts off (Retract). If only a single value is provided, it will apply to all fields. If no value is provided, the speed from the previous movement will be selected.", GH_ParamAccess.list);
            // Only the speed list, the last input registered, is optional; ParamCount - 1 keeps
            // pointing at it only while it stays last.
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
            // If no commands arrive, the solve ends here and no output is set.
            if (!DA.GetDataList(0, ghcmds)) return;

            var safeplane = new Plane();
            if (!DA.GetData(1, ref safeplane)) return;

            // The boolean inputs have true defaults, so these reads normally succeed even when
            // nothing is wired; a failed read still ends the solve.
            bool offsetstart = true;
            if (!DA.GetData(2, ref offsetstart)) return;

            bool offsetend = true;
            if (!DA.GetData(3, ref offsetend)) return;

            var offsetspeed = new List<double>();
            // The return value is ignored. With nothing connected the list stays empty and is
            // passed on empty, so the library call chooses the speeds.
            DA.GetDataList(4, offsetspeed);

            cmds = new List<PRC_CommandData>();
            for (int i = 0; i <= ghcmds.Count - 1; i++)
            {
                // A single null item stops the whole solve with a warning and no output, instead
                // of skipping that item.
                if (ghcmds[i]==null) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree."); return; }
                cmds.Add(ghcmds[i].getKUKAprcCommand());
            }
            var p_ghcmds = new List<GH_PRC_CommandData>();
            // The Rhino plane is converted to the library's own plane type before the call, and
            // the returned list replaces cmds.
            cmds = JallaRia.PRC_Utilities.PRC_OffsetSafePlane(cmds, PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(safeplane), offsetstart, offsetend, offsetspeed);

            foreach (var cmd in cmds)
            {
                p_ghcmds.Add(new GH_PRC_CommandData(cmd));
            }

            DA.SetDataList(0, p_ghcmds);
        }
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override Bitmap Icon => Properties.Resources.tosafetypln;
        public override Guid ComponentGuid
        {
            // The GUID identifies the component in saved definitions, so changing it stops
            // existing files from finding it.
            get { return new Guid("{07e09fae-744e-4a1e-a639-d48f8bd342bb}"); }
        }
    }
}
