/*
 * Grasshopper component with no inputs that emits one fixed kinematic robot model. SolveInstance
 * obtains the model from JallaRia.PRC_Robots, replaces the A06 limits when infiniterot is set, and
 * wraps it for output 0. Its exposure level is passed through a PRC_GH_Methods helper instead of
 * being returned directly. The flag is toggled from the menu and persisted via Write and Read.
 */
using System;


using Grasshopper.Kernel;
using System.Drawing;

namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR50R2500CRW : GH_Component
    {

        bool infiniterot;


        public PRC_KR50R2500CRW()
          : base("Iontec KR50 R2500 Robot CR White", "KR50 R2500 CRW",
              "Kinematic robot model for the KUKA Iontec KR50 R2500 robot in CR-White.",
              "KUKA|prc", "02 | Virtual Robot")
        {
        }
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // The item is enabled, and it is checked while infiniterot is true.
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, Properties.Resources.infiniterot, true, infiniterot);
            Menu_AppendSeparator(menu);
        }
        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            infiniterot = !infiniterot;
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA Iontec KR50 R2500 Robot CR White", "KR50 R2500 CRW", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LorvaLin.PRC_Classes.PRC_RobotData robotresult = JallaRia.PRC_Robots.PRC_KR50R2500CRW();
            if (infiniterot)
            {
                // Both limits are overwritten as a pair: -3200000.0 for the minimum and 3200000.0
                // for the maximum.
                robotresult.robotgeo.min_axlimit.a06_val = -3200000.0;
                robotresult.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            DA.SetData(0, new PRC_IOClasses.GH_PRC_RobotData(robotresult ));
        }
        /// <summary>
        /// Primary is the requested level, but Grasshopper uses whatever the helper returns, not
        /// this argument.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetInternalComponentExposure(GH_Exposure.primary);
        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR50R2500_24px;

        public override Guid ComponentGuid
        {
            get { return new Guid("{1ca6aa90-d579-436c-a5dd-5fc16b24159f}"); }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Written ahead of the base component data under the same key that Read uses.
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch
            {
                // If the key is unreadable or missing, the flag falls back to false so the model
                // keeps its normal A06 range.
                infiniterot = false;
            }
            return base.Read(reader);
        }
    }
}
