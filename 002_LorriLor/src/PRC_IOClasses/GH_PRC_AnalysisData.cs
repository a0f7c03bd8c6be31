/*
 * Wraps a PRC_GH_AnalysisData object as Grasshopper goo so it can flow between components. The
 * text properties and ToString return fixed labels. Validity depends only on whether a wrapped
 * object is present.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using LorvaLin.ExtensionMethods;
using LorvaLin.PRC_Classes;
using JallaRia.PRC_Extensions;

namespace LorriLor.PRC_IOClasses
{
    public class GH_PRC_AnalysisData : GH_Goo<PRC_GH_AnalysisData>
    {
        public GH_PRC_AnalysisData()
        {
            this.Value = new PRC_GH_AnalysisData();
        }
        public GH_PRC_AnalysisData(PRC_GH_AnalysisData AnalysisData) : base(AnalysisData)
        {
            var tmp = this.Value;
        }

        public GH_PRC_AnalysisData(GH_PRC_AnalysisData other)
        {
            this.Value = other.Value;
        }
        /// <summary>
        /// The same instance is handed to the new wrapper; no copy is made here.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_PRC_AnalysisData(this.Value);
        }

        public override string TypeDescription
        {
            get { return ("KUKA|prc Analysis Data"); }
        }

        public override string TypeName
        {
            get
            {
                return "KUKA|prc Analysis Data";
            }
        }

        public override string ToString()
        {
            return "KUKA|prc Analysis Data";
        }

        public override bool IsValid
        {
            // An object built by the default constructor counts as valid even though all of its
            // lists are null.
            get { return Value != null; }
        }
    }
}
