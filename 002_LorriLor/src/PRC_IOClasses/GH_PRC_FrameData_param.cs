/*
 * Declares the parameter that carries KUKA|prc frames. It cannot be set by picking in Rhino and is
 * hidden from the ribbon.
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
    public class GH_PRC_FrameData_param : GH_PersistentParam<GH_PRC_FrameData>
    {
        public GH_PRC_FrameData_param()
          : base("KUKA|prc Frame", "FRAME", "Contains a frame for KUKA|prc", "Params", "KUKA|prc")
        {
        }

        /// <summary>
        /// Both prompts return cancel, so the menu entries for setting values leave the persistent
        /// data unchanged.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_PRC_FrameData> values)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_PRC_FrameData value)
        {
            return GH_GetterResult.cancel;
        }

        public override Guid ComponentGuid
        {
            // Saved definitions refer to this parameter by its Guid, so it must stay fixed.
            get { return new Guid("dd7f7ec9-d8a4-4df5-812e-21226d61bd4b"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden | GH_Exposure.obscure; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return LorriLor.Properties.Resources.pln;
            }
        }
    }
}
