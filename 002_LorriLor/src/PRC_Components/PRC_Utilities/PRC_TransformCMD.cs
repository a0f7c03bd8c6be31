/*
 * Applies geometry transformations to a list of robot commands and outputs the transformed
 * commands. After a license check, it reads the commands and the transformations. It then verifies
 * that there is either one transformation or exactly one per command. Each Grasshopper transform
 * is converted to a library matrix and each command wrapper to a command object. Both lists go to
 * a toolpath routine, whose results are wrapped again for output.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;

using LorriLor.PRC_IOClasses;

using LorvaLin.PRC_Classes;
using LorvaLin.PRC_MathSharpDX;

using JallaRia;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_TransformCMD : GH_Component
    {
        public PRC_TransformCMD() : base("Transform Command - KUKA|prc ", "XFORM CMD", "Transforms Cartesian movement commands.", "KUKA|prc", "05 | Utilities") { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "KUKA|prc command input to extract axis information and plane geometry.", GH_ParamAccess.list);
            pManager.AddTransformParameter("Geometry Transformation", "XFORM", "Geometry transformation from a XFORM component (move, orient...). Either provide one transformation for all commands or one for each command.", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "Transformed KUKA|prc Command", "CMDS", "Transformed Cartesian KUKA|prc commands.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // If the membership check fails, the component shows a warning and produces no output.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@vendor.example");
                return;
            }

            List<GH_PRC_CommandData> coms = new List<GH_PRC_CommandData>();
            List<PRC_CommandData> cmds = new List<PRC_CommandData>();
            List<Grasshopper.Kernel.Types.GH_Transform> transforms = new List<Grasshopper.Kernel.Types.GH_Transform>();
            List<Matrix> transforms_prc = new List<Matrix>();

            // If either input yields no data, the solve ends with empty output.
            if (!DA.GetDataList(0, coms))
            {
                return;
            }

            if (!DA.GetDataList(1, transforms))
            {
                return;
            }

            // A single transformation is accepted for any number of commands; otherwise the counts
            // must match. For example, 4 commands accept 1 or 4 transformations, but 3
            // transformations raise this warning and give no output.
            if (transforms.Count > 1 && transforms.Count != coms.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Either provide one transformation for all commands or one for each command.");
                return;
            }

            foreach (Grasshopper.Kernel.Types.GH_Transform transform in transforms)
            {
                // Conversion keeps list order, so the i-th matrix lines up with the i-th command.
                transforms_prc.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Xform(transform.Value));
            }

            //convert primitives into rc primitives
            foreach (GH_PRC_CommandData prim in coms)
            {
                // Commands are unwrapped from their Grasshopper wrappers in input order before any
                // transformation.
                cmds.Add(new PRC_CommandData(prim.Value));
            }

            List<GH_PRC_CommandData> cmds_out = new List<GH_PRC_CommandData>();

            // The toolpath routine receives both lists and decides how the matrices are applied to
            // the commands.
            foreach (PRC_CommandData cmd in JallaRia.PRC_Utilities.PRC_TransformToolpath(cmds, transforms_prc))
            {
                cmds_out.Add(new GH_PRC_CommandData(cmd));
            }

            DA.SetDataList(0, cmds_out);
        }

        /// <summary>
        /// Exposure is routed through a shared helper rather than being fixed at secondary.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.secondary);
        protected override Bitmap Icon => Properties.Resources.extractgeo;
        public override Guid ComponentGuid => new Guid("{933be82e-92d0-4aae-9661-804c3370e409}");
    }
}
