/*
 * Builds display meshes for each robot pose by placing stored robot, tool, cell and external-axis
 * geometry at that pose's planes in `robotplnpos`. Both methods walk the pose's plane list with a
 * running index `j`: the base and six further body meshes use planes 0 to 6, the tool uses plane
 * 7, and each external axis of type 0, 1 or 2 uses the next two planes. Every placed mesh is
 * appended to a freshly created `robotmesh` list in the same order as the planes it uses, so mesh
 * index and plane index stay aligned. `PRC_MinimalPLNtoRobotMesh` duplicates with
 * `SoftDuplicateMesh` and handles external axes in list order. `PRC_PLNtoRobotMesh` uses
 * `DuplicateMesh` and handles them grouped by type.
 */
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_MathSharpDX;
using System;
using System.Collections.Generic;

namespace LorvaLin.PRC_Methods
{
    public partial class MainMethods
    {

        //For robot functions

        //Convert Planes into robot meshes
        public static void PRC_MinimalPLNtoRobotMesh(ref List<PRC_RobotVisual> robvis, ref List<PRC_ToolState> tools, PRC_RobotData robot)
        {

            // For every entry in `robvis`, rebuilds its mesh list from `robot.robotgeo` and the
            // entry's planes. It needs at least seven entries in `robomesh`, a `tools` entry at
            // each pose index `i`, and at least eight planes per pose plus two for each external
            // axis of type 0, 1 or 2. The entries of `robvis` are updated in place.
            int i, j, k;

            for (i = 0; i < robvis.Count; i++)
            {
                // A new list is made on each call, so meshes from an earlier pose update are
                // dropped rather than appended to.
                robvis[i].robotmesh = new List<PRC_MeshCollection>();
                j = 0;
                PRC_MeshCollection amesh = robot.robotgeo.robomesh[0].SoftDuplicateMesh();
                // Plane 0 is the base plane. The change of basis between world XY and this plane
                // moves the duplicated mesh from its modelling position to the pose. The transform
                // is applied to the duplicate, not to the `robot.robotgeo` entry.
                Transform t0cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh.Transform(t0cs);
                robvis[i].robotmesh.Add(amesh);
                j++;

                if (robot.robotgeo.robotcell != null)
                {
                    // Counts the external axes whose type is not 2. For example, with one type-2
                    // axis and one type-0 axis the count is 1.
                    int otheraxes = 0;
                    for (k = 0; k < robot.externalaxes.Count; k++)
                    {
                        if (robot.externalaxes[k].type != 2)
                        {
                            otheraxes++;
                        }
                    }

                    Transform celltr = Transform.ChangeBasis(robvis[i].robotplnpos[0], Plane.WorldXY);
                    PRC_MeshCollection cellmesh = robot.robotgeo.robotcell.SoftDuplicateMesh();
                    // The cell is placed at the base plane only when every external axis is type 2
                    // (or there are none), or for a 7-DOF robot with exactly one external axis. In
                    // other cases it is stored untransformed here, and a type-0 or type-1 axis
                    // below then replaces it.
                    if (otheraxes == 0 || (robot.robtype == PRC_KinematicType.robot7dof && robot.externalaxes.Count == 1))
                    {
                        cellmesh.Transform(celltr);
                    }
                    // Stored even when untransformed, so `robotcell` is set whenever the robot has
                    // cell geometry, and the axis loop may later overwrite it.
                    robvis[i].robotcell = cellmesh;
                }

                amesh = robot.robotgeo.robomesh[1].SoftDuplicateMesh();
                Transform t1cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh.Transform(t1cs);
                robvis[i].robotmesh.Add(amesh);
                j++;


                PRC_MeshCollection amesh2 = robot.robotgeo.robomesh[2].SoftDuplicateMesh();
                Transform t2cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh2.Transform(t2cs);
                robvis[i].robotmesh.Add(amesh2);
                j++;

                amesh = robot.robotgeo.robomesh[3].SoftDuplicateMesh();
                Transform t3cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh.Transform(t3cs);
                robvis[i].robotmesh.Add(amesh);

                j++;
                amesh = robot.robotgeo.robomesh[4].SoftDuplicateMesh();
                Transform t4cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh.Transform(t4cs);
                robvis[i].robotmesh.Add(amesh);


                j++;
                amesh2 = robot.robotgeo.robomesh[5].SoftDuplicateMesh();
                Transform t5cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh2.Transform(t5cs);
                robvis[i].robotmesh.Add(amesh2);
                j++;

                amesh = robot.robotgeo.robomesh[6].SoftDuplicateMesh();
                Transform t6cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh.Transform(t6cs);
                robvis[i].robotmesh.Add(amesh);
                j++;



                // The tool state chosen for this pose selects which entry of the tool's geometry
                // list is shown, so it must be a valid index into `toolgeo`.
                int n = robvis[i].additionaldata.GetToolState();
                PRC_MeshCollection toolshow = tools[i].tooldata.toolgeo[n].SoftDuplicateMesh();


                //Get Plane of Robot Flange
                Plane flanbase = AuxMethods.PRC_ClonePLN(robvis[i].robotplnpos[j]);

                // Plane 7 is the flange. Negating both in-plane axes turns the frame half a turn
                // within its own plane while keeping its origin.
                flanbase = new Plane(flanbase.Origin, flanbase.XAxis * (-1), flanbase.YAxis * (-1));

                if (!robvis[i].additionaldata.IsToolAxisX())
                {
                    // When the tool axis is not X, the flange frame is tipped: its new X points
                    // along the minus normal and Y is kept. The tool mesh therefore lies along the
                    // other axis convention.
                    flanbase = new Plane(flanbase.Origin, flanbase.ZAxis * (-1), flanbase.YAxis);
                }


                Transform ct = Transform.ChangeBasis(flanbase, Plane.WorldXY);
                toolshow.Transform(ct);

                // The tool is always the eighth mesh, slot 7, right after the seven body meshes.
                robvis[i].robotmesh.Add(toolshow);
                j++;

                // Axes are taken in list order, and each axis of type 0, 1 or 2 consumes the next
                // two planes and adds two meshes. Other types add nothing. Example: axes [type 1,
                // type 0] give type 1 planes 8 and 9 and type 0 planes 10 and 11, so `j` ends at
                // 12.
                for (k = 0; k < robot.externalaxes.Count; k++)
                {

                    if (robot.externalaxes[k].type == 0)
                    {
                        PRC_MeshCollection pltmesh = robot.externalaxes[k].extaxgeo[0].SoftDuplicateMesh();
                        Transform t2cst = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                        pltmesh.Transform(t2cst);

                        robvis[i].robotmesh.Add(pltmesh);
                        j++;

                        PRC_MeshCollection pltmesh2 = robot.externalaxes[k].extaxgeo[1].SoftDuplicateMesh();
                        Transform t2cs2 = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                        pltmesh2.Transform(t2cs2);

                        robvis[i].robotmesh.Add(pltmesh2);

                        j++;

                        // With a type-0 axis, the cell follows that axis's first plane instead of
                        // the base plane. If several type-0 axes exist, the last one processed
                        // sets it.
                        if (robot.robotgeo.robotcell != null)
                        {
                            PRC_MeshCollection cellmeshext = robot.robotgeo.robotcell.SoftDuplicateMesh();
                            cellmeshext.Transform(t2cst);
                            robvis[i].robotcell = cellmeshext;
                        }

                    }

                    if (robot.externalaxes[k].type == 1)
                    {
                        PRC_MeshCollection pltmesh = robot.externalaxes[k].extaxgeo[0].SoftDuplicateMesh();
                        Transform t1cst = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                        pltmesh.Transform(t1cst);

                        robvis[i].robotmesh.Add(pltmesh);
                        j++;

                        PRC_MeshCollection pltmesh2 = robot.externalaxes[k].extaxgeo[1].SoftDuplicateMesh();
                        Transform t1cs2 = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                        pltmesh2.Transform(t1cs2);

                        robvis[i].robotmesh.Add(pltmesh2);
                        j++;

                        // With a type-1 axis, the cell is placed at base plane 0 again, replacing
                        // any untransformed copy stored earlier.
                        if (robot.robotgeo.robotcell != null)
                        {
                            Transform celltrext = Transform.ChangeBasis(robvis[i].robotplnpos[0], Plane.WorldXY);
                            PRC_MeshCollection cellmeshext = robot.robotgeo.robotcell.SoftDuplicateMesh();
                            cellmeshext.Transform(celltrext);
                            robvis[i].robotcell = cellmeshext;
                        }

                    }

                    if (robot.externalaxes[k].type == 2)
                    {
                        // When a type-2 axis has geometry, both its first and second entries are
                        // read.
                        if (robot.externalaxes[k].extaxgeo.Count > 0)
                        {
                            PRC_MeshCollection pltmesh = robot.externalaxes[k].extaxgeo[0].SoftDuplicateMesh();
                            Transform t1cst = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                            pltmesh.Transform(t1cst);

                            robvis[i].robotmesh.Add(pltmesh);
                            j++;

                            PRC_MeshCollection pltmesh2 = robot.externalaxes[k].extaxgeo[1].SoftDuplicateMesh();
                            Transform t1cs2 = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                            pltmesh2.Transform(t1cs2);

                            robvis[i].robotmesh.Add(pltmesh2);
                            j++;
                        }
                        else
                        {
                            //Create new PRC_Mesh Collections for external axis
                            PRC_MeshCollection amesh3 = new PRC_MeshCollection();
                            // Without geometry, two empty collections still take the axis's two
                            // slots, and `j` still advances by two. This keeps later meshes
                            // aligned with their planes.
                            robvis[i].robotmesh.Add(amesh3);
                            j++;

                            PRC_MeshCollection amesh4 = new PRC_MeshCollection();
                            robvis[i].robotmesh.Add(amesh4);
                            j++;
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Same layout as `PRC_MinimalPLNtoRobotMesh` but duplicates with `DuplicateMesh`, always
        /// places the cell at the base plane, and processes external axes in three passes by type.
        /// `tools` is not passed by reference here.
        /// </summary>
        public static void PRC_PLNtoRobotMesh(ref List<PRC_RobotVisual> robvis, List<PRC_ToolState> tools, PRC_RobotData robot)
        {


            int i, j, k;

            for (i = 0; i < robvis.Count; i++)
            {
                // Replaced on each call, so the result holds only the meshes built from the
                // current planes.
                robvis[i].robotmesh = new List<PRC_MeshCollection>();
                j = 0;
                PRC_MeshCollection amesh = robot.robotgeo.robomesh[0].DuplicateMesh();
                Transform t0cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh.Transform(t0cs);
                robvis[i].robotmesh.Add(amesh);
                j++;

                amesh = robot.robotgeo.robomesh[1].DuplicateMesh();
                Transform t1cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh.Transform(t1cs);
                robvis[i].robotmesh.Add(amesh);
                j++;


                PRC_MeshCollection amesh2 = robot.robotgeo.robomesh[2].DuplicateMesh();
                Transform t2cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh2.Transform(t2cs);
                robvis[i].robotmesh.Add(amesh2);
                j++;

                amesh = robot.robotgeo.robomesh[3].DuplicateMesh();
                Transform t3cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh.Transform(t3cs);
                robvis[i].robotmesh.Add(amesh);

                // Unlike the minimal variant, the cell is always placed with the base-plane
                // transform `t0cs` when present, regardless of external axes. If `robotcell` is
                // null, the pose's existing cell value is left unchanged.
                if (robot.robotgeo.robotcell != null)
                {
                    amesh = robot.robotgeo.robotcell.DuplicateMesh();
                    amesh.Transform(t0cs);
                    robvis[i].robotcell = amesh;
                }

                // `j` now moves from plane 3 to plane 4; the cell step above does not consume a
                // plane.
                j++;
                amesh = robot.robotgeo.robomesh[4].DuplicateMesh();
                Transform t4cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh.Transform(t4cs);
                robvis[i].robotmesh.Add(amesh);


                j++;
                amesh2 = robot.robotgeo.robomesh[5].DuplicateMesh();
                Transform t5cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh2.Transform(t5cs);
                robvis[i].robotmesh.Add(amesh2);
                j++;

                amesh = robot.robotgeo.robomesh[6].DuplicateMesh();
                Transform t6cs = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                amesh.Transform(t6cs);
                robvis[i].robotmesh.Add(amesh);
                j++;



                int n = robvis[i].additionaldata.GetToolState();
                PRC_MeshCollection toolshow = tools[i].tooldata.toolgeo[n].DuplicateMesh();


                //Get Plane of Robot Flange
                Plane flanbase = AuxMethods.PRC_ClonePLN(robvis[i].robotplnpos[j]);

                // Same flange adjustment as the minimal variant: a half turn within the flange
                // plane, then a tip to the minus normal unless the tool axis is X.
                flanbase = new Plane(flanbase.Origin, flanbase.XAxis * (-1), flanbase.YAxis * (-1));

                if (!robvis[i].additionaldata.IsToolAxisX())
                {
                    flanbase = new Plane(flanbase.Origin, flanbase.ZAxis * (-1), flanbase.YAxis);
                }


                Transform ct = Transform.ChangeBasis(flanbase, Plane.WorldXY);
                toolshow.Transform(ct);

                robvis[i].robotmesh.Add(toolshow);
                j++;



                // First pass handles only type-0 axes, so their planes come straight after the
                // tool, whatever their position in `externalaxes`. The plane list must follow this
                // grouping. Example: axes [type 1, type 0] give type 0 planes 8 and 9 and type 1
                // planes 10 and 11.
                for (k = 0; k < robot.externalaxes.Count; k++)
                {

                    if (robot.externalaxes[k].type == 0)
                    {
                        PRC_MeshCollection pltmesh = robot.externalaxes[k].extaxgeo[0].DuplicateMesh();
                        Transform t2cst = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                        pltmesh.Transform(t2cst);

                        robvis[i].robotmesh.Add(pltmesh);
                        j++;

                        PRC_MeshCollection pltmesh2 = robot.externalaxes[k].extaxgeo[1].DuplicateMesh();
                        Transform t2cs2 = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                        pltmesh2.Transform(t2cs2);

                        robvis[i].robotmesh.Add(pltmesh2);

                        j++;

                        // A type-0 axis moves the cell from the base plane to the axis's first
                        // plane, overwriting the value set earlier.
                        if (robot.robotgeo.robotcell != null)
                        {
                            PRC_MeshCollection cellmeshext = robot.robotgeo.robotcell.DuplicateMesh();
                            cellmeshext.Transform(t2cst);
                            robvis[i].robotcell = cellmeshext;
                        }

                    }
                }

                // Second pass: type-1 axes take the next two planes each. They do not change the
                // cell in this variant.
                for (k = 0; k < robot.externalaxes.Count; k++)
                {

                    if (robot.externalaxes[k].type == 1)
                    {
                        PRC_MeshCollection pltmesh = robot.externalaxes[k].extaxgeo[0].DuplicateMesh();
                        Transform t1cst = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                        pltmesh.Transform(t1cst);

                        robvis[i].robotmesh.Add(pltmesh);
                        j++;

                        PRC_MeshCollection pltmesh2 = robot.externalaxes[k].extaxgeo[1].DuplicateMesh();
                        Transform t1cs2 = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                        pltmesh2.Transform(t1cs2);

                        robvis[i].robotmesh.Add(pltmesh2);
                        j++;

                    }
                }

                // Third pass: type-2 axes come last and take two slots each, with or without
                // geometry.
                for (k = 0; k < robot.externalaxes.Count; k++)
                {

                    if (robot.externalaxes[k].type == 2)
                    {
                        if (robot.externalaxes[k].extaxgeo.Count > 0)
                        {
                            PRC_MeshCollection pltmesh = robot.externalaxes[k].extaxgeo[0].DuplicateMesh();
                            Transform t1cst = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                            pltmesh.Transform(t1cst);

                            robvis[i].robotmesh.Add(pltmesh);
                            j++;

                            PRC_MeshCollection pltmesh2 = robot.externalaxes[k].extaxgeo[1].DuplicateMesh();
                            Transform t1cs2 = Transform.ChangeBasis(robvis[i].robotplnpos[j], Plane.WorldXY);
                            pltmesh2.Transform(t1cs2);

                            robvis[i].robotmesh.Add(pltmesh2);
                            j++;
                        }
                        else
                        {
                            //Create new PRC_Mesh Collections for external axis
                            PRC_MeshCollection amesh3 = new PRC_MeshCollection();
                            // Empty placeholders keep one mesh per plane, so `robotmesh` indices
                            // still match `robotplnpos` indices.
                            robvis[i].robotmesh.Add(amesh3);
                            j++;

                            PRC_MeshCollection amesh4 = new PRC_MeshCollection();
                            robvis[i].robotmesh.Add(amesh4);
                            j++;
                        }

                    }
                }



            }

        }
    }
}
