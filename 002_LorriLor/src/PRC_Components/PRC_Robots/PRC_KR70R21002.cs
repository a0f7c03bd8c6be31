/*
 * Delivers a single kinematic robot model through one item output; the component takes no inputs.
 * SolveInstance asks the JallaRia factory for the model, widens both A06 limits to -3.2e+6 and
 * 3.2e+6 when the context-menu toggle is on, and outputs the model wrapped in GH_PRC_RobotData.
 * The toggle field is flipped by the menu handler, read by SolveInstance, and saved and restored
 * by Write and Read.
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
    public class PRC_KR70R21002 : GH_Component
    {
        #region ---------- constructor ----------

        public PRC_KR70R21002()
            : base("Iontec-2 KR70 R2100-2 Robot", "KR70 R2100-2",
                "Kinematic robot model for the KUKA Iontec-2 KR70 R2100-2 robot.",
                "KUKA|prc", "02 | Virtual Robot")
        { }

        #endregion

        #region ---------- additional menu items ----------
        /// <summary>
        /// False by default, so the factory's A06 range applies until the menu item is ticked.
        /// </summary>
        private bool infiniterot = false;
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);

            Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            // Each click inverts the flag, so two clicks return to the original state.
            if (!infiniterot)
                infiniterot = true;
            else
                infiniterot = false;
            // Triggers an immediate new solve so the output picks up the changed flag.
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
            // One item-access output, written at index 0 by SolveInstance.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Iontec-2 KR70 R2100-2 Robot", "KR70 R2100-2", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        #endregion

        #region ---------- solution ----------

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var robot = JallaRia.PRC_Robots.PRC_KR70R21002();

            /// infinite range for a06 axis
            if (infiniterot)
            {
                // Only the A06 bounds are rewritten, and only while the flag is true.
                robot.robotgeo.min_axlimit.a06_val = -3.2e+6;
                robot.robotgeo.max_axlimit.a06_val = 3.2e+6;
            }

            DA.SetData(0, new GH_PRC_RobotData(robot));
        }

        #endregion

        #region ---------- properties ----------

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => LorriLor.Properties.Resources.KR70R21002_24px;

        public override Guid ComponentGuid => new Guid("{c5bad66e-d95d-4b20-8b44-ce0450bb2d5b}");

        #endregion
        //Save Data Function
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key string must match the one Read uses, or the toggle resets on reopening.
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }
        //Load Data Function
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // A read that throws leaves the toggle off instead of aborting the load.
            try { infiniterot = reader.GetBoolean("infiniterot"); }
            catch { infiniterot = false; }
            return base.Read(reader);
        }
    }
}
