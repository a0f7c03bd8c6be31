/*
 * Wraps one fixed robot model from JallaRia.PRC_Robots as a Grasshopper component without inputs.
 * Each solve fetches the model, applies the optional A06 override, and sets it on output 0.
 * SolveInstance runs either on normal graph updates or after the menu toggle, which flips
 * infiniterot and expires the solution. The flag round-trips through the saved file.
 */
using System;


using Grasshopper.Kernel;
using System.Drawing;

namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR210R3300K : GH_Component
    {

        /// <summary>
        /// Defaults to false, so a newly placed component uses the factory A06 limits.
        /// </summary>
        bool infiniterot;

        public PRC_KR210R3300K()
          : base("Quantec KR210 R3300K ultra Robot", "KR210 R3300K",
              "Kinematic robot model for shelf-mounted KUKA Quantec KR210 R3300K ultra robots with 3200mm reach.",
              "KUKA|prc", "02 | Virtual Robot")
        {
        }
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, Properties.Resources.infiniterot, true, infiniterot);
            Menu_AppendSeparator(menu);
        }
        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            infiniterot = !infiniterot;
            ExpireSolution(true);
        }

        /// <summary>
        /// There is nothing to register, because the output depends only on the fixed model and the
        /// flag.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA Quantec KR210 R3300K ultra Robot", "KR210 R3300K", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LorvaLin.PRC_Classes.PRC_RobotData robotresult = JallaRia.PRC_Robots.PRC_KR210R3300K();
            // Whatever the factory range was, with the flag on the limits become -3200000.0 and
            // 3200000.0.
            if (infiniterot)
            {
                robotresult.robotgeo.min_axlimit.a06_val = -3200000.0;
                robotresult.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            DA.SetData(0, new PRC_IOClasses.GH_PRC_RobotData(robotresult));
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR210R3300K_24px;

        public override Guid ComponentGuid
        {
            get { return new Guid("{b6dedc62-4154-4b45-a09e-1b59b5934f1b}"); }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The flag is stored before the base data. Read looks it up by the same key, so the
            // two strings must match.
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch
            {
                infiniterot = false;
            }
            return base.Read(reader);
        }
    }
}
