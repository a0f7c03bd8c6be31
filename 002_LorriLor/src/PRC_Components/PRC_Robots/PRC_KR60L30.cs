/*
 * Outputs one robot model as GH_PRC_RobotData from a component with no inputs, so its result
 * depends only on a single boolean set from the context menu. SolveInstance fetches the model from
 * the JallaRia factory and, if that boolean is set, replaces both A06 axis limits before emitting
 * it. The menu click flips the boolean and forces a recompute, and Write/Read carry it through
 * saving and reopening.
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
    public class PRC_KR60L30 : GH_Component
    {
        #region ---------- constructor ----------

        public PRC_KR60L30()
            : base("KR60L30/HA Robot", "KR60L30",
                "Kinematic robot model for the KUKA KR60L30 and KR60L30 HA variant.",
                "KUKA|prc", "02 | Virtual Robot")
        { }

        #endregion

        #region ---------- additional menu items ----------
        /// <summary>
        /// Defaults to false, so a newly placed component keeps the factory's A06 limits until the
        /// menu item is ticked.
        /// </summary>
        private bool infiniterot = false;
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);

            Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            if (!infiniterot)
                infiniterot = true;
            else
                infiniterot = false;
            // Without this the toggle would only show after some other change triggered a solve.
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
            // Registered with item access at index 0, the slot SolveInstance writes to.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA KR60L30/HA Robot", "KR60L30", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        #endregion

        #region ---------- solution ----------

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var robot = JallaRia.PRC_Robots.PRC_KR60L30();

            /// infinite range for a06 axis
            if (infiniterot)
            {
                // The pair brackets zero symmetrically, -3.2e+6 to 3.2e+6, and only the A06 limits
                // are changed.
                robot.robotgeo.min_axlimit.a06_val = -3.2e+6;
                robot.robotgeo.max_axlimit.a06_val = 3.2e+6;
            }

            DA.SetData(0, new GH_PRC_RobotData(robot));
        }

        #endregion

        #region ---------- properties ----------

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => LorriLor.Properties.Resources.KR60L30_24px;

        public override Guid ComponentGuid => new Guid("{09355197-8d41-4536-963c-da67fbe7250c}");

        #endregion
        //Save Data Function
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key written here has to match the one Read looks up, or the saved toggle is lost
            // on reopening.
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }
        //Load Data Function
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // A failed read is caught and treated as off instead of stopping the load.
            try { infiniterot = reader.GetBoolean("infiniterot"); }
            catch { infiniterot = false; }
            return base.Read(reader);
        }
    }
}
