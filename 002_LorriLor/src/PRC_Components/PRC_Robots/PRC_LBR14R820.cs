using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Grasshopper.Kernel;
using LorriLor.PRC_GH_Methods;
using Rhino;

namespace LorriLor.PRC_Components.PRC_Robots
{
    /// <summary>
    /// Component that outputs the iiwa LBR14 R820 model. It matches the LBR7 R800 component apart
    /// from the library call, names and GUID, so changes to one usually belong in both.
    /// </summary>
    public class PRC_LBR14R820 : GH_Component
    {
        /// <summary>
        /// This is the library's flange key, not a label. It is not serialized, so every newly
        /// loaded component starts with the basic flange.
        /// </summary>
        string flangetype = "iiwa_baseflange";

        public PRC_LBR14R820()
          : base("iiwa LBR14 R820 Robot", "LBR14 R820",
            "Kinematic robot model for the KUKA iiwa LBR14 R820. Access the redundant axis A3 " +
            "as the E1 in KUKA|prc.",
            "KUKA|prc", "02 | Virtual Robot")
        { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The labels shown in the menu differ from the keys stored by the handlers below, so
            // keep each pair in step when editing.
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
        /// Setting the key alone would leave the output unchanged; expiring the solution triggers a
        /// re-solve.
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
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA iiwa LBR14 R820 Robot", "LBR14 R820", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            //Implementation of obtaining robot data
            LorvaLin.PRC_Classes.PRC_RobotData data = JallaRia.PRC_Robots.PRC_LBR14R820(flangetype);

            // Without a license the output stays empty for this solve and an error message is
            // raised instead, even though the robot data was already built.
            if (! PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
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
        /// The shared helper decides the final exposure rather than always using primary.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.primary);

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return LorriLor.Properties.Resources.LBR14R820;
            }
        }

        /// <summary>
        /// The GUID ties saved documents to this component, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{2bee020b-0b03-4f53-a808-b7cbc894d7ae}");
    }
}
