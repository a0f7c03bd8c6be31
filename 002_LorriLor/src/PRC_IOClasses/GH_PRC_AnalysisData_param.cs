/*
 * Holds analysis results in plain lists, and declares a parameter that carries them through a
 * Grasshopper definition. The data class only stores what it is given. The parameter offers no way
 * to pick values in Rhino and stays off the component ribbon.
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
    public class PRC_GH_AnalysisData
    {
        public List<List<double>> axisvallist;
        public List<List<double>> collvallist;
        public List<List<double>> outofrangevallist;
        public List<List<string>> iovallist;
        public List<List<Plane>> outpllist;

        public List<double> cmdidlist;
        public List<double> timelist;
        public List<String> taglist;
        public List<double> singularitylist;
        public int currentindex;

        public string KRL;

        /// <summary>
        /// Each list is stored as a reference, so later changes to the caller's lists appear here.
        /// Arguments are positional, and their order differs from the field order: timelist comes
        /// before outpllist, and KRL before singularitylist.
        /// </summary>
        public PRC_GH_AnalysisData(List<List<double>> axisvallist, List<List<double>> collvallist, List<List<double>> outofrangevallist, 
            List<List<string>> iovallist, List<double> cmdidlist, List<double> timelist, List<List<Plane>> outpllist, List<string> taglist, int currentindex, string KRL, List<double> singularitylist)
        {
            this.axisvallist = axisvallist;
            this.collvallist = collvallist;
            this.outofrangevallist = outofrangevallist;
            this.cmdidlist = cmdidlist;
            this.timelist = timelist;
            this.outpllist = outpllist;
            this.taglist = taglist;
            this.iovallist = iovallist;
            this.currentindex = currentindex;
            this.KRL = KRL;
            this.singularitylist = singularitylist;
        }

        /// <summary>
        /// This constructor leaves every list and KRL null and currentindex at 0.
        /// </summary>
        public PRC_GH_AnalysisData() { }
    }

    public class GH_PRC_AnalysisData_param : GH_PersistentParam<GH_PRC_AnalysisData>
    {
        public GH_PRC_AnalysisData_param()
          : base("KUKA|prc Analysis Data", "KUKA Analysis", "KUKA|prc Analysis Data", "Params", "KUKA|prc")
        {
        }

        /// <summary>
        /// Both prompts return cancel, so picking values from Rhino does nothing and the persistent
        /// data stays unchanged.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_PRC_AnalysisData> values)
        {
            return GH_GetterResult.cancel;
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_PRC_AnalysisData value)
        {
            return GH_GetterResult.cancel;
        }

        /// <summary>
        /// Saved definitions refer to this parameter by its Guid, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("e76a30fa-16a3-42be-a28e-ceac1af96590"); }
        }

        public override GH_Exposure Exposure
        {
            // hidden keeps the parameter off the ribbon tab; it can still be placed by other
            // means.
            get { return GH_Exposure.hidden | GH_Exposure.obscure; }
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
