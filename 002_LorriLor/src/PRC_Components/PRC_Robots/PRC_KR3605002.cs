using System;

using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;

//KUKAprc
using LorriLor.PRC_IOClasses;
using LorvaLin.PRC_Classes;
using JallaRia;

namespace LorriLor.PRC_Components.PRC_Robots
{
    /// <summary> Creates a new KUKA KR360-500-2 industrial robot instance, ready to program.</summary>
    public class PRC_KR3605002 : GH_Component
    {
        // Toggle setting
        private bool infiniterot;

        /// <summary> Initializes a new instance of the PRC_KR3605002 class.</summary>
        public PRC_KR3605002()
            : base("KR360-500-2 Robot", "KR360-500-2", "Kinematic robot model for the KUKA KR360-500-2 robot variants.", "KUKA|prc", "02 | Virtual Robot")
        {
        }


        #region Custom UI

        // Custom UI methods
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // Custom UI elements
            GH_DocumentObject.Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, Properties.Resources.infiniterot, true, infiniterot);

            // Seperator
            GH_DocumentObject.Menu_AppendSeparator(menu);
        }

        // Event handlers from UI input
        private void Menu_InfiniteAxClicked(Object sender, EventArgs e)
        {
            // Flipping the flag alone does not rebuild the output, because the robot data is
            // created only in SolveInstance.
            infiniterot = !infiniterot;
            // Forces a new solve so the output reflects the new A06 limits right away.
            ExpireSolution(recompute: true);
        }

        #endregion

        #region Inputs and outputs

        /// <summary> Registers all the input parameters for this component. </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
        }

        /// <summary> Registers all the output parameters for this component.</summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // This single output sits at index 0, the index SolveInstance writes to.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA KR360-500-2 Robot", "KR360-500-2", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        /// <summary> This is the method that actually does the work.</summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Values
            PRC_RobotData robotdata = JallaRia.PRC_Robots.PRC_KR3605002();
            #region SolveUpdate

            // Limits change only when the toggle is on. Otherwise the A06 limits returned by the
            // library call are passed through unchanged.
            if (infiniterot)
            {
                // Increase axis range
                robotdata.robotgeo.min_axlimit.a06_val = -3200.0 * 1000.0;
                // The bounds are symmetric, 3200 * 1000 = 3,200,000 in each direction. That is
                // wide enough that A06 is in practice never limited.
                robotdata.robotgeo.max_axlimit.a06_val = 3200.0 * 1000.0;
            }

            #endregion
            // Index 0 must stay in step with the single output registered above.
            DA.SetData(0, new GH_PRC_RobotData(robotdata));
        }


        #endregion

        #region (De)Serialization

        /// <summary>
        /// Gets the Exposure property.
        /// The Exposure property controls where in the panel a component icon 
        /// will appear. There are seven possible locations (primary to septenary),
        /// each of which can be combined with the GH_Exposure.obscure flag, which 
        /// ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

        /// <summary> Provides an Icon for the component.</summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR3605002_24px;

        /// <summary>
        /// Gets the GUID (Globally Unique Identifier) for this component instance.
        /// Each component is required to have a unique identifier, although it is 
        /// ok to implement a component that can exist in multiple versions (e.g. one legacy 
        /// version and one current version, or one version for Rhino 5 and one for 
        /// Rhino 6).
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("daeb3e18-96d3-486c-9780-471e94df9021"); } }

        // Serialization of toggles
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key "infiniterot" has to match the key read in Read, or the saved toggle is lost
            // on load.
            writer.SetBoolean("infiniterot", infiniterot);
            // The base data is written after the toggle so the standard component state is kept.
            return base.Write(writer);
        }

        // Deserialization of toggles
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // GetBoolean throws when the document has no such key, and the catch falls back to
            // off.
            try
            {
                // The same key as in Write must be used here.
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch { infiniterot = false; }
            // This is reached in both the found and the missing-key cases, so base state always
            // loads.
            return base.Read(reader);
        }
        #endregion
    }
}
