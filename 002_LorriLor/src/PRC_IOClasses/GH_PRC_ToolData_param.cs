/*
 * Declares the parameter that carries KUKA|prc tool data. It cannot be set by picking in Rhino and
 * is hidden from the ribbon.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;

namespace LorriLor.PRC_IOClasses
{
    public class GH_PRC_ToolData_param : GH_PersistentParam<GH_PRC_ToolData>
    {
        public GH_PRC_ToolData_param()
          : base("KUKA|prc Tool", "KUKA Tool", "Contains a tool for KUKA|prc", "Params", "KUKA|prc")
        {
        }

        /// <summary>
        /// Both prompts return cancel, so the persistent data stays unchanged.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_PRC_ToolData> values)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_PRC_ToolData value)
        {
            return GH_GetterResult.cancel;
        }

        public override Guid ComponentGuid
        {
            // Saved definitions refer to this parameter by its Guid, so it must stay fixed.
            get { return new Guid("a805c8bd-25c7-4cb5-8165-ac4c04182980"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden | GH_Exposure.obscure; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return LorriLor.Properties.Resources.kinematic_param;
            }
        }
    }
}
