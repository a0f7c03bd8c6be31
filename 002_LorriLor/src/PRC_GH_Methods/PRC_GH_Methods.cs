using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using LorriLor.PRC_IOClasses;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Static;
using Rhino.Geometry;
using PRC = LorvaLin.Geometry;

namespace LorriLor.PRC_GH_Methods
{
    /// <summary>
    /// Conversions between the host's geometry (Rhino.Geometry) and the core's (LorvaLin.Geometry),
    /// list-to-goo helpers, input lookup and the licence-gated component exposure.
    /// </summary>
    public static class PRC_GH_Methods
    {
        #region host to core
        public static PRC.Point3d PRC_RHtoPRC_Point(this Point3d p) => new PRC.Point3d(p.X, p.Y, p.Z);
        public static PRC.Vector3d PRC_RHtoPRC_Vector(this Vector3d v) => new PRC.Vector3d(v.X, v.Y, v.Z);
        public static PRC.Plane PRC_RHtoPRC_Plane(this Plane p) =>
            new PRC.Plane { Origin = p.Origin.PRC_RHtoPRC_Point(), XAxis = p.XAxis.PRC_RHtoPRC_Vector(), YAxis = p.YAxis.PRC_RHtoPRC_Vector(), ZAxis = p.ZAxis.PRC_RHtoPRC_Vector() };
        public static PRC.Color PRC_RHtoPRC_Color(this Color c) => PRC.Color.FromArgb(c.A, c.R, c.G, c.B);

        /// <summary>The mesh's vertices and faces, in the given colour (the mesh's gray without one).</summary>
        public static PRC.Mesh PRC_RHtoPRC_Mesh(this Mesh mesh, PRC.Color color = null)
        {
            var m = new PRC.Mesh();
            if (color != null) m.color = color;
            foreach (var v in mesh.Vertices) m.vertices.Add(new PRC.Point3d(v.X, v.Y, v.Z));
            foreach (var f in mesh.Faces) m.faces.Add(f.IsQuad ? new[] { f.A, f.B, f.C, f.D } : new[] { f.A, f.B, f.C });
            m.hash = GenerateHash.Next(short.MaxValue);
            return m;
        }

        /// <summary>A transform as the core's row-vector matrix.</summary>
        public static LorvaLin.PRC_MathSharpDX.Matrix PRC_RHtoPRC_Xform(this Transform t)
        {
            var xf = new PRC.Transform();
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++) xf[r, c] = t[r, c];
            return (LorvaLin.PRC_MathSharpDX.Matrix)xf;
        }
        #endregion

        /// <summary>A root-frame value typed in a menu box; a decimal comma is read as a point.</summary>
        public static double PRC_ParseRootValue(string val) => System.Convert.ToDouble(val.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);

        #region core to host
        public static Point3d PRC_PRCtoRH_Point(this PRC.Point3d p) => new Point3d(p.X, p.Y, p.Z);
        public static List<Point3d> PRC_PRCtoRH_Points(this IEnumerable<PRC.Point3d> points) => points.Select(p => p.PRC_PRCtoRH_Point()).ToList();
        public static Vector3d PRC_PRCtoRH_Vector(this PRC.Vector3d v) => new Vector3d(v.X, v.Y, v.Z);
        public static Plane PRC_PRCtoRH_Plane(this PRC.Plane p) =>
            new Plane { Origin = p.Origin.PRC_PRCtoRH_Point(), XAxis = p.XAxis.PRC_PRCtoRH_Vector(), YAxis = p.YAxis.PRC_PRCtoRH_Vector(), ZAxis = p.ZAxis.PRC_PRCtoRH_Vector() };
        /// <summary>No colour (null) shows as gray.</summary>
        public static Color PRC_PRCtoRH_Color(this PRC.Color c) => c == null ? Color.Gray : Color.FromArgb(c.A, c.R, c.G, c.B);
        public static Polyline PRC_PRCtoRH_Polyline(this PRC.Polyline pl) => new Polyline(pl.PRC_PRCtoRH_Points());

        /// <summary>
        /// The mesh in its own frame (its placement, position, not applied: the displays place it),
        /// with its colour on every vertex.
        /// </summary>
        public static Mesh PRC_PRCtoRH_Mesh(this PRC.Mesh mesh)
        {
            var m = new Mesh();
            foreach (var v in mesh.vertices) m.Vertices.Add(v.X, v.Y, v.Z);
            foreach (var f in mesh.faces)
            {
                if (f.Length == 4) m.Faces.AddFace(f[0], f[1], f[2], f[3]);
                else if (f.Length == 3) m.Faces.AddFace(f[0], f[1], f[2]);
            }
            m.VertexColors.CreateMonotoneMesh(mesh.color.PRC_PRCtoRH_Color());
            return m;
        }

        public static PRC_GH_AnalysisData PRC_PRCtoRH_AnalysisData(this PRC_AnalysisData data) =>
            new PRC_GH_AnalysisData(data.axisvallist, data.collvallist, data.outofrangevallist, data.iovallist, data.cmdidlist, data.timelist,
                data.outpllist?.Select(l => l.Select(p => p.PRC_PRCtoRH_Plane()).ToList()).ToList(), data.taglist, data.currentindex, data.KRL, data.singularitylist);
        #endregion

        #region lists to goo
        public static List<GH_Number> PRC_GH_DbltoGHNumber(this IEnumerable<double> values) => values.Select(v => new GH_Number(v)).ToList();
        public static List<GH_String> PRC_GH_StrtoGHStr(this IEnumerable<string> values) => values.Select(v => new GH_String(v)).ToList();
        public static List<GH_Plane> PRC_GH_PlntoGHPln(this IEnumerable<Plane> values) => values.Select(v => new GH_Plane(v)).ToList();
        #endregion

        /// <summary>Index of the input with this nickname or name, -1 when there is none.</summary>
        public static int PRC_GH_GetInputParam(GH_ComponentParamServer parameters, string nickname, string name) =>
            parameters.Input.FindIndex(p => p.NickName == nickname || p.Name == name);

        /// <summary>True only for a member licence (as the licence check returns it).</summary>
        public static bool PRC_GH_MemberCheck()
        {
            var status = PRC_LicenseCheck.CheckLicense;
            return status == PRC_LicenseStatus.member || status == PRC_LicenseStatus.node;
        }

        /// <summary>The exposure asked for when the licence check finds a licence (trial included), hidden otherwise.</summary>
        public static GH_Exposure PRC_GH_SetComponentExposure(GH_Exposure exposure) =>
            PRC_LicenseCheck.CheckLicense != PRC_LicenseStatus.error_license_expired ? exposure : GH_Exposure.hidden;

        /// <summary>Internal tools: the exposure asked for for members only, hidden otherwise.</summary>
        public static GH_Exposure PRC_GH_SetInternalComponentExposure(GH_Exposure exposure) =>
            PRC_GH_MemberCheck() ? exposure : GH_Exposure.hidden;
    }

    /// <summary>
    /// The host's customisation of the core's run (RunPRC calls its PRC_CheckCollisions). The host
    /// adds nothing of its own here: the core's collision check runs.
    /// </summary>
    public class PRC_GH_HostCustomization : PRC_HostCustomizationMethods { }
}
