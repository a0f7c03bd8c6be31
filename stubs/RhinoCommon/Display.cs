// Stand-in for the CAD host's display and input API (RhinoCommon's Rhino.Display and Rhino.Input):
// nothing is rendered here; the display pipeline records what it was asked to draw, and the number
// prompt has no user to ask, so it reports a cancel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.Display
{
    public class DisplayMaterial
    {
        public DisplayMaterial() { }
        public DisplayMaterial(Color diffuse) { Diffuse = diffuse; }
        public Color Diffuse { get; set; }
        public double Transparency { get; set; }
    }

    public class RhinoViewport { }

    /// <summary>Records the draw calls: what was drawn, in which colour.</summary>
    public class DisplayPipeline
    {
        public List<(string kind, object geometry, Color color)> Drawn { get; } = new List<(string, object, Color)>();
        public void DrawMeshShaded(Mesh mesh, DisplayMaterial material) => Drawn.Add(("mesh", mesh, material.Diffuse));
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color) => Drawn.Add(("polyline", polyline.ToList(), color));
        public void DrawPolyline(IEnumerable<Point3d> polyline, Color color, int thickness) => DrawPolyline(polyline, color);
    }

    public class DrawEventArgs : EventArgs
    {
        public DrawEventArgs(DisplayPipeline display) { Display = display; }
        public DisplayPipeline Display { get; }
    }

    public class CalculateBoundingBoxEventArgs : EventArgs
    {
        public BoundingBox BoundingBox { get; private set; } = BoundingBox.Empty;
        public void IncludeBoundingBox(BoundingBox box) { var b = BoundingBox; b.Union(box); BoundingBox = b; }
    }

    public class DisplayConduit
    {
        public bool Enabled { get; set; }
        protected virtual void PostDrawObjects(DrawEventArgs e) { }
        protected virtual void CalculateBoundingBox(CalculateBoundingBoxEventArgs e) { }
    }
}

namespace Rhino.Input
{
    public enum GetResult { Cancel, Nothing, Number }
}

namespace Rhino.Input.Custom
{
    /// <summary>The command-line number prompt. There is no command line here: Get reports Cancel.</summary>
    public class GetNumber
    {
        double number;
        public void SetCommandPrompt(string prompt) { }
        public void AcceptNothing(bool enable) { }
        public GetResult Get() => GetResult.Cancel;
        public double Number() => number;
    }
}
