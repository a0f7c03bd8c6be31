/*
 * Supplies a single, fixed kinematic robot model to Grasshopper through an output-only component.
 * On every solve the model is requested from JallaRia.PRC_Robots, its A06 limits are optionally
 * opened up, and the result is wrapped in GH_PRC_RobotData for output 0. The infiniterot flag is
 * the only component state: the context menu flips it and Write/Read persist it.
 */
using System;


using Grasshopper.Kernel;
using System.Drawing;

namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR250KR300R27002 : GH_Component
    {

        /// <summary>
        /// Shared by the menu handler, SolveInstance and serialization. It is not exposed as an
        /// input.
        /// </summary>
        bool infiniterot;

        public PRC_KR250KR300R27002()
          : base("Quantec-2 KR250-KR300 R2700 Robot", "KR250-KR300 R2700-2",
              "Kinematic robot model for KUKA Quantec-2 robots with 2700mm reach with the larger flange, such as KR250 R2700, KR300 R2700.",
              "KUKA|prc", "02 | Virtual Robot")
        {
        }
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // The checked state is taken from infiniterot each time the menu is built, so the tick
            // matches the current setting.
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
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA Quantec-2 KR250-KR300 R2700 Robot", "KR250-KR300 R2700-2", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LorvaLin.PRC_Classes.PRC_RobotData robotresult = JallaRia.PRC_Robots.PRC_KR250KR300R27002();
            if (infiniterot)
            {
                // Both bounds change together, which keeps the range symmetric around zero.
                robotresult.robotgeo.min_axlimit.a06_val = -3200000.0;
                robotresult.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            // Index 0 is the only output parameter registered in RegisterOutputParams.
            DA.SetData(0, new PRC_IOClasses.GH_PRC_RobotData(robotresult));
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR250KR300R27002_24px;

        public override Guid ComponentGuid
        {
            get { return new Guid("{52e8cea8-87e4-4bce-b1e2-0b109b1b7243}"); }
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
                // Falls back to false when the key cannot be read, for example in files written
                // without it.
                infiniterot = false;
            }
            return base.Read(reader);
        }
    }
}
