/*
 * Turns one fixed robot model from JallaRia.PRC_Robots into a Grasshopper component with no inputs
 * and one robot-data output. A per-instance flag, set through the context menu, decides whether
 * SolveInstance widens the A06 axis limits before the model is emitted. The flag is written into
 * and read back from the saved definition.
 */
using System;


using Grasshopper.Kernel;
using System.Drawing;

namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR4R600 : GH_Component
    {

        /// <summary>
        /// Instance state only, so each placed component keeps its own setting.
        /// </summary>
        bool infiniterot;

        public PRC_KR4R600()
          : base("Agilus KR4 R600 Robot", "KR4 R600",
              "Kinematic robot model for the KUKA Agilus KR4 R600 robot.",
              "KUKA|prc", "02 | Virtual Robot")
        {
        }
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, Properties.Resources.infiniterot, true, infiniterot);
            Menu_AppendSeparator(menu);
        }
        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            infiniterot = !infiniterot;
            // Without this call, the toggle would change the menu tick but not the output until
            // the next solve.
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA Agilus KR4 R600 Robot", "KR4 R600", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LorvaLin.PRC_Classes.PRC_RobotData robotresult = JallaRia.PRC_Robots.PRC_KR4R600();
            if (infiniterot)
            {
                // This overwrites the factory bounds rather than scaling them, so the result is
                // -3200000.0..3200000.0 whatever they were.
                robotresult.robotgeo.min_axlimit.a06_val = -3200000.0;
                robotresult.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            DA.SetData(0, new PRC_IOClasses.GH_PRC_RobotData(robotresult));
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR4R600_24px;

        public override Guid ComponentGuid
        {
            get { return new Guid("{af17eb00-cb64-469d-8a25-1148dfbeda5c}"); }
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
                // If reading fails, for example because the key is absent, the catch resets the
                // flag to false.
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
