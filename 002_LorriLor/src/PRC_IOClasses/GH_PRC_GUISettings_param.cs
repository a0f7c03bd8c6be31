using System;
using System.Collections.Generic;
using System.Drawing;


using Grasshopper.Kernel;

namespace LorriLor.PRC_IOClasses
{
    /// <summary>
    /// Provides a Grasshopper persistent parameter container for GH_PRC_GUISettings objects.
    /// This parameter stores KUKA|prc settings and does not accept manual user input (Prompt_Plural/Prompt_Singular both return Cancel).
    /// </summary>
    public class GH_PRC_GUISettings_param : GH_PersistentParam<GH_PRC_GUISettings>
    {
        /// <summary>
        /// Category "Params" and subcategory "KUKA|prc" decide where Grasshopper files this
        /// parameter; since Exposure is hidden it still never appears on the toolbar.
        /// </summary>
        public GH_PRC_GUISettings_param() :
            base("KUKA|prc Settings", "KUKA Settings", "Contains settings for KUKA|prc", "Params", "KUKA|prc")
        { }


        protected override GH_GetterResult Prompt_Plural(ref List<GH_PRC_GUISettings> values)
        {
            // Returning cancel leaves the values unchanged, so settings can only arrive through a
            // wire from another component.
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_PRC_GUISettings value)
        {
            return GH_GetterResult.cancel;
        }

        public override Guid ComponentGuid
        {
            // This GUID identifies the parameter in saved definitions; changing it breaks loading
            // of existing files.
            get { return new Guid("{30d3471e-cc43-4750-81e4-488e5f7fa705}"); }
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override System.Drawing.Bitmap Icon
        {
            get { return LorriLor.Properties.Resources.kinematic_param; }
        }

    }

}
