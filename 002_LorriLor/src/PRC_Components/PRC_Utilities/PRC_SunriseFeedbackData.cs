/*
 * Holds one feedback record with the axis position as command data, the Cartesian pose as a plane,
 * the force vector as a polyline and an integer buffer value.
 */
using System;

using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using LorriLor.PRC_GH_Methods;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    #region Data Classes
    public class PRC_SunriseFeedbackData
    {
        public PRC_CommandData axispos;
        public Plane cartpos;
        public Polyline forcevec;
        public Int32 buffer;
        public PRC_SunriseFeedbackData()
        {
        }
    }
    #endregion
}
