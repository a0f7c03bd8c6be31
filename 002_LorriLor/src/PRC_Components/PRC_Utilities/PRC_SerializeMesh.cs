/*
 * Turns groups of Rhino meshes into PRC mesh collections, one collection per input group, each
 * holding high and low resolution meshes. Each mesh is converted with a single colour taken from
 * its first vertex colour, or gray if it has none. The collections are wrapped as serializable
 * objects, written as JSON to the given path and returned as text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using LorvaLin.Geometry;
using LorriLor.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    /// <summary>
    /// PRC: Serializes high and low resolution meshes to a JSON file.
    /// </summary>
    public class PRC_SerializeMesh : GH_Component
    {
        public PRC_SerializeMesh() :
        base("Serialize Mesh", "MESH", "Serializes a number of meshes to a list of PRC_MeshCollection.", "KUKA|prc", "07 | Internal")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGroupParameter("HighresMesh", "HIGH", "HighresMesh", GH_ParamAccess.tree);
            pManager.AddGroupParameter("LowresMesh", "LOW", "LowresMesh", GH_ParamAccess.tree);
            pManager.AddTextParameter("Save Path", "PATH", "Save Path", GH_ParamAccess.item);
            pManager[1].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Mesh", "MESH", "Mesh.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_GeometryGroup> inputMeshes_high = new List<GH_GeometryGroup>();
            List<GH_GeometryGroup> inputMeshes_low = new List<GH_GeometryGroup>();

            string savePath = "";

            // High resolution meshes and the save path are required, while the low resolution
            // input is optional and may stay empty.
            if (!DA.GetDataList(0, inputMeshes_high)) return;
            if (!DA.GetDataList(1, inputMeshes_low)) ;
            if (!DA.GetData(2, ref savePath)) return;

            List<PRC_MeshCollection> meshColls = new List<PRC_MeshCollection>();
            // Groups are paired by index only when the counts match. For example, 3 high groups
            // and no connected low input fall into this branch, and each high mesh fills both the
            // high and the low slot of its collection.
            if (inputMeshes_high.Count != inputMeshes_low.Count)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "You did not provide the same number of high and low meshes. Using only high res meshes.");
                for (int i = 0; i < inputMeshes_high.Count; i++)
                {
                    Rhino.Geometry.Mesh GH_mesh;
                    Color mesh_colour;
                    PRC_MeshCollection meshColl = new PRC_MeshCollection();

                    // Each object in a group is cast to GH_Mesh, so a group that holds any other
                    // geometry raises an InvalidCastException.
                    foreach (var g in inputMeshes_high[i].Objects)
                    {
                        GH_mesh = ((GH_Mesh)g).Value;
                        // A single colour stands for the whole mesh, taken from the first vertex
                        // colour when present. For example, a mesh without vertex colours is
                        // converted as gray.
                        mesh_colour = Color.Gray;
                        if (GH_mesh.VertexColors != null)
                        {
                            if (GH_mesh.VertexColors.Count > 0)
                            {
                                mesh_colour = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(GH_mesh.VertexColors[0]);
                            }
                        }

                        Mesh prc_Mesh = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(GH_mesh, mesh_colour);
                        meshColl.Add(prc_Mesh, isHighRes: true);
                        // The low slot receives the result of DuplicateMesh on the converted mesh
                        // rather than the same object that sits in the high slot.
                        meshColl.Add(prc_Mesh.DuplicateMesh(), isHighRes: false);
                    }

                    meshColls.Add(meshColl);
                }
            }
            else
            {
                // With equal group counts, high group i and low group i form collection i. The
                // numbers of meshes inside the two paired groups are not compared.
                for (int i = 0; i < inputMeshes_high.Count; i++)
                {
                    Rhino.Geometry.Mesh GH_mesh_high;
                    Rhino.Geometry.Mesh GH_mesh_low;
                    Color mesh_colour_high;
                    Color mesh_colour_low;
                    PRC_MeshCollection meshColl = new PRC_MeshCollection();

                    foreach (var g in inputMeshes_high[i].Objects)
                    {
                        GH_mesh_high = ((GH_Mesh)g).Value;
                        mesh_colour_high = Color.Gray;
                        if (GH_mesh_high.VertexColors != null)
                        {
                            if (GH_mesh_high.VertexColors.Count > 0)
                            {
                                mesh_colour_high = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(GH_mesh_high.VertexColors[0]);
                            }
                        }

                        Mesh prc_Mesh_high = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(GH_mesh_high, mesh_colour_high);
                        meshColl.Add(prc_Mesh_high, isHighRes: true);
                    }

                    foreach (var g in inputMeshes_low[i].Objects)
                    {
                        GH_mesh_low = ((GH_Mesh)g).Value;
                        mesh_colour_low = Color.Gray;
                        if (GH_mesh_low.VertexColors != null)
                        {
                            if (GH_mesh_low.VertexColors.Count > 0)
                            {
                                mesh_colour_low = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(GH_mesh_low.VertexColors[0]);
                            }
                        }

                        Mesh prc_Mesh_low = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(GH_mesh_low, mesh_colour_low);
                        meshColl.Add(prc_Mesh_low, isHighRes: false);
                    }

                    meshColls.Add(meshColl);
                }
            }

            // Each collection is wrapped as a PRC_SerializableMeshCollection before JsonConvert
            // turns the whole list into a JSON array.
            List<PRC_SerializableMeshCollection> serializable_meshCol = new List<PRC_SerializableMeshCollection>();
            foreach (var item in meshColls)
            {
                serializable_meshCol.Add(new PRC_SerializableMeshCollection(item));
            }
            string data = JsonConvert.SerializeObject(serializable_meshCol);
            // File.WriteAllText creates or replaces the file at savePath on every solution, and an
            // invalid path or missing folder throws.
            System.IO.File.WriteAllText(savePath, data);

            // The same JSON text that was written to disk is also sent to the output.
            DA.SetData(0, data);
        }

        /// <summary>
        /// The exposure level is passed through a shared helper, which decides how this component
        /// is listed.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetInternalComponentExposure(GH_Exposure.secondary);
        protected override System.Drawing.Bitmap Icon => Properties.Resources.prcframe;
        public override Guid ComponentGuid => new Guid("{cb29d59c-661a-41fb-9664-8cd5d12222ba}");
    }
}
