/*
 * Sets the short name, symbol and icon of the "KUKA|prc" Grasshopper category during priority
 * loading, before the assembly's components load.
 */
namespace LorriLor
{
    using Grasshopper;
    using Grasshopper.Kernel;
    using LorriLor.Properties;

    public class SmallIcon : GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            Instances.ComponentServer.AddCategoryShortName("KUKA|prc", "KUKA");
            Instances.ComponentServer.AddCategorySymbolName("KUKA|prc", 'K');
            Instances.ComponentServer.AddCategoryIcon("KUKA|prc", Resources.smallcategoryicon_old);
            // Proceed lets Grasshopper go on to load this assembly.
            return GH_LoadingInstruction.Proceed;
        }
    }
}
