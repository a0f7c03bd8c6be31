/*
 * Declares two plain data holders made only of public fields, with no methods, constructors or
 * checks, so callers set and read each value directly.
 */
using System.Windows.Forms;

using LorvaLin;



using Grasshopper;

using Grasshopper.Kernel;

using Grasshopper.Kernel.Attributes;


using Rhino.Geometry;



using System.Resources;

using GH_IO.Serialization;

using Rhino.Geometry;

using Rhino.Geometry.Collections;


using System.Diagnostics.Tracing;

using Grasshopper.Kernel.Types;


using Grasshopper.GUI.Canvas;

using System.Windows;

using System.Xml.Xsl;


using LorriLor.PRC_Components.PRC_Utilities;



using Rhino;

using Grasshopper.Kernel.Parameters;

using Grasshopper.GUI;



using Rhino;

using GH_IO.Serialization;



using System.Drawing.Drawing2D;


namespace LorriLor.PRC_Components.PRC_Utilities
{
    /// <summary>
    /// Until assigned, type is null, pos and quantec are 0, link is false and solenoid is 0.0.
    /// </summary>
    public class FingerData
    {
        public string type;
        public int pos;
        public bool link;
        public double solenoid;
        public int quantec;
    }

    /// <summary>
    /// Has its own pos and link fields; it shares no base type with FingerData.
    /// </summary>
    public class PlectrumData
    {
        public int pos;
        public int vel;
        public bool link;
        public double wait;
    }

}
