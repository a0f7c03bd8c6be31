/*
 * Outputs the kinematic robot data for the Igus ReBel through a Grasshopper component with no
 * inputs and no settings. SolveInstance fetches the definition from JallaRia.PRC_Robots and sets
 * it as the single output. There is no A06 toggle, so the component saves nothing extra with the
 * document.
 */
using LorvaLin.PRC_Classes;
using System;
using System.Drawing;
using Grasshopper.Kernel;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;
using JallaRia;
using Newtonsoft.Json;
using Rhino.Geometry;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using GH_IO.Serialization;
namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_ReBel : GH_Component
    {
        public PRC_ReBel()
          : base("Igus ReBel Robot", "ReBel", "Kinematic robot model for the Igus ReBel robot.", "KUKA|prc", "02 | Virtual Robot")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Igus ReBel Robot", "ReBel", "KUKA|prc Robot", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            PRC_RobotData pCDef_ReBel = JallaRia.PRC_Robots.PRC_ReBel();
            // The robot data is passed on exactly as returned; no axis limits are altered here.
            DA.SetData(0, new GH_PRC_RobotData(pCDef_ReBel));
        }
        public override GH_Exposure Exposure
        {
            get
            {
                // Exposure is not returned directly. It is passed through
                // PRC_GH_SetInternalComponentExposure, so the value Grasshopper receives is
                // whatever that method returns for primary.
                return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetInternalComponentExposure(GH_Exposure.primary);
            }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.ReBel_24px;
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                // Saved documents link to this component through this value, so it must not
                // change.
                return new Guid("f79b2dba-f05d-4782-90fe-3206778d0bd0");
            }
        }
    }
}
