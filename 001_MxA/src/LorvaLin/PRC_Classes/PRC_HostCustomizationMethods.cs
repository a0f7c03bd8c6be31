using System.Collections.Generic;
using System.Linq;
using LorvaLin.Geometry;

namespace LorvaLin.PRC_Classes
{
    /// <summary>
    /// The steps of a run that a host program may replace (002 derives its own). RunPRC hands it the
    /// computed program.
    /// </summary>
    public class PRC_HostCustomizationMethods
    {
        /// <summary>
        /// Collision check. Every command gets an iscollision flag set (all zero when clear). With
        /// settings.checkallcolls and collision meshes given, the active tool's meshes are placed on
        /// each command's target plane (the tool's TCP, stored at the origin with X and Y reversed as
        /// the tool builders store it, lands on the target); a command whose tool meshes cross a
        /// collision mesh gets index_val and a06_val set to 1.
        /// </summary>
        public virtual List<PRC_CommandData> PRC_CheckCollisions(List<PRC_CommandData> cmds, PRC_RobotData robot, PRC_GUISettings settings, List<Mesh> collisionmeshes)
        {
            var obstacles = settings.checkallcolls && collisionmeshes != null
                ? collisionmeshes.Where(m => m != null).Select(Triangles).Where(t => t.Count > 0).ToList()
                : new List<List<Point3d[]>>();
            var tcp = new Plane(Point3d.Origin, new Vector3d(-1, 0, 0), new Vector3d(0, -1, 0));
            foreach (var cmd in cmds)
            {
                if (cmd.iscollision == null) cmd.iscollision = new PRC_AxVals();
                if (obstacles.Count == 0) continue;
                Plane target = cmd.LINPTPMove?.pln_tool ?? cmd.PTPAxisMove?.pln_tool ?? cmd.SPLCIRmove?.pln_tool?.LastOrDefault();
                PRC_ToolState ts = cmd.LINPTPMove?.toolstate ?? cmd.PTPAxisMove?.toolstate ?? cmd.SPLCIRmove?.toolstate;
                if (target == null || target == Plane.Unset || ts?.tooldata?.toolgeo == null || ts.tooldata.toolgeo.Count == 0) continue;
                var geo = ts.tooldata.toolgeo[System.Math.Min(System.Math.Max(ts.toolstate, 0), ts.tooldata.toolgeo.Count - 1)].DuplicateMesh();
                geo.Transform(Transform.PlaneToPlane(tcp, target));
                var tool = geo.GetHighResMesh().SelectMany(Triangles).ToList();
                if (obstacles.Any(o => Intersects(tool, o)))
                {
                    cmd.iscollision.index_val = 1;
                    cmd.iscollision.a06_val = 1;
                }
            }
            return cmds;
        }

        /// <summary>The mesh's faces in world coordinates, quads split in two.</summary>
        static List<Point3d[]> Triangles(Mesh m)
        {
            var v = m.WorldVertices();
            var tris = new List<Point3d[]>();
            foreach (var f in m.faces)
                for (int k = 1; k + 1 < f.Length; k++)
                    tris.Add(new[] { v[f[0]], v[f[k]], v[f[k + 1]] });
            return tris;
        }

        static bool Intersects(List<Point3d[]> a, List<Point3d[]> b) =>
            a.Any(ta => b.Any(tb => EdgeCrosses(ta, tb) || EdgeCrosses(tb, ta)));

        /// <summary>True when an edge of triangle a passes through triangle b.</summary>
        static bool EdgeCrosses(Point3d[] a, Point3d[] b)
        {
            for (int i = 0; i < 3; i++)
                if (SegmentTriangle(a[i], a[(i + 1) % 3], b)) return true;
            return false;
        }

        static bool SegmentTriangle(Point3d p, Point3d q, Point3d[] t)
        {
            const double eps = 1e-12;
            Vector3d d = q - p, e1 = t[1] - t[0], e2 = t[2] - t[0];
            Vector3d h = Vector3d.CrossProduct(d, e2);
            double det = e1.Dot(h);
            if (System.Math.Abs(det) < eps) return false;
            Vector3d s = p - t[0];
            double u = s.Dot(h) / det;
            if (u < 0 || u > 1) return false;
            Vector3d qv = Vector3d.CrossProduct(s, e1);
            double v = d.Dot(qv) / det;
            if (v < 0 || u + v > 1) return false;
            double w = e2.Dot(qv) / det;
            return w >= 0 && w <= 1;
        }
    }
}
