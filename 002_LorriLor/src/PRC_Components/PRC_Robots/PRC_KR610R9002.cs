/*
 * Emits a single robot model, built by the JallaRia factory, as the one output of an input-less
 * Grasshopper component. When the context-menu toggle is on, SolveInstance first overwrites the
 * model's lower and upper A06 axis limits, then wraps the model in GH_PRC_RobotData. The toggle
 * field is changed only by the menu click handler and by Read, and it is saved by Write.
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
    public class PRC_KR610R9002 : GH_Component
    {
        #region ---------- constructor ----------

        public PRC_KR610R9002()
            : base("Agilus KR6-10 R900-2 Robot", "KR6-10 R900-2",
                "Kinematic robot model for the KUKA Agilus KR6-KR10 R900-2 robot.",
                "KUKA|prc", "02 | Virtual Robot")
        { }

        #endregion

        #region ---------- additional menu items ----------
        private bool infiniterot = false;
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The checked argument mirrors the flag, so the tick always shows the current A06
            // setting.
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);

            Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            if (!infiniterot)
                infiniterot = true;
            else
                infiniterot = false;
            // The argument true asks for the recompute to happen now rather than wait for another
            // trigger.
            ExpireSolution(true);
        }
        #endregion

        #region ---------- inputs ----------

        /// <summary>
        /// Left empty on purpose of the design shown: the output depends only on the menu flag.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        { }

        #endregion

        #region ---------- outputs ----------

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Agilus KR6-10 R900-2 Robot", "KR6-10 R900-2", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        #endregion

        #region ---------- solution ----------

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var robot = JallaRia.PRC_Robots.PRC_KR610R9002();

            /// infinite range for a06 axis
            if (infiniterot)
            {
                // With the flag on, the bounds become -3.2e+6 and 3.2e+6; off, the factory values
                // pass through untouched.
                robot.robotgeo.min_axlimit.a06_val = -3.2e+6;
                robot.robotgeo.max_axlimit.a06_val = 3.2e+6;
            }

            DA.SetData(0, new GH_PRC_RobotData(robot));
        }

        #endregion

        #region ---------- properties ----------

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => LorriLor.Properties.Resources.KR610R9002_24px;

        /// <summary>
        /// Must remain fixed so saved files can resolve this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{9e9a1b16-bf42-44b0-8071-393f373e0e63}");

        #endregion
        //Save Data Function
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Uses the key "infiniterot", which Read must look up with the same spelling.
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }
        //Load Data Function
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Files lacking the key make GetBoolean throw; the catch turns that into the off
            // state.
            try { infiniterot = reader.GetBoolean("infiniterot"); }
            catch { infiniterot = false; }
            return base.Read(reader);
        }
    }
}
