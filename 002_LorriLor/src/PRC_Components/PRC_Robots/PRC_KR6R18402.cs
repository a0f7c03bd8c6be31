/*
 * Provides one robot model, taken from the JallaRia factory, as the only output of a Grasshopper
 * component that reads no inputs. If the context-menu toggle is set, SolveInstance replaces the
 * model's A06 lower and upper limits with -3.2e+6 and 3.2e+6 before wrapping it in
 * GH_PRC_RobotData. A single boolean field joins the menu click handler, the solve and the
 * Write/Read persistence.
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
    public class PRC_KR6R18402 : GH_Component
    {
        #region ---------- constructor ----------

        public PRC_KR6R18402()
            : base("Cybertech nano KR6 R1840-2 Robot", "KR6 R1840-2",
                "Kinematic robot model for the KUKA Cybertech nano KR6 R1840-2 robot.",
                "KUKA|prc", "02 | Virtual Robot")
        { }

        #endregion

        #region ---------- additional menu items ----------
        /// <summary>
        /// Starts false; only the menu handler and Read change it.
        /// </summary>
        private bool infiniterot = false;
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The current flag is passed as the checked state, so the tick follows the setting.
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);

            Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            if (!infiniterot)
                infiniterot = true;
            else
                infiniterot = false;
            // Without a forced recompute the output would keep the old limits until something else
            // expired the component.
            ExpireSolution(true);
        }
        #endregion

        #region ---------- inputs ----------

        /// <summary>
        /// No inputs, so nothing in SolveInstance can fail on missing data.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { }

        #endregion

        #region ---------- outputs ----------

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Cybertech nano KR6 R1840-2 Robot", "KR6 R1840-2", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        #endregion

        #region ---------- solution ----------

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var robot = JallaRia.PRC_Robots.PRC_KR6R18402();

            /// infinite range for a06 axis
            if (infiniterot)
            {
                // Applied after the factory call, so the factory's own A06 limits are what get
                // replaced.
                robot.robotgeo.min_axlimit.a06_val = -3.2e+6;
                robot.robotgeo.max_axlimit.a06_val = 3.2e+6;
            }

            DA.SetData(0, new GH_PRC_RobotData(robot));
        }

        #endregion

        #region ---------- properties ----------

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => LorriLor.Properties.Resources.KR6R18402_24px;

        /// <summary>
        /// Used to match saved definitions to this component, so it must not change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{6fc12d0e-fb7a-4ce0-a15c-4de6f90b8844}");

        #endregion
        //Save Data Function
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }
        //Load Data Function
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // When the key is absent or unreadable, the catch sets the flag off and loading
            // continues.
            try { infiniterot = reader.GetBoolean("infiniterot"); }
            catch { infiniterot = false; }
            return base.Read(reader);
        }
    }
}
