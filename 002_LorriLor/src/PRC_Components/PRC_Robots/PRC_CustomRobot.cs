/*
 * A Grasshopper component that assembles a custom robot from an optional reference robot plus
 * name, joint meshes, axis layout, axis limits, speeds and a root plane. After a membership check
 * it reads all eight inputs. It converts the mesh groups into seven mesh collections and stops
 * with a warning unless there is either reference geometry or all four numeric lists. Everything,
 * including the reference robot data, is then handed to JallaRia.PRC_Robots.PRC_CustomRobot, and
 * the returned robot is wrapped as the single output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using LorvaLin.PRC_Classes;
using LorvaLin.Geometry;
using LorriLor.PRC_GH_Methods;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

using LorriLor.PRC_IOClasses;


using JallaRia;
using Plane = Rhino.Geometry.Plane;

// <Custom using> 

// </Custom using>

//PRC_Group: Robots


namespace LorriLor.PRC_Components.PRC_Robots
{
    public class PRC_CustomRobot : GH_Component
    {
        // <Custom additional code> 

        // </Custom additional code> 
        public PRC_CustomRobot()
            : base("Custom Robot", "CUSTOM ROBOT",
                  "Defines the kinematic and geometric properties of a robot to be used in KUKA|prc",
                  "KUKA|prc", "02 | Virtual Robot")
        { }

        /// <summary>
        /// SolveInstance reads the inputs by these same indexes 0 to 7, so any reordering here must
        /// be mirrored there.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "Reference Robot", "ROBOT", "Reference robot (optional). Any values set in the other inputs will override the properties of the reference robot.", GH_ParamAccess.item);
            pManager.AddTextParameter("Robot Name", "NAME", "Name of the Custom Robot", GH_ParamAccess.item, "Custom Robot");
            // Only a list of exactly 7 or 14 groups is converted in SolveInstance; any other count
            // leaves the mesh list empty when it is passed on.
            pManager.AddGroupParameter("Meshes", "MESHES", "Provide a list of seven groups, with each group containing the meshes of one mobile joint, from the base of the robot to its flange. Meshes may have different vertex colors.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Layout", "LAYOUT", "Axis layout - provide a list of six distance values: (1) vertically from the ground to the height of A2 [$TIRORO.Z] (2) horizontally from A1 to A2 [$LENGTH_A] (3) vertically from A2 to A3 [$LENGTH_B] (4) horizontal distance from A3 to A5 [$TX3P3.X] (5) vertical height offset from A3 to the height of A4 - may be negative [$TX3P3.Z] (6) horizontal distance from A5 to A6 [$TFLWP.Z]", GH_ParamAccess.list);
            pManager.AddNumberParameter("Lower Axis Limit", "AXIS MIN", "Provide the lower limit of the robot's six axes.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Upper Axis Limit", "AXIS MAX", "Provide the upper limit of the robot's six axes.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Speed", "SPEED", "Provide the maximum speed of the robot's six axes.", GH_ParamAccess.list);
            pManager.AddPlaneParameter("RobRoot", "ROOT", "Set the root plane of the robot.", GH_ParamAccess.item);
            // <Custom code> 
            pManager[0].Optional = true;
            // All eight inputs are optional so the component runs with any subset; whether the
            // combination is usable is checked in SolveInstance after reading.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            // </Custom code> 
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // A single item output that carries the robot returned by the library call.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "Custom Robot", "ROBOT", "Custom KUKA|prc Robot", GH_ParamAccess.item);
            // <Custom code> 

            // </Custom code> 
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // <Custom Timer start> 

            // </Custom Timer start> 
            // <Custom code> 
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == false)
            {
                // Returning here, before any input is read, leaves the output unset.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with info@prc-licensing.example");
                return;
            }
            // </Custom code> 

            // <Custom variables
            string robname = "";
            // These lists stay empty when their inputs are unconnected, and the robot-data check
            // below relies on exactly that.
            List<double> layout = new List<double>();
            List<double> minax = new List<double>();
            List<double> maxax = new List<double>();
            List<double> speed = new List<double>();
            PRC_RobotData rc = new PRC_RobotData();
            // refr starts as an empty wrapper rather than null, so it usually stays non-null even
            // when the reference input supplies nothing.
            GH_PRC_RobotData refr = new GH_PRC_RobotData();
            // WorldXY remains the root when input 7 is empty, because GetData leaves the variable
            // untouched if there is no data.
            Plane robroot = Plane.WorldXY;
            List<GH_GeometryGroup> readmeshes = new List<GH_GeometryGroup>();
            List<PRC_MeshCollection> meshes = new List<PRC_MeshCollection>();
            // </Custom variables>

            // Capturing of InputParameters
            // <Custom code> 
            _ = DA.GetData(0, ref refr);
            _ = DA.GetData(1, ref robname);
            _ = DA.GetDataList(2, readmeshes);
            _ = DA.GetDataList(3, layout);
            _ = DA.GetDataList(4, minax);
            _ = DA.GetDataList(5, maxax);
            _ = DA.GetDataList(6, speed);
            _ = DA.GetData(7, ref robroot);
            if (refr != null)
            {
                // Whatever the wrapper yields replaces the blank rc and is later passed to the
                // library as the base robot.
                rc = refr.getKUKAprcRobot();
            }
            //Meshes
            if (readmeshes.Count == 7)
            {
                // Seven groups: group i becomes collection i, the first being the base and the
                // last the flange.
                for (int i = 0; i < 7; i++)
                {
                    PRC_MeshCollection coll = new PRC_MeshCollection();
                    foreach (GH_Mesh item in readmeshes[i].Objects)
                    {
                        Rhino.Geometry.Mesh mesh = item.Value;
                        Color col = Color.Gray;
                        // A mesh takes the colour of its first vertex colour; without vertex
                        // colours it falls back to gray.
                        if (mesh.VertexColors != null)
                        {
                            if (mesh.VertexColors.Count > 0)
                            {
                                col = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(mesh.VertexColors[0]);
                            }
                        }
                        LorvaLin.Geometry.Mesh prcmesh = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(mesh, col);
                        // Each mesh is stored twice, once under the true flag and once under the
                        // false flag.
                        coll.Add(prcmesh, true);
                        // The false entry gets its own copy from DuplicateMesh instead of sharing
                        // the instance added above.
                        coll.Add(prcmesh.DuplicateMesh(), false);
                    }
                    meshes.Add(coll);
                }
            }
            else if (readmeshes.Count == 14)
            {
                // Fourteen groups: the first seven fill the true side of seven new collections.
                for (int i = 0; i < 7; i++)
                {
                    PRC_MeshCollection coll = new PRC_MeshCollection();
                    foreach (GH_Mesh item in readmeshes[i].Objects)
                    {
                        Rhino.Geometry.Mesh mesh = item.Value;
                        Color col = Color.Gray;
                        if (mesh.VertexColors != null)
                        {
                            if (mesh.VertexColors.Count > 0)
                            {
                                col = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(mesh.VertexColors[0]);
                            }
                        }
                        LorvaLin.Geometry.Mesh prcmesh = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(mesh, col);
                        coll.Add(prcmesh, true);
                    }
                    meshes.Add(coll);
                }
                // Groups 7 to 13 go into the false side of the matching collection i - 7, for
                // example group 9 goes into collection 2.
                for (int i = 7; i < 14; i++)
                {
                    PRC_MeshCollection coll = meshes[i - 7];
                    foreach (GH_Mesh item in readmeshes[i].Objects)
                    {
                        Rhino.Geometry.Mesh mesh = item.Value;
                        Color col = Color.Gray;
                        if (mesh.VertexColors != null)
                        {
                            if (mesh.VertexColors.Count > 0)
                            {
                                col = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(mesh.VertexColors[0]);
                            }
                        }
                        LorvaLin.Geometry.Mesh prcmesh = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(mesh, col);
                        coll.Add(prcmesh, false);
                    }
                }
            }
            //Check Robot Data
            if (rc.robotgeo == null & (layout.Count == 0 | minax.Count == 0 | maxax.Count == 0 | speed.Count == 0))
            {
                // Example: with no reference geometry, a six-value layout and an empty speed list,
                // the check fails and no output is set.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Either provide a default robot and some values to change, or no robot and all other parameters.");
                return;
            }

            // </Custom code> 
            rc = JallaRia.PRC_Robots.PRC_CustomRobot(robname, meshes, layout, minax, maxax, speed, PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(robroot), rc);
            // The returned rc is wrapped so it can travel through the output parameter.
            GH_PRC_RobotData custrob = new GH_PRC_RobotData(rc);
            DA.SetData(0, custrob);
            // <Custom Message> 

            // </Custom Message> 
            // <Custom Timer end> 

            // </Custom Timer end> 
        }
          
        /// <summary>
        /// The tertiary level is passed through PRC_GH_SetComponentExposure, which decides the
        /// exposure actually shown.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.tertiary);


        protected override System.Drawing.Bitmap Icon => Properties.Resources.customrob;

        /// <summary>
        /// Grasshopper identifies saved instances of the component by this Guid, so it must not
        /// change.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{39bc1fb8-5540-4ec4-86dd-6fa36a3542e8}");
    }
}
