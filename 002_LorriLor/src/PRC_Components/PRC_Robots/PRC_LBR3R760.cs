/*
 * Outputs the kinematic robot data for the LBR iisy 3 R760 through a Grasshopper component with no
 * inputs. A context-menu toggle controls whether SolveInstance widens the A06 limits to ±3200000
 * before wrapping the data in GH_PRC_RobotData. The toggle state is stored with the document under
 * "infiniterot" and restored when it is opened.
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
    public class PRC_LBR3R760 : GH_Component
    {
        /// <summary>
        /// This defaults to false, so a newly placed component outputs the robot's own A06 range
        /// until the menu entry is used.
        /// </summary>
        private bool infiniterot;
        public PRC_LBR3R760()
          : base("LBR iisy 3 " + "R760" + " Robot", "LBR3 " + "R760", "Kinematic robot model for the KUKA LBR iisy 3 " + "R760" + " robot. Some robot data has not yet published.", "KUKA|prc", "02 | Virtual Robot")
        {
        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // A separator follows the entry, keeping it apart from the standard menu items that
            // come after it.
            GH_DocumentObject.Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", new EventHandler(this.Menu_InfiniteAxClicked), Properties.Resources.infiniterot, true, this.infiniterot);
            GH_DocumentObject.Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            this.infiniterot = !this.infiniterot;
            this.ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA LBR iisy 3 R760 Robot", "LBR3 R760", "KUKA|prc Robot", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            PRC_RobotData lBR3R760 = JallaRia.PRC_Robots.PRC_LBR3R760();
            if (this.infiniterot)
            {
                // The minimum is set to -3200000 and the maximum to 3200000. Both change whenever
                // the flag is on, regardless of the previous values.
                lBR3R760.robotgeo.min_axlimit.a06_val = -3200000.0;
                lBR3R760.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            DA.SetData(0, new GH_PRC_RobotData(lBR3R760));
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
                return Properties.Resources.LBR3R760_24px;
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                // This constant identifies the component type to Grasshopper, and it must stay
                // unique among the plugin's components.
                return new Guid("4b63c905-b384-42fd-a3bc-c2faf1be3c17");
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
                // Reading uses the same key that Write stores.
                this.infiniterot = reader.GetBoolean("infiniterot");
            }
            catch
            {
                // A failed read, for example when the value is absent, leaves the toggle off. It
                // does not stop base.Read from restoring the rest of the component.
                this.infiniterot = false;
            }
            return base.Read(reader);
        }
    }
}
