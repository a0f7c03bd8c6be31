using System.Collections.Generic;
using LorriLor.PRC_GH_Methods;
using Grasshopper.Kernel;
using Rhino.Geometry;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;

namespace LorriLor.PRC_Components.PRC_Robots
{
    /// <summary>
    /// Places an incoming robot in a cell mesh at the global origin and can override its axis
    /// limits; requires a license.
    /// </summary>
    public class PRC_RobotCell : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public PRC_RobotCell()
          : base("Robot Cell - KUKA|prc", "ROBOT CELL",
            "Defines a robot cell, where the robot is placed at the global origin. Can also be used just to restrict " +
            "the robot's preset axis limits.",
            "KUKA|prc", "02 | Virtual Robot")
        { }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA|prc Robot Input", "ROBOT", "Connect the robot that is to be placed inside the cell.", GH_ParamAccess.item);
            pManager.AddMeshParameter("Cell Geometry", "CELL", "The cell geometry as a single mesh, where the robot's location is the global origin. (Optional)", GH_ParamAccess.item);
            pManager.AddNumberParameter("Lower Axis Limit", "AXIS MIN", "Provide the lower limit of the robot's axes. (Optional)", GH_ParamAccess.list);
            pManager.AddNumberParameter("Upper Axis Limit", "AXIS MAX", "Provide the upper limit of the robot's axes. (Optional)", GH_ParamAccess.list);
            // Only the robot input is required; the mesh and both limit lists may be left empty.
            pManager[1].Optional = true;
            pManager[2].Optional = true;
            pManager[3].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_RobotData_param(), "KUKA|prc Robot in Cell", "ROBOT", "Combined geometric and kinematic definition of robot and linear axis.", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Check if the user is a member.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license." +
                    " If you are a member of the Association or own a license, please get in touch with " +
                    "licensing@vendor.example");
                // Returning before any input is read leaves the output empty for unlicensed users.
                return;
            }

            // declare variables
            Rhino.Geometry.Mesh cellmesh = null;
            List<double> minlimits = new List<double>();
            List<double> maxlimits = new List<double>();
            // Returning when the robot input is missing keeps SetCell from running on default,
            // empty robot data.
            PRC_IOClasses.GH_PRC_RobotData iprc = new PRC_IOClasses.GH_PRC_RobotData();

            // access input
            if (!DA.GetData(0, ref iprc)) return;
            // The return values are ignored on purpose: a missing optional input leaves the mesh
            // null and the lists empty, and both cases are handled below.
            DA.GetData(1, ref cellmesh);
            DA.GetDataList(2, minlimits);
            DA.GetDataList(3, maxlimits);


            // obtain a copy of the robot data
            PRC_RobotData robot = new PRC_RobotData(iprc.Value);


            // if no mesh is provided, the cell geometry is empty
            LorvaLin.Geometry.Mesh prccellmesh = new LorvaLin.Geometry.Mesh();

            // With no mesh, an empty mesh is passed on, so the cell has no geometry.
            if (cellmesh != null)
            {
                // convert rh mesh to PRC mesh
                prccellmesh = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(cellmesh);
            }




            // create axis values for min and max limits
            PRC_AxVals minlimitvals = null;
            // A limit stays null unless exactly 6 or 7 values are given; any other count,
            // including an empty list, passes null to SetCell. The lower and upper lists are
            // checked on their own, so one can be set while the other stays null.
            PRC_AxVals maxlimitvals = null;
            if (minlimits.Count == 6)
            {
                // Six values fill A1 to A6, and the other five slots are zero.
                minlimitvals = new PRC_AxVals(minlimits[0],
                                              minlimits[1],
                                              minlimits[2],
                                              minlimits[3],
                                              minlimits[4],
                                              minlimits[5],
                                              0, 0, 0, 0, 0);
            }
            else if (minlimits.Count == 7)
            {
                // Seven values also fill the seventh slot, for example the redundant A3 that the
                // iiwa components expose as E1.
                minlimitvals = new PRC_AxVals(minlimits[0],
                                              minlimits[1],
                                              minlimits[2],
                                              minlimits[3],
                                              minlimits[4],
                                              minlimits[5],
                                              minlimits[6],
                                              0, 0, 0, 0);
            }

            if (maxlimits.Count == 6)
            {
                // The upper limits follow the same rule as the lower ones: only 6 or 7 values are
                // accepted, and unused slots are zero.
                maxlimitvals = new PRC_AxVals(maxlimits[0],
                                              maxlimits[1],
                                              maxlimits[2],
                                              maxlimits[3],
                                              maxlimits[4],
                                              maxlimits[5],
                                              0, 0, 0, 0, 0);
            }
            else if (maxlimits.Count == 7)
            {
                maxlimitvals = new PRC_AxVals(maxlimits[0],
                                              maxlimits[1],
                                              maxlimits[2],
                                              maxlimits[3],
                                              maxlimits[4],
                                              maxlimits[5],
                                              maxlimits[6],
                                              0, 0, 0, 0);
            }

            // set the robot cell values
            robot.SetCell(prccellmesh, minlimitvals, maxlimitvals);

            // declare the new combined data type
            PRC_IOClasses.GH_PRC_RobotData gh_robot = new PRC_IOClasses.GH_PRC_RobotData(robot); ;

            // give output
            DA.SetData(0, gh_robot);

        }


        /// <summary>
        /// The Exposure property controls where in the panel a component icon 
        /// will appear. There are seven possible locations (primary to septenary), 
        /// each of which can be combined with the GH_Exposure.obscure flag, which 
        /// ensures the component will only be visible on panel dropdowns.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.quarternary);

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                //You can add image files to your project resources and access them like this:
                return LorriLor.Properties.Resources.robocell;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid("{6221e982-e0a5-49ca-af4e-60e5fe4a9417}");
    }
}
