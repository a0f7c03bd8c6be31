using System;
using LorvaLin.PRC_Classes;

namespace JallaRia.Win.GUI
{
    /// <summary>Event data of the custom tool dialog: the TCP values (index_val is the tool number), the config text and the external flag.</summary>
    public class PRC_ToolUpdatedEventArgs : EventArgs
    {
        public PRC_CartesianVals toolVals { get; set; }
        public string configdat { get; set; }
        public bool isExternal { get; set; }
    }
}
