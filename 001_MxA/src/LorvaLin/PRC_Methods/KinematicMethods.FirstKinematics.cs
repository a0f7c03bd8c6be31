using System;
using System.Collections.Concurrent;
using LorvaLin.Geometry;
using System.Collections.Generic;
using System.Threading.Tasks;
using MathNet.Numerics.LinearAlgebra;
using System.Linq;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{

    public partial class KinematicMethods
    {
        public static List<PRC_AxVals> PRC_InverseKinematic(List<PRC_CommandData> cmds, PRC_RobotData robot)
         { 
            ConcurrentBag<PRC_AxVals> PRC_AxisVals = new ConcurrentBag<PRC_AxVals>();

            double a01length = robot.robotgeo.a01length;
            double a01offset = robot.robotgeo.a01offset;
            double a02length = robot.robotgeo.a02length;
            double a03length = robot.robotgeo.a03length;
            double a03offset = robot.robotgeo.a03offset;
            double a04length = robot.robotgeo.a04length;

            // Both offsets are negated once here, and every later use in this method relies on
            // that sign.
            a01offset *= -1d;
            a03offset *= -1d;

            Plane plorigin = new Plane(robot.robroot.Origin, robot.robroot.XAxis, robot.robroot.YAxis);

            double basevalA = robot.robotbase.a_val;
            double basevalB = robot.robotbase.b_val;
            double basevalC = robot.robotbase.c_val;
            double basevalX = robot.robotbase.x_val;
            double basevalY = robot.robotbase.y_val;
            double basevalZ = robot.robotbase.z_val;

            // Base angles arrive in degrees, while the rotations below work in radians.
            basevalA = Math.PI * basevalA / 180d;
            basevalB = Math.PI * basevalB / 180d;
            basevalC = Math.PI * basevalC / 180d;

            int num_cmds = cmds.Count;
            // Commands are solved independently and in no fixed order. Results go into a
            // thread-safe bag, and the ordering by id at the end is what restores command order.
            Parallel.For(0, num_cmds, i => {

                Transform t = cmds[i].transform;
                  t.Decompose(out float[] fvalues);

                  // The A1 angle in radians, from two rotation entries of the decomposed matrix,
                  // with its sign inverted. Entries 12 to 14 are read below as the target
                  // position.
                  double a01_val = Math.Atan2(fvalues[6], fvalues[0]) * -1d;

                  double x0 = fvalues[12];
                  double y0 = fvalues[13];
                  double z0 = fvalues[14];

                  //Target x,y values
                  Point3d target = new Point3d(x0, y0, z0);

                  double targetplanex = Geometry.Plane.WorldXY.DistanceTo(target);

                  //Temp point for rotation
                  Point3d wrist_tmp = new Point3d(x0, y0, z0);

                  //Convert to Plane and rotate base of robot
                  Point3d robotpln = wrist_tmp.To_Plane();
                  Transform rotate = Transform.Rotation(a01_val, Vector3d.XAxis,  0f, 0f, 0f);
                  robotpln.Transform(rotate);

                //Calculate A,B,C rotations according to the LANDALIA robot axis starting position and real time orientation
                double diffA = (fvalues[0] < 0 || fvalues[1] < 0) && (fvalues[4] < 0 || fvalues[5] < 0) ? Math.Atan2(fvalues[9], fvalues[5]) : Math.Atan2(fvalues[9], fvalues[5]) - Math.PI;
                double diffB = Math.Atan2(-fvalues[8], Math.Sqrt(Math.Pow(fvalues[0], 2) + Math.Pow(fvalues[4], 2)));
                double diffC = Math.PI - Math.Atan2(fvalues[10], -fvalues[2]);
                double diffX = fvalues[12];
                double diffY = fvalues[13];
                double diffZ = fvalues[14];

                // Law of cosines for the angle between the two links, opposite the reach
                // targetplanex. With a03length = a04length = 1 and a reach of sqrt(2), the cosine
                // is 0, the angle is 90 degrees and a05_val is 90. An unreachable target pushes
                // the argument outside [-1, 1], Math.Acos returns NaN, and every a02 derived from
                // it then fails the range test below.
                double a05_angle = Math.Acos((Math.Pow(a03length, 2) + Math.Pow(a04length, 2) - (Math.Pow(targetplanex, 2))) / (2 * a03length * a04length));
                // Math.Acos returns 0..π, so a05_val lies in 0..180 degrees and multi_a05_val
                // below becomes a05_val - 180.
                double a05_val = ((Math.PI - a05_angle) * 180d) / Math.PI;

                //when previous a01 values are available, use the new point instead of the original target  
                Plane a01current = new Plane(plorigin.Origin, plorigin.XAxis, plorigin.YAxis);
                // The wrist point is re-expressed in the frame of the previous A1 plane only when
                // previous axis values exist and their a04_val is finite. An infinite a04_val is
                // handled further down instead.
                if (!AuxMethods.PRC_CheckforNull(cmds[i].previous_AxisValues))
                  {
                    if (!double.IsInfinity(cmds[i].previous_AxisValues.a04_val))
                      {

                        a01current = AuxMethods.PRC_AxisToPlane(cmds[i].previous_AxisValues, robot, true);
                        double a01currentval = cmds[i].previous_AxisValues.a01_val;

                        Transform tempvals = Transform.ChangeBasis(Plane.WorldZX, a01current);
                        Point3d newpt = new Point3d(wrist_tmp.X, wrist_tmp.Y, wrist_tmp.Z);
                        newpt = newpt.Transform(tempvals);

                        newpt.X -= a01offset;
                        newpt.Y -= a01length;

                        wrist_tmp = newpt.World_XZ(ref tempvals, robot.robroot, a01current, a01offset, a01length, a01currentval);

                      }
                  }

                double multioffset = 180d;
                double multi_a05_val = a05_val < 0 ? a05_val + multioffset : a05_val - multioffset;
                double multi_a03_val = Math.PI - Math.Atan2(a03offset, a03length);
                double multi_angle = ((multi_a03_val - a05_angle) * 180d) / Math.PI;

                double multi_angleoffset = 180d;
                // The ternary uses += and -=, so it changes multi_angle itself. The second elbow
                // branch below reads the value already shifted by 180 degrees, not the one
                // computed on the line above.
                double multi_angleoffset_m = multi_angle < 0 ? multi_angle += multi_angleoffset : multi_angle -= multi_angleoffset;

                // Two elbow branches (l) times two signs for a02 (k) give up to four candidates
                // per command. Only those passing the a02 range test are kept, so a command may
                // yield zero to four entries.
                for (int l = 0; l < 2; l++)
                    {

                    PRC_AxVals cache = new PRC_AxVals();

                    double a01 = a01_val;
                   
                    double a05 = l == 0 ? a05_val : multi_a05_val;
                    double a03 = l == 0 ? a05_angle : multi_angle;

                    for (int k = 0; k < 2; k++)
                        {

                        double a02 = targetplanex + (2 * (k == 0 ? 1 : -1) * a03);

                        // a01offset was negated at the top, so this upper bound uses the negated
                        // offset.
                        if (a02 >= a02length && a02 <= (a01offset + (2 * a04length)))
                            {

                            PRC_AxVals generated = new PRC_AxVals
                                {
                                a01_val = a01, a02_val = a02, a03_val = a03, a05_val = a05,
                                e01_val = wrist_tmp.X, e02_val = wrist_tmp.Y, e03_val = wrist_tmp.Z,
                                ex_val = diffX, ey_val = diffY, ez_val = diffZ, ea_val = diffA, eb_val = diffB, ec_val = diffC
                                };

                          //Calculate A07 and A06 values
                          rotate = new Transform();
                            Vector3d vec = new Vector3d(target.X, target.Y, target.Z);
                            Vector3d normal = Vector3d.ZAxis;
                            Vector3d planeX = Vector3d.CrossProduct(normal, vec);

                            Plane a07 = new Plane(target, normal, planeX);
                            planeX = a01current.Normal();
                            a01current.ZAxis = planeX;
                            Plane robotbasepln = AuxMethods.PRC_CartToPLN(robot.robotbase);
                            Transform changebasis_t = Transform.PlaneToPlane(robotbasepln, a01current);
                            Transform changebasis_t2 = Transform.ChangeBasis(Plane.WorldXY, a07);

                            // An infinite previous a04_val makes the base position and angles come
                            // from the previous axis values rather than robot.robotbase, and moves
                            // the base plane origin to the rotated wrist point.
                            if (double.IsInfinity(cmds[i].previous_AxisValues.a04_val))
                                {
                                  basevalX = cmds[i].previous_AxisValues.e01_val;
                                  basevalY = cmds[i].previous_AxisValues.e02_val;
                                  basevalZ = cmds[i].previous_AxisValues.e03_val;
                                  basevalA = cmds[i].previous_AxisValues.ea_val;
                                  basevalB = cmds[i].previous_AxisValues.eb_val;
                                  basevalC = cmds[i].previous_AxisValues.ec_val;

                                  robotbasepln.Origin = robotpln;
                                }

                            robotbasepln.Transform(changebasis_t);
                            robotbasepln.ZAxis = planeX;
                            target.Transform(changebasis_t);

                            robotbasepln.Transform(changebasis_t2);
                            target.Transform(changebasis_t2);

                            Matrix<double> basevalues = Matrix<double>.Build.Dense(6, 1, new double[] { basevalX, basevalY, basevalZ, basevalA, basevalB, basevalC });
                            Matrix<double> targetvalues = Matrix<double>.Build.Dense(6, 1, new double[] { target.X, target.Y, target.Z, robotbasepln.AngleTo(Plane.WorldXY, true), 0, 0 });
                            Matrix<double> remaining = basevalues - targetvalues;

                            // Rows 3 and 4 are cleared so that only the position rows and row 5
                            // remain in the difference.
                            remaining[3, 0] = 0;
                            remaining[4, 0] = 0;

                            // A NaN in row 5 skips the refinement, and a06_val keeps whatever
                            // generated started with.
                            if (!(double.IsNaN(remaining[5, 0])))
                              {
                                  // Runs at most 50 passes and stops early once row 5 is within
                                  // 1e-6.
                                  for (int m = 0; m < 50; m++)
                                  {
                                      rotate = new Transform();

                                      Plane rotatedwl = new Plane(target, robotbasepln.XAxis, robotbasepln.YAxis);
                                      Vector3d vectora = new Vector3d(target.X, target.Y, target.Z);
                                      Vector3d rotaxis = rotatedwl.Normal();
                                      Vector3d axisCheck = rotaxis.CrossProduct(vectora);

                                      // A zero cross product means the normal and the target
                                      // vector are parallel. The angle between them gives no
                                      // rotation axis then, so no aligning rotation is applied.
                                      if (!axisCheck.IsZero())
                                      {
                                          rotate = Transform.Rotation(rotaxis.Angle(vectora, true), rotaxis, 0.0f, 0.0f, 0.0f);
                                      }

                                      //when A05 negative, A06 number should change signs
                                      rotate = Transform.Rotation(remaining[5, 0] * (Math.PI / 180), Vector3d.ZAxis, 0f, 0f, 0f) * rotate;
                                      robotbasepln.Transform(rotate);
                                      target.Transform(rotate);

                                      double A06val = Math.Acos(Vector3d.PLNtoWorldXY.Dot(robotbasepln.XAxis));
                                      double A06val_y = Math.Acos(Vector3d.PLNtoWorldXY.Dot(robotbasepln.YAxis));

                                      // Acos only yields 0..π, so the sign of A6 is taken from the
                                      // angle of the plane's Y axis and from the Z component of
                                      // a07's Y axis.
                                      A06val = (A06val_y < Math.PI / 2) || (A06val_y < Math.PI && a07.YAxis.Z < 0) ? -A06val : A06val;
                                      A06val = ((A06val * 180) / Math.PI);
                                      // Computed in degrees and negated whenever a05_val is
                                      // negative.
                                      generated.a06_val = a05_val < 0 ? A06val *-1 : A06val;

                                      basevalues = Matrix<double>.Build.Dense(6, 1, new double[] { basevalX, basevalY, basevalZ, basevalA, basevalB, basevalC });

                                      targetvalues = Matrix<double>.Build.Dense(6, 1,
                                          new double[] { target.X, target.Y, target.Z, robotbasepln.AngleTo(Plane.WorldXY, true), 0, 0 });

                                      remaining = basevalues - targetvalues;
                                      remaining[3, 0] = 0;
                                      remaining[4, 0] = 0;

                                      if (Math.Abs(remaining[5, 0]) < 1e-6)
                                          break;
                                  }
                              }

                              double A06current = cmds[i].previous_AxisValues.a06_val;
                              // A failed parse leaves A07val at 0, so A7 then equals the wrapped
                              // A6 sum. extAxes is read in radians and converted to degrees.
                              double.TryParse(cmds[i].extAxes, out double A07val);

                              // C# % keeps the sign of the left operand, so this sum stays within
                              // (-360, 360) and negative angles stay negative.
                              double offA06val = (generated.a06_val + A06current) % 360f;

                              generated.a07_val = offA06val + A07val * 180 / Math.PI;
                              // Wraps A7 toward [-180, 180) for sums from -180 upward. For
                              // example, 190 becomes (370 % 360) - 180 = -170. The shift by 180
                              // must come before the modulo for this to work.
                              generated.a07_val = (generated.a07_val + 180) % 360 - 180;

                              PRC_AxVals final = AuxMethods.PRC_RadToDeg(generated);

                              // cache is recreated for each l and only replaced by a kept
                              // solution. This therefore drops a second k solution whose a02 and
                              // a03 equal the one kept before it in the same branch. The
                              // comparison uses the radian values in generated, not final.
                              if (AuxMethods.PRC_CheckforNull(cache) || generated.a02_val != cache.a02_val || generated.a03_val != cache.a03_val)
                                  {
                                  PRC_AxisVals.Add(final);
                                  
                                }

                              cache = generated;
                            
                            }

                        }
                    }
            });

            List<PRC_AxVals> sorted = new List<PRC_AxVals>(PRC_AxisVals);
            return sorted.OrderBy(o => o.id).ToList();

         }
      public static List<PRC_CommandData> PRC_ForwardKinematic(List<PRC_CommandData> commanddata, PRC_RobotData robot)
         { 
            double a01length = robot.robotgeo.a01length;
            double a01offset = robot.robotgeo.a01offset;
            double a02length = robot.robotgeo.a02length;
            double a03length = robot.robotgeo.a03length;
            double a03offset = robot.robotgeo.a03offset;
            double a04length = robot.robotgeo.a04length;

            a01offset *= -1d;
            a03offset *= -1d;

            int num_cmds = commanddata.Count;

            Point3d plorigin = new Point3d(0f, 0f, 0f);
            Plane basepln = AuxMethods.PRC_CartToPLN(robot.robotbase);
            ConcurrentBag<PRC_CommandData> unsorted_cmddata = new ConcurrentBag<PRC_CommandData>();
            // Each command is evaluated independently. The bag's order is returned as is, so the
            // result does not follow the input order.
            Parallel.For(0, num_cmds, i =>
            {
                PRC_CommandData cmddata = new PRC_CommandData();
                PRC_CommandData commanddatum = commanddata[i];
                PRC_AxVals currvals = commanddatum.current_AxisValues;

                Transform values;
                Point3d point = new Point3d(0f, 0f, 0f);
                Plane a01pln = new Plane(plorigin, robot.robroot.ZAxis);
                a01pln.Origin = a01pln.Origin + a01pln.ZAxis * a01length;
                string newstr;

                // Computed before the null check because both branches use newstr.
                newstr = Robot_Axes.PRC_ReadSingleMovementAxis(currvals, currvals.a01_val, currvals.a02_val, currvals.a03_val, currvals.a04_val, currvals.a05_val, currvals.a06_val, currvals.ext_1, currvals.ext_2);
                Plane newpln = new Plane(basepln.Origin, basepln.XAxis, basepln.YAxis);
                newpln.Transform(Transform.Rotation(Math.PI * currvals.a01_val / 180, a01pln.ZAxis * -1, a01pln.Origin));

                if (!(AuxMethods.PRC_CheckforNull(currvals)))
                {
                    point = new Plane(plorigin, robot.robroot.XAxis, robot.robroot.YAxis).Origin;

                    string[] colorconfig = new string[3];

                    // Uses robotgeo's own a03offset, not the negated local copy. The arctangent of
                    // offset over length is the A3 angle where the elbow digit flips, for example
                    // 0 degrees for a zero offset.
                    double a03diff = Math.Atan(robot.robotgeo.a03offset / robot.robotgeo.a03length);
                    double a03diffval = a03diff * 180 / Math.PI;
                    colorconfig[0] = currvals.a01_val < 0 ? "0" : "1";
                    // & binds tighter than ||, so this reads (a05 >= 0 and a04 < 180) or a04 <
                    // -180.
                    colorconfig[1] = currvals.a05_val >= 0 & currvals.a04_val < 180 || currvals.a04_val < -180 ? "1" : "0";
                    colorconfig[2] = currvals.a03_val < a03diffval ? "1" : "0";

                    // Digit order is the A3 bit, then the A4/A5 bit, then the A1 bit, followed by
                    // newstr. For example, a01 = -10, a05 = 5, a04 = 90 and a03 = -5 with zero
                    // offset give "110" + newstr.
                    string cfg_def = colorconfig[2] + "" + colorconfig[1] + "" + colorconfig[0] + newstr;

                    values = PRC_CalculatePointFromAxes(robot, currvals.a01_val, currvals.a02_val, currvals.a03_val, currvals.a04_val, point);
                    Matrix<double> valz = Matrix<double>.Build.DenseIdentity(4);

                    Vector<double> Newpln = Vector<double>.Build.DenseOfArray(new double[] { plorigin.X, plorigin.Y, plorigin.Z, 1 });

                    Newpln = valz * Newpln;
                    System.Collections.Generic.IEnumerable<Plane> a01 = new List<Plane> { new Plane(new Point3d(Newpln[0], Newpln[1], Newpln[2]), robot.robroot.XAxis, robot.robroot.YAxis) }.Select(o =>
                    {
                        o.Transform(values);
                        return o;
                    }).ToList();

                    Point3d a01planorigin = new Point3d(a01.First().OriginX, a01.First().OriginY, a01.First().OriginZ);
                    Point3d basepln_pt = new Point3d(newpln.OriginX, newpln.OriginY, newpln.OriginZ);

                    // dotBaseRef is compared with exactly -1, so only an exactly reversed Z axis
                    // takes the flipped branch.
                    double dotBaseRef = basepln.ZAxis.Dot(newpln.ZAxis);
                    Plane a02pln = AuxMethods.PRC_AxisToPlane(currvals, robot, 1);
                    Plane refplane;

                    a01.First().Origin = a01planorigin * (dotBaseRef != -1 ? 1 : -1);
                    refplane = dotBaseRef != -1 ? new Plane(AuxMethods.PRC_ReverseSignTest(a01.First().Origin), basepln.YAxis, basepln.XAxis) : newpln;

                    Point3d a03refpln = new Plane(a02pln.Origin + (refplane.ZAxis * a02length), refplane.XAxis, refplane.YAxis).Origin;

                    Point3d a03refwpln = refplane.XAxis.Cross(refplane.YAxis).Dot(a02pln.ZAxis) > 0 ? ((refplane.XAxis.Cross(refplane.YAxis) * a03offset) + a03refpln) : ((a03refpln - (refplane.XAxis.Cross(refplane.YAxis) * a03offset) * -1));
                    Point3d rotatedZAxis = new Plane(AuxMethods.PRC_ReverseSignTest(a03refwpln), basepln.YAxis, basepln.XAxis).ZAxis * a03length;
                    Point3d targetpt = new Point3d(a03refwpln.X + rotatedZAxis.X, a03refwpln.Y + rotatedZAxis.Y, a03refwpln.Z + rotatedZAxis.Z);

                    cmddata.target = targetpt;
                    cmddata.a06orientation = newpln.XAxis;
                    cmddata.robotconfiguration = cfg_def;

                }
                else
                {
                    // Without axis values the target falls back to the world origin, and the
                    // configuration is newstr alone.
                    cmddata.target = Geometry.Plane.WorldXY.Origin;
                    cmddata.a06orientation = newpln.XAxis;
                    cmddata.robotconfiguration = newstr;
                }

            unsorted_cmddata.Add(cmddata);
            });
            List<PRC_CommandData> sorted = new List<PRC_CommandData>(unsorted_cmddata);
            return sorted;


         }
        public static List<PRC_RobotVisual> PRC_CalculateTransformations(List<PRC_CommandData> cmds, PRC_RobotData robot)
        { 
            double a01length = robot.robotgeo.a01length;
            double a01offset = robot.robotgeo.a01offset;
            double a02length = robot.robotgeo.a02length;
            double a03length = robot.robotgeo.a03length;
            double a03offset = robot.robotgeo.a03offset;
            double a04length = robot.robotgeo.a04length;

            a01offset *= -1d;
            a03offset *= -1d;

            int num_cmds = cmds.Count;
            Point3d plorigin = new Point3d(0f, 0f, 0f);
         ConcurrentBag<PRC_RobotVisual> unsorted_robovis = new ConcurrentBag<PRC_RobotVisual>();
         Parallel.For(0, num_cmds, i =>
             {
                 PRC_CommandData commanddatum = cmds[i];
                 PRC_AxVals PRC_Axvals = commanddatum.current_AxisValues;

                 Plane bpln = new Plane(plorigin, new Point3d(0, 0, 0), new Point3d(0, 0, 0)) { XAxis = new Point3d(1f, 0f, 0f), YAxis = new Point3d(0f, 1f, 0f), ZAxis = new Point3d(0f, 0f, 1f) };
                 PRC_RobotVisual visualout = new PRC_RobotVisual();

                 double ez_val = PRC_Axvals.e03_val;
                 double ex_val = PRC_Axvals.e01_val;
                 bool isnull = AuxMethods.PRC_CheckforNull(PRC_Axvals);

                 if (!(isnull))
                 {
                     // Rotation by the A7 minus A6 difference, applied only to the A7 plane near
                     // the end.
                     Matrix<double> val = AuxMethods.RotateZX(Math.PI * ((PRC_Axvals.a07_val - PRC_Axvals.a06_val) / 180), 0);
                     Matrix<double> valz = Matrix<double>.Build.DenseIdentity(4);

                     Point3d a00pln = AuxMethods.Point_NewX(plorigin);
                     a00pln.Z = plorigin.Z;

                     Plane a01pln = new Plane(a00pln, bpln.XAxis, bpln.YAxis);
                     Vector<double> Newpln = Vector<double>.Build.DenseOfArray(new double[] { a01pln.OriginX, a01pln.OriginY, a01pln.OriginZ, 1 });

                     Newpln = valz * Newpln;
                     System.Collections.Generic.IEnumerable<Plane> a01 = new List<Plane> { new Plane(new Point3d(Newpln[0], Newpln[1], Newpln[2]), bpln.XAxis, bpln.YAxis) }.Select(o =>
                       {
                           o.XAxis.Unitize();
                           o.YAxis.Unitize();
                           o.Transform(AuxMethods.PRC_OrientToRotation(AuxMethods.PRC_CreateBasePlane(o), bpln, bpln));
                           return o;
                         }).ToList();

                     a01.First().Origin = new Point3d(robot.robotbase.x_val, robot.robotbase.y_val, robot.robotbase.z_val);
                     a01.First().Rotate((PRC_Axvals.a01_val - AuxMethods.PRC_RadToDeg(robot.robotbase.a_val)) * Math.PI / 180, robot.robotbase.Normal(), Point3d.Zero);

                     Plane a02pln = new Plane(a01pln.Origin, a01pln.XAxis, a01pln.YAxis);
                     a02pln.Rotate(PRC_Axvals.a01_val * Math.PI / 180d, bpln.ZAxis, plorigin);
                     Vector<double> Newpln2 = Vector<double>.Build.DenseOfArray(new double[] { a02pln.OriginX, a02pln.OriginY, a02pln.OriginZ, 1 });

                     Newpln2 = valz * Newpln2;
                     Plane first_a01 = new Plane(new Point3d(Newpln2[0], Newpln2[1], Newpln2[2]), a01pln.YAxis * -1, a01.First().ZAxis);
                     // Decides whether the A2 plane is turned half a turn and raised by a01offset
                     // before the A2 rotation is applied.
                     bool b = a02pln.Project(a01.First()).ZAxis.Dot(bpln.ZAxis) > 0;

                     if (b)
                         {
                             a02pln = new Plane(first_a01.Origin, first_a01.YAxis * (-1), first_a01.XAxis);
                             first_a01.Rotate(Math.PI, a02pln.YAxis, new Point3d(first_a01.OriginX, first_a01.OriginY, first_a01.OriginZ));

                             a02pln.Rotate((180d) * Math.PI / 180d, a02pln.YAxis, first_a01.Origin);

                             a02pln.Translate(bpln.ZAxis * (double)a01offset);
                             first_a01.Translate(bpln.ZAxis * (double)a01offset);
                         }

                     double a02_val = -PRC_Axvals.a02_val;
                     a02pln.Rotate(a02_val * Math.PI / 180d, a02pln.YAxis, new Point3d(a02pln.OriginX, a02pln.OriginY, a02pln.OriginZ));
                     a02pln.Translate(first_a01.ZAxis * (double)a02length);
                     first_a01.Translate(first_a01.ZAxis * (double)a02length);

                     Plane a05basepln = new Plane(a02pln.Origin, a02pln.XAxis, a02pln.YAxis);

                     Point3d A5refpln = a05basepln.ZAxis * (double)a03length;
                     double A5offset = (double)a03offset * -1;
                     Vector<double> Newpln3 = Vector<double>.Build.DenseOfArray(new double[] { a02pln.OriginX, a02pln.OriginY, a02pln.OriginZ, 1 });
                     Newpln3 = valz * Newpln3;

                     Plane refplane = new Plane(new Point3d(Newpln3[0], Newpln3[1], Newpln3[2]), a02pln.YAxis, a02pln.XAxis);
                     Point3d A03refpln = new Plane(a05basepln.Origin + A5refpln, refplane.XAxis, refplane.YAxis).Origin;

                     Point3d A03refwpln = (a05basepln.XAxis.Cross(a05basepln.YAxis) * A5offset) + A03refpln;
                     Point3d refplane_X = a05basepln.XAxis.Cross(a05basepln.YAxis) * A5offset * -1;
                     Point3d rotatedZAxis = new Plane(a02pln.Origin + A5refpln, a02pln.YAxis, a02pln.XAxis).ZAxis * a04length;

                     Point3d targetpt = new Point3d(A03refwpln.X + rotatedZAxis.X, A03refwpln.Y + rotatedZAxis.Y, A03refwpln.Z + rotatedZAxis.Z);
                     a05basepln.ZAxis = Point3d.Subtract(targetpt, A03refwpln);

                     // The 1e-6 in each denominator keeps a zero link length from dividing by
                     // zero.
                     double difference = Math.Acos(a05basepln.ZAxis.Dot(A5refpln) / (a03length * a04length + Math.Pow(10, -6))) - Math.Acos(rotatedZAxis.Dot(A5refpln) / (a03length * a04length + Math.Pow(10, -6)));
                     a05basepln = new Plane(a05basepln.Origin, a02pln.YAxis, refplane_X);

                     a05basepln.Rotate(difference, a02pln.YAxis, a05basepln.Origin);

                     Transform a05transform = AuxMethods.PRC_OrientToRotation(a05basepln, bpln, bpln);
                     visualout.a05trans = a05transform;

                     Vector<double> TargetPln = Vector<double>.Build.DenseOfArray(new double[] { targetpt.X, targetpt.Y, targetpt.Z, 1 });
                     const double rads = (Math.PI / 180);
                     TargetPln = AuxMethods.RotateZX(-ez_val * rads, -ex_val * rads) * (valz * TargetPln);

                     Point3d vectorpt = new Point3d(TargetPln[0], TargetPln[1], TargetPln[2]);
                     Plane a05pln = new Plane(Point3d.Add(targetpt, vectorpt), bpln.XAxis, bpln.YAxis);
                     a05pln.Rotate(ex_val * Math.PI / 180, a05pln.XAxis, a05pln.Origin);
                     // Wraps ez into [0, 360) even when it is negative, for example -30 becomes
                     // 330.
                     a05pln.Rotate((((ez_val % 360) + 360) % 360) * Math.PI / 180, a05pln.ZAxis, a05pln.Origin);
                     Point3d XAxis = a05pln.XAxis;

                     double difference2 = Math.Atan2(XAxis.Cross(a05basepln.ZAxis).Dot(a05basepln.YAxis), XAxis.Dot(a05basepln.ZAxis));

                     // A NaN angle makes the A6 plane fall back to a copy of the A5 base plane.
                     if (double.IsNaN(difference2))
                         {
                             a05pln = new Plane(a05basepln.Origin, a05basepln.XAxis, a05basepln.YAxis);
                         }
                     else
                         {
                             // Adds a full turn when A5 is non-negative, A4 is below 180 and the
                             // angle exceeds π in size.
                             a05pln.Rotate((-difference2 + ((PRC_Axvals.a05_val >= 0 && PRC_Axvals.a04_val < 180 && Math.Abs(difference2) > Math.PI) ? (Math.PI * 2) : 0)), a05basepln.ZAxis, a05basepln.Origin);
                         }

                     Transform a06transform = AuxMethods.PRC_OrientToRotation(a05pln, a05basepln, a05basepln);

                     visualout.a06trans = a06transform;

                     Plane changebasis_a06 = new Plane(a05pln.Origin, a05pln.XAxis, a05pln.YAxis);
                     Point3d cba6point = new Point3d(changebasis_a06.OriginX, changebasis_a06.OriginY, changebasis_a06.OriginZ);
                     Vector<double> cba6vector = Vector<double>.Build.DenseOfArray(new double[] { cba6point.X, cba6point.Y, cba6point.Z, 1 });
                     cba6vector = val * valz * cba6vector;

                     changebasis_a06.Translate(new Vector3d(cba6vector[0], cba6vector[1], cba6vector[2]));

                     visualout.a07trans = AuxMethods.PRC_OrientToRotation(changebasis_a06, a05pln, a05pln);

                 }
                 else
                 {

                     // The diagonal (-1, -1, 1, 1) is a half turn about Z, used for all three
                     // transforms when a command has no axis values.
                     Transform change_basis = new Transform
                     {
                         M00 = (float)1 * (-1),
                         M11 = (float)1 * (-1),
                         M22 = (float)1,
                         M33 = (float)1
                     };

                     visualout.a05trans = change_basis;
                     visualout.a06trans = change_basis;
                     visualout.a07trans = change_basis;
                 }
                 unsorted_robovis.Add(visualout);
             
             });
             // Restores command order after the parallel loop.
             List<PRC_RobotVisual> sorted = unsorted_robovis.OrderBy(o => o.id).ToList();
             
            
            return sorted;
        }
}
}
