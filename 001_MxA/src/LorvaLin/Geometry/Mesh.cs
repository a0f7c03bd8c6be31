using System;
using System.Collections.Generic;
using System.Linq;

namespace LorvaLin.Geometry
{
    /// <summary>
    /// Display and collision geometry: vertices and faces (3 or 4 vertex indices) given relative to
    /// WorldXY, placed in the world by position. Transform moves the placement only; Bake writes the
    /// placement into the vertices and resets it to WorldXY.
    /// </summary>
    public class Mesh
    {
        public List<Point3d> vertices = new List<Point3d>();
        public List<int[]> faces = new List<int[]>();
        public Plane position = Plane.WorldXY;
        /// <summary>Opaque gray until a colour is given (the displays read every mesh's colour).</summary>
        public Color color = Color.Gray;
        public int hash;

        /// <summary>The vertices where the mesh stands in the world.</summary>
        public List<Point3d> WorldVertices()
        {
            var xf = Geometry.Transform.PlaneToPlane(Plane.WorldXY, position);
            return vertices.Select(v => v.Transform(xf)).ToList();
        }

        public Mesh DuplicateMesh() => new Mesh
        {
            vertices = new List<Point3d>(vertices),
            faces = faces.Select(f => (int[])f.Clone()).ToList(),
            position = new Plane(position),
            color = color == null ? null : new Color(color),
            hash = hash
        };

        /// <summary>A copy that shares vertices and faces but has its own placement.</summary>
        public Mesh SoftDuplicate() => new Mesh { vertices = vertices, faces = faces, position = new Plane(position), color = color, hash = hash };

        public void Transform(Transform xf) => position.Transform(xf);

        public void Bake()
        {
            vertices = WorldVertices();
            position = Plane.WorldXY;
        }

        /// <summary>Adds the other mesh where it stands in the world, expressed in this mesh's placement; an empty mesh takes its colour.</summary>
        public void Append(Mesh other)
        {
            if (other == null) return;
            if (faces.Count == 0 && other.color != null) color = other.color;
            var toLocal = Geometry.Transform.PlaneToPlane(position, Plane.WorldXY);
            int offset = vertices.Count;
            vertices = vertices.Concat(other.WorldVertices().Select(v => v.Transform(toLocal))).ToList();
            faces = faces.Concat(other.faces.Select(f => f.Select(i => i + offset).ToArray())).ToList();
        }

        /// <summary>One square face of the given edge length, centred on the origin in the XY plane.</summary>
        public static Mesh SingleFace(double size)
        {
            double h = size / 2;
            return new Mesh
            {
                vertices = new List<Point3d> { new Point3d(-h, -h, 0), new Point3d(h, -h, 0), new Point3d(h, h, 0), new Point3d(-h, h, 0) },
                faces = new List<int[]> { new[] { 0, 1, 2, 3 } }
            };
        }

        /// <summary>Number of pieces whose faces share no vertex with each other.</summary>
        public int DisjointMeshCount
        {
            get
            {
                var parent = Enumerable.Range(0, vertices.Count).ToArray();
                Func<int, int> find = null;
                find = i => parent[i] == i ? i : (parent[i] = find(parent[i]));
                foreach (var f in faces)
                    for (int k = 1; k < f.Length; k++) parent[find(f[k])] = find(f[0]);
                return faces.Select(f => find(f[0])).Distinct().Count();
            }
        }
    }

    /// <summary>The meshes of one part, in high and low resolution.</summary>
    public class PRC_MeshCollection
    {
        public List<Mesh> highresmesh = new List<Mesh>();
        public List<Mesh> lowresmesh = new List<Mesh>();
        public string name = "";

        public PRC_MeshCollection() { }
        /// <summary>The one mesh serves both resolutions.</summary>
        public PRC_MeshCollection(Mesh mesh) { Add(mesh, mesh.DuplicateMesh()); }
        public PRC_MeshCollection(List<Mesh> highres, List<Mesh> lowres, string name)
        {
            highresmesh = highres; lowresmesh = lowres; this.name = name;
        }

        public void Add(Mesh highres, Mesh lowres)
        {
            highresmesh.Add(highres);
            lowresmesh.Add(lowres);
        }

        public void Add(Mesh mesh, bool isHighRes) => (isHighRes ? highresmesh : lowresmesh).Add(mesh);

        public List<Mesh> GetHighResMesh() => highresmesh;
        public List<Mesh> GetLowResMesh() => lowresmesh;

        public PRC_MeshCollection DuplicateMesh() =>
            new PRC_MeshCollection(highresmesh.Select(m => m.DuplicateMesh()).ToList(), lowresmesh.Select(m => m.DuplicateMesh()).ToList(), name);

        public PRC_MeshCollection SoftDuplicateMesh() =>
            new PRC_MeshCollection(highresmesh.Select(m => m.SoftDuplicate()).ToList(), lowresmesh.Select(m => m.SoftDuplicate()).ToList(), name);

        public void Transform(Transform xf)
        {
            foreach (var m in highresmesh.Concat(lowresmesh).Distinct()) m.Transform(xf);
        }

        public void Bake()
        {
            foreach (var m in highresmesh.Concat(lowresmesh).Distinct()) m.Bake();
        }

        /// <summary>Scales the vertices about the world origin (after baking the placement).</summary>
        public void Scale(Vector3d factors)
        {
            var xf = Geometry.Transform.Scale(factors);
            foreach (var m in highresmesh.Concat(lowresmesh).Distinct())
            {
                m.Bake();
                m.vertices = m.vertices.Select(v => v.Transform(xf)).ToList();
            }
        }

        /// <summary>Merges the mesh into the first mesh of each resolution (one is added when there is none).</summary>
        public void Append(Mesh mesh)
        {
            if (highresmesh.Count == 0) highresmesh.Add(new Mesh());
            if (lowresmesh.Count == 0) lowresmesh.Add(new Mesh());
            highresmesh[0].Append(mesh);
            if (!ReferenceEquals(lowresmesh[0], highresmesh[0])) lowresmesh[0].Append(mesh);
        }

        public void Append(PRC_MeshCollection other)
        {
            foreach (var m in other.highresmesh) { if (highresmesh.Count == 0) highresmesh.Add(new Mesh()); highresmesh[0].Append(m); }
            foreach (var m in other.lowresmesh) { if (lowresmesh.Count == 0) lowresmesh.Add(new Mesh()); lowresmesh[0].Append(m); }
        }
    }

    /// <summary>
    /// The JSON form of a PRC_MeshCollection: each mesh as flat vertex coordinates (x, y, z, ...),
    /// flat face indices with a leading vertex count per face, and an ARGB colour.
    /// </summary>
    public class PRC_SerializableMeshCollection
    {
        public class SerializableMesh
        {
            public List<double> vertices = new List<double>();
            public List<int> faces = new List<int>();
            public int[] argb;

            public SerializableMesh() { }
            public SerializableMesh(Mesh m)
            {
                foreach (var v in m.WorldVertices()) { vertices.Add(v.X); vertices.Add(v.Y); vertices.Add(v.Z); }
                foreach (var f in m.faces) { faces.Add(f.Length); faces.AddRange(f); }
                if (m.color != null) argb = new[] { m.color.A, m.color.R, m.color.G, m.color.B };
            }

            public Mesh ToMesh()
            {
                var m = new Mesh();
                for (int i = 0; i + 2 < vertices.Count; i += 3) m.vertices.Add(new Point3d(vertices[i], vertices[i + 1], vertices[i + 2]));
                for (int i = 0; i < faces.Count; i += faces[i] + 1) m.faces.Add(faces.Skip(i + 1).Take(faces[i]).ToArray());
                if (argb != null && argb.Length == 4) m.color = Color.FromArgb(argb[0], argb[1], argb[2], argb[3]);
                return m;
            }
        }

        public string name = "";
        public List<SerializableMesh> highres = new List<SerializableMesh>();
        public List<SerializableMesh> lowres = new List<SerializableMesh>();

        public PRC_SerializableMeshCollection() { }
        public PRC_SerializableMeshCollection(PRC_MeshCollection mc)
        {
            name = mc.name;
            highres = mc.highresmesh.Select(m => new SerializableMesh(m)).ToList();
            lowres = mc.lowresmesh.Select(m => new SerializableMesh(m)).ToList();
        }

        public PRC_MeshCollection ExtractMeshCollection() =>
            new PRC_MeshCollection(highres.Select(m => m.ToMesh()).ToList(), lowres.Select(m => m.ToMesh()).ToList(), name);
    }
}
