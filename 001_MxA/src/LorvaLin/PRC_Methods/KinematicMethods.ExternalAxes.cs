/*
 * Works out external-axis values that the caller leaves unset. PRC_CalculateRotaryAxis picks one
 * of four e-value slots by axnum. When the current value there is NaN, it fills it from the GUI
 * settings mode: computed from the target by PRC_RotAxDynamic, a fixed value, or the previous
 * value. PRC_LinAxDynamic moves a linear axis along its line only when the target origin leaves a
 * distance band around the current carriage point. PRC_RotAxDynamic returns a signed angle in
 * degrees about the rotary axis normal, between a settings direction and the target frame
 * direction. prevvals holds the last value per axis and is overwritten on every handled call.
 */
using LorvaLin.Geometry;
using LorvaLin.Geometry.Intersect;
using LorvaLin.PRC_Classes;
using System;

namespace LorvaLin.PRC_Methods
{
    public partial class KinematicMethods
    {
        /// <summary>
        /// Returns the value for external axis axnum (0 to 3, mapping to e01_val to e04_val); any
        /// other axnum returns 0 and touches neither argument. A non-NaN current value counts as
        /// given explicitly: it is kept as-is and copied into prevvals. The modes are tested in the
        /// order dynamic, fixed, as-previous, so dynamic wins when several flags are set.
        /// </summary>
        public static double PRC_CalculateRotaryAxis(Plane target, PRC_RobotData robot, PRC_AxVals prevvals, PRC_AxVals currentvals, PRC_GUISettings GUIsettings, int axnum)
        {
            double e01_val = 0;
            // Holds the previous value from before the dynamic step overwrites prevvals, so
            // PRC_AdjustAxval compares against the value from the preceding target rather than the
            // new one.
            double bufferval;

            switch (axnum)
            {
                case 0:
                    bufferval = prevvals.e01_val;
                    if (double.IsNaN(currentvals.e01_val))
                    {
                        if (GUIsettings.rotax_dynamic)
                        {
                            // The dynamic angle is only recomputed when target is not the
                            // Plane.Unset instance (a reference check); otherwise the previous
                            // value is reused unchanged.
                            if (!ReferenceEquals(target, Plane.Unset)) { prevvals.e01_val = PRC_RotAxDynamic(target, robot, prevvals.e01_val, GUIsettings, axnum); }
                            currentvals.e01_val = prevvals.e01_val;
                        }
                        else if (GUIsettings.rotax_fixed)
                        {
                            currentvals.e01_val = GUIsettings.rotax_fixed_val;
                            prevvals.e01_val = GUIsettings.rotax_fixed_val;
                            e01_val = GUIsettings.rotax_fixed_val;
                            // This break leaves the whole switch, so a fixed value skips
                            // PRC_AdjustAxval and is returned exactly as configured.
                            break;
                        }
                        else if (GUIsettings.rotax_asprev)
                        {
                            currentvals.e01_val = prevvals.e01_val;
                        }
                        // Reached for the dynamic and as-previous modes, and when no mode flag is
                        // set; the adjusted value is then stored as the new previous value below.
                        currentvals.e01_val = AuxMethods.PRC_AdjustAxval(currentvals.e01_val, bufferval, 1);
                    }
                    prevvals.e01_val = currentvals.e01_val;
                    e01_val = currentvals.e01_val;
                    break;
                // Cases 1 to 3 repeat case 0 step for step on e02_val, e03_val and e04_val.
                case 1:
                    bufferval = prevvals.e02_val;
                    if (double.IsNaN(currentvals.e02_val))
                    {
                        if (GUIsettings.rotax_dynamic)
                        {
                            if (!ReferenceEquals(target, Plane.Unset)) { prevvals.e02_val = PRC_RotAxDynamic(target, robot, prevvals.e02_val, GUIsettings, axnum); }
                            currentvals.e02_val = prevvals.e02_val;
                        }
                        else if (GUIsettings.rotax_fixed)
                        {
                            currentvals.e02_val = GUIsettings.rotax_fixed_val;
                            prevvals.e02_val = GUIsettings.rotax_fixed_val;
                            e01_val = GUIsettings.rotax_fixed_val;
                            break;
                        }
                        else if (GUIsettings.rotax_asprev)
                        {
                            currentvals.e02_val = prevvals.e02_val;
                        }
                        currentvals.e02_val = AuxMethods.PRC_AdjustAxval(currentvals.e02_val, bufferval, 1);
                    }
                    prevvals.e02_val = currentvals.e02_val;
                    e01_val = currentvals.e02_val;
                    break;
                case 2:
                    bufferval = prevvals.e03_val;
                    if (double.IsNaN(currentvals.e03_val))
                    {
                        if (GUIsettings.rotax_dynamic)
                        {
                            if (!ReferenceEquals(target, Plane.Unset)) { prevvals.e03_val = PRC_RotAxDynamic(target, robot, prevvals.e03_val, GUIsettings, axnum); }
                            currentvals.e03_val = prevvals.e03_val;
                        }
                        else if (GUIsettings.rotax_fixed)
                        {
                            currentvals.e03_val = GUIsettings.rotax_fixed_val;
                            prevvals.e03_val = GUIsettings.rotax_fixed_val;
                            e01_val = GUIsettings.rotax_fixed_val;
                            break;
                        }
                        else if (GUIsettings.rotax_asprev)
                        {
                            currentvals.e03_val = prevvals.e03_val;
                        }
                        currentvals.e03_val = AuxMethods.PRC_AdjustAxval(currentvals.e03_val, bufferval, 1);
                    }
                    prevvals.e03_val = currentvals.e03_val;
                    e01_val = currentvals.e03_val;
                    break;
                case 3:
                    bufferval = prevvals.e04_val;
                    if (double.IsNaN(currentvals.e04_val))
                    {
                        if (GUIsettings.rotax_dynamic)
                        {
                            if (!ReferenceEquals(target, Plane.Unset)) { prevvals.e04_val = PRC_RotAxDynamic(target, robot, prevvals.e04_val, GUIsettings, axnum); }
                            currentvals.e04_val = prevvals.e04_val;
                        }
                        else if (GUIsettings.rotax_fixed)
                        {
                            currentvals.e04_val = GUIsettings.rotax_fixed_val;
                            prevvals.e04_val = GUIsettings.rotax_fixed_val;
                            e01_val = GUIsettings.rotax_fixed_val;
                            break;
                        }
                        else if (GUIsettings.rotax_asprev)
                        {
                            currentvals.e04_val = prevvals.e04_val;
                        }
                        currentvals.e04_val = AuxMethods.PRC_AdjustAxval(currentvals.e04_val, bufferval, 1);
                    }
                    prevvals.e04_val = currentvals.e04_val;
                    e01_val = currentvals.e04_val;
                    break;
                default:
                    break;
            }
            return e01_val;
        }

        /// <summary>
        /// Returns a linear-axis position clamped to [rangemin, rangemax]. The axis stays at
        /// prevval while the target origin is strictly between linvalmin and linvalmax from the
        /// current carriage point. Otherwise it moves to a point linvalideal away from the target,
        /// or to the nearest point on the axis line.
        /// </summary>
        public static double PRC_LinAxDynamic(Plane target, PRC_RobotData robot, double prevval, PRC_GUISettings settings, int axnum)
        {
            double max = settings.linvalmax;
            double min = settings.linvalmin;
            double ideal = settings.linvalideal;
            double k = 0;

            Line axy = robot.externalaxes[axnum].linaxline;
            // Maps prevval to a 0 to 1 fraction of the axis range, e.g. rangemin 0, rangemax 4000,
            // prevval 1000 gives 0.25, which is then used as a parameter along axy.
            double localprevval = (prevval - robot.externalaxes[axnum].rangemin)
                /(robot.externalaxes[axnum].rangemax - robot.externalaxes[axnum].rangemin) ;

            var dmin = new Line(target.Origin, axy.PointAt(localprevval));

            // Both bounds are strict, so a distance exactly equal to linvalmin or linvalmax causes
            // the axis to be repositioned.
            if ((dmin.Length < max) & (dmin.Length > min))
            {
                k = prevval;
            }
            else
            {


                // The closest point is limited to the line segment, so targets beyond the ends
                // measure to an end point.
                Point3d closetPt = axy.ClosestPoint(target.Origin, true);
                var closestPoint = new Line(target.Origin, closetPt);
                if (closestPoint.Length < ideal)
                {
                    // The axis line crosses a sphere of radius linvalideal around the target at up
                    // to two points, which are the candidate carriage positions at the ideal
                    // distance.
                    Sphere dwspehere = new Sphere(target.Origin, ideal);

                    Point3d? Intersection_1 = new Point3d(0, 0, 0);
                    Point3d? Intersection_2 = new Point3d(0, 0, 0);
                    Intersection.LineSphere(axy, dwspehere, out Intersection_1, out Intersection_2);

                    // Parameters along axy become axis values as rangemin plus parameter times
                    // line length, e.g. rangemin 0, length 4000, parameter 0.3 gives 1200.
                    double Intersection_Param_1 = robot.externalaxes[axnum].rangemin + axy.ClosestParameter(Intersection_1.Value) * axy.Length;
                    double Intersection_Param_2 = robot.externalaxes[axnum].rangemin + axy.ClosestParameter(Intersection_2.Value) * axy.Length;

                    // If one candidate lies outside the axis range the other is taken, even if it
                    // too is out of range; the clamp at the end then bounds it.
                    if (Intersection_Param_1 > robot.externalaxes[axnum].rangemax || Intersection_Param_1 < robot.externalaxes[axnum].rangemin)
                    {
                        k = Intersection_Param_2;
                    }
                    else if (Intersection_Param_2 > robot.externalaxes[axnum].rangemax || Intersection_Param_2 < robot.externalaxes[axnum].rangemin)
                    {
                        k = Intersection_Param_1;
                    }
                    else
                    {

                        // With both candidates in range, the one nearer prevval is chosen to keep
                        // axis motion short; on a tie the first intersection wins.
                        if (Math.Abs(Intersection_Param_1 - prevval) > Math.Abs(Intersection_Param_2 - prevval))
                        {
                            k = Intersection_Param_2;
                        }
                        else
                        {
                            k = Intersection_Param_1;
                        }
                    }
                }
                else
                {
                    // The target is at least linvalideal from the line, so the axis goes to the
                    // point nearest the target.
                    k = robot.externalaxes[axnum].rangemin + axy.ClosestParameter(target.Origin) * axy.Length;
                }
            }

            // Final clamp so every branch returns a value inside the axis range.
            if (k < robot.externalaxes[axnum].rangemin)
            {
                k = robot.externalaxes[axnum].rangemin;
            }

            if (k > robot.externalaxes[axnum].rangemax)
            {
                k = robot.externalaxes[axnum].rangemax;
            }

            return k;
        }
        /// <summary>
        /// Returns an angle in degrees, between -180 and 180, that turns the target frame direction
        /// onto the settings direction about the axis normal. It returns 0 when the settings vector
        /// is parallel to the axis normal or either working vector has zero length.
        /// </summary>
        public static double PRC_RotAxDynamic(Plane target, PRC_RobotData robot, double prevval, PRC_GUISettings settings, int axnum)
        {
            double buffer = 0;

            // Works on a copy so the caller's target plane is not transformed.
            Plane frame = new Plane(target.Origin, target.XAxis, target.YAxis);

            Plane dwRobot = AuxMethods.PRC_CartToPLN(robot.robotbase);

            var robotToWorld = Transform.PlaneToPlane(dwRobot, Plane.WorldXY);

            frame.Transform(robotToWorld);

            // After moving into robot-base coordinates, the frame is also expressed relative to
            // the axis plane, and its origin is projected to z = 0 below.
            var axisToWorld = Transform.PlaneToPlane(robot.externalaxes[axnum].axisdir, Plane.WorldXY);
            frame.Transform(axisToWorld);

            frame.Origin = new Point3d(frame.OriginX, frame.OriginY, 0);

            Vector3d v1 = new Vector3d(settings.rotax_dynamic_x, settings.rotax_dynamic_y, settings.rotax_dynamic_z);

            // A return of 0 means not parallel; a settings direction along the axis normal has no
            // defined rotation about it, so buffer stays 0.
            if (v1.IsParallelTo(robot.externalaxes[axnum].axisdir.Normal) == 0)
            {
                v1 = v1.Transform(robotToWorld);
                Vector3d v2 = new Vector3d(frame.ZAxis.X, frame.ZAxis.Y, frame.ZAxis.Z);
                // When the frame's Z axis lies within 0.1 of the axis normal, its projection gives
                // no usable heading, so the reversed X axis is used as the frame direction
                // instead.
                if (v2.IsParallelToTolerance(robot.externalaxes[axnum].axisdir.Normal, 0.1) != 0)
                {
                    v2 = new Vector3d(frame.XAxis.X, frame.XAxis.Y, frame.XAxis.Z);
                    v2 = v2.Reverse();
                }

                Plane axisPlane = new Plane(Point3d.Origin, robot.externalaxes[axnum].axisdir.XAxis, robot.externalaxes[axnum].axisdir.YAxis);
                // Re-expresses v2 in the basis of the axis plane's X and Y directions, set at the
                // world origin.
                var toAxis = Transform.ChangeBasis(axisPlane, Plane.WorldXY);
                v2 = v2.Transform(toAxis);

                //check if zero vectors
                v2 = new Vector3d(v2.X, v2.Y, v2.Z);
                v1 = new Vector3d(v1.X, v1.Y, v1.Z);

                // A zero-length vector cannot be unitized or given an angle, so that case falls
                // through to a result of 0.
                bool v3 = v2.Length == 0 || v1.Length == 0;

                if (v3 != true)
                {
                    Plane p1 = new Plane(Point3d.Origin, v1, v2);

                    v2 = v2.Unitize();
                    v1 = v1.Unitize();

                    // VectorAngle is unsigned (0 to π), so the sign is found by trying both
                    // rotations below.
                    double offsetplus = Vector3d.VectorAngle(v2, v1);
                    double offsetminus = -1 * offsetplus;

                    Point3d v2plus = new Point3d(v2.X, v2.Y, v2.Z);

                    Point3d v2minus = new Point3d(v2.X, v2.Y, v2.Z);

                    Point3d v1p = new Point3d(v1.X, v1.Y, v1.Z);

                    // v2 is rotated by +angle and by -angle about the axis normal through the
                    // origin. The rotation that lands closer to v1 gives the signed result.
                    var tfp = Transform.Rotation(offsetplus, robot.externalaxes[axnum].axisdir.Normal, new Point3d(0, 0, 0));
                    var tfm = Transform.Rotation(offsetminus, robot.externalaxes[axnum].axisdir.Normal, new Point3d(0, 0, 0));

                    v2plus = v2plus.Transform(tfp);
                    v2minus = v2minus.Transform(tfm);

                    var angval1 = v1p - v2plus;
                    var angval2 = v1p - v2minus;

                    double ang1 = angval1.Length;
                    double ang2 = angval2.Length;

                    // Strict comparison: when both rotations land equally close, the negative
                    // angle is returned.
                    if (ang1 < ang2)
                    {
                        buffer = offsetplus;
                    }
                    else
                    {
                        buffer = offsetminus;
                    }
                }
            }

            // Converts radians to degrees, e.g. π/2 gives 90.
            return (180 * buffer / Math.PI);
        }
    }
}
