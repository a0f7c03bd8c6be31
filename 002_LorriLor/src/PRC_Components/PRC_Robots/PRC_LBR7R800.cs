using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Grasshopper.Kernel;
using LorriLor.PRC_GH_Methods;
using Rhino;

namespace LorriLor.PRC_Components.PRC_Robots
{
    /// <summary>
    /// Component that outputs the iiwa LBR7 R800 model with a flange chosen from the context menu;
    /// output requires a license.
    /// </summary>
    public class PRC_LBR7R800 : GH_Component
    {
        /// <summary>
        /// This key is passed straight to the library, so it must match a name the library knows.
        /// It is not written to the file, so a reopened document always starts with the basic
        /// flange.
        /// </summary>
        string flangetype = "iiwa_baseflange";

        public PRC_LBR7R800()
          : base("iiwa LBR7 R800 Robot", "LBR7 R800",
            "Kinematic robot model for the KUKA iiwa LBR7 R800 Robot. Access the redundant axis A3 " +
            "as the E1 in KUKA|prc.",
            "KUKA|prc", "02 | Virtual Robot")
        { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {

            // Each submenu entry only sets the flange key and re-solves; the label text and the
            // stored key are separate, so renaming a label does not change the key.
            var flangeSubmenu = Menu_AppendItem(menu, "iiwa Flange");

            Menu_AppendItem(flangeSubmenu.DropDown, "Media Flange Inside Electric", iiwa_mfelinside);
            Menu_AppendItem(flangeSubmenu.DropDown, "Media Flange Inside Pneumatic", iiwa_mfpneuinside);
            Menu_AppendItem(flangeSubmenu.DropDown, "Basic Flange", iiwa_baseflange);
            Menu_AppendItem(flangeSubmenu.DropDown, "Media Flange IO Electric", iiwa_mfioel);
            Menu_AppendItem(flangeSubmenu.DropDown, "Media Flange IO Valve", iiwa_mfiopneu);
            Menu_AppendItem(flangeSubmenu.DropDown, "Media Flange Touch Electric", iiwa_mftouchel);
            Menu_AppendItem(flangeSubmenu.DropDown, "Media Flange Electric", iiwa_mfel);
            Menu_AppendItem(flangeSubmenu.DropDown, "Media Flange Pneumatic", iiwa_mfpneu);
            Menu_AppendItem(flangeSubmenu.DropDown, "Media Flange Touch Pneumatic", iiwa_mftouchpneu);
        }

        /// <summary>
        /// Each handler stores its own key and expires the solution so the output updates at once.
        /// </summary>
        public void iiwa_mfelinside(Object sender, EventArgs e) { flangetype = "iiwa_mfelinside"; ExpireSolution(true); }
        public void iiwa_mfpneuinside(Object sender, EventArgs e) { flangetype = "iiwa_mfpneuinside"; ExpireSolution(true); }
        public void iiwa_baseflange(Object sender, EventArgs e) { flangetype = "iiwa_baseflange"; ExpireSolution(true); }
        public void iiwa_mfioel(Object sender, EventArgs e) { flangetype = "iiwa_mfioel"; ExpireSolution(true); }
        public void iiwa_mfiopneu(Object sender, EventArgs e) { flangetype = "iiwa_mfiopneu"; ExpireSolution(true); }
        public void iiwa_mftouchel(Object sender, EventArgs e) { flangetype = "iiwa_mftouchel"; ExpireSolution(true); }
        public void iiwa_mfel(Object sender, EventArgs e) { flangetype = "iiwa_mfel"; ExpireSolution(true); }
        public void iiwa_mfpneu(Object sender, EventArgs e) { flangetype = "iiwa_mfpneu"; ExpireSolution(true); }
        public void iiwa_mftouchpneu(Object sender, EventArgs e) { flangetype = "iiwa_mftouchpneu"; ExpireSolution(true); }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA iiwa LLBR7 R800 Robot Robot", "LBR7 R800 Robot", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            //Implementation of obtaining robot data
            LorvaLin.PRC_Classes.PRC_RobotData data = JallaRia.PRC_Robots.PRC_LBR7R800(flangetype);

            // The robot data is built before the license check, but without a license nothing is
            // set on the output, so downstream components get no robot and the error message is
            // shown.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license." +
                    " If you are a member of the Association or own a license, please get in touch with " +
                    "licensing@vendor.example");
            } else
            { 
                //Implementation of saving Data as GooRobotData type
                DA.SetData(0, new LorriLor.PRC_IOClasses.GH_PRC_RobotData(data));
            }
        }

        /// <summary>
        /// Exposure depends on the shared helper, so the icon's place in the panel can differ from
        /// the plain primary setting.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.primary);

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                // This shares the icon resource with the LBR14 R820 component.
                return LorriLor.Properties.Resources.LBR14R820;
            }
        }

        public override Guid ComponentGuid => new Guid("{f0d8914d-e3fa-40b3-9a48-33fa38266d67}");
    }
}
