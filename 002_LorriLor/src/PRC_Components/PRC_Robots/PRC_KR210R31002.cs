/*
 * Grasshopper component with no inputs that outputs a single robot-data item for one fixed
 * kinematic model. The model comes from JallaRia.PRC_Robots on each solve. If the infiniterot flag
 * is on, the A06 minimum and maximum are replaced before wrapping. The same flag drives a checked
 * menu entry and is stored and restored through Write and Read.
 */
using System;


using Grasshopper.Kernel;
using System.Drawing;

namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR210R31002 : GH_Component
    {

        bool infiniterot;

        public PRC_KR210R31002()
          : base("Quantec-2 KR210 R3100 Robot", "KR210 R3100-2",
              "Kinematic robot model for KUKA Quantec-2 KR 210-R3100 with 3100mm reach.",
              "KUKA|prc", "02 | Virtual Robot")
        {
        }
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // The final two arguments keep the item enabled and tick it while infiniterot is set.
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, Properties.Resources.infiniterot, true, infiniterot);
            Menu_AppendSeparator(menu);
        }
        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            infiniterot = !infiniterot;
            // Forces a new solve. Without it, the output would keep the old A06 limits until
            // something upstream changed.
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA Quantec-2 KR210 R3100 Robot", "KR210 R3100-2", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LorvaLin.PRC_Classes.PRC_RobotData robotresult = JallaRia.PRC_Robots.PRC_KR210R31002();
            // With the flag set, both bounds become a wide symmetric pair. With it clear, the
            // returned model is left as it is.
            if (infiniterot)
            {
                robotresult.robotgeo.min_axlimit.a06_val = -3200000.0;
                robotresult.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            DA.SetData(0, new PRC_IOClasses.GH_PRC_RobotData(robotresult));
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Properties.Resources.KR210R31002_24px;

        public override Guid ComponentGuid
        {
            get { return new Guid("{9707352f-0506-4493-bc40-5ebb8566617b}"); }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                // A missing or unreadable key lands in the catch and resets the flag to false.
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch
            {
                infiniterot = false;
            }
            return base.Read(reader);
        }
    }
}
