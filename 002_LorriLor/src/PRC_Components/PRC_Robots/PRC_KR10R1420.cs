/*
 * Outputs the preset KR10 R1420 robot built by JallaRia.PRC_Robots, through a Grasshopper
 * component that takes no inputs. A toggle in the context menu flips infiniterot and forces a
 * recompute. When the flag is set, SolveInstance replaces the A06 limits with plus and minus 3.2E6
 * before output. The flag is written and read under the key "infiniterot" so the saved document
 * keeps it.
 */
using Grasshopper.Kernel;
using LorvaLin.PRC_Classes;
using LorriLor.PRC_GH_Methods;
using System;

using LorriLor.PRC_IOClasses;

using JallaRia;

// <Custom using> 
using System.Windows.Forms;

using LorriLor.Properties;
// </Custom using>

//PRC_Group: Robots


namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR10R1420 : GH_Component
    {
        // <Custom additional code> 
        private bool infiniterot = false;
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The checked state of the menu item mirrors the current value of infiniterot.
            GH_DocumentObject.Menu_AppendItem(menu, $"Toggle Infinite A06 Axis Range", new EventHandler(Menu_InfiniteAxClicked), Resources.infiniterot, true, infiniterot);
            GH_DocumentObject.Menu_AppendSeparator(menu);
        }
        private void Menu_InfiniteAxClicked(Object sender, EventArgs e)
        {
            // Expiring the solution makes SolveInstance run again with the flipped flag.
            infiniterot = !infiniterot; ExpireSolution(true);
        }

        // </Custom additional code> 
        public PRC_KR10R1420()
            : base("Cybertech nano KR10 R1420 Robot", "KR10 R1420",
                  "Kinematic robot model for the KUKA Cybertech nano KR10 R1420 robot.",
                  "KUKA|prc", "02 | Virtual Robot")
        { }

        /// <summary>
        /// No inputs are registered; the menu toggle is the only thing that changes the result.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // <Custom code> 

            // </Custom code> 
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Cybertech nano KR10 R1420 Robot", "KR10 R1420", "KUKA|prc Robot", GH_ParamAccess.item);
            // <Custom code> 

            // </Custom code> 
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // <Custom Timer start> 

            // </Custom Timer start> 

            // <Custom variables
            PRC_RobotData robot = JallaRia.PRC_Robots.PRC_KR10R1420();
            // </Custom variables>

            // Capturing of InputParameters
            // <Custom code> 
            if(infiniterot == true)
            {
                // A fresh preset robot is built on every solve, so only A06 changes here, and only
                // while the toggle is on.
                robot.robotgeo.min_axlimit.a06_val = -3.2E6;
                robot.robotgeo.max_axlimit.a06_val = 3.2E6;
            }
            // </Custom code> 
            // Adding KUKA|prc data (goo) to output
            // <Custom code>
            GH_PRC_RobotData krkrobot = new GH_PRC_RobotData(robot);
            DA.SetData(0, krkrobot);

            // </Custom code> 
            // <Custom Message> 

            // </Custom Message> 
            // <Custom Timer end> 

            // </Custom Timer end> 
        }

        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR10R1420_24px;

        public override Guid ComponentGuid => new Guid("{35a6f1d5-4104-438e-aff8-feedeb8dce6c}");

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Stored under the same key Read looks for.
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // A missing or unreadable key leaves the toggle off rather than failing the read.
            try
            {
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch { infiniterot = false; }
            return base.Read(reader);
        }
    }
}
