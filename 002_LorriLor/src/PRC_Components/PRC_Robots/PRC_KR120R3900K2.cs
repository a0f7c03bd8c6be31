/*
 * Provides one robot's kinematic model as the only output of a Grasshopper component without
 * inputs. Each solve calls the library for the model, optionally replaces the A06 axis limits, and
 * sets the wrapped result on output 0. A checked menu item toggles infiniterot and immediately
 * expires the solution. The flag is saved in Write and restored in Read, defaulting to off if it
 * cannot be read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using LorvaLin.PRC_Classes;
using LorriLor.PRC_IOClasses;
using JallaRia;
using Rhino.Geometry;

namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_KR120R3900K2 : GH_Component
    {
        /// <summary>
        /// Toggled only from the context menu or by Read. SolveInstance consults it each time it
        /// runs.
        /// </summary>
        bool infiniterot = false;

        public PRC_KR120R3900K2()
          : base("Quantec-2 KR120 R3900K Robot", "KR120 R3900K-2",
              "Kinematic robot model for KUKA Quantec-2 KR120 R3900K with 3900mm reach.",
              "KUKA|prc", "02 | Virtual Robot")
        {
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The final argument checks the item whenever infiniterot is true, so the menu mirrors
            // the stored flag.
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);
            Menu_AppendSeparator(menu);
        }

        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            infiniterot = !infiniterot;
            // Passing true re-solves right away, so downstream components get the model with the
            // updated A06 range.
            ExpireSolution(true);
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{2598596c-dab0-4dda-9fe9-ad0a4ed12d75}"); }
        }
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Quantec-2 KR120 R3900K Robot", "KR120 R3900K-2", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            PRC_RobotData raw_robot = JallaRia.PRC_Robots.PRC_KR120R3900K2();

            if (infiniterot)
            {
                // Sets A06 to -3,200,000 here and +3,200,000 below (3200 * 1000). This happens
                // after the model is built, so only A06 changes.
                raw_robot.robotgeo.min_axlimit.a06_val = -3200 * 1000;
                raw_robot.robotgeo.max_axlimit.a06_val = 3200 * 1000;
            }

            DA.SetData(0, new GH_PRC_RobotData(raw_robot));
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return LorriLor.Properties.Resources.KR120R3900K2_24px;
            }
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                // An exception while reading leaves the flag off instead of failing the document
                // load.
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
