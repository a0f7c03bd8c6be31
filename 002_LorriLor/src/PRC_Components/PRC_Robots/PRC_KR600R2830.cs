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
    /// <summary> Creates a new Fortec KR600 R2830 industrial robot instance, ready to program.</summary>
    public class PRC_KR600R2830 : GH_Component
    {
        // Toggle setting
        private bool infiniterot;

        /// <summary> Initializes a new instance of the PRC_KR600R2830 class.</summary>
        public PRC_KR600R2830()
            : base("Fortec KR600 R2830 Robot", "KR600 R2830", "Kinematic robot model for the Fortec KR600 R2830 robot.", "KUKA|prc", "02 | Virtual Robot")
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
            // The flag change alone leaves the old output in place until a solve rebuilds the
            // robot data.
            infiniterot = !infiniterot;
            // Expiring with recompute applies the new A06 range at once.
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
            // This single output lands at index 0, which SolveInstance writes.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Fortec KR600 R2830 Robot", "KR600 R2830", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        /// <summary> This is the method that actually does the work.</summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Values
            PRC_RobotData robotdata = JallaRia.PRC_Robots.PRC_KR600R2830();
            #region SolveUpdate

            // Only the enabled toggle alters the A06 limits. Otherwise the values from the library
            // call reach the output unchanged.
            if (infiniterot)
            {
                // Increase axis range
                robotdata.robotgeo.min_axlimit.a06_val = -3200.0 * 1000.0;
                // Symmetric bounds of 3200 * 1000 = 3,200,000 each way make the sixth axis
                // effectively limitless.
                robotdata.robotgeo.max_axlimit.a06_val = 3200.0 * 1000.0;
            }

            #endregion
            // Index 0 has to match the single output registered above.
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
        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR600R2830_24px;

        /// <summary>
        /// Gets the GUID (Globally Unique Identifier) for this component instance.
        /// Each component is required to have a unique identifier, although it is 
        /// ok to implement a component that can exist in multiple versions (e.g. one legacy 
        /// version and one current version, or one version for Rhino 5 and one for 
        /// Rhino 6).
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("7f959062-b684-4b6e-ac02-db8ade19097a"); } }

        // Serialization of toggles
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key must be identical to the one read in Read, or the toggle resets on reload.
            writer.SetBoolean("infiniterot", infiniterot);
            // Base.Write follows so the standard component data is also stored.
            return base.Write(writer);
        }

        // Deserialization of toggles
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // A document without the key causes GetBoolean to throw, and the catch sets the toggle
            // to off.
            try
            {
                // Same key as in Write.
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch { infiniterot = false; }
            // This runs in every path, so the base state loads regardless of the toggle key.
            return base.Read(reader);
        }
        #endregion
    }
}
