using System;
using System.Collections.Generic;
using LorvaLin.Geometry;
using LorvaLin.Geometry.Intersect;
using LorvaLin.PRC_Methods;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    public class GeometryTests
    {
        static void Near(Point3d expected, Point3d actual, double tol = 1e-9)
        {
            Assert.True(expected.DistanceTo(actual) < tol, $"expected {expected}, got {actual}");
        }

        [Fact]
        public void PlaneToPlaneAndChangeBasisMapBetweenFrames()
        {
            var a = new Plane(new Point3d(10, 0, 0), new Vector3d(0, 1, 0), new Vector3d(-1, 0, 0));   // rotated 90° about Z
            var b = new Plane(new Point3d(0, 0, 5), new Vector3d(1, 0, 0), new Vector3d(0, 0, 1));     // XZ frame raised by 5

            // A point one unit along a's X axis lands one unit along b's X axis.
            var p = new Point3d(10, 1, 0);
            var moved = p.Transform(Transform.PlaneToPlane(a, b));
            Near(new Point3d(1, 0, 5), moved);
            Near(p, moved.Transform(Transform.PlaneToPlane(b, a)));

            // World coordinates of p become its coordinates in frame a, and back.
            var local = p.Transform(Transform.ChangeBasis(Plane.WorldXY, a));
            Near(new Point3d(1, 0, 0), local);
            Near(p, local.Transform(Transform.ChangeBasis(a, Plane.WorldXY)));
        }

        [Fact]
        public void RotationAboutAnAxisThroughAPoint()
        {
            var r = Transform.Rotation(Math.PI / 2, Vector3d.ZAxis, new Point3d(1, 1, 0));
            Near(new Point3d(1, 2, 3), new Point3d(2, 1, 3).Transform(r));
            var pl = Plane.WorldXY;
            pl.Rotate(Math.PI, Vector3d.XAxis, Point3d.Origin);
            Assert.Equal(-1, pl.ZAxis.Z, 9);
            Assert.Equal(1, Plane.WorldXY.ZAxis.Z, 9);          // WorldXY is a fresh instance
        }

        [Fact]
        public void SignedVectorAngleInAPlane()
        {
            Assert.Equal(Math.PI / 2, Vector3d.VectorAngle(Vector3d.XAxis, Vector3d.YAxis, Plane.WorldXY), 9);
            Assert.Equal(3 * Math.PI / 2, Vector3d.VectorAngle(Vector3d.YAxis, Vector3d.XAxis, Plane.WorldXY), 9);
            // Components out of the plane do not count.
            Assert.Equal(Math.PI / 2, Vector3d.VectorAngle(new Vector3d(1, 0, 5), new Vector3d(0, 1, -3), Plane.WorldXY), 9);
        }

        [Fact]
        public void LineSphereIntersection()
        {
            var s = new Sphere(Point3d.Origin, 2);
            Assert.Equal(2, Intersection.LineSphere(new Line(new Point3d(-5, 0, 0), new Point3d(5, 0, 0)), s, out var p1, out var p2));
            Near(new Point3d(-2, 0, 0), p1.Value);
            Near(new Point3d(2, 0, 0), p2.Value);
            Assert.Equal(1, Intersection.LineSphere(new Line(new Point3d(-5, 2, 0), new Point3d(5, 2, 0)), s, out p1, out p2));
            Near(new Point3d(0, 2, 0), p1.Value);
            Assert.Equal(0, Intersection.LineSphere(new Line(new Point3d(-5, 3, 0), new Point3d(5, 3, 0)), s, out p1, out p2));
            Assert.Null(p1);
            Assert.Null(p2);
        }

        [Fact]
        public void PolylinePointAtAndClosestParameter()
        {
            var pl = new Polyline(new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0) });
            Near(new Point3d(10, 5, 0), pl.PointAt(1.5));
            Near(new Point3d(2.5, 0, 0), pl.PointAt(0.25));
            Assert.Equal(1.3, pl.ClosestParameter(new Point3d(12, 3, 0), false), 9);
            Assert.Equal(3, pl.Length);
            Assert.Equal(20, pl.CurveLength(), 9);
        }

        [Fact]
        public void MeshCollectionRoundTripsThroughJson()
        {
            var m = Mesh.SingleFace(2);
            m.color = Color.Red;
            m.Transform(Transform.Translation(0, 0, 7));
            var mc = new PRC_MeshCollection(new List<Mesh> { m }, new List<Mesh> { Mesh.SingleFace(1) }, "part");
            string json = JsonConvert.SerializeObject(new List<PRC_SerializableMeshCollection> { new PRC_SerializableMeshCollection(mc) });

            var back = AuxMethods.PRC_DeserializeMeshCollectionList(json)[0];
            Assert.Equal("part", back.name);
            var hi = back.GetHighResMesh()[0];
            Assert.Equal(4, hi.vertices.Count);
            Assert.Equal(new[] { 0, 1, 2, 3 }, hi.faces[0]);
            Near(new Point3d(1, 1, 7), hi.vertices[2]);         // the placement was written into the vertices
            Assert.Equal(255, hi.color.R);
            Assert.Single(back.GetLowResMesh());
        }
    }
}
