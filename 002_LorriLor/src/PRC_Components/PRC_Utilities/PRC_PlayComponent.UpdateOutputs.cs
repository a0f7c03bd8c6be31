namespace LorriLor.PRC_Components.PRC_Utilities
{
    public partial class PRC_PlayComponent
    {
        /// <summary>Recomputes the component, so that its outputs are updated.</summary>
        void sPRC_UpdateGHOutputs() => ExpireSolution(true);
    }
}
