/*
 * Builds one Grasshopper plane per base point from three point lists. Each plane's origin is the
 * base point, its Z axis runs from the base toward the guide point, and its X axis is turned about
 * Z to face the orient point. SolveInstance reads all three lists and stops with a warning when
 * the base and guide counts differ. An orient list of any other length is replaced by copies of
 * its first point, one per base point. Each plane is then built and rotated in turn, and the whole
 * list goes to the single output.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using LorriLor.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_3PttoPln : GH_Component
    {
        public PRC_3PttoPln() : base
            (
              "3 Points to Plane - KUKA|prc"
            , "3PTS TO PLN"
            , "Turns a set of three points into a plane, to be used in a KUKA|prc movement command"
            , "KUKA|prc"
            , "05 | Utilities"
            )
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Base Point", "BASE", "Base point defining the tool center point.", GH_ParamAccess.list);
            pManager.AddPointParameter("Guide Point", "GUIDE", "Guide point. Any position along the tool axis.", GH_ParamAccess.list);
            pManager.AddPointParameter("Orient Point", "ORIENT", "Orientation point defining the orientation around the tool axis.", GH_ParamAccess.list);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter("Plane", "PLN", "Resulting plane.", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Point3d> basePoints = new List<Point3d>();
            List<Point3d> guidPoints = new List<Point3d>();
            List<Point3d> orientPoints = new List<Point3d>();
            List<Plane> pln_out = new List<Plane>();
            if (!DA.GetDataList(0, basePoints)) { return; }
            if (!DA.GetDataList(1, guidPoints)) { return; }
            if (!DA.GetDataList(2, orientPoints)) { return; }

            if (basePoints.Count != guidPoints.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide the same number of guide and base points.");
                return;
            }
            List<Point3d> orientPoints2 = new List<Point3d>();
            // Any orient count other than the base count, including more points than needed, falls
            // back to the first orient point for every plane; for example, 4 base points and 1
            // orient point give four copies of that one point.
            if (orientPoints.Count != basePoints.Count)
            {
                for (int i = 0; i < basePoints.Count; i++)
                {
                    orientPoints2.Add(orientPoints[0]);
                }
                orientPoints = orientPoints2;
            }
            for (int i = 0; i < basePoints.Count; i++)
            {
                Vector3d vecZ = Point3d.Subtract(guidPoints[i], basePoints[i]);
                // The constructor picks some X axis perpendicular to vecZ on its own; that X only
                // serves as the starting direction for the rotation below, and vecZ need not have
                // unit length.
                Plane p_out = new Plane(basePoints[i], vecZ);

                Vector3d vecX = Point3d.Subtract(orientPoints[i], basePoints[i]);
                Vector3d vecXpo = p_out.XAxis;
                // The rotation turns the default X axis onto the orient direction, so after
                // rotating, +X points toward the orient point.
                // The angle is measured in the plane, so it is signed about Z and lies between 0
                // and 2π.
                double angle = Vector3d.VectorAngle(vecXpo, vecX, p_out);

                // Rotating about the plane's own Z axis keeps the origin and normal fixed, so only
                // the X and Y axes turn.
                p_out.Rotate(angle, p_out.ZAxis);
                pln_out.Add(p_out);
            }
            DA.SetDataList(0, pln_out);
        }
        protected override System.Drawing.Bitmap Icon { get { return LorriLor.Properties.Resources.planefrom3pt; } }
        public override Guid ComponentGuid { get { return new Guid("{19afff51-3fe1-4536-8801-72f2f932d0e6}"); } }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }

    }
}
