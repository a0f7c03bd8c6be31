/*
 * Holds what one input message needs: a command, which starts as an empty PRC_CommandData, a port
 * that defaults to 4915 and an IP that starts as an empty string.
 */
using System;

using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using LorriLor.PRC_GH_Methods;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    #region Data Classes
    public class PRC_SunriseInputData
    {
        public PRC_CommandData cmd = new PRC_CommandData();
        public Int32 port = 4915;
        public string IP = "";
        public PRC_SunriseInputData()
        {
        }
    }
    #endregion
}
