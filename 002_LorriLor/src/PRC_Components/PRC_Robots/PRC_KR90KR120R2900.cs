using System;

using Grasshopper.Kernel;
using LorriLor.PRC_IOClasses;
using LorvaLin.PRC_Classes;
using JallaRia;

namespace LorriLor.PRC_Components.PRC_Robots
{
    /// <summary>
    /// Component for a KUKA Quantec robots with 2900mm reach, such as KR90 R2900, KR120 R2900.
    /// </summary>
    public class PRC_KR90KR120R2900 : GH_Component
    {
        /// <summary>
        /// Persisted with the document under the key "infiniterot"; when on, SolveInstance widens
        /// only the A06 limits of this Quantec model.
        /// </summary>
        private bool infiniterot;

        /// <summary>
        /// Initializes the PRC_KR90KR120R2900 class with the specified parameters.
        /// </summary>
        public PRC_KR90KR120R2900() : base("Quantec KR90-KR120 R2900 Robot", "KR90-KR120 R2900", "Kinematic robot model for KUKA Quantec robots with 2900mm reach, such as KR90 R2900, KR120 R2900.", "KUKA|prc", "02 | Virtual Robot")
        {
        }

        /// <summary>
        /// Appends additional menu items to the provided ToolStripDropDown menu.
        /// </summary>
        /// <param name="menu">MenuItem to be appended.</param>
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // The checked state mirrors infiniterot, so the menu shows the current setting each
            // time it opens.
            Menu_AppendItem(menu, "Toggle Infinite A06 Axis Range", Menu_InfiniteAxClicked, LorriLor.Properties.Resources.infiniterot, true, infiniterot);
            Menu_AppendSeparator(menu);
        }

        /// <summary>
        /// Handles the Click event of the Infinite A06 Axis menu item.
        /// Toggles the infiniterot flag and expires the solution.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_InfiniteAxClicked(object sender, EventArgs e)
        {
            infiniterot = !infiniterot;
            // Passing true recomputes at once, so the output shows the new A06 range without
            // waiting for another change.
            ExpireSolution(true);
        }

        /// <summary>
        /// Registers the input parameters for the component.
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }

        /// <summary>
        /// Registers the output parameters for the component.
        /// </summary>
        /// <param name="pManager"></param>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // This is the only output, so SolveInstance writes to index 0.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA Quantec KR90-KR120 R2900 Robot", "KR90-KR120 R2900", "KUKA|prc Robot", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            PRC_RobotData rd = JallaRia.PRC_Robots.PRC_KR90KR120R2900();
            if (infiniterot)
            {
                // Only A06 is changed, to a wide symmetric range of -3200000 to 3200000. The other
                // axes keep the limits the library returns.
                rd.robotgeo.min_axlimit.a06_val = -3200000;
                rd.robotgeo.max_axlimit.a06_val = 3200000;
            }
            // Index 0 is the single output registered in RegisterOutputParams.
            DA.SetData(0, new GH_PRC_RobotData(rd));
        }

        /// <summary>
        /// Gets the exposure level of the component.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        /// <summary>
        /// Gets the icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => LorriLor.Properties.Resources.KR90KR120R2900_24px;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{0e84ed12-9ebb-42bf-aab8-ddf1030ecc4c}");

        /// <summary>
        /// Writes the specified writer to the underlying storage.
        /// </summary>
        /// <param name="writer">Writer to extract variables from storage.</param>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key must match the one in Read, or the setting is lost on reload.
            writer.SetBoolean("infiniterot", infiniterot);
            return base.Write(writer);
        }

        /// <summary>
        /// Reads data from the specified Reader.
        /// </summary>
        /// <param name="reader">Reader to read from.</param>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // If the key is missing or cannot be read, the flag falls back to off so the document
            // still loads with stock limits.
            try { infiniterot = reader.GetBoolean("infiniterot"); } catch { infiniterot = false; }
            return base.Read(reader);
        }

    }
}
