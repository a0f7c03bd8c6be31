/*
 * Grasshopper component that mounts an incoming robot on a linear rail built from two user meshes.
 * SolveInstance reads the robot, the rail mesh, the platform mesh, the positive and negative
 * travel, the rail direction and the robot base plane, and returns with no output if any of them
 * is missing. Each mesh is converted with one flat colour, taken from its first vertex colour or
 * from a gray fallback, and wrapped in a PRC_MeshCollection.
 * JallaRia.PRC_ExternalAxes.PRC_LINCustom turns the meshes, lengths, direction and plane into a
 * PRC_ExtAxData, which is attached to a new PRC_RobotData built from the input robot and sent to
 * the single output.
 */
using System;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using LorriLor.PRC_IOClasses;
using LorriLor.Properties;

using LorriLor.PRC_GH_Methods;

//non core
using Rhino.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin;
using JallaRia;
using LorvaLin.Geometry;
using Vector3d = Rhino.Geometry.Vector3d;
using Point3d = Rhino.Geometry.Point3d;
using Plane = Rhino.Geometry.Plane;
using Mesh = Rhino.Geometry.Mesh;

namespace LorriLor.PRC_Components.PRC_ExternalAxes
{
  public class PRC_LINCustom : GH_Component
  {
    //constructor
    public PRC_LINCustom()
      : base("Custom Linear Axis - KUKA|prc", "CUSTOM RAIL", "Customizable geometric and kinematic definition of a linear rail", "KUKA|prc", "02 | Virtual Robot")
    {
    }
    /// <summary>
    /// The registration order here fixes the indices 0 to 6 that SolveInstance reads, so inserting
    /// or reordering a parameter shifts every GetData index below it.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot Input", "ROBOT", "Connect the robot that is to be mounted on the linear axis.", GH_ParamAccess.item);
      pManager.AddMeshParameter("Robot Rail", "RAIL", "Single mesh representing the rail of the linear axis.", GH_ParamAccess.item);

      pManager.AddMeshParameter("Robot Platform", "PLATFORM", "Single mesh representing the platform of the linear axis.", GH_ParamAccess.item);
      pManager.AddNumberParameter("Positive Length", "LENGTH +", "Positive length of the linear axis.", GH_ParamAccess.item, 4000);
      // The default is -500, so this input carries a signed value rather than a distance, and it
      // is handed to the library unchanged as e.
      pManager.AddNumberParameter("Negative Length", "LENGTH -", "Negative length of the linear axis.", GH_ParamAccess.item, -500);

      pManager.AddVectorParameter("Positive Direction", "DIR +", "Positive direction of the linear axis in the XY plane.", GH_ParamAccess.item, Vector3d.XAxis);

      pManager.AddPlaneParameter("Robot Base", "ROB BASE", "Plane defining the robot's position. By default the base is at (0/0/507) in an XY Plane.", GH_ParamAccess.item, new Plane(new Point3d(0,0,507), Vector3d.XAxis, Vector3d.YAxis));
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot on Rail", "ROBOT", "Combined geometric and kinematic definition of robot and linear axis.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // This check runs before any input is read; when it fails the component reports an error and
      // leaves its output empty.
      var bin = PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck();
      if (!bin) {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with support@vendor.example");
        return;
      }

      // These starting values are only placeholders: each one is replaced by its GetData call, or
      // the method returns before it is used.
      GH_PRC_RobotData bc_PRC_RobotData = new GH_PRC_RobotData();
      double r = 0;
      double e = 0;
      Vector3d v1 = Vector3d.XAxis;
      Plane bpl = Plane.WorldXY;
      Mesh m1 = null;
      Mesh m2 = null;

      if (!DA.GetData<GH_PRC_RobotData>(0, ref bc_PRC_RobotData)) { return; }
      // Input 1 (RAIL) lands in m1 and input 2 (PLATFORM) in m2, so m1 is then passed to the
      // library as the rail and m2 as the platform.
      if (!DA.GetData<Mesh>(1, ref m1)) { return; }
      if (!DA.GetData<Mesh>(2, ref m2)) { return; }
      if (!DA.GetData<double>(3, ref r)){ return; }
      if (!DA.GetData<double>(4, ref e)) { return; }
      if (!DA.GetData<Vector3d>(5, ref v1)) { return; }
      if (!DA.GetData<Plane>(6, ref bpl)) { return; }

      PRC_MeshCollection meshset_rail;
      // Only the colour of vertex 0 is passed on for the whole rail, so any other vertex colours
      // do not reach the conversion call.
      if (m1.VertexColors.Count > 0)
      {
        Color col = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(m1.VertexColors[0]);
        meshset_rail = new PRC_MeshCollection(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(m1, col));
      }
      else
      {
        // Without vertex colours the rail falls back to gray and the platform below to dark gray,
        // so the two parts get different colours.
        Color col = Color.Gray;
        meshset_rail = new PRC_MeshCollection(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(m1, col));
      }

      PRC_MeshCollection meshset_platform;
      if (m2.VertexColors.Count > 0)
      {
        Color col = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(m2.VertexColors[0]);
        meshset_platform = new PRC_MeshCollection(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(m2, col));
      }
      else
      {
        Color col = Color.DarkGray;
        meshset_platform = new PRC_MeshCollection(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(m2, col));
      }
      

      PRC_RobotData prc_RoboticArm = new PRC_RobotData(bc_PRC_RobotData.getKUKAprcRobot());

      // The argument order matters: the rail, then the platform, then r (the positive length from
      // input 3), then e (the negative length from input 4), then the converted direction and base
      // plane.
      PRC_ExtAxData output = JallaRia.PRC_ExternalAxes.PRC_LINCustom(meshset_rail, meshset_platform, r, e, PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Vector(v1), PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(bpl));
      prc_RoboticArm.AttachExternalAxis(output);

      DA.SetData(0, new GH_PRC_RobotData(prc_RoboticArm));

    }

    public override GH_Exposure Exposure
    {
      get
      {
        return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.tertiary);
      }
    }

    //icon
    protected override System.Drawing.Bitmap Icon
    {
      get
      {
        // This component uses the same icon resource as the KL1500-3 rail component.
        return Resources.modkl1500;
      }
    }

    public override Guid ComponentGuid
    {
      get
      {
        // The GUID has to stay constant so that saved Grasshopper documents can find this
        // component again.
        return new Guid("{def66533-67b4-48ed-964b-191aa2ca0180}");
      }
    }

  }
}
