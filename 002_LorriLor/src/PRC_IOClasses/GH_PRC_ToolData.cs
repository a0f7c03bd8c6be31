/*
 * Wraps a PRC_ToolData as Grasshopper goo. Its display text shows the tool number, and it is valid
 * whenever tool data is present.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using LorvaLin.ExtensionMethods;
using LorvaLin.PRC_Classes;
using JallaRia.PRC_Extensions;

namespace LorriLor.PRC_IOClasses
{
    public class GH_PRC_ToolData : GH_Goo<PRC_ToolData>
    {
        public GH_PRC_ToolData()
        {
            this.Value = new PRC_ToolData();
        }
        public GH_PRC_ToolData(PRC_ToolData KUKAprcTool_obj) : base(KUKAprcTool_obj)
        {
            var tmp = this.Value;
        }

        public GH_PRC_ToolData(GH_PRC_ToolData other)
        {
            this.Value = other.Value;
        }
        /// <summary>
        /// The same tool instance is handed to the new wrapper; no copy is made here.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_PRC_ToolData(this.Value);
        }
        public PRC_ToolData getKUKAprcTool()
        {
            return this.Value;
        }

        public override string TypeDescription
        {
            get { return ("KUKA|prc Tool Data"); }
        }
        public override string TypeName
        {
            get { return "KUKA|prc Tool Data"; }
        }
        public override string ToString()
        {
            // The label is "KUKA|prc Tool Nr. " followed by toolid, for example "KUKA|prc Tool Nr.
            // 3".
            return "KUKA|prc Tool Nr. " + Value.toolid.ToString();
        }
        public override bool IsValid
        {
            get { return Value != null; }
        }
    }
}
