/*
 * Grasshopper component that outputs one fixed kinematic robot model and takes no inputs.
 * SolveInstance gets the model from JallaRia.PRC_Robots, overwrites the A06 bounds when
 * infiniterot is set, and passes the wrapped model to output 0. A menu toggle changes the flag and
 * re-solves, and Write/Read keep it across saves.
 */
using System;


using Grasshopper.Kernel;
using System.Drawing;

namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR3070R2100 : GH_Component
    {

        bool infiniterot;

        public PRC_KR3070R2100()
          : base("Iontec KR30-70 R2100 Robot", "KR30-70 R2100",
              "Kinematic robot model for KUKA Iontec robots with 2100mm reach, such as KR30 R2100, KR50 R2100, KR70 R2100.",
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
            // The recompute lets downstream components see the changed A06 range without waiting
            // for another trigger.
            ExpireSolution(true);
        }

        /// <summary>
        /// There are no inputs, so nothing in the solve reads from DA.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA Iontec KR30-70 R2100 Robot", "KR30-70 R2100", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            LorvaLin.PRC_Classes.PRC_RobotData robotresult = JallaRia.PRC_Robots.PRC_KR3070R2100();

            // With the flag off the model is passed on unchanged. With it on, the minimum becomes
            // -3200000.0 and the maximum 3200000.0.
            if (infiniterot)
            {
                robotresult.robotgeo.min_axlimit.a06_val = -3200000.0;
                robotresult.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            DA.SetData(0, new PRC_IOClasses.GH_PRC_RobotData(robotresult));
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR3070R2100_24px;

        public override Guid ComponentGuid
        {
            // Fixed identifier used when documents are reloaded, so altering it orphans saved
            // instances.
            get { return new Guid("{e4756736-3404-41b9-8620-214da90a8c0f}"); }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key written here is the one Read expects. Renaming either side loses the setting
            // on reload.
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
