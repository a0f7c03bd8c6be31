/*
 * Grasshopper component that mounts an incoming robot on a linear rail without taking any meshes,
 * so only the travel and the placement are asked for. SolveInstance reads the robot, the positive
 * and negative length, the rail direction and the base plane at indices 0 to 4, and returns with
 * no output when any of them is missing. JallaRia.PRC_ExternalAxes.PRC_LINKL1500Param builds a
 * PRC_ExtAxData from these values. That axis is attached to a new PRC_RobotData made from the
 * input robot and written to the only output.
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

namespace LorriLor.PRC_Components.PRC_ExternalAxes
{
  public class PRC_LINKL1500Param : GH_Component
  {
    //constructor
    public PRC_LINKL1500Param()
      : base("KL1500-3 Linear Axis - KUKA|prc", "KL1500-3 RAIL", "Parametric geometric and kinematic definition of the KUKA KL1500-3 linear rail", "KUKA|prc", "02 | Virtual Robot")
    {
    }
    /// <summary>
    /// These are the custom rail's inputs without the two meshes, so the indices run 0 to 4 and
    /// differ from that component's indices.
    /// </summary>
    protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
    {
      pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot Input", "ROBOT", "Connect the robot that is to be mounted on the linear axis.", GH_ParamAccess.item);
      pManager.AddNumberParameter("Positive Length", "LENGTH +", "Positive length of the linear axis.", GH_ParamAccess.item, 4000);
      pManager.AddNumberParameter("Negative Length", "LENGTH -", "Negative length of the linear axis.", GH_ParamAccess.item, -500);
      pManager.AddVectorParameter("Positive Direction", "DIR +", "Positive direction of the linear axis in the XY plane.", GH_ParamAccess.item, Vector3d.XAxis);
      pManager.AddPlaneParameter("Robot Base", "ROB BASE", "Plane defining the robot's position. By default the base is at (0/0/507) in an XY Plane.", GH_ParamAccess.item, new Plane(new Point3d(0, 0, 507), Vector3d.XAxis, Vector3d.YAxis));
    }

    protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
    {
      pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot on Rail", "ROBOT", "Combined geometric and kinematic definition of robot and linear axis.", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // This check runs first; when it fails the component reports an error and produces no
      // output.
      var bin = PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck();
      if (!bin) {
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with support@vendor.example");
        return;
      }

      // These starting values are only placeholders: each one is overwritten by its GetData call,
      // or the method returns first.
      GH_PRC_RobotData bc_PRC_RobotData = new GH_PRC_RobotData();
      double r = 0;
      double e = 0;
      Vector3d v1 = Vector3d.XAxis;
      Plane bpl = Plane.WorldXY;

      if (!DA.GetData<GH_PRC_RobotData>(0, ref bc_PRC_RobotData)) { return; }
      if (!DA.GetData<double>(1, ref r)) { return; }
      if (!DA.GetData<double>(2, ref e)) { return; }
      if (!DA.GetData<Vector3d>(3, ref v1)) { return; }
      if (!DA.GetData<Plane>(4, ref bpl)) { return; }

      // The axis is attached to this new PRC_RobotData, which is built from the robot unwrapped
      // from input 0.
      PRC_RobotData prc_RoboticArm = new PRC_RobotData(bc_PRC_RobotData.getKUKAprcRobot());

      // Direction and base plane are converted from Rhino types before the call, while r and e
      // pass through as entered, for example the defaults 4000 and -500.
      PRC_ExtAxData output = JallaRia.PRC_ExternalAxes.PRC_LINKL1500Param(r, e, PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Vector(v1), PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(bpl));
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
        return Resources.modkl1500;
      }
    }

    public override Guid ComponentGuid
    {
      get
      {
        // The GUID has to stay constant so that saved documents can find this component again.
        return new Guid("{d02c0946-4aa2-4f19-8fb8-7521c31d5180}");
      }
    }

  }
}
