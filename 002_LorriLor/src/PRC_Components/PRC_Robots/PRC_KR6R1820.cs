/*
 * Publishes one kinematic robot model as the sole item output of a component without inputs.
 * SolveInstance gets the model from the JallaRia robot factory and, only when the context-menu
 * toggle is set, widens the A06 lower and upper limits to -3.2e+6 and 3.2e+6 before wrapping it in
 * GH_PRC_RobotData. The toggle field links the menu handler, the solve and the Write/Read
 * persistence.
 */
using System;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Rhino.Geometry;
using LorriLor.PRC_IOClasses;
using JallaRia;
using LorvaLin.PRC_Classes;

namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR6R1820 : GH_Component
    {
        #region ---------- constructor ----------

        public PRC_KR6R1820()
            : base("Cybertech nano KR6 R1820 Robot", "KR6 R1820",
                "Kinematic robot model for the KUKA Cybertech nano KR6 R1820 robot.",
                "KUKA|prc", "02 | Virtual Robot")
        { }

        #endregion

        #region ---------- additional menu items ----------
        /// <summary>
        /// Controls whether SolveInstance rewrites the A06 limits; false leaves the factory's
        /// range.
        /// </summary>
        private bool infiniterot = false;
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // Shown ticked while the flag is true, unticked otherwise.
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);

            Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            if (!infiniterot)
                infiniterot = true;
            else
                infiniterot = false;
            // Re-runs the solve at once so the output reflects the flipped flag.
            ExpireSolution(true);
        }
        #endregion

        #region ---------- inputs ----------

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { }

        #endregion

        #region ---------- outputs ----------

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The item output at index 0 that SolveInstance sets.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Cybertech nano KR6 R1820 Robot", "KR6 R1820", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        #endregion

        #region ---------- solution ----------

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var robot = JallaRia.PRC_Robots.PRC_KR6R1820();

            /// infinite range for a06 axis
            if (infiniterot)
            {
                // Both limits change in the same branch, so the range never ends up widened on
                // only one side.
                robot.robotgeo.min_axlimit.a06_val = -3.2e+6;
                robot.robotgeo.max_axlimit.a06_val = 3.2e+6;
            }

            DA.SetData(0, new GH_PRC_RobotData(robot));
        }

        #endregion

        #region ---------- properties ----------

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => LorriLor.Properties.Resources.KR6R1820_24px;

        /// <summary>
        /// Existing definitions reference the component through this id, so it must stay the same.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{99fb26ea-48ef-4098-a4e2-17890f41cffd}");

        #endregion
        //Save Data Function
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Written first, then the base data, whose result is passed back to the caller.
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }
        //Load Data Function
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // An exception while reading is swallowed and the flag reset to false.
            try { infiniterot = reader.GetBoolean("infiniterot"); }
            catch { infiniterot = false; }
            return base.Read(reader);
        }
    }
}
