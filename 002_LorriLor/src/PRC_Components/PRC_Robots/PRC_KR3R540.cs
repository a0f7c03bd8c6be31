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
    /// <summary> Creates a new Agilus KR3 robot instance, ready to program.</summary>
    public class PRC_KR3R540 : GH_Component
    {
        // Toggle setting
        private bool infiniterot;

        /// <summary> Initializes a new instance of the PRC_KR3R540 class.</summary>
        public PRC_KR3R540()
            : base("Agilus KR3 R540 Robot", "KR3 R540", "Kinematic robot model for the KUKA Agilus KR3 R540 robot.", "KUKA|prc", "02 | Virtual Robot")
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
            // Changing the flag does not touch the output by itself, since the robot data is only
            // built during a solve.
            infiniterot = !infiniterot;
            // Expiring with recompute makes the output carry the new A06 limits at once.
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
            // This is the only output, so it is index 0, matching the SetData call in
            // SolveInstance.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Agilus KR3 R540 Robot", "KR3 R540", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        /// <summary> This is the method that actually does the work.</summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Values
            PRC_RobotData robotdata = JallaRia.PRC_Robots.PRC_KR3R540();
            #region SolveUpdate

            // The A06 limits are overwritten only with the toggle on. With it off, the library's
            // limits pass through as returned.
            if (infiniterot)
            {
                // Increase axis range
                robotdata.robotgeo.min_axlimit.a06_val = -3200.0 * 1000.0;
                // Symmetric bounds of 3200 * 1000 = 3,200,000 either way. These are so large that
                // A06 is effectively unbounded.
                robotdata.robotgeo.max_axlimit.a06_val = 3200.0 * 1000.0;
            }

            #endregion
            // Index 0 refers to the single registered output.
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
        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR3R540_24px;

        /// <summary>
        /// Gets the GUID (Globally Unique Identifier) for this component instance.
        /// Each component is required to have a unique identifier, although it is 
        /// ok to implement a component that can exist in multiple versions (e.g. one legacy 
        /// version and one current version, or one version for Rhino 5 and one for 
        /// Rhino 6).
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("e5cdd0b7-c305-4333-ada3-0f7a90f5c94d"); } }

        // Serialization of toggles
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // "infiniterot" must be the same key Read uses, or the toggle comes back off.
            writer.SetBoolean("infiniterot", infiniterot);
            // The toggle is written first, then base.Write stores the normal component state.
            return base.Write(writer);
        }

        // Deserialization of toggles
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // A document without the key makes GetBoolean throw, and the catch resets the toggle
            // to off.
            try
            {
                // The key must match the one in Write.
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch { infiniterot = false; }
            // This always runs, so base state loads even if the toggle key was missing.
            return base.Read(reader);
        }
        #endregion
    }
}
