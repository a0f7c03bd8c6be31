/*
 * Wraps a KUKAprc_mxA controller object as Grasshopper goo, so it can be passed along wires and
 * held by GH_mxA_Reference_param. Validity only means that a controller is present, and every text
 * property returns the same fixed label.
 */
using Grasshopper.Kernel.Types;
using LorvaLin.mxA;

namespace LorriLor.PRC_IOClasses
{
    public class GH_mxA_Reference : GH_Goo<KUKAprc_mxA>
    {
        /// <summary>
        /// No controller is supplied here, unlike GH_mxA_Setup, which builds a default settings
        /// object, so IsValid stays false until a non-null controller is assigned.
        /// </summary>
        public GH_mxA_Reference()
            : base()
        {

        }

        public GH_mxA_Reference(KUKAprc_mxA mxA_controller)
            : base(mxA_controller)
        {
            var check = Value; // casting test
        }

        /// <summary>
        /// Takes other.Value as it is, and no copy of the controller is made here.
        /// </summary>
        public GH_mxA_Reference(GH_mxA_Reference other)
            : base(other.Value)
        {

        }

        /// <summary>
        /// The new goo is handed the current Value itself, not a clone, so both wrappers refer to
        /// the same controller object.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_mxA_Reference(Value);
        }

        public override string TypeDescription
        {
            get { return "KUKA|prc mxA update data"; }
        }

        public override string TypeName
        {
            get { return "KUKA|prc mxA update data"; }
        }

        public override string ToString()
        {
            return "KUKA|prc mxA update data";
        }

        /// <summary>
        /// A null controller marks the goo as invalid, which is how Grasshopper tells that no
        /// controller is present.
        /// </summary>
        public override bool IsValid
        {
            get { return Value != null; }

        }
    }

}
