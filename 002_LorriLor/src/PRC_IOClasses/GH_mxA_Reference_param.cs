/*
 * Declares the Grasshopper parameter that carries GH_mxA_Reference goo. It is hidden from the
 * toolbar and refuses manual entry, so its values can come only from wires or from stored
 * persistent data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using LorriLor.PRC_IOClasses;

using Rhino.Geometry;

namespace LorriLor.PRC_IOClasses
{
    public class GH_mxA_Reference_param : GH_PersistentParam<GH_mxA_Reference>
    {
        public GH_mxA_Reference_param() :
          base("KUKA|prc mxA update data", "KUKA|prc mxA UPDATE", "Contains update data for KUKA|PRC mxA", "Params", "Primitive")
        { }


        /// <summary>
        /// Returning cancel makes the right-click "set multiple" action finish without adding any
        /// values.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_mxA_Reference> values)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_mxA_Reference value)
        {
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Grasshopper identifies this parameter type by this GUID in saved documents, so changing
        /// it would stop existing definitions from finding it.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{26f454f7-a909-419a-9a2b-b92ee007f457}"); }
        }

        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override System.Drawing.Bitmap Icon
        {
            get { return LorriLor.Properties.Resources.prccmd_param; }
        }
    }

}
