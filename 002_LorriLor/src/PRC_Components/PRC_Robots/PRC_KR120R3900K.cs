using System;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;

using LorvaLin.PRC_Classes;
using JallaRia;
using LorriLor.PRC_IOClasses;
using GH_IO.Serialization;

namespace LorriLor.PRC_Components.PRC_Robots
{
    /// <summary>
    /// Grasshopper component that outputs one ready kinematic model and has no inputs. Its only
    /// state is the A06 range flag, which is saved with the document.
    /// </summary>
    public class PRC_KR120R3900K : GH_Component
    {
        /// <summary>
        /// Starts false, so the library's A06 limits apply until the menu toggle or a saved
        /// document sets this.
        /// </summary>
        bool infiniterot;
        public PRC_KR120R3900K()
          : base("Quantec KR120 R3900K Robot", "KR120 R3900K",
            "Kinematic robot model for the shelf-mounted KUKA KR120 R3900K robot.",
            "KUKA|prc", "02 | Virtual Robot")
        { }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The last argument draws the check mark from the current flag, so the menu always
            // shows the state that the next solve will use.
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);
            Menu_AppendSeparator(menu);

        }
        private void Menu_InfiniteAxClicked(Object sender, EventArgs e)
        {
            // The flag is flipped before expiring so the recomputed solution sees the new value.
            infiniterot = !infiniterot;
            // Without this the output would keep the old limits until something else triggered a
            // solve.
            ExpireSolution(true);
        }
        // In the RegisterInputParams method you need to specify all input parameters of the component:
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {}

        // In the RegisterOutputParams method you need to specify all output parameters of the component:
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Quantec KR120 R3900K Robot", "KR120 R3900K", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        // This is the method that actually does the work.
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // A fresh model is built on every solve, so turning the flag off brings back the
            // library limits with no reset step.
            PRC_RobotData robot = JallaRia.PRC_Robots.PRC_KR120R3900K();
            if (infiniterot)
            {
                // Both bounds are overwritten together and stay symmetric about zero. They replace
                // whatever A06 range the library set.
                robot.robotgeo.min_axlimit.a06_val = -3200000;
                robot.robotgeo.max_axlimit.a06_val = 3200000;
            }
            // Index 0 is the single output registered above.
            DA.SetData(0, new GH_PRC_RobotData(robot));
        }
        public override Grasshopper.Kernel.GH_Exposure Exposure
        {
            get { return Grasshopper.Kernel.GH_Exposure.primary; }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return LorriLor.Properties.Resources.KR120R3900K_24px; }
        }

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// It is vital this Guid doesn't change otherwise old ghx files
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{3a9a861d-e82b-42fe-adc2-009cac096404}"); }
        }
        public override bool Write(GH_IWriter writer)
        {
            // The key must match the one read back in Read. The base data is written after it.
            writer.SetBoolean("infiniterot", this.infiniterot);
            return base.Write(writer);
        }
        public override bool Read(GH_IReader reader)
        {
            // Documents saved without this key make GetBoolean throw, so the flag falls back to
            // false, the library limits.
            try { infiniterot = reader.GetBoolean("infiniterot"); }
            catch { infiniterot = false; }
            return base.Read(reader);
        }
    }
}
