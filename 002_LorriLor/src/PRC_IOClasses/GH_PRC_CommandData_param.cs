/*
 * Declares the parameter that carries KUKA|prc commands between components. It is listed under the
 * "Primitive" subcategory and shown on the ribbon.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.ExtensionMethods;
using JallaRia.PRC_Extensions;

namespace LorriLor.PRC_IOClasses
{
    public class GH_PRC_CommandData_param : GH_PersistentParam<GH_PRC_CommandData>
    {
        public GH_PRC_CommandData_param()
          : base("KUKA|prc Command", "KUKA Command", "Contains a command for KUKA|prc", "Params", "Primitive")
        {
        }

        /// <summary>
        /// Both prompts return cancel, so picking a command in Rhino leaves the persistent data
        /// unchanged.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_PRC_CommandData> values)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_PRC_CommandData value)
        {
            return GH_GetterResult.cancel;
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("9fe6fd0d-de26-473a-bb30-5ec95cb4775a"); }
        }

        /// <summary>
        /// tertiary places the parameter in the third group of its ribbon panel, unlike the hidden
        /// sibling parameters.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.tertiary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return LorriLor.Properties.Resources.prccmd_param;
            }
        }
    }
}
