using System;
using System.Collections.Generic;

using Grasshopper.Kernel;

using LorriLor.PRC_IOClasses;

namespace LorriLor.PRC_IOClasses { 

    /// <summary>
    /// Provides a Grasshopper persistent parameter container for GH_mxA_Setup objects.
    /// This parameter stores KUKA|prc mxA setup data and does not accept manual user input (Prompt_Plural/Prompt_Singular both return cancel).
    /// </summary>
    public class GH_mxA_Setup_param : GH_PersistentParam<GH_mxA_Setup>
    {
        /// <summary>
        /// Unlike the settings parameter, this one is filed under subcategory "Primitive".
        /// </summary>
        public GH_mxA_Setup_param() :
          base("KUKA|prc mxA Setup data", "KUKA|prc mxA SETUP", "Contains setup data for KUKA|PRC mxA", "Params", "Primitive")
        { }


        protected override GH_GetterResult Prompt_Plural(ref List<GH_mxA_Setup> values)
        {
            // Cancelling the prompt means setup data can only come from an upstream component.
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_mxA_Setup value)
        {
            return GH_GetterResult.cancel;
        }

        public override Guid ComponentGuid
        {
            // Saved definitions refer to this parameter by this GUID, so it must stay fixed.
            get { return new Guid("{273b9a0b-9f29-448a-b4b8-7b82109d83dc}"); }
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override System.Drawing.Bitmap Icon
        {
            get { return LorriLor.Properties.Resources.prccmd_param; }
        }
    }

}
