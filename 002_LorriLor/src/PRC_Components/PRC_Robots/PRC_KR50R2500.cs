/*
 * Builds a fixed kinematic robot model and sends it out as the only output of a Grasshopper
 * component that has no inputs. Each solve gets the model from the JallaRia robot factory, widens
 * the A06 axis limits when the menu toggle is on, and wraps the model in GH_PRC_RobotData. The
 * toggle flag is shared by the menu handler, SolveInstance and the Write/Read pair that stores it
 * with the document.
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
    public class PRC_KR50R2500 : GH_Component
    {
        #region ---------- constructor ----------

        public PRC_KR50R2500()
            : base("Iontec KR50 R2500 Robot", "KR50 R2500",
                "Kinematic robot model for the KUKA Iontec KR50 R2500 robot.",
                "KUKA|prc", "02 | Virtual Robot")
        { }

        #endregion

        #region ---------- additional menu items ----------
        private bool infiniterot = false;
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // Passing the flag as the checked state shows a tick while the wide A06 range is
            // active.
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);

            Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            if (!infiniterot)
                infiniterot = true;
            else
                infiniterot = false;
            // Recomputing at once re-runs SolveInstance, so the output follows the new flag with
            // no input change.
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
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Iontec KR50 R2500 Robot", "KR50 R2500", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        #endregion

        #region ---------- solution ----------

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var robot = JallaRia.PRC_Robots.PRC_KR50R2500();

            /// infinite range for a06 axis
            if (infiniterot)
            {
                // Both bounds are set together, to -3.2e+6 and 3.2e+6; with the flag off neither
                // is written and the factory's limits stand.
                robot.robotgeo.min_axlimit.a06_val = -3.2e+6;
                robot.robotgeo.max_axlimit.a06_val = 3.2e+6;
            }

            DA.SetData(0, new GH_PRC_RobotData(robot));
        }

        #endregion

        #region ---------- properties ----------

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => LorriLor.Properties.Resources.KR50R2500_24px;

        /// <summary>
        /// Saved definitions find this component by this id, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{ab81e0cc-c6b9-4f22-8a78-6f953e32ec21}");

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
            // If reading the key throws, as for a file saved without it, the flag falls back to
            // false.
            try { infiniterot = reader.GetBoolean("infiniterot"); }
            catch { infiniterot = false; }
            return base.Read(reader);
        }
    }
}
