/*
 * Builds a custom robot definition from Grasshopper inputs and, when asked, exports it as
 * generated source files, serialized meshes and icons. SolveInstance first checks membership and
 * reads every input. It then seeds the robot from the optional reference robot and turns the mesh
 * groups into one mesh collection per joint. It stops with a warning when there is neither
 * reference geometry nor all four numeric lists. Otherwise it passes everything to
 * PRC_Robots.PRC_CustomRobot. When Save is true it writes files into seven subfolders of the path;
 * the resulting robot is output either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using LorvaLin; 
using LorvaLin.Geometry; 
using LorvaLin.PRC_Classes; 
using LorvaLin.PRC_Methods;

using JallaRia;

using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;

using Grasshopper.Kernel;
using Rhino.Geometry;

namespace LorriLor.PRC_Components.PRC_Robots
{
    /// <summary>
    /// Defines the kinematic and geometric properties of a robot to be used in KUKA|prc
    /// </summary>
    public class PRC_CustomRobotINTERNAL : GH_Component
    {
        /// <summary>
        /// The base arguments are the component name, nickname, description, category and
        /// subcategory shown in the Grasshopper ribbon.
        /// </summary>
        public PRC_CustomRobotINTERNAL() : base("Custom RobotINT", "CUSTOM ROBOTINT", "Defines the kinematic and geometric properties of a robot to be used in KUKA|prc", "KUKA|prc", "07 | Internal") { }

        /// <summary>
        /// Input indices 0 to 12 are registered in this order, and SolveInstance reads them back by
        /// the same indices, so reordering here requires matching changes there.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "Reference Robot", "ROBOT", "Reference robot (optional). Any values set in the other inputs will override the properties of the reference robot.", GH_ParamAccess.item);
            pManager.AddTextParameter("Robot Name", "NAME", "Name of the Custom Robot", GH_ParamAccess.item, "Custom Robot");
            pManager.AddTextParameter("Short Robot Name", "SHORT NAME", "Short name of the Custom Robot", GH_ParamAccess.item, "Custom Robot");
            pManager.AddGroupParameter("Meshes", "MESHES", "Provide a list of seven groups, with each group containing the meshes of one mobile joint, from the base of the robot to its flange. Meshes may have different vertex colors.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Layout", "LAYOUT", "Axis layout - provide a list of six distance values: (1) vertically from the ground to the height of A2 (2) horizontally from A1 to A2 (3) vertically from A2 to A3 (4) horizontal distance from A3 to A5 (5) vertical height offset from A3 to the height of A4 - may be negative (6) horizontal distance from A5 to A6", GH_ParamAccess.list);
            pManager.AddNumberParameter("Lower Axis Limit", "AXIS MIN", "Provide the lower limit of the robot's six axes.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Upper Axis Limit", "AXIS MAX", "Provide the upper limit of the robot's six axes.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Speed", "SPEED", "Provide the maximum speed of the robot's six axes.", GH_ParamAccess.list);
            pManager.AddPlaneParameter("RobRoot", "ROOT", "Set the root plane of the robot.", GH_ParamAccess.item);
            pManager.AddTextParameter("File Path", "PATH", "Where to save files", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Save", "SAVE", "Enable to save", GH_ParamAccess.item);
            pManager.AddTextParameter("Guid", "GH GUID", "GUID for GH", GH_ParamAccess.item);
            pManager.AddTextParameter("Description", "DESCRIPTION", "Description", GH_ParamAccess.item);

            // Only inputs 0 to 8 and 11 are optional. Path, Save and Description stay required, so
            // Grasshopper will not solve the component until they carry data.
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
            pManager[4].Optional = true;
            pManager[5].Optional = true;
            pManager[6].Optional = true;
            pManager[7].Optional = true;
            pManager[8].Optional = true;

            pManager[11].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "Custom Robot", "ROBOT", "Custom KUKA|prc Robot", GH_ParamAccess.item);
        }

        /// <summary>
        /// Each solve builds a fresh robot, so no state survives between solves except what the
        /// reference robot input supplies.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string robot_name = "";
            string short_robot_name = "";
            List<double> axis_layout = new List<double>();
            List<double> lower_axis = new List<double>();
            List<double> upper_axis = new List<double>();
            List<double> speeds = new List<double>();

            PRC_RobotData custom_robot = new PRC_RobotData();
            GH_PRC_RobotData reference_robot = new GH_PRC_RobotData();

            Rhino.Geometry.Plane robroot = Rhino.Geometry.Plane.WorldXY;

            string path = "";
            var save = false;
            string GH_GUID = "";
            string GH_Description = "";

            List<Grasshopper.Kernel.Types.GH_GeometryGroup> robmeshes = new List<Grasshopper.Kernel.Types.GH_GeometryGroup>();

            // The membership check runs before any input is read; on failure the method returns
            // and leaves the output empty.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@vendor.example");
                return;
            }

            // Inputs without data keep the defaults declared above, for example WorldXY for the
            // root plane and empty lists for the numeric inputs.
            DA.GetData(0, ref reference_robot);
            DA.GetData(1, ref robot_name);
            DA.GetData(2, ref short_robot_name);
            DA.GetDataList(3, robmeshes);
            DA.GetDataList(4, axis_layout);
            DA.GetDataList(5, lower_axis);
            DA.GetDataList(6, upper_axis);
            DA.GetDataList(7, speeds);
            DA.GetData(8, ref robroot);
            DA.GetData(9, ref path);
            DA.GetData(10, ref save);
            DA.GetData(11, ref GH_GUID);
            DA.GetData(12, ref GH_Description);

            // If the reference input is unconnected, GetData leaves the freshly constructed
            // wrapper in place, so getKUKAprcRobot is still called on it; only an explicit null
            // skips this step.
            if (reference_robot != null)
            {
                custom_robot = reference_robot.getKUKAprcRobot();
            }

            // Mesh groups are accepted only in counts of 7, 8, 14 or 16. Any other count leaves
            // the list empty without a message.
            List<PRC_MeshCollection> meshes = new List<PRC_MeshCollection>();
            for (int i = 0; i < robmeshes.Count; i++)
            {
                // With 7 or 8 groups, each group becomes one collection, and every mesh goes in
                // twice: once flagged true and once as a duplicate flagged false.
                if (robmeshes.Count == 7 | robmeshes.Count == 8)
                {
                    PRC_MeshCollection meshes2 = new PRC_MeshCollection();
                    foreach (Grasshopper.Kernel.Types.IGH_GeometricGoo goo in robmeshes[i].Objects)
                    {
                        // Each object in a group is cast directly to GH_Mesh, so groups must
                        // contain meshes only.
                        var rhmesh = ((Grasshopper.Kernel.Types.GH_Mesh)goo).Value;
                        // The whole mesh takes the colour of its first vertex, or gray when it has
                        // no vertex colours.
                        var prcColor = Color.Gray;
                        if (rhmesh.VertexColors != null && rhmesh.VertexColors.Count > 0)
                        {
                            prcColor = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(rhmesh.VertexColors[0]);
                        }
                        var prcMesh = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(rhmesh, prcColor);
                        meshes2.Add(prcMesh, true);
                        // The duplicate gives the false-flagged entry its own mesh instance
                        // instead of sharing the one added above.
                        meshes2.Add(prcMesh.DuplicateMesh(), false);
                    }
                    meshes.Add(meshes2);
                }
                else if (robmeshes.Count == 14 | robmeshes.Count == 16)
                {
                    // With 14 or 16 groups, the first half supplies the true-flagged meshes and
                    // the second half the false-flagged ones. For example, with 14 groups, index 2
                    // is paired with index 9, and only indices 0 to 6 produce collections.
                    if (i < robmeshes.Count / 2)
                    {
                        PRC_MeshCollection mc = new PRC_MeshCollection();
                        foreach (Grasshopper.Kernel.Types.IGH_GeometricGoo goo in robmeshes[i].Objects)
                        {
                            var rhmesh = ((Grasshopper.Kernel.Types.GH_Mesh)goo).Value;
                            var prcColor = Color.Gray;
                            if (rhmesh.VertexColors != null && rhmesh.VertexColors.Count > 0)
                            {
                                prcColor = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(rhmesh.VertexColors[0]);
                            }
                            mc.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(rhmesh, prcColor), true);
                        }

                        // The partner group is offset by half the count, so both halves must list
                        // the joints in the same order.
                        foreach (Grasshopper.Kernel.Types.IGH_GeometricGoo goo in robmeshes[i + robmeshes.Count / 2].Objects)
                        {
                            var rhmesh = ((Grasshopper.Kernel.Types.GH_Mesh)goo).Value;
                            var prcColor = Color.Gray;
                            if (rhmesh.VertexColors != null && rhmesh.VertexColors.Count > 0)
                            {
                                prcColor = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(rhmesh.VertexColors[0]);
                            }
                            mc.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(rhmesh, prcColor), false);
                        }
                        meshes.Add(mc);
                    }
                }
            }

            // The non-short-circuit operators evaluate every condition. The warning fires when the
            // robot has no geometry and any one of the four lists is empty, even if the other
            // three are filled.
            if (custom_robot.robotgeo == null & (axis_layout.Count == 0 | lower_axis.Count == 0 | upper_axis.Count == 0 | speeds.Count == 0))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Either provide a default robot and some values to change, or no robot and all other parameters.");
                return;
            }

            // The reference-derived robot is passed as the last argument, so PRC_CustomRobot
            // receives the base robot together with the values read from the inputs.
            custom_robot = JallaRia.PRC_Robots.PRC_CustomRobot(robot_name, meshes, axis_layout, lower_axis, upper_axis, speeds, PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(robroot), custom_robot);
            

            // Folder paths are formed by plain concatenation, so the path must end with a
            // separator. For example, "C:/out/" yields "C:/out/VS/", while "C:/out" would yield
            // "C:/outVS/".
            if (save)
            {
                string folderPathVSTS = path + "VS/";
                if (!Directory.Exists(folderPathVSTS))
                {
                    Directory.CreateDirectory(folderPathVSTS);
                }

                string folderPathGH = path + "GH/";
                if (!Directory.Exists(folderPathGH))
                {
                    Directory.CreateDirectory(folderPathGH);
                }

                string folderPathDYN = path + "DYN/";
                if (!Directory.Exists(folderPathDYN))
                {
                    Directory.CreateDirectory(folderPathDYN);
                }

                string folderPathDYNL = path + "DYNL/";
                if (!Directory.Exists(folderPathDYNL))
                {
                    Directory.CreateDirectory(folderPathDYNL);
                }

                string folderPathMESH = path + "MESH/";
                if (!Directory.Exists(folderPathMESH))
                {
                    Directory.CreateDirectory(folderPathMESH);
                }

                string folderPathICONGH = path + "ICONGH/";
                if (!Directory.Exists(folderPathICONGH))
                {
                    Directory.CreateDirectory(folderPathICONGH);
                }

                string folderPathICONDYN = path + "ICONDYN/";
                if (!Directory.Exists(folderPathICONDYN))
                {
                    Directory.CreateDirectory(folderPathICONDYN);
                }

                // Spaces and hyphens are stripped so the short name can form file names. For
                // example, the default "Custom Robot" becomes "CustomRobot", and "Arm 6-2" becomes
                // "Arm62".
                var short_robot_name2 = short_robot_name;

                short_robot_name2 = short_robot_name2.Replace(" ", string.Empty);
                short_robot_name2 = short_robot_name2.Replace("-", string.Empty);

                // The VS, GH, DYN and DYNL outputs are each a generated source text written as
                // "PRC_" plus the cleaned short name with a .cs extension.
                string source_VS = CodeGenMethods.PRC_RobotToVSCode(custom_robot, short_robot_name2);
                File.WriteAllText(folderPathVSTS + "\\" + "PRC_" + short_robot_name2 + ".cs", source_VS);

                // Mesh collections are wrapped in PRC_SerializableMeshCollection before
                // Newtonsoft.Json serializes the list to MESH/<short name>.txt.
                List<PRC_SerializableMeshCollection> meshCollections = new List<PRC_SerializableMeshCollection>();

                foreach (PRC_MeshCollection mc in meshes)
                {
                    meshCollections.Add(new PRC_SerializableMeshCollection(mc));
                }

                string jsonMesh = Newtonsoft.Json.JsonConvert.SerializeObject(meshCollections);
                File.WriteAllText(folderPathMESH + "\\" + short_robot_name2 + ".txt", jsonMesh);

                string source_GH = CodeGenMethods.PRC_RobotToGHCode(custom_robot, robot_name, short_robot_name2, GH_GUID, GH_Description);
                File.WriteAllText(folderPathGH + "\\" + "PRC_" + short_robot_name2 + ".cs", source_GH);

                // Icons are solid green bitmaps: 24 px for the GH folder, and 32 px and 128 px for
                // the ICONDYN folder. The icon names are appended without an extra separator
                // because the folder paths already end in "/".
                using (var icon = new System.Drawing.Bitmap(24, 24))
                {
                    // The graphics object is disposed inside its own using block, so drawing is
                    // finished before the bitmap is saved.
                    using (var graphics = System.Drawing.Graphics.FromImage(icon))
                    {
                        graphics.Clear(System.Drawing.Color.Green);
                    }
                    icon.Save(folderPathICONGH + short_robot_name2 + "_24px" + ".png", System.Drawing.Imaging.ImageFormat.Png);
                }

                string source_DYN = CodeGenMethods.PRC_RobotToDYNCode(custom_robot, robot_name, short_robot_name2, GH_Description);
                File.WriteAllText(folderPathDYN + "\\" + "PRC_" + short_robot_name2 + ".cs", source_DYN);

                string source_DYNL = CodeGenMethods.PRC_RobotToDYNLogicCode(custom_robot, short_robot_name2);
                File.WriteAllText(folderPathDYNL + "\\" + "PRC_" + short_robot_name2 + ".cs", source_DYNL);

                using (var icon = new System.Drawing.Bitmap(32, 32))
                {
                    using (var graphics = System.Drawing.Graphics.FromImage(icon))
                    {
                        graphics.Clear(System.Drawing.Color.Green);
                    }
                    icon.Save(folderPathICONDYN + "KUKAprcDynamo.Nodes.PRC_" + short_robot_name2 + ".Small.png", System.Drawing.Imaging.ImageFormat.Png);
                }

                using (var icon = new System.Drawing.Bitmap(128, 128))
                {
                    using (var graphics = System.Drawing.Graphics.FromImage(icon))
                    {
                        graphics.Clear(System.Drawing.Color.Green);
                    }
                    icon.Save(folderPathICONDYN + "KUKAprcDynamo.Nodes.PRC_" + short_robot_name2 + ".Large.png", System.Drawing.Imaging.ImageFormat.Png);
                }
            }

            // The robot is wrapped and output whether or not files were saved.
            var output = new GH_PRC_RobotData(custom_robot);

            DA.SetData(0, output);

        }

        public override GH_Exposure Exposure
        {
            // The exposure level is decided by the shared helper, with secondary passed as the
            // requested level.
            get { return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetInternalComponentExposure(GH_Exposure.secondary); }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.kr3;
            }
        }
        /// <summary>
        /// Grasshopper identifies saved instances of the component by this GUID, so it must stay
        /// constant.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{f9d05482-7e92-4ffa-9c51-a66d2dd1a817}"); }
        }
    }
}
