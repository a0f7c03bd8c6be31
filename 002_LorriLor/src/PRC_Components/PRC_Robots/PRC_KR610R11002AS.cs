/*
 * Supplies one fixed robot model as the component's only output; there are no inputs to read.
 * SolveInstance takes the model from the JallaRia robot factory and, when the A06 toggle from the
 * context menu is on, sets that axis's lower limit to -3.2e+6 and upper limit to 3.2e+6 before
 * output. The toggle lives in one field that the menu handler flips and Write/Read keep with the
 * saved document.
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
    public class PRC_KR610R11002AS : GH_Component
    {
        #region ---------- constructor ----------

        public PRC_KR610R11002AS()
            : base("Agilus KR6-10 R1100-2 w/ AirSkin Robot", "KR6-10 R1100-2 AS",
                "Kinematic robot model for the KUKA Agilus KR6-KR10 R1100-2 robot with AirSkin.",
                "KUKA|prc", "02 | Virtual Robot")
        { }

        #endregion

        #region ---------- additional menu items ----------
        /// <summary>
        /// False on creation and on any load where the saved value cannot be read.
        /// </summary>
        private bool infiniterot = false;
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);

            Menu_AppendSeparator(menu);
        }

        /// <summary>
        /// Flips the flag each click: false becomes true and true becomes false.
        /// </summary>
        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            if (!infiniterot)
                infiniterot = true;
            else
                infiniterot = false;
            // Forces a fresh solve so the changed limits reach downstream components straight
            // away.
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
            // Single item output; SolveInstance fills it at index 0.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Agilus KR6-10 R1100-2 w/ AirSkin Robot", "KR6-10 R1100-2 AS", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        #endregion

        #region ---------- solution ----------

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var robot = JallaRia.PRC_Robots.PRC_KR610R11002AS();

            /// infinite range for a06 axis
            if (infiniterot)
            {
                // Min and max are replaced as a pair; no other axis limit is touched.
                robot.robotgeo.min_axlimit.a06_val = -3.2e+6;
                robot.robotgeo.max_axlimit.a06_val = 3.2e+6;
            }

            DA.SetData(0, new GH_PRC_RobotData(robot));
        }

        #endregion

        #region ---------- properties ----------

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => LorriLor.Properties.Resources.KR610R11002_24px;

        /// <summary>
        /// Grasshopper matches saved components to this id, so changing it breaks existing
        /// definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{95e93d68-a9e9-4081-ab00-734bb568f844}");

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
            // Read before the base data, the reverse of nothing: Write also stores the flag first,
            // so both sides stay in step.
            try { infiniterot = reader.GetBoolean("infiniterot"); }
            catch { infiniterot = false; }
            return base.Read(reader);
        }
    }
}
