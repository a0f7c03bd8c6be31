/*
 * Wraps a PRC_mxA_Settings object as Grasshopper goo for GH_mxA_Setup_param. Unlike the reference
 * wrapper, the empty constructor starts with a fresh settings object, so an instance built without
 * arguments already counts as valid.
 */
using LorvaLin.mxA.mxA_Classes;
using Grasshopper.Kernel.Types;
using LorriLor;

namespace LorriLor.PRC_IOClasses { 
    /// <summary>
    /// Provides a Grasshopper goo wrapper for KUKA|prc mxA setup data.
    /// </summary>
    public class GH_mxA_Setup : GH_Goo<PRC_mxA_Settings>
    {
        /// <summary>
        /// A new default PRC_mxA_Settings is created here, so IsValid is true before any settings
        /// are supplied.
        /// </summary>
        public GH_mxA_Setup()
            : base(new PRC_mxA_Settings())
        {

        }

        public GH_mxA_Setup(PRC_mxA_Settings sPRC_Setup_obj)
            : base(sPRC_Setup_obj)
        {
            var check = Value; // casting test
        }

        public GH_mxA_Setup(GH_mxA_Setup other)
            : base(other.Value)
        {

        }

        /// <summary>
        /// Value is passed through without cloning, so edits made through either wrapper show up in
        /// the other.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_mxA_Setup(Value);
        }

        public override string TypeDescription
        {
            get { return "KUKA|prc mxA setup data"; }
        }

        public override string TypeName
        {
            get { return "KUKA|prc mxA setup data"; }
        }

        public override string ToString()
        {
            return "KUKA|prc mxA setup data";
        }

        /// <summary>
        /// This is false only when null was passed to a constructor, because the parameterless path
        /// always creates settings.
        /// </summary>
        public override bool IsValid
        {
            get { return Value != null; }

        }
    }

}
