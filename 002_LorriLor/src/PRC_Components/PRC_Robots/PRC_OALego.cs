/*
 * Outputs the kinematic robot data for the OrangeApps Lego-built robot, as a Grasshopper component
 * with no inputs. The single output is produced in SolveInstance from
 * JallaRia.PRC_Robots.PRC_OALego(). A menu toggle makes SolveInstance overwrite the A06 min and
 * max limits first. Write and Read carry the toggle through document saves.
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
    public class PRC_OALego : GH_Component
    {
        /// <summary>
        /// Because there are no inputs, this flag is the only thing that can change what
        /// SolveInstance outputs.
        /// </summary>
        private bool infiniterot;
        public PRC_OALego()
          : base("OrangeApps Lego Robot Robot", "OA Lego", "Kinematic robot model for the Lego-built robot by OrangeApps.", "KUKA|prc", "02 | Virtual Robot")
        {
        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            GH_DocumentObject.Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", new EventHandler(this.Menu_InfiniteAxClicked), Properties.Resources.infiniterot, true, this.infiniterot);
            GH_DocumentObject.Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            // Each click inverts the current state, so two clicks return the component to the
            // robot's own A06 limits.
            this.infiniterot = !this.infiniterot;
            this.ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA OrangeApps Lego Robot Robot", "OA Lego", "KUKA|prc Robot", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            PRC_RobotData oALego = JallaRia.PRC_Robots.PRC_OALego();
            if (this.infiniterot)
            {
                // The overwrite happens on the data returned by the call above, before it is
                // wrapped. Downstream components therefore see the widened range.
                oALego.robotgeo.min_axlimit.a06_val = -3200000.0;
                oALego.robotgeo.max_axlimit.a06_val = 3200000.0;
            }
            // This sets output 0, the one GH_PRC_RobotData_param registered in
            // RegisterOutputParams.
            DA.SetData(0, new GH_PRC_RobotData(oALego));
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
                return Properties.Resources.OALego_24px;
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("19ae36d5-ac3f-4849-b688-293399359a72");
            }
        }
        public override bool Write(GH_IWriter writer)
        {
            // The flag is written before base.Write, which stores the component's standard data
            // alongside it.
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
                // Any exception while reading the value resets the toggle to off.
                this.infiniterot = false;
            }
            return base.Read(reader);
        }
    }
}
