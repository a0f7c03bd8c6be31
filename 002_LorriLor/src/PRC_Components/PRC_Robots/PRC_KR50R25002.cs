/*
 * Publishes one fixed kinematic robot model to the Grasshopper canvas as an input-less component.
 * The model is fetched by a JallaRia.PRC_Robots call on each solve. The A06 axis range is replaced
 * with a very wide one when infiniterot is on. The context menu toggles the flag and triggers a
 * re-solve, and Write and Read store it in the document.
 */
using System;


using Grasshopper.Kernel;
using System.Drawing;

namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR50R25002 : GH_Component
    {

        /// <summary>
        /// False unless it is toggled or restored from a saved file.
        /// </summary>
        bool infiniterot;

        public PRC_KR50R25002()
          : base("Iontec-2 KR50 R2500-2 Robot", "KR50 R2500-2",
              "Kinematic robot model for the KUKA Iontec-2 KR50 R2500-2 robot.",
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
            // Re-solves at once so the toggle takes effect immediately.
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA Iontec-2 KR50 R2500-2 Robot", "KR50 R2500-2", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LorvaLin.PRC_Classes.PRC_RobotData robotresult = JallaRia.PRC_Robots.PRC_KR50R25002();
            // Only A06 is touched, and every other axis limit stays as the factory call returned
            // it.
            if (infiniterot)
            {
                robotresult.robotgeo.min_axlimit.a06_val = -3200000.0;
                robotresult.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            DA.SetData(0, new PRC_IOClasses.GH_PRC_RobotData(robotresult));
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR50R25002_24px;

        /// <summary>
        /// Saved files locate this component by this GUID, so it has to stay constant.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{9fb12237-ada7-41bb-9da0-bf719a79611c}"); }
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
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch
            {
                // Reading a file without the key ends here, leaving the standard A06 range.
                infiniterot = false;
            }
            return base.Read(reader);
        }
    }
}
