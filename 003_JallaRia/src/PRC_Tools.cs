using JallaRia.Properties;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorvaLin.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using LorvaLin.PRC_Static;
namespace JallaRia
{
    public class PRC_Tools
    {
        /// <summary>
        /// Changes the active tool to a new one.
        /// </summary>
        /// <param name="newtool"></param>
        /// <returns></returns>
        public static PRC_CommandData PRC_ChangeTool(PRC_ToolData newtool)
        {
            // State 0 is passed along with the new tool.
            return new PRC_CommandData(new PRC_ChangeTool(newtool, 0));
        }

        /// <summary>
        /// Changes the state of the active tool.
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public static PRC_CommandData PRC_ChangeTool(int state)
        {
            // A null tool means the current tool is kept and only its state changes.
            return new PRC_CommandData(new PRC_ChangeTool(null, state));
        }

        /// <summary>
        /// Creates a tool from a set of arbitrary meshes positioned with a cartesian set of values relative to the TCP of the provided tool
        /// </summary>
        /// <param name="meshes"></param>
        /// <param name="toolvals"></param>
        /// <returns></returns>
        public static PRC_ToolData PRC_CustomTool(List<PRC_MeshCollection> meshes, PRC_CartesianVals toolvals, bool isExternal)
        {

            // The UID is drawn from GenerateHash.Next(32767), so it falls in the range that call
            // returns and is not checked against other tools; two tools can share one.
            int uid = GenerateHash.Next(32767);
            Transform transformation;

            var tpln = AuxMethods.PRC_CartToPLN(toolvals);

            if(isExternal)
            {
                // For an external tool the meshes are placed relative to a zero frame, so they are
                // only reoriented into the flange frame and not shifted by the tool values, while
                // the stored TCP still uses toolvals.
                tpln = AuxMethods.PRC_CartToPLN(new PRC_CartesianVals());
            }

            // The target plane has X along -X and Y along -Y of the world, so the meshes end up in
            // the flange frame rather than at the TCP.
            transformation = Transform.PlaneToPlane(tpln, new Plane(Point3d.Origin, new Vector3d(-1, 0, 0), new Vector3d(0, -1, 0)));

            for (int i = 0; i < meshes.Count; i++)
            {
                meshes[i].Transform(transformation);
                meshes[i].Bake();
            }

            // This runs after the transform loop, so the placeholder mesh is never transformed or
            // baked; later code can still read toolgeo[0] of any custom tool.
            if (meshes.Count == 0)
            {
                meshes.Add(new PRC_MeshCollection());
                meshes[0].highresmesh.Add(new Mesh());
            }


            return new PRC_ToolData("Custom Tool", toolvals, toolvals.index_val, meshes, isExternal, uid);
        }

        public static PRC_ToolData PRC_CustomTool(List<PRC_MeshCollection> meshes, PRC_Frame toolvals, bool isExternal)
        {

            int uid = GenerateHash.Next(32767);
            Transform transformation;

            // Unlike the overload taking cartesian values, there is no external case here, so the
            // frame always offsets the meshes.
            transformation = Transform.PlaneToPlane(AuxMethods.PRC_CartToPLN(toolvals.cartval), new Plane(Point3d.Origin, new Vector3d(-1, 0, 0), new Vector3d(0, -1, 0)));

            for (int i = 0; i < meshes.Count; i++)
            {
                meshes[i].Transform(transformation);
                meshes[i].Bake();
            }

            if (meshes.Count == 0)
            {
                meshes.Add(new PRC_MeshCollection());
                meshes[0].highresmesh.Add(new Mesh());
            }


            return new PRC_ToolData("Custom Tool", toolvals.cartval, toolvals.cartval.index_val, meshes, isExternal, uid);
        }

        /// <summary>
        /// This overload takes a plan and the ID of the tool.
        /// </summary>
        /// <param name="meshes">Collection of Orhto_Meshes.</param>
        /// <param name="toolpl">Tool Plane on Origin.</param>
        /// <param name="toolid">Tool ID</param>
        /// <param name="isExternal">Decides if the tool is external or mounted on the turntable</param>
        /// <returns></returns>
        public static PRC_ToolData PRC_CustomTool(List<PRC_MeshCollection> meshes, Plane toolpl, int toolid, bool isExternal)
        {
            int uid = GenerateHash.Next(32767);
            // The TCP values come from the plane itself, while the index is taken from toolid and
            // not from toolvals.
            PRC_CartesianVals toolvals = CodeGenMethods.PRC_PLNtoXYZABC(toolpl, true);
            // This target plane differs from the other overloads (X along +Z, Y along -Y), so
            // meshes given with a plane on the origin are oriented differently from meshes given
            // with cartesian values.
            Transform transformation = Transform.PlaneToPlane(toolpl, new Plane(Point3d.Origin, new Vector3d(0, 0, 1), new Vector3d(0, -1, 0)));

            for (int i = 0; i < meshes.Count; i++)
            {
                meshes[i].Transform(transformation);
                meshes[i].Bake();
            }

            if (meshes.Count == 0)
            {
                meshes.Add(new PRC_MeshCollection());
                meshes[0].highresmesh.Add(new Mesh());
            }

            return new PRC_ToolData("Custom Tool", toolvals, toolid, meshes, isExternal, uid);
        }

        /// <summary>
        /// This overload takes no arguments, and returns a tool that is coincidental with the Flange center.
        /// </summary>
        /// <returns></returns>
        public static PRC_ToolData PRC_Flange()
        {
            //Initialize the tool and the base orientation values

            PRC_CartesianVals toolvals = new PRC_CartesianVals(0, 0, 0, 0, 0, 0, 0);
            int uid = GenerateHash.Next(32767);

            return new PRC_ToolData("Flange", toolvals, 0, null, false, uid);
        }

        /// <summary>
        /// Generates an ELTE Spindle Tool with the tip's position to be at a distance from the Toolflange.
        /// The tooltip will be defined at 45* from the x axis on the XZ plane.
        /// </summary>
        /// <param name="toollength">Length of the tool measured from the Toolflange center to the TCP along the local X axis of the tool.</param>
        /// <param name="toolid">Tool Index in the Arm.</param>
        /// <returns></returns>
        public static PRC_ToolData PRC_ELTELegacy(double toollength, int toolid)
        {

            //Initialize the Geometry
            List<PRC_MeshCollection> mesh = AuxMethods.PRC_DeserializeMeshCollectionList(Resources.RT_ELTESpindleLegacy);

            //Initialize the tool and the base orientation values
            PRC_CartesianVals toolvals = new PRC_CartesianVals(128.17 + System.Math.Sin(System.Math.PI * .25) * toollength, 0, 378.31 + System.Math.Cos(System.Math.PI * .25) * toollength, 0, -45, 0, toolid);

            int uidx; // Generate UID for the Tool

            Transform transformation = Transform.PlaneToPlane(AuxMethods.PRC_CartToPLN(toolvals), new Plane(Point3d.Origin, new Vector3d(-1, 0, 0), new Vector3d(0, -1, 0)));

            for (int i = 0; i < mesh.Count; i++)
            {
                mesh[i].Transform(transformation);
                mesh[i].Bake();
            }

            uidx = GenerateHash.Next(32767);

            return new PRC_ToolData("ELTE Spindle", toolvals, toolid, mesh, false, uidx);
        }

        /// <summary>
        /// Generates a KUKA HSD 42/43 Spindle Tool with the tip's position to be at a distance from the Toolflange.
        /// The tooltip will be coincidental with the positive X axis of the Toolflange.
        /// </summary>
        /// <param name="toollength"></param>
        /// <param name="toolid"></param>
        /// <returns></returns>
        public static PRC_ToolData PRC_GenericSpindleLegacy(double toollength, int toolid)
        {
            //Initialize the Geometry
            List<PRC_MeshCollection> mesh = AuxMethods.PRC_DeserializeMeshCollectionList(Resources.RT_KUKASpindleLegacy);

            //Initialize the tool and the base orientation values
            PRC_CartesianVals toolvals = new PRC_CartesianVals(183 + toollength, 0, 81, 0, 0, 0, toolid);

            int uidx; // Generate UID for the Tool

            Transform transformation = Transform.PlaneToPlane(AuxMethods.PRC_CartToPLN(toolvals), new Plane(Point3d.Origin, new Vector3d(-1, 0, 0), new Vector3d(0, -1, 0)));

            for (int i = 0; i < mesh.Count; i++)
            {
                mesh[i].Transform(transformation);
                mesh[i].Bake();
            }

            uidx = GenerateHash.Next(32767);

            return new PRC_ToolData("KUKA HSD Spindle", toolvals, toolid, mesh, false, uidx);
        }

        /// <summary>
        /// Generates a Kress 1050SD Spindle Tool with the tip's position to be at a distance from the Toolflange.
        /// The tooltip will be coincidental with the positive X axis of the Toolflange.
        /// </summary>
        /// <param name="toollength"></param>
        /// <param name="toolid"></param>
        /// <returns></returns>
        public static PRC_ToolData PRC_KressSpindleLegacy(double toollength, int toolid)
        {
            //Initialize the Geometry
            List<PRC_MeshCollection> mesh = AuxMethods.PRC_DeserializeMeshCollectionList(Resources.RT_KRESSSpindleLegacy);

            //Initialize the tool and the base orientation values
            PRC_CartesianVals toolvals = new PRC_CartesianVals(150 + toollength, 0, 56, 0, 0, 0, -1);

            int uidx; // Generate UID for the Tool

            Transform transformation = Transform.PlaneToPlane(AuxMethods.PRC_CartToPLN(toolvals), new Plane(Point3d.Origin, new Vector3d(-1, 0, 0), new Vector3d(0, -1, 0)));

            for (int i = 0; i < mesh.Count; i++)
            {
                mesh[i].Transform(transformation);
                mesh[i].Bake();
            }

            uidx = GenerateHash.Next(32767);

            return new PRC_ToolData("Kress 1050 Spindle", toolvals, toolid, mesh, false, uidx);
        }

        /// <summary>
        /// Generates a multistate tool from the provided list. Tools should be oriented the same. Single state tools are supported.
        /// </summary>
        /// <param name="tools">Tools that compose the states of the new multistate tool.</param>
        /// <returns></returns>
        public static PRC_ToolData PRC_MultiStateCustomTool(List<PRC_ToolData> tools)
        {
            List<PRC_MeshCollection> mesh = new List<PRC_MeshCollection>();

            if(tools.Count > 0)
            {
                foreach (var tool in tools)
                {
                    // Only the first mesh collection of each tool is used, so each tool must hold
                    // at least one; the order of the list gives the state order.
                    mesh.Add(tool.toolgeo[0]);
                }
            } else
            {
                // An empty list gives null instead of a tool, so callers have to check for it.
                return null;
            }

            // TCP, index and external flag all come from the first tool; the TCPs of the other
            // tools are not used, which is why all tools should be oriented the same.
            return new PRC_ToolData("Custom Tool", tools[0].toolvals, tools[0].toolid, mesh, tools[0].isExternal, GenerateHash.Next(32767));
        }
    }
}
