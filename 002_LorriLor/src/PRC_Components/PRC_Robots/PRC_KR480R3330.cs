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
    /// <summary> Creates a new Fortec KR480 R3330 MT industrial robot instance, ready to program.</summary>
    public class PRC_KR480R3330 : GH_Component
    {
        // Toggle setting
        private bool infiniterot;

        /// <summary> Initializes a new instance of the PRC_KR480R3330 class.</summary>
        public PRC_KR480R3330()
            : base("Fortec KR480 R3330 MT Robot", "KR480 R3330", "Kinematic robot model for the Fortec KR480 R3330 MT robot.", "KUKA|prc", "02 | Virtual Robot")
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
            // The flag alone leaves the output stale, since the robot data is rebuilt only in
            // SolveInstance.
            infiniterot = !infiniterot;
            // Recomputing here applies the new A06 limits immediately.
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
            // This is the single output, at index 0, which SolveInstance relies on.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Fortec KR480 R3330 MT Robot", "KR480 R3330", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        /// <summary> This is the method that actually does the work.</summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Values
            PRC_RobotData robotdata = JallaRia.PRC_Robots.PRC_KR480R3330();
            #region SolveUpdate

            // Only the enabled toggle changes the limits. When disabled, the A06 limits from the
            // library call are output as they are.
            if (infiniterot)
            {
                // Increase axis range
                robotdata.robotgeo.min_axlimit.a06_val = -3200.0 * 1000.0;
                // The bounds are 3200 * 1000 = 3,200,000 on both sides, symmetric. That is large
                // enough that no realistic A06 rotation reaches them.
                robotdata.robotgeo.max_axlimit.a06_val = 3200.0 * 1000.0;
            }

            #endregion
            // Index 0 matches the one output registered in RegisterOutputParams.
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
        protected override System.Drawing.Bitmap Icon => Properties.Resources.KR480R3330_24px;

        /// <summary>
        /// Gets the GUID (Globally Unique Identifier) for this component instance.
        /// Each component is required to have a unique identifier, although it is 
        /// ok to implement a component that can exist in multiple versions (e.g. one legacy 
        /// version and one current version, or one version for Rhino 5 and one for 
        /// Rhino 6).
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("1b66ee13-7821-4992-a826-ef5be3aff328"); } }

        // Serialization of toggles
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // This key must equal the one read in Read, or the setting does not survive a save and
            // reload.
            writer.SetBoolean("infiniterot", infiniterot);
            // Base state is written after the toggle so the regular component data is preserved.
            return base.Write(writer);
        }

        // Deserialization of toggles
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // GetBoolean throws for documents that lack the key, and the catch defaults the toggle
            // to off.
            try
            {
                // Use the same key string as Write.
                infiniterot = reader.GetBoolean("infiniterot");
            }
            catch { infiniterot = false; }
            // This runs in every case, so the base component always deserializes.
            return base.Read(reader);
        }
        #endregion
    }
}
