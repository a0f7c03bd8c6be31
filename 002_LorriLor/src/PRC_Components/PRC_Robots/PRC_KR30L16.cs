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
    /// <summary> Creates a new KUKA KR30L16 industrial robot instance, ready to program.</summary>
    public class PRC_KR30L16 : GH_Component
    {
        // Toggle setting
        private bool infiniterot;

        /// <summary> Initializes a new instance of the PRC_KR30L16 class.</summary>
        public PRC_KR30L16()
            : base("KR30L16 Robot", "KR30L16", "Kinematic robot model for the KUKA KR30L16 robot.", "KUKA|prc", "02 | Virtual Robot")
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
            // Flipping the flag alone does not change the output, because the robot data is built
            // only inside SolveInstance.
            infiniterot = !infiniterot;
            // Forces a new solve so the output picks up the new A06 limits immediately instead of
            // on the next unrelated recompute.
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
            // This is the only output, so it sits at index 0, which is the index SolveInstance
            // writes to.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA KR30L16 Robot", "KR30L16", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        /// <summary> This is the method that actually does the work.</summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Values
            PRC_RobotData robotdata = JallaRia.PRC_Robots.PRC_KR30L16();
            #region SolveUpdate

            // The limits are touched only when the toggle is on. When it is off, the output keeps
            // whatever A06 limits the library call returned.
            if (infiniterot)
            {
                // Increase axis range
                robotdata.robotgeo.min_axlimit.a06_val = -3200.0 * 1000.0;
                // The bounds are symmetric at 3200 * 1000 = 3,200,000 either way. That is far
                // beyond any normal A06 range, so the sixth axis is never stopped by its limits.
                robotdata.robotgeo.max_axlimit.a06_val = 3200.0 * 1000.0;
            }

            #endregion
            // Index 0 must match the single output registered in RegisterOutputParams.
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
        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR30L16_24px;

        /// <summary>
        /// Gets the GUID (Globally Unique Identifier) for this component instance.
        /// Each component is required to have a unique identifier, although it is 
        /// ok to implement a component that can exist in multiple versions (e.g. one legacy 
        /// version and one current version, or one version for Rhino 5 and one for 
        /// Rhino 6).
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("cbfb71e7-a21e-4fff-8ab5-ca626578a3ea"); } }

        // Serialization of toggles
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key "infiniterot" must match the one read back in Read, or the toggle resets to
            // off on load.
            writer.SetBoolean("infiniterot", infiniterot);
            // The base state is written after the toggle so the usual component data is still
            // stored.
            return base.Write(writer);
        }

        // Deserialization of toggles
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // A document saved without this key makes GetBoolean throw, and the catch turns that
            // into the default.
            try
            {
                // The key must match the one written in Write.
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch { infiniterot = false; }
            // This runs whether or not the key was found, so the base component state always
            // loads.
            return base.Read(reader);
        }
        #endregion
    }
}
