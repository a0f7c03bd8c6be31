/*
 * Outputs the kinematic robot data for the Cybertech KR8-16 R2010-2 as a Grasshopper component
 * with no inputs, built from JallaRia.PRC_Robots. A right-click menu entry toggles a flag. While
 * the flag is set, SolveInstance overwrites the A06 minimum and maximum limits before wrapping the
 * data. Write and Read save and restore the flag under the key "infiniterot" together with the
 * document.
 */
using LorvaLin.PRC_Classes;
using System;
using System.Drawing;
using Grasshopper.Kernel;
using LorriLor.PRC_IOClasses;
using JallaRia;
using Newtonsoft.Json;
using Rhino.Geometry;
using System.Windows.Forms;
using Grasshopper.Kernel.Attributes;
using GH_IO.Serialization;
namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR816R20102 : GH_Component
    {
        /// <summary>
        /// This is the component's only state. The menu handler flips it, SolveInstance reads it,
        /// and Write and Read persist it.
        /// </summary>
        private bool infiniterot;
        public PRC_KR816R20102()
          : base("Cybertech KR8-16 " + "R2010-2" + " Robot", "KR8-16 " + "R2010-2", "Kinematic robot model for the KUKA Cybertech KR8-16 " + "R2010-2" + " robots.", "KUKA|prc", "02 | Virtual Robot")
        {
        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The last argument sets the check mark, so the menu entry shows whether the widened
            // A06 range is currently on.
            GH_DocumentObject.Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", new EventHandler(this.Menu_InfiniteAxClicked), Properties.Resources.infiniterot, true, this.infiniterot);
            GH_DocumentObject.Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            this.infiniterot = !this.infiniterot;
            // Passing true makes Grasshopper run SolveInstance again, so the output carries the
            // new limits right after the click.
            this.ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Cybertech KR8-16 R2010-2 Robot", "KR8-16 R2010-2", "KUKA|prc Robot", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            PRC_RobotData kR816R20102 = JallaRia.PRC_Robots.PRC_KR816R20102();
            if (this.infiniterot)
            {
                // Both limits are replaced together, with -3200000 and 3200000. With the flag off,
                // the limits stay exactly as PRC_KR816R20102() returns them.
                kR816R20102.robotgeo.min_axlimit.a06_val = -3200000.0;
                kR816R20102.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            DA.SetData(0, new GH_PRC_RobotData(kR816R20102));
        }
        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.KR816R20102_24px;
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("f040ac1e-192f-44be-98a6-22e8e0defed4");
            }
        }
        public override bool Write(GH_IWriter writer)
        {
            writer.SetBoolean("infiniterot", this.infiniterot);
            return base.Write(writer);
        }

        public override bool Read(GH_IReader reader)
        {
            try
            {
                this.infiniterot = reader.GetBoolean("infiniterot");
            }
            catch
            {
                // If reading the value throws, the flag falls back to off instead of stopping the
                // load, and base.Read still runs.
                this.infiniterot = false;
            }
            return base.Read(reader);
        }
    }
}
