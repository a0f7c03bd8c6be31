/*
 * Grasshopper component that takes one robot command, a stiffness vector and an additional-force
 * vector, and outputs the command marked for compliant motion. After a license check,
 * SolveInstance reads all three inputs and converts the Rhino vectors into the library's vector
 * type. It hands everything to JallaRia.PRC_Utilities.PRC_SunriseCompliance and wraps the result
 * for output.
 */
using Grasshopper.Kernel;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorriLor.PRC_IOClasses;
using JallaRia;
using Rhino.Geometry;
using System;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_SunriseCompliance : GH_Component
    {

        public PRC_SunriseCompliance()
            : base(
                "Sunrise Set Compliance - KUKA|prc",
                "SR COMP",
                "Experimental: Sets compliant/'soft' mode for robots running Sunrise. Does not yet support all movement commands.",
                "KUKA|prc", 
                "04 | Toolpath Utilities")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMD", "KUKA|prc command to be set to compliant mode.", GH_ParamAccess.item);
            // The defaults of 5000 per axis for stiffness and zero for force let both vector
            // inputs stay unconnected, leaving only the command input required.
            pManager.AddVectorParameter("Spring Stiffness", "STIFFNESS", "Stiffness in X, Y, and Z.", GH_ParamAccess.item, new Vector3d(5000, 5000, 5000));
            pManager.AddVectorParameter("Additional Force", "FORCE", "Additional force in X, Y, and Z.", GH_ParamAccess.item, new Vector3d(0, 0, 0));
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMD", "Tagged KUKA|prc command.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            // The license check runs before any input is read, so without a license the error
            // appears even with every input connected.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@plugin-support.example");
                return;
            }

            GH_PRC_CommandData command = new GH_PRC_CommandData();
            Vector3d stiffness = new Vector3d();
            Vector3d force = new Vector3d();

            // Each failed GetData returns at once, leaving the output empty for this solve.
            if (!DA.GetData(0, ref command)) { return; }
            if (!DA.GetData(1, ref stiffness)) { return; }
            if (!DA.GetData(2, ref force)) { return; }

            PRC_CommandData cmdData = new PRC_CommandData();
            // Both Rhino Vector3d values pass through PRC_RHtoPRC_Vector before the library call;
            // stiffness and force keep their argument order.
            GH_PRC_CommandData outputCmd = new GH_PRC_CommandData(JallaRia.PRC_Utilities.PRC_SunriseCompliance(
                command.getKUKAprcCommand(), 
                PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Vector(stiffness), 
                PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Vector(force))
                );

            DA.SetData(0, outputCmd);
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // The secondary placement is passed through PRC_GH_SetComponentExposure, whose
                // result is the exposure actually reported.
                return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.secondary);
            }
        }
        
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.SunriseStiffness; }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{7cf07960-6b31-4f6f-958e-fb62fb526aa6}"); }
        }
    }
}
