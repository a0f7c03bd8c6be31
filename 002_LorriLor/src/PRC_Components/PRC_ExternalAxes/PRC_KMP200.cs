/*
 * Grasshopper component that reads one robot definition, builds a new PRC_RobotData from it and
 * hands that to JallaRia.PRC_ExternalAxes.PRC_KMP200, whose result it wraps for output. It keeps
 * no menu state and saves no settings, so each solve depends only on input 0 and the membership
 * check.
 */
using System;

using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;

using LorvaLin.PRC_Classes;
using LorriLor.PRC_IOClasses;
using static LorriLor.PRC_GH_Methods.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_ExternalAxes
{
    public class PRC_KMP200 : GH_Component
    {
        public PRC_KMP200()
          : base("KMP 200 mobile platform - KUKA|prc", "KMP 200",
              "KMP 200 mobile platform.",
              "KUKA|prc", "02 | Virtual Robot")
        {
        }

        // Input Robot
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot Input", "ROBOT", "Connect the LBR iiwa robot that is to be connected with the mobile platform.", GH_ParamAccess.item);
        }

        // Output
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc LBR iiwa on mobile platform", "ROBOT", "Combined geometric and kinematic definition of robot and mobile platform axis.", GH_ParamAccess.item);
        }

        //SOLVE
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PRC_RobotData gH_PRC_RobotData = default;
            // The membership check runs before any input is read, so without it the component
            // shows only the error and output 0 stays empty.
            if (!PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with license@association.example");
                return;
            }

            gH_PRC_RobotData = new GH_PRC_RobotData();

            // When no robot reaches input 0, the solve ends quietly with no runtime message and
            // nothing is written.
            if (!DA.GetData(0, ref gH_PRC_RobotData))
            {
                return;
            }

            PRC_RobotData robot = new PRC_RobotData(gH_PRC_RobotData.getKUKAprcRobot());

            // The returned object is wrapped as is; no axes are attached here, unlike in the DKP
            // 400 component.
            DA.SetData(0, new GH_PRC_RobotData(JallaRia.PRC_ExternalAxes.PRC_KMP200(robot)));
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.KMP200_24px;
            }
        }

        public override GH_Exposure Exposure
        {
            get { return PRC_GH_SetComponentExposure(GH_Exposure.tertiary); }
        }

        public override Guid ComponentGuid
        {
            // Saved Grasshopper definitions find this component by this GUID, so it has to stay
            // the same.
            get { return new Guid("{046b159c-3409-4935-a069-2f0c1e04a860}"); }
        }
    }
}
