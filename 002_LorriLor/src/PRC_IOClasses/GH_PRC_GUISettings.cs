/*
 * Wraps a PRC_GUISettings object as Grasshopper goo. Its labels are fixed text, and validity only
 * requires a settings object to be present.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using LorvaLin.ExtensionMethods;
using LorvaLin.PRC_Classes;
using JallaRia.PRC_Extensions;

namespace LorriLor.PRC_IOClasses
{
    public class GH_PRC_GUISettings : GH_Goo<PRC_GUISettings>
    {
        public GH_PRC_GUISettings()
        {
            this.Value = new PRC_GUISettings();
        }
        public GH_PRC_GUISettings(PRC_GUISettings KUKAprcSettings_obj) : base(KUKAprcSettings_obj)
        {
            var tmp = this.Value;
        }

        public GH_PRC_GUISettings(GH_PRC_GUISettings other)
        {
            this.Value = other.Value;
        }
        /// <summary>
        /// The settings instance itself is passed on, so both wrappers refer to one object unless
        /// it is copied elsewhere.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_PRC_GUISettings(this.Value);
        }
        public PRC_GUISettings getKUKAprcSettings()
        {
            return this.Value;
        }

        public override string TypeDescription
        {
            get { return ("KUKA|prc Settings"); }
        }

        public override string TypeName
        {
            get { return "KUKA|prc Settings"; }
        }

        public override string ToString()
        {
            return "KUKA|prc Settings ";
        }

        /// <summary>
        /// An object built by the parameterless constructor already counts as valid.
        /// </summary>
        public override bool IsValid
        {
            get { return Value != null; }
        }
    }
}
