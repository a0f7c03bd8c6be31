/*
 * Exposes one fixed kinematic robot model as an input-less Grasshopper component with a single
 * robot-data output. SolveInstance takes the model from JallaRia.PRC_Robots, optionally widens the
 * A06 limits, and wraps it for output. The infiniterot flag links the context menu, SolveInstance
 * and the Write/Read pair that saves it with the document.
 */
using System;


using Grasshopper.Kernel;
using System.Drawing;


namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR210KR240R2700 : GH_Component
    {

        /// <summary>
        /// When true, SolveInstance overwrites both A06 limits. The menu flips it, and it is saved
        /// under "infiniterot".
        /// </summary>
        bool infiniterot;

        public PRC_KR210KR240R2700()
          : base("Quantec KR210-KR240 R2700 prime Robot", "KR210-KR240 R2700",
             "Kinematic robot model for KUKA Quantec prime robots with 2700mm reach, such as KR210 R2700 prime and KR240 R2700 prime with 160mm flange.",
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
            // Expiring with true triggers a recompute, so the output reflects the new flag at
            // once.
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA Quantec KR210-KR240 R2700 prime Robot", "KR210-KR240 R2700", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LorvaLin.PRC_Classes.PRC_RobotData robotresult = JallaRia.PRC_Robots.PRC_KR210KR240R2700();

            if (infiniterot)
            {
                // Widens A06 to -3200000.0..3200000.0. With the flag off, the limits are left as
                // the factory call returned them.
                robotresult.robotgeo.min_axlimit.a06_val = -3200000.0;
                robotresult.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            DA.SetData(0, new PRC_IOClasses.GH_PRC_RobotData(robotresult));
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR90KR270R2700_24px;

        /// <summary>
        /// Saved definitions refer to the component by this value, so it must not change.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{3fb395db-0622-4291-b290-6e9894e6a890}"); }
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
                // A file without the key makes GetBoolean fail, and the flag then defaults to the
                // normal A06 range.
                infiniterot = false;
            }
            return base.Read(reader);
        }
    }
}
