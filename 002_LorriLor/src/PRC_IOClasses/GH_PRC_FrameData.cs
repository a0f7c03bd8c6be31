/*
 * Wraps a PRC_Frame as Grasshopper goo. Its labels are fixed text, and it is valid whenever a
 * frame is present.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using LorvaLin.ExtensionMethods;
using LorvaLin.PRC_Classes;
using JallaRia.PRC_Extensions;

namespace LorriLor.PRC_IOClasses
{
    public class GH_PRC_FrameData : GH_Goo<PRC_Frame>
    {
        public GH_PRC_FrameData()
        {
            this.Value = new PRC_Frame();
        }
        public GH_PRC_FrameData(PRC_Frame KUKAprcFrame_obj) : base(KUKAprcFrame_obj)
        {
            var tmp = this.Value;
        }

        public GH_PRC_FrameData(GH_PRC_FrameData other)
        {
            this.Value = other.Value;
        }
        /// <summary>
        /// The same frame instance is handed to the new wrapper; no copy is made here.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_PRC_FrameData(this.Value);
        }
        /// <summary>
        /// This returns the wrapped frame itself, so changes to the result affect this goo.
        /// </summary>
        public PRC_Frame getKUKAprcFrame()
        {
            return this.Value;
        }

        public override string TypeDescription
        {
            get { return ("KUKA|prc Frame"); }
        }
        public override string TypeName
        {
            get { return "KUKA|prc Frame"; }
        }
        public override string ToString()
        {
            return "KUKA|prc Frame";
        }
        public override bool IsValid
        {
            get { return Value != null; }
        }
    }
}
