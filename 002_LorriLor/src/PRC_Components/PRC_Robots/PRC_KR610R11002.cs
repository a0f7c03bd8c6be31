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
    /// <summary> Creates a new KUKA Agilus KR6-10 R1100-2 robot instance, ready to program.</summary>
    public class PRC_KR610R11002 : GH_Component
    {
        // Toggle setting
        private bool infiniterot;

        /// <summary> Initializes a new instance of the PRC_KR610R11002 class.</summary>
        public PRC_KR610R11002()
            : base("Agilus KR6-10 R1100-2 Robot", "KR6-10 R1100-2", "Kinematic robot model for the KUKA Agilus KR6-KR10 R1100-2 robot.", "KUKA|prc", "02 | Virtual Robot")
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
            // Flipping the flag does not rebuild the output by itself, because robot data is
            // created only during a solve.
            infiniterot = !infiniterot;
            // A recompute makes the output show the changed A06 limits right away.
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
            // The single output sits at index 0, the index SolveInstance writes.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Agilus KR6-10 R1100-2 Robot", "KR6-10 R1100-2", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        /// <summary> This is the method that actually does the work.</summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Values
            PRC_RobotData robotdata = JallaRia.PRC_Robots.PRC_KR610R11002();
            #region SolveUpdate

            // Only an enabled toggle overwrites the limits. Disabled, the A06 limits from the
            // library call flow through as returned.
            if (infiniterot)
            {
                // Increase axis range
                robotdata.robotgeo.min_axlimit.a06_val = -3200.0 * 1000.0;
                // 3200 * 1000 = 3,200,000 on either side gives symmetric bounds too wide for A06
                // to ever hit.
                robotdata.robotgeo.max_axlimit.a06_val = 3200.0 * 1000.0;
            }

            #endregion
            // Index 0 must stay aligned with the one registered output.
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
        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR610R11002_24px;

        /// <summary>
        /// Gets the GUID (Globally Unique Identifier) for this component instance.
        /// Each component is required to have a unique identifier, although it is 
        /// ok to implement a component that can exist in multiple versions (e.g. one legacy 
        /// version and one current version, or one version for Rhino 5 and one for 
        /// Rhino 6).
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("3fa34cbe-f9fc-48d2-bdbf-1828a851d3f9"); } }

        // Serialization of toggles
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key "infiniterot" is shared with Read, so changing it here alone would lose the
            // setting on reload.
            writer.SetBoolean("infiniterot", infiniterot);
            // Base.Write runs after the toggle to keep the standard component state.
            return base.Write(writer);
        }

        // Deserialization of toggles
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // For documents missing the key, GetBoolean throws and the catch defaults the toggle
            // to off.
            try
            {
                // This must use the same key as Write.
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch { infiniterot = false; }
            // This runs on both paths, so base deserialization always happens.
            return base.Read(reader);
        }
        #endregion
    }
}
