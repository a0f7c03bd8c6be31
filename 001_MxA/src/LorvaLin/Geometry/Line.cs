using System;
using System.Collections.Generic;

namespace LorvaLin.Geometry
{
    /// <summary>A straight segment from From to To; parameters run 0..1 along it.</summary>
    public struct Line
    {
        public Point3d From;
        public Point3d To;

        public Line(Point3d from, Point3d to) { From = from; To = to; }

        public double Length => From.DistanceTo(To);
        public Vector3d Direction => To - From;

        public Point3d PointAt(double t) => From + Direction * t;

        /// <summary>Parameter of the closest point on the infinite line.</summary>
        public double ClosestParameter(Point3d p)
        {
            Vector3d d = Direction;
            double dd = d.Dot(d);
            return dd == 0 ? 0 : (p - From).Dot(d) / dd;
        }

        public Point3d ClosestPoint(Point3d p, bool limitToFiniteSegment)
        {
            double t = ClosestParameter(p);
            if (limitToFiniteSegment) t = Math.Max(0, Math.Min(1, t));
            return PointAt(t);
        }

        public bool Transform(Transform xf)
        {
            From = From.Transform(xf);
            To = To.Transform(xf);
            return true;
        }
    }

    public struct Sphere
    {
        public Point3d Center;
        public double Radius;
        public Sphere(Point3d center, double radius) { Center = center; Radius = radius; }
    }
}

namespace LorvaLin.Geometry.Intersect
{
    public static class Intersection
    {
        /// <summary>
        /// Intersects the infinite line with the sphere. Returns the number of hits (0, 1 or 2); the
        /// points not hit are null. With one hit both points are the same.
        /// </summary>
        public static int LineSphere(Line line, Sphere sphere, out Point3d? intersectionPoint1, out Point3d? intersectionPoint2)
        {
            intersectionPoint1 = null;
            intersectionPoint2 = null;
            Vector3d d = line.Direction;
            Vector3d f = line.From - sphere.Center;
            double a = d.Dot(d), b = 2 * f.Dot(d), c = f.Dot(f) - sphere.Radius * sphere.Radius;
            if (a == 0) return 0;
            double disc = b * b - 4 * a * c;
            if (disc < 0) return 0;
            if (disc == 0)
            {
                intersectionPoint1 = intersectionPoint2 = line.PointAt(-b / (2 * a));
                return 1;
            }
            double sq = Math.Sqrt(disc);
            intersectionPoint1 = line.PointAt((-b - sq) / (2 * a));
            intersectionPoint2 = line.PointAt((-b + sq) / (2 * a));
            return 2;
        }
    }
}
