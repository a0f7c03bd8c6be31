using System;
using System.Collections.Generic;
using System.Linq;

namespace LorvaLin.Geometry
{
    /// <summary>
    /// A list of points joined by straight segments, with a display colour. Parameters run in index
    /// space: 0 is the first point, Count - 1 the last, 1.5 the middle of the second segment.
    /// Length is the point count, the upper bound of that parameter space plus one.
    /// </summary>
    public class Polyline : List<Point3d>
    {
        public Color color;
        /// <summary>Indices of the points that came from the command's own targets.</summary>
        public List<int> mainindices = new List<int>();

        public Polyline() { }
        public Polyline(IEnumerable<Point3d> points) : base(points) { }
        public Polyline(Polyline other) : base(other) { color = other.color; mainindices = new List<int>(other.mainindices); }
        public Polyline(Color color) { this.color = color; }

        public int Length => Count;

        /// <summary>Sum of the segment lengths.</summary>
        public double CurveLength()
        {
            double l = 0;
            for (int i = 1; i < Count; i++) l += this[i - 1].DistanceTo(this[i]);
            return l;
        }

        public Point3d PointAt(double t)
        {
            if (Count == 0) return Point3d.Origin;
            if (t <= 0) return this[0];
            if (t >= Count - 1) return this[Count - 1];
            int i = (int)Math.Floor(t);
            return new Line(this[i], this[i + 1]).PointAt(t - i);
        }

        /// <summary>Parameter of the point on the polyline closest to p.</summary>
        public double ClosestParameter(Point3d p, bool unused = false)
        {
            if (Count < 2) return 0;
            double best = 0, bestd = double.MaxValue;
            for (int i = 0; i < Count - 1; i++)
            {
                var seg = new Line(this[i], this[i + 1]);
                double t = Math.Max(0, Math.Min(1, seg.ClosestParameter(p)));
                double d = seg.PointAt(t).DistanceTo(p);
                if (d < bestd) { bestd = d; best = i + t; }
            }
            return best;
        }

        public bool Transform(Transform xf)
        {
            for (int i = 0; i < Count; i++) this[i] = this[i].Transform(xf);
            return true;
        }

        /// <summary>Removes points closer than tolerance to the line through their neighbours; returns how many.</summary>
        public int ReduceSegments(double tolerance)
        {
            int removed = 0;
            for (int i = 1; i < Count - 1;)
            {
                var l = new Line(this[i - 1], this[i + 1]);
                if (l.ClosestPoint(this[i], true).DistanceTo(this[i]) <= tolerance) { RemoveAt(i); removed++; }
                else i++;
            }
            return removed;
        }

        public static Polyline SetColor(Polyline pl, Color color)
        {
            pl.color = color;
            return pl;
        }

        public static IEnumerable<Polyline> SetColor(List<Polyline> pls, Color color) => pls.Select(p => SetColor(p, color));
    }
}
