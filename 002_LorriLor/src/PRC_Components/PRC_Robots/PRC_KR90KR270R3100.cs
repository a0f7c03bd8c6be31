using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Grasshopper.Kernel;

namespace LorriLor.PRC_Components.PRC_Robots
{
    /// <summary>
    /// Grasshopper component that outputs the Quantec KR90-KR270 R3100 model, with an optional
    /// widened A06 range toggled from the context menu.
    /// </summary>
    public class PRC_KR90KR270R3100 : GH_Component
    {
        /// <summary>
        /// Menu toggle state; it is saved with the document by Write and restored by Read, so the
        /// choice survives reopening a file.
        /// </summary>
        bool infiniterot;
        public PRC_KR90KR270R3100()
          : base("Quantec KR90-KR270 R3100 Robot", "KR90-KR270 R3100",
            "Kinematic robot model for KUKA Quantec robots with 3100mm reach, " +
            "such as KR90 R3100, KR120 R3100, KR150 R3100, KR210 R3100, KR270 R3100.",
            "KUKA|prc", "02 | Virtual Robot")
        { }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);
            Menu_AppendSeparator(menu);
        }

        /// <summary>
        /// Expiring the solution makes SolveInstance run again at once, so the output picks up the
        /// new A06 range.
        /// </summary>
        private void Menu_InfiniteAxClicked(Object sender, EventArgs e) { infiniterot = !infiniterot; ExpireSolution(true); }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA Quantec KR90-KR270 R3100 Robot", "KR90-KR270 R3100", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Implementation of obtaining robot data
            LorvaLin.PRC_Classes.PRC_RobotData data = JallaRia.PRC_Robots.PRC_KR90KR270R3100();

            // The library call returns fresh data on each solve, so turning the toggle off gets
            // the preset limits back without any undo.
            if (infiniterot)
            {
                // At ±3.2e6 the A06 limit is about 8,900 turns of 360 degrees each way, far beyond
                // any real program, so in practice the axis is never limited.
                data.robotgeo.min_axlimit.a06_val = -3.2e+6;
                data.robotgeo.max_axlimit.a06_val = 3.2e+6;
            }


            //Implementation of saving Data as GooRobotData type
            DA.SetData(0, new LorriLor.PRC_IOClasses.GH_PRC_RobotData(data));
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return LorriLor.Properties.Resources.KR90KR270R3100_24px;
            }
        }

        public override Guid ComponentGuid => new Guid("{3ff03458-f478-4002-a140-07aac9ad319c}");

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean("infiniterot", infiniterot);

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Files saved before this key existed have no "infiniterot" entry, so a failed read
            // falls back to the preset range.
            try { infiniterot = reader.GetBoolean("infiniterot"); }
            catch { infiniterot = false; }

            // The base read must still run so the component's standard state is restored.
            return base.Read(reader);
        }
    }
}
