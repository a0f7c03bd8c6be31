/*
 * Declares the parameter that carries KUKA|prc robot data. It cannot be set by picking in Rhino
 * and is hidden from the ribbon.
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
    public class GH_PRC_RobotData_param : GH_PersistentParam<GH_PRC_RobotData>
    {
        public GH_PRC_RobotData_param()
          : base("KUKA|prc Robot", "KUKA Robot", "Contains a Robot for KUKA|prc", "Params", "KUKA|prc")
        {
        }

        /// <summary>
        /// Both prompts return cancel, so the persistent data is never set from a Rhino prompt.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_PRC_RobotData> values)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_PRC_RobotData value)
        {
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Saved definitions refer to this parameter by its Guid, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("e76a30fa-16a3-42be-a28e-ceac1af96599"); }
        }

        public override GH_Exposure Exposure
        {
            // hidden keeps the parameter off the ribbon tab.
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
