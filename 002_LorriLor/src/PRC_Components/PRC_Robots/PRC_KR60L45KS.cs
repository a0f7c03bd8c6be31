/*
 * Produces a single kinematic robot model for downstream components, with no inputs and one item
 * output. On every solve the model comes from the JallaRia factory; when the context-menu toggle
 * is set, its lower and upper A06 limits are overwritten before it is wrapped in GH_PRC_RobotData.
 * The menu handler, SolveInstance and serialization all share one boolean field.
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
    public class PRC_KR60L45KS : GH_Component
    {
        #region ---------- constructor ----------

        public PRC_KR60L45KS()
            : base("KR60L45-3 KS Robot", "KR60L45KS",
                "Kinematic robot model for the KUKA KR60L45-3 KS robot.",
                "KUKA|prc", "02 | Virtual Robot")
        { }

        #endregion

        #region ---------- additional menu items ----------
        /// <summary>
        /// Read by SolveInstance for the A06 limits and by the menu for its check mark; Write and
        /// Read persist it.
        /// </summary>
        private bool infiniterot = false;
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The separator appended afterwards sets this item apart from the menu entries that
            // follow.
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);

            Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            if (!infiniterot)
                infiniterot = true;
            else
                infiniterot = false;
            ExpireSolution(true);
        }
        #endregion

        #region ---------- inputs ----------

        /// <summary>
        /// With nothing registered here, SolveInstance reads no data and runs once per solution.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { }

        #endregion

        #region ---------- outputs ----------

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA KR60L45-3 KS Robot", "KR60L45KS", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        #endregion

        #region ---------- solution ----------

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var robot = JallaRia.PRC_Robots.PRC_KR60L45KS();

            /// infinite range for a06 axis
            if (infiniterot)
            {
                // Only applied when the flag is true; turning it off means these writes are
                // skipped on the next solve.
                robot.robotgeo.min_axlimit.a06_val = -3.2e+6;
                robot.robotgeo.max_axlimit.a06_val = 3.2e+6;
            }

            // The robot is wrapped before output so it travels as the component's robot data type.
            DA.SetData(0, new GH_PRC_RobotData(robot));
        }

        #endregion

        #region ---------- properties ----------

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => LorriLor.Properties.Resources.KR60L45KS_24px;

        public override Guid ComponentGuid => new Guid("{b170c9b7-da43-42c0-99c1-a1e2a13fdc41}");

        #endregion
        //Save Data Function
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Stored before the base data; the base result is returned so a failed write still
            // reports failure.
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }
        //Load Data Function
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Any exception from GetBoolean leaves the flag false, so the default A06 range is
            // used.
            try { infiniterot = reader.GetBoolean("infiniterot"); }
            catch { infiniterot = false; }
            return base.Read(reader);
        }
    }
}
