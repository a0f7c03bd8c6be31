/*
 * Outputs the kinematic robot data for the Cybertech nano KR8 R1620 through a Grasshopper
 * component that takes no inputs. A menu toggle sets a flag. When the flag is on, SolveInstance
 * replaces the robot's A06 axis limits before output. The flag is written to and read from the
 * saved document under the key "infiniterot".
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
    public class PRC_KR8R1620 : GH_Component
    {
        private bool infiniterot;
        public PRC_KR8R1620()
          : base("Cybertech nano KR8 " + "R1620" + " Robot", "KR8 " + "R1620", "Kinematic robot model for the KUKA Cybertech nano KR8 " + "R1620" + " robot.", "KUKA|prc", "02 | Virtual Robot")
        {
        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", new EventHandler(this.Menu_InfiniteAxClicked), Properties.Resources.infiniterot, true, this.infiniterot);
            GH_DocumentObject.Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            this.infiniterot = !this.infiniterot;
            // Without this expiry the displayed output would keep the old A06 limits until
            // something else triggered a recompute.
            this.ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Cybertech nano KR8 R1620 Robot", "KR8 R1620", "KUKA|prc Robot", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            PRC_RobotData kR8R1620 = JallaRia.PRC_Robots.PRC_KR8R1620();
            if (this.infiniterot)
            {
                // Only the A06 entries change. The limits of every other axis come through from
                // the robot definition untouched.
                kR8R1620.robotgeo.min_axlimit.a06_val = -3200000.0;
                kR8R1620.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            // Index 0 refers to the single output parameter added in RegisterOutputParams, which
            // has item access.
            DA.SetData(0, new GH_PRC_RobotData(kR8R1620));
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
                return Properties.Resources.KR8R1620_24px;
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                // Saved documents refer to this component by this value, so changing it stops
                // existing files from resolving to this class.
                return new Guid("e8e5f685-52f9-4914-bfc8-86aeaaa397f6");
            }
        }
        public override bool Write(GH_IWriter writer)
        {
            // The key written here has to match the one Read looks up, or the setting is lost on
            // reopening.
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
                this.infiniterot = false;
            }
            return base.Read(reader);
        }
    }
}
