/*
 * Static helpers used across simulation, code generation and display: arithmetic and comparison on
 * PRC_AxVals, mapping external axes between display slots and controller slots, plane
 * interpolation and Euler-angle plane construction, visualization frames and render collection,
 * tool/base file parsing, IO state merging and string formatting. The methods keep no static
 * state. PRC_SPLCIRKinematic, PRC_AdjustToolAxisZ and the two render methods write into the
 * command or simulation objects passed to them, while most other methods build and return new
 * values. Several methods pair up as inverses: PRC_AxvalVirtualtoReal with PRC_AxvalRealtoVirtual,
 * ConvertFromWPFString with ConvertToWPFDisplay, and PRC_LoadToolBaseVals, whose "/"-separated
 * output PRC_StringtoCartVals parses back. NaN marks an empty or unset value in several
 * conversions, notably display strings, external axes and axis lists.
 */
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace LorvaLin.PRC_Methods
{
    public static class AuxMethods
    {
        //Adjust axisvals relative to previous position
        public static double PRC_AdjustAxval(double currentaxval, double prevaxval, int type) //Adjust axis values to be consistent with the one previous
        {
            // Unwraps a joint angle so it lands in the same or an adjacent 360-degree turn as the
            // previous value, keeping the two within 180 degrees where the branches below can
            // reach that. With any type other than 1 the input is returned unchanged.
            double outputaxval = currentaxval;

            if (type == 1)
            {
                // Values whose magnitudes differ by exactly 180 are left as given, because both
                // candidates would be equally far from the previous value. For example, prev 10
                // and current 190 keeps 190, since -170 would also be 180 away.
                if (Math.Abs(System.Math.Abs(currentaxval) - System.Math.Abs(prevaxval)) == 180)
                {
                    outputaxval = currentaxval;
                }
                else
                {
                    // factor is the index of the 360-degree turn that holds the previous value;
                    // Math.Floor rounds down, so prev -10 gives factor -1, not 0.
                    double factor = Math.Floor(prevaxval / 360.0);
                    double reduced1 = prevaxval - factor * 360.0;

                    // reduced2 folds the current value into [0, 360), e.g. current -5 gives
                    // factor2 -1 and reduced2 355.
                    double factor2 = Math.Floor(currentaxval / 360.0);
                    double reduced2 = currentaxval - factor2 * 360.0;

                    // Places the folded current angle in the previous value's turn. Example: prev
                    // 370, current 10 gives factor 1, reduced2 10 and current1 370, which is 0
                    // away and is returned.
                    double current1 = factor * 360.0 + reduced2;

                    // Still more than half a turn away, so shift by 360 against the sign of
                    // current1. Example: prev 10, current 350 gives current1 350, which is 340
                    // away, so current2 = 350 - 360 = -10, now only 20 from prev.
                    if (Math.Abs(current1 - prevaxval) > 180)
                    {
                        // current2 starts at 0, so a current1 of exactly 0 stays 0 in this step.
                        double current2 = 0;
                        if (current1 > 0)
                            current2 = -360.0 + current1;
                        else if (current1 < 0)
                            current2 = current1 + 360.0;

                        current1 = current2;

                        // If the shifted value is still more than 180 away, jump into the turn
                        // beyond the previous one instead. This goes up for a positive turn index
                        // and down for a negative one, and to [360, 720) when the previous value
                        // lies in [0, 360).
                        if (Math.Abs(current1 - prevaxval) > 180)
                        {
                            if (factor > 0)
                                current1 = (factor + 1) * 360.0 + reduced2;
                            else if (factor < 0)
                                current1 = (factor - 1) * 360.0 + reduced2;
                            else if (factor == 0)
                                current1 = 360.0 + reduced2;
                        }
                    }

                    outputaxval = current1;
                }
            }

            return outputaxval;
        }

        //interpolate between axvals
        public static PRC_AxVals PRC_InterpolateAxVals(PRC_AxVals oldaxvals, PRC_AxVals newaxvals, double factor)
        {
            // Linear blend per axis, old + (new - old) * factor. Factor 0 returns the old values,
            // 1 returns the new ones, and values outside [0, 1] extrapolate; e.g. old 10, new 30,
            // factor 0.25 gives 15.
            PRC_AxVals axvals = new PRC_AxVals();
            axvals.a01_val = oldaxvals.a01_val + (newaxvals.a01_val - oldaxvals.a01_val) * factor;
            axvals.a02_val = oldaxvals.a02_val + (newaxvals.a02_val - oldaxvals.a02_val) * factor;
            axvals.a03_val = oldaxvals.a03_val + (newaxvals.a03_val - oldaxvals.a03_val) * factor;
            axvals.a04_val = oldaxvals.a04_val + (newaxvals.a04_val - oldaxvals.a04_val) * factor;
            axvals.a05_val = oldaxvals.a05_val + (newaxvals.a05_val - oldaxvals.a05_val) * factor;
            axvals.a06_val = oldaxvals.a06_val + (newaxvals.a06_val - oldaxvals.a06_val) * factor;
            // External axes are blended the same way, so a NaN on either side makes the result
            // NaN. index_val is not set here and keeps what the PRC_AxVals constructor gives.
            axvals.e01_val = oldaxvals.e01_val + (newaxvals.e01_val - oldaxvals.e01_val) * factor;
            axvals.e02_val = oldaxvals.e02_val + (newaxvals.e02_val - oldaxvals.e02_val) * factor;
            axvals.e03_val = oldaxvals.e03_val + (newaxvals.e03_val - oldaxvals.e03_val) * factor;
            axvals.e04_val = oldaxvals.e04_val + (newaxvals.e04_val - oldaxvals.e04_val) * factor;

            return axvals;
        }

        //subtract axvals
        public static PRC_AxVals PRC_AxValDifference(PRC_AxVals oldaxvals, PRC_AxVals newaxvals)
        {
            // Returns new minus old for each of the ten axes, so the first parameter is the one
            // subtracted; old 10 and new 30 give 20. index_val keeps its constructor default.
            PRC_AxVals retvals = new PRC_AxVals();
            retvals.a01_val = newaxvals.a01_val - oldaxvals.a01_val;
            retvals.a02_val = newaxvals.a02_val - oldaxvals.a02_val;
            retvals.a03_val = newaxvals.a03_val - oldaxvals.a03_val;
            retvals.a04_val = newaxvals.a04_val - oldaxvals.a04_val;
            retvals.a05_val = newaxvals.a05_val - oldaxvals.a05_val;
            retvals.a06_val = newaxvals.a06_val - oldaxvals.a06_val;
            retvals.e01_val = newaxvals.e01_val - oldaxvals.e01_val;
            retvals.e02_val = newaxvals.e02_val - oldaxvals.e02_val;
            retvals.e03_val = newaxvals.e03_val - oldaxvals.e03_val;
            retvals.e04_val = newaxvals.e04_val - oldaxvals.e04_val;

            return retvals;
        }

        //divide axvals
        public static PRC_AxVals PRC_AxValDivision(PRC_AxVals A, PRC_AxVals B)
        {
            // Divides A by B axis by axis with ordinary double division. A zero in B gives
            // infinity, or NaN for 0/0, without raising an exception.
            PRC_AxVals axvals = new PRC_AxVals();
            axvals.a01_val = A.a01_val / B.a01_val;
            axvals.a02_val = A.a02_val / B.a02_val;
            axvals.a03_val = A.a03_val / B.a03_val;
            axvals.a04_val = A.a04_val / B.a04_val;
            axvals.a05_val = A.a05_val / B.a05_val;
            axvals.a06_val = A.a06_val / B.a06_val;
            axvals.e01_val = A.e01_val / B.e01_val;
            axvals.e02_val = A.e02_val / B.e02_val;
            axvals.e03_val = A.e03_val / B.e03_val;
            axvals.e04_val = A.e04_val / B.e04_val;

            return axvals;
        }

        //Convert CRL axvals back to valid ones for the display
        public static PRC_AxVals PRC_AxvalRealtoVirtual(PRC_AxVals axvals, PRC_RobotData robot)
        {
            // Maps controller external-axis slots onto display slots: the k-th entry of
            // robot.externalaxes (0-based) is shown in virtual slot E(k+1) and reads the real slot
            // numbered by its krlnum. The result starts from PRC_AxVals(axvals), so fields not
            // assigned below keep what that constructor gives.
            PRC_AxVals ax_virtual = new PRC_AxVals(axvals);
            bool hasPositioner = robot.externalaxes.Count > 0; //Check if the cell has an external positioner
            if (hasPositioner)
            {
                // The first configured axis also clears virtual E2 to E4, so display slots without
                // a configured axis read 0. Example: one axis with krlnum 3 and real E3 = 45 gives
                // virtual E1 = 45 and E2..E4 = 0. A krlnum outside 1..4 leaves the copied values
                // untouched.
                if (robot.externalaxes[0].krlnum == 1)
                {
                    ax_virtual.e01_val = axvals.e01_val;
                    ax_virtual.e02_val = 0;
                    ax_virtual.e03_val = 0;
                    ax_virtual.e04_val = 0;
                }
                else if (robot.externalaxes[0].krlnum == 2)
                {
                    ax_virtual.e01_val = axvals.e02_val;
                    ax_virtual.e02_val = 0;
                    ax_virtual.e03_val = 0;
                    ax_virtual.e04_val = 0;
                }
                else if (robot.externalaxes[0].krlnum == 3)
                {
                    ax_virtual.e01_val = axvals.e03_val;
                    ax_virtual.e02_val = 0;
                    ax_virtual.e03_val = 0;
                    ax_virtual.e04_val = 0;
                }
                else if (robot.externalaxes[0].krlnum == 4)
                {
                    ax_virtual.e01_val = axvals.e04_val;
                    ax_virtual.e02_val = 0;
                    ax_virtual.e03_val = 0;
                    ax_virtual.e04_val = 0;
                }
            }
            // The second, third and fourth configured axes fill virtual E2, E3 and E4 the same
            // way; two axes with the same krlnum both show the same real value.
            if (robot.externalaxes.Count > 1)
            {
                if (robot.externalaxes[1].krlnum == 1)
                    ax_virtual.e02_val = axvals.e01_val;
                else if (robot.externalaxes[1].krlnum == 2)
                    ax_virtual.e02_val = axvals.e02_val;
                else if (robot.externalaxes[1].krlnum == 3)
                    ax_virtual.e02_val = axvals.e03_val;
                else if (robot.externalaxes[1].krlnum == 4)
                    ax_virtual.e02_val = axvals.e04_val;
            }
            if (robot.externalaxes.Count > 2)
            {
                if (robot.externalaxes[2].krlnum == 1)
                    ax_virtual.e03_val = axvals.e01_val;
                else if (robot.externalaxes[2].krlnum == 2)
                    ax_virtual.e03_val = axvals.e02_val;
                else if (robot.externalaxes[2].krlnum == 3)
                    ax_virtual.e03_val = axvals.e03_val;
                else if (robot.externalaxes[2].krlnum == 4)
                    ax_virtual.e03_val = axvals.e04_val;
            }
            if (robot.externalaxes.Count > 3)
            {
                if (robot.externalaxes[3].krlnum == 1)
                    ax_virtual.e04_val = axvals.e01_val;
                else if (robot.externalaxes[3].krlnum == 2)
                    ax_virtual.e04_val = axvals.e02_val;
                else if (robot.externalaxes[3].krlnum == 3)
                    ax_virtual.e04_val = axvals.e03_val;
                else if (robot.externalaxes[3].krlnum == 4)
                    ax_virtual.e04_val = axvals.e04_val;
            }

            return ax_virtual;
        }

        //compare axvals
        public static bool PRC_AxvalCompare(PRC_AxVals oldax, PRC_AxVals newax)
        {
            bool isEqual = false;

            // Exact double equality, no tolerance. External axes also count as equal when both
            // sides are NaN, because NaN never equals itself; robot axes have no such check, so a
            // NaN on any A axis makes the result false.
            if (oldax.a01_val == newax.a01_val && oldax.a02_val == newax.a02_val && oldax.a03_val == newax.a03_val & oldax.a04_val == newax.a04_val
                    && oldax.a05_val == newax.a05_val && oldax.a06_val == newax.a06_val && (oldax.e01_val == newax.e01_val || (double.IsNaN(oldax.e01_val) && double.IsNaN(newax.e01_val))) && (oldax.e02_val == newax.e02_val || (double.IsNaN(oldax.e02_val) && double.IsNaN(newax.e02_val)))
                    && (oldax.e03_val == newax.e03_val || (double.IsNaN(oldax.e03_val) && double.IsNaN(newax.e03_val))) && (oldax.e04_val == newax.e04_val || (double.IsNaN(oldax.e04_val) && double.IsNaN(newax.e04_val))))
            {
                isEqual = true;
            }
            else isEqual = false;

            return isEqual;
        }

        //Convert WPF axval display to CRL valid axvals
        public static PRC_AxVals PRC_AxvalVirtualtoReal(this PRC_AxVals axvals, PRC_RobotData robot)
        {
            // Inverse of PRC_AxvalRealtoVirtual: display slot E(k+1) is written into the real slot
            // given by externalaxes[k].krlnum. Example: virtual E1 = 45 with krlnum 3 gives real
            // E3 = 45 and real E1, E2 and E4 = 0.
            PRC_AxVals ax_real = new PRC_AxVals(axvals); //Actual axis values that are in the real cell
            if (robot.externalaxes.Count > 0) //Check if the cell has an external positioner
            {
                // When a first axis exists, the other three real slots are zeroed before later
                // axes write theirs, so real slots that no axis maps to end up 0. With no external
                // axes, the copy is returned as built.
                if (robot.externalaxes[0].krlnum == 1)
                {
                    ax_real.e01_val = axvals.e01_val;
                    ax_real.e02_val = 0;
                    ax_real.e03_val = 0;
                    ax_real.e04_val = 0;
                }
                else if (robot.externalaxes[0].krlnum == 2)
                {
                    ax_real.e01_val = 0;
                    ax_real.e02_val = axvals.e01_val;
                    ax_real.e03_val = 0;
                    ax_real.e04_val = 0;
                }
                else if (robot.externalaxes[0].krlnum == 3)
                {
                    ax_real.e01_val = 0;
                    ax_real.e02_val = 0;
                    ax_real.e03_val = axvals.e01_val;
                    ax_real.e04_val = 0;
                }
                else if (robot.externalaxes[0].krlnum == 4)
                {
                    ax_real.e01_val = 0;
                    ax_real.e02_val = 0;
                    ax_real.e03_val = 0;
                    ax_real.e04_val = axvals.e01_val;
                }
            }
            // The assignments run in list order, so if two axes share a krlnum, the later axis's
            // value ends up in that real slot.
            if (robot.externalaxes.Count > 1)
            {
                if (robot.externalaxes[1].krlnum == 1)
                    ax_real.e01_val = axvals.e02_val;
                else if (robot.externalaxes[1].krlnum == 2)
                    ax_real.e02_val = axvals.e02_val;
                else if (robot.externalaxes[1].krlnum == 3)
                    ax_real.e03_val = axvals.e02_val;
                else if (robot.externalaxes[1].krlnum == 4)
                    ax_real.e04_val = axvals.e02_val;
            }
            if (robot.externalaxes.Count > 2)
            {
                if (robot.externalaxes[2].krlnum == 1)
                    ax_real.e01_val = axvals.e03_val;
                else if (robot.externalaxes[2].krlnum == 2)
                    ax_real.e02_val = axvals.e03_val;
                else if (robot.externalaxes[2].krlnum == 3)
                    ax_real.e03_val = axvals.e03_val;
                else if (robot.externalaxes[2].krlnum == 4)
                    ax_real.e04_val = axvals.e03_val;
            }
            if (robot.externalaxes.Count > 3)
            {
                if (robot.externalaxes[3].krlnum == 1)
                    ax_real.e01_val = axvals.e04_val;
                else if (robot.externalaxes[3].krlnum == 2)
                    ax_real.e02_val = axvals.e04_val;
                else if (robot.externalaxes[3].krlnum == 3)
                    ax_real.e03_val = axvals.e04_val;
                else if (robot.externalaxes[3].krlnum == 4)
                    ax_real.e04_val = axvals.e04_val;
            }

            return ax_real;
        }

        //interpolate planes as if they had axvals
        public static LorvaLin.Geometry.Plane PRC_InterpolatePlane(LorvaLin.Geometry.Plane currentplane, LorvaLin.Geometry.Plane nextplane, double factor)
        {
            //Clone current Plane
            LorvaLin.Geometry.Plane tempT1 = AuxMethods.PRC_ClonePLN(currentplane);
            // Two copies of the current frame are moved to the world origin so that rotations
            // about lines through the origin only turn their axes. tempT1 receives the full
            // rotation toward the next frame and is the reference for measuring the second step;
            // tempT2 receives the same rotations scaled by factor and becomes the interpolated
            // orientation.
            tempT1.Origin = LorvaLin.Geometry.Point3d.Origin;
            LorvaLin.Geometry.Plane tempT2 = AuxMethods.PRC_ClonePLN(currentplane);
            tempT2.Origin = LorvaLin.Geometry.Point3d.Origin;

            Vector3d current_x = currentplane.XAxis;
            Vector3d current_y = currentplane.YAxis;
            Vector3d current_z = currentplane.ZAxis;

            Vector3d next_x = nextplane.XAxis;
            Vector3d next_y = nextplane.YAxis;
            Vector3d next_z = nextplane.ZAxis;

            //calculate the differences of the 3 axes
            double l1 = (current_x - next_x).Length;
            // These are the distances between the tips of matching axes of the two frames; the
            // smallest marks the axis that moves least.
            double l2 = (current_y - next_y).Length;
            double l3 = (current_z - next_z).Length;
            //Sort the differences, smallest first
            List<double> values = new List<double> { l1, l2, l3 };
            // Pairs each difference with its axis index (0 = X, 1 = Y, 2 = Z) and sorts ascending.
            // LINQ OrderBy is stable, so on a tie the lower index wins; e.g. equal X and Z
            // differences pick X. Only order[0] is read below.
            List<KeyValuePair<double, int>> sorted = values.Select((x, i) => new KeyValuePair<double, int>(x, i))
                .OrderBy(x => x.Key).ToList();
            List<double> sortedvalues = sorted.Select(x => x.Key).ToList();
            List<int> order = sorted.Select(x => x.Value).ToList();

            //First rotation: align the axis with the smallest difference
            Plane rotpln = new Plane();
            double angle = 0;
            if (order[0] == 0) //X is smallest
            {
                // When IsParallelTo gives a positive result, no first rotation is applied. The
                // rotation plane is then spanned by the other two axes, so its normal is the
                // chosen axis itself and the Transform calls below get a defined axis with angle
                // 0.
                if (current_x.IsParallelTo(next_x) > 0)
                {
                    rotpln = new Plane(LorvaLin.Geometry.Point3d.Origin, currentplane.YAxis, currentplane.ZAxis);
                    angle = 0;
                }
                else
                {
                    // Otherwise the rotation plane is spanned by the current and next axis; its
                    // normal is the axis that turns one onto the other, and VectorAngle measures
                    // the angle within that plane.
                    rotpln = new Plane(LorvaLin.Geometry.Point3d.Origin, current_x, next_x);
                    angle = Vector3d.VectorAngle(current_x, next_x, rotpln);
                }
            }
            else if (order[0] == 1) //Y is smallest
            {
                if (current_y.IsParallelTo(next_y) > 0)
                {
                    rotpln = new Plane(LorvaLin.Geometry.Point3d.Origin, currentplane.XAxis, currentplane.ZAxis);
                    angle = 0;
                }
                else
                {
                    rotpln = new Plane(LorvaLin.Geometry.Point3d.Origin, current_y, next_y);
                    angle = Vector3d.VectorAngle(current_y, next_y, rotpln);
                }
            }
            else if (order[0] == 2) //Z is smallest
            {
                if (current_z.IsParallelTo(next_z) > 0)
                {
                    rotpln = new Plane(LorvaLin.Geometry.Point3d.Origin, currentplane.XAxis, currentplane.YAxis);
                    angle = 0;
                }
                else
                {
                    rotpln = new Plane(LorvaLin.Geometry.Point3d.Origin, current_z, next_z);
                    angle = Vector3d.VectorAngle(current_z, next_z, rotpln);
                }
            }

            if (Math.Abs(angle) > 360)
                angle = 0;

            // Wraps the angle into -π to π so the rotation takes the shorter way round; e.g. 1.5π
            // becomes -0.5π.
            if (angle < -Math.PI) //-Pi <- -a
                angle = (2 * Math.PI) + angle;
            else if (angle > Math.PI)  //a -> Pi
                angle = -(2 * Math.PI) + angle;

            // The full rotation goes onto tempT1 and the fraction factor of it onto tempT2; factor
            // 0.5 turns tempT2 halfway.
            Transform tempT1_rot = LorvaLin.Geometry.Transform.Rotation(angle, rotpln.Normal, rotpln.Origin);
            tempT1.Transform(tempT1_rot);
            Transform tempT2_rot = LorvaLin.Geometry.Transform.Rotation(angle * factor, rotpln.Normal, rotpln.Origin);
            tempT2.Transform(tempT2_rot);

            //Second rotation: around the aligned axis
            Plane rotpln2 = new Plane();
            double angleX = 0;
            double angleY = 0;
            double angleZ = 0;
            double angle2 = 0;
            // Second step: after the first rotation one axis of tempT1 lines up with the next
            // frame, so the remaining difference is a spin about that axis. Both other axes'
            // angles to the next frame are measured about it.
            if (order[0] == 0) //X is smallest
            {
                rotpln2 = new LorvaLin.Geometry.Plane(LorvaLin.Geometry.Point3d.Origin, tempT1.XAxis);
                angleY = LorvaLin.Geometry.Vector3d.VectorAngle(tempT1.YAxis, next_y, rotpln2);
                angleZ = LorvaLin.Geometry.Vector3d.VectorAngle(tempT1.ZAxis, next_z, rotpln2);

                if (angleY > Math.PI)
                    angleY = -(2 * Math.PI) + angleY;
                else if (angleY < -Math.PI)
                    angleY = (2 * Math.PI) + angleY;

                if (angleZ > Math.PI)
                    angleZ = -(2 * Math.PI) + angleZ;
                else if (angleY < -Math.PI)
                    angleZ = (2 * Math.PI) + angleZ;

                // The spin with the smaller magnitude is used; e.g. measured spins of 0.3 and -2.9
                // radians choose 0.3.
                if (Math.Abs(angleY) >= Math.Abs(angleZ))
                    angle2 = angleZ;
                else
                    angle2 = angleY;
            }
            else if (order[0] == 1) //Y is smallest
            {
                rotpln2 = new LorvaLin.Geometry.Plane(LorvaLin.Geometry.Point3d.Origin, tempT1.YAxis);
                angleX = LorvaLin.Geometry.Vector3d.VectorAngle(tempT1.XAxis, next_x, rotpln2);
                angleZ = LorvaLin.Geometry.Vector3d.VectorAngle(tempT1.ZAxis, next_z, rotpln2);

                if (angleX > Math.PI)
                    angleX = -(2 * Math.PI) + angleX;
                else if (angleX < -Math.PI)
                    angleX = (2 * Math.PI) + angleX;

                if (angleZ > Math.PI)
                    angleZ = -(2 * Math.PI) + angleZ;
                else if (angleY < -Math.PI)
                    angleZ = (2 * Math.PI) + angleZ;

                if (Math.Abs(angleX) >= Math.Abs(angleZ))
                    angle2 = angleZ;
                else
                    angle2 = angleX;
            }
            else if (order[0] == 2) //Z is smallest
            {
                rotpln2 = new LorvaLin.Geometry.Plane(LorvaLin.Geometry.Point3d.Origin, tempT1.ZAxis);
                angleX = LorvaLin.Geometry.Vector3d.VectorAngle(tempT1.XAxis, next_x, rotpln2);
                angleY = LorvaLin.Geometry.Vector3d.VectorAngle(tempT1.YAxis, next_y, rotpln2);

                if (angleY > Math.PI)
                    angleY = -(2 * Math.PI) + angleY;
                else if (angleY < -Math.PI)
                    angleY = (2 * Math.PI) + angleY;

                if (angleX > Math.PI)
                    angleX = -(2 * Math.PI) + angleX;
                else if (angleX < -Math.PI)
                    angleX = (2 * Math.PI) + angleX;

                if (Math.Abs(angleY) >= Math.Abs(angleX))
                    angle2 = angleX;
                else
                    angle2 = angleY;
            }

            if (Math.Abs(angle2) > 360)
                angle2 = 0;

            // As in the first step, tempT1 gets the whole spin and tempT2 the fraction factor of
            // it.
            Transform tempT1_rot2 = LorvaLin.Geometry.Transform.Rotation(angle2, rotpln2.Normal, rotpln2.Origin);
            tempT1.Transform(tempT1_rot2);
            Transform tempT2_rot2 = LorvaLin.Geometry.Transform.Rotation(angle2 * factor, rotpln2.Normal, rotpln2.Origin);
            tempT2.Transform(tempT2_rot2);

            // The current origin is restored on tempT2 only now, after both rotations about the
            // world origin.
            tempT2.Origin = currentplane.Origin;

            // Both frames become matrices that map WorldXY onto them, so the blend below can work
            // entry by entry.
            Transform t3 = LorvaLin.Geometry.Transform.PlaneToPlane(LorvaLin.Geometry.Plane.WorldXY, tempT2);
            Transform target = LorvaLin.Geometry.Transform.PlaneToPlane(LorvaLin.Geometry.Plane.WorldXY, nextplane);
            Transform t3_interp = new LorvaLin.Geometry.Transform();

            // The upper 3x4 block, which holds both the axes and the origin, is blended with
            // factor^100, which stays near 0 until factor is close to 1. Factor 0.5 gives about
            // 7.9e-31, 0.99 about 0.37, and 1 exactly 1. The result therefore follows tempT2, at
            // the current origin, for most of the range and reaches the next plane exactly at
            // factor 1.
            double factor2 = Math.Pow(factor, 100);

            t3_interp.M00 = (t3.M00 * (1 - factor2)) + (target.M00 * factor2);
            t3_interp.M01 = (t3.M01 * (1 - factor2)) + (target.M01 * factor2);
            t3_interp.M02 = (t3.M02 * (1 - factor2)) + (target.M02 * factor2);
            t3_interp.M03 = (t3.M03 * (1 - factor2)) + (target.M03 * factor2);
            t3_interp.M10 = (t3.M10 * (1 - factor2)) + (target.M10 * factor2);
            t3_interp.M11 = (t3.M11 * (1 - factor2)) + (target.M11 * factor2);
            t3_interp.M12 = (t3.M12 * (1 - factor2)) + (target.M12 * factor2);
            t3_interp.M13 = (t3.M13 * (1 - factor2)) + (target.M13 * factor2);
            t3_interp.M20 = (t3.M20 * (1 - factor2)) + (target.M20 * factor2);
            t3_interp.M21 = (t3.M21 * (1 - factor2)) + (target.M21 * factor2);
            t3_interp.M22 = (t3.M22 * (1 - factor2)) + (target.M22 * factor2);
            t3_interp.M23 = (t3.M23 * (1 - factor2)) + (target.M23 * factor2);
            // The bottom row is blended with factor itself rather than factor2.
            t3_interp.M30 = (t3.M30 * (1 - factor)) + (target.M30 * factor);
            t3_interp.M31 = (t3.M31 * (1 - factor)) + (target.M31 * factor);
            t3_interp.M32 = (t3.M32 * (1 - factor)) + (target.M32 * factor);
            t3_interp.M33 = (t3.M33 * (1 - factor)) + (target.M33 * factor);

            // WorldXY carried by the blended matrix gives the result. A linear blend of two
            // rotation matrices does not keep unit axis lengths, hence the unitizing afterwards.
            var final_p = LorvaLin.Geometry.Plane.WorldXY;
            final_p.Transform(t3_interp);
            final_p.XAxis = final_p.XAxis.Unitize();
            final_p.YAxis = final_p.YAxis.Unitize();
            final_p.ZAxis = final_p.ZAxis.Unitize();

            return final_p;
        }

        //Hashfunction for simulation result cache
        public static long PRC_GetHash(long cmdhash, PRC_GUISettings settings, PRC_RobotData robot, PRC_ToolData tool, List<Mesh> collgeo)
        {
            // Combines the cache key parts by plain addition. The result does not depend on the
            // order of the meshes, and different inputs can sum to the same value; long addition
            // wraps on overflow in the default unchecked context rather than throwing.
            long returnhash = 0;
            returnhash += cmdhash;
            returnhash += robot.hash;
            returnhash += tool.hash;
            returnhash += settings.hash;
            returnhash += settings.extrahash;
            // A null collision list adds nothing, the same as an empty one.
            if (collgeo != null)
            {
                foreach (Mesh mesh in collgeo)
                    returnhash += mesh.hash;
            }

            return returnhash;
        }

        //Split SPL and CIR moves into LIN moves and recalculate their axis values
        public static List<PRC_CommandData> PRC_SPLCIRKinematic(List<PRC_CommandData> cmdin, PRC_RobotData robot)
        {
            List<PRC_CommandData> cmdout;
            // Every command in cmdin is read as an SPL/CIR move, so each needs a SPLCIRmove whose
            // cartesianvals and axisvals lists are at least as long as pln_tool.
            foreach (PRC_CommandData cmd in cmdin)
            {
                cmdout = new List<PRC_CommandData>();
                int cmdcount = cmd.SPLCIRmove.pln_tool.Count;

                for (int i = 0; i < cmdcount; i++)
                {
                    // Builds one LIN move per tool plane, taking the i-th Cartesian and axis
                    // values, the first speed entry and the move's statusbit, interpolation and
                    // toolstate. Each is wrapped in a command with id -1024.
                    var linmove = new PRC_LINPTPmove(true, cmd.SPLCIRmove.pln_tool[i], cmd.SPLCIRmove.statusbit, "", cmd.SPLCIRmove.interpolation, cmd.SPLCIRmove.speed[0], cmd.SPLCIRmove.cartesianvals[i], cmd.SPLCIRmove.axisvals[i], null, cmd.SPLCIRmove.toolstate);
                    cmdout.Add(new PRC_CommandData(PRC_CommandType.LIN, linmove, -1024));
                }

                // Calculate inverse kinematics for the LIN moves
                var newAxVals = new List<PRC_AxVals>();

                // The solver is chosen by robot type: PRC_KinematicType.robot7dof goes through
                // iiwaSunriseMethods, every other type through KinematicMethods. The temporary LIN
                // list is used only as solver input.
                if (robot.robtype != PRC_KinematicType.robot7dof)
                {
                    // Standard robot: use regular inverse kinematics
                    newAxVals = KinematicMethods.PRC_InverseKinematic(cmdout, robot);
                }
                else
                {
                    // 7-axis robot: use iiwa inverse kinematics
                    newAxVals = iiwaSunriseMethods.PRC_iiwa_InverseKinematic(cmdout, robot);
                }

                // Update the SPLCIR move with new axis values
                cmd.SPLCIRmove.axisvals = newAxVals;
            }
            // The commands are updated in place and the same list instance is returned, so a
            // caller holding cmdin already sees the new axis values.
            return cmdin;
        }

        //Convert WPF string to double
        public static double ConvertFromWPFString(this string str)
        {
            double returnvalue = 0;
            if (str == "")
            {
                returnvalue = double.NaN;
            }
            else returnvalue = Convert.ToDouble(str);

            return returnvalue;
        }

        //Convert double to WPF display string
        public static string ConvertToWPFDisplay(this double dbl)
        {
            // NaN shows as an empty field; other values use ToString with the current culture,
            // matching the parse in ConvertFromWPFString.
            string returnstring = "";
            if (!double.IsNaN(dbl))
            {
                returnstring = dbl.ToString();
            }

            return returnstring;
        }

        //Make a copy of a plane
        public static Plane PRC_ClonePLN(Plane pln)
        {
            // Rebuilds the plane from new Point3d and Vector3d values made from its components.
            // The Z axis is derived by the Plane constructor from X and Y rather than copied, and
            // a null plane returns null.
            if (pln != null)
            {
                Vector3d x = new Vector3d(pln.XAxis.X, pln.XAxis.Y, pln.XAxis.Z);
                Vector3d y = new Vector3d(pln.YAxis.X, pln.YAxis.Y, pln.YAxis.Z);
                Point3d o = new Point3d(pln.Origin.X, pln.Origin.Y, pln.Origin.Z);
                var retplane = new Plane(o, x, y);
                return retplane;
            }
            else return null;
        }

        //Convert cartvals to plane
        public static Plane PRC_CartToPLN(PRC_CartesianVals cartval)
        {
            // Builds a frame from XYZ plus A, B and C in degrees. It starts world-aligned at the
            // position, then rotates by A about Z, then by B about the already rotated Y, then by
            // C about the twice-rotated X. Each step reads polplane's current axes, so reordering
            // the three steps gives a different frame.
            Plane polplane = new Plane(new Point3d(cartval.x_val, cartval.y_val, cartval.z_val), new Vector3d(1, 0, 0), new Vector3d(0, 1, 0));
            var rot1 = LorvaLin.Geometry.Transform.Rotation((Math.PI * cartval.a_val / 180), polplane.ZAxis, polplane.Origin);
            polplane.Transform(rot1);

            var rot2 = LorvaLin.Geometry.Transform.Rotation(Math.PI * cartval.b_val / 180, polplane.YAxis, polplane.Origin);
            polplane.Transform(rot2);

            var rot3 = LorvaLin.Geometry.Transform.Rotation(Math.PI * cartval.c_val / 180, polplane.XAxis, polplane.Origin);
            polplane.Transform(rot3);

            return polplane;
        }

        //Convert Cartvals to WPF string
        public static string PRC_CartToString(PRC_CartesianVals cartval, PRC_AxVals axvals)
        {
            // "0.#" prints at most one decimal in the current culture, so 12.345 becomes "12.3"
            // and 5 becomes "5". NaN external axes print as 0 through PRC_NaNtoZero.
            string retstring = string.Format("X {0:0.#}, Y {1:0.#}, Z {2:0.#}, A {3:0.#}, B {4:0.#}, C {5:0.#}, E1 {6:0.#}, E2 {7:0.#}, E3 {8:0.#}, E4 {9:0.#}",
                    cartval.x_val, cartval.y_val, cartval.z_val, cartval.a_val, cartval.b_val, cartval.c_val, PRC_NaNtoZero(axvals.e01_val), PRC_NaNtoZero(axvals.e02_val), PRC_NaNtoZero(axvals.e03_val), PRC_NaNtoZero(axvals.e04_val));
            return retstring;
        }

        //Compare 2 cartvals
        public static bool PRC_CartCompare(PRC_CartesianVals oldcart, PRC_CartesianVals newcart)
        {
            bool iscompare = false;
            // Exact equality of all six components with no tolerance; PRC_CartCompareRound is the
            // variant that rounds first.
            if (oldcart.a_val == newcart.a_val && oldcart.b_val == newcart.b_val && oldcart.c_val == newcart.c_val
                    && oldcart.x_val == newcart.x_val && oldcart.y_val == newcart.y_val && oldcart.z_val == newcart.z_val)
            {
                iscompare = true;
            }
            else iscompare = false;

            return iscompare;
        }

        //Compare 2 cartvals with rounding
        public static bool PRC_CartCompareRound(PRC_CartesianVals oldcart, PRC_CartesianVals newcart, int digits)
        {
            bool iscompare = false;
            // Rounds each component to digits decimals before comparing. With digits 1, the values
            // 1.04 and 1.01 both become 1.0 and compare equal, while 1.06 becomes 1.1 and does
            // not. Math.Round's default rounds exact halves to even.
            if (Math.Round(oldcart.a_val, digits) == Math.Round(newcart.a_val, digits) && Math.Round(oldcart.b_val, digits) == Math.Round(newcart.b_val, digits) && Math.Round(oldcart.c_val, digits) == Math.Round(newcart.c_val, digits)
                    && Math.Round(oldcart.x_val, digits) == Math.Round(newcart.x_val, digits) && Math.Round(oldcart.y_val, digits) == Math.Round(newcart.y_val, digits) && Math.Round(oldcart.z_val, digits) == Math.Round(newcart.z_val, digits))
            {
                iscompare = true;
            }
            else iscompare = false;

            return iscompare;
        }

        //Convert axvals to WPF string
        public static string PRC_AxValToString(PRC_AxVals axvals)
        {
            // Same formatting as PRC_CartToString, for the six robot axes and four external axes.
            // Robot axes are printed as given, so a NaN there shows as the culture's NaN symbol
            // rather than 0.
            string retstring = string.Format("A1 {0:0.#}, A2 {1:0.#}, A3 {2:0.#}, A4 {3:0.#}, A5 {4:0.#}, A6 {5:0.#}, E1 {6:0.#}, E2 {7:0.#}, E3 {8:0.#}, E4 {9:0.#}",
                    axvals.a01_val, axvals.a02_val, axvals.a03_val, axvals.a04_val, axvals.a05_val, axvals.a06_val, PRC_NaNtoZero(axvals.e01_val), PRC_NaNtoZero(axvals.e02_val), PRC_NaNtoZero(axvals.e03_val), PRC_NaNtoZero(axvals.e04_val));
            return retstring;
        }

        //Abstract version of "PRC_CreateVisFrames"
        public static PRC_FrameCollector PRC_MassCreateVisFrames(List<PRC_CommandData> cmds, double length, LorvaLin.Geometry.Plane rotpl, List<bool> norotate)
        {
            // Collects one segment per plane axis for each command into six parallel lists of
            // PRC_FrameCollector. The lists grow together, so the same index in Xfrom, Xto, Yfrom,
            // Yto, Zfrom and Zto belongs to the same command.
            PRC_FrameCollector coll = new PRC_FrameCollector();
            LorvaLin.Geometry.Plane cmdpln;
            Point3d fromx = Point3d.Origin;
            Point3d tox = Point3d.Origin;
            Point3d fromy = Point3d.Origin;
            Point3d toy = Point3d.Origin;
            Point3d fromz = Point3d.Origin;
            Point3d toz = Point3d.Origin;
            // ChangeBasis(rotpl, WorldXY) is built once and reused for every command.
            Transform basetouniv = LorvaLin.Geometry.Transform.ChangeBasis(rotpl, LorvaLin.Geometry.Plane.WorldXY);
            for (int i = 0; i < cmds.Count; i++)
            {
                // Commands other than AXIS, LIN, PTP, CIR or SPL keep this default plane and still
                // add a frame; CIR and SPL show only their first tool plane.
                cmdpln = new LorvaLin.Geometry.Plane();
                if (cmds[i].cmdtype == PRC_CommandType.AXIS)
                    cmdpln = cmds[i].PTPAxisMove.pln_tool;
                else if (cmds[i].cmdtype == PRC_CommandType.LIN || cmds[i].cmdtype == PRC_CommandType.PTP)
                    cmdpln = cmds[i].LINPTPMove.pln_tool;
                else if (cmds[i].cmdtype == PRC_CommandType.CIR)
                    cmdpln = cmds[i].SPLCIRmove.pln_tool[0];
                else if (cmds[i].cmdtype == PRC_CommandType.SPL)
                    cmdpln = cmds[i].SPLCIRmove.pln_tool[0];

                if (cmds[i].cmdid % 1 == 0)
                {
                    // Each axis becomes a segment from the origin to origin + axis * length; e.g.
                    // origin (0,0,0), X axis (1,0,0) and length 50 give an X segment ending at
                    // (50,0,0).
                    fromx = new Point3d(cmdpln.Origin);
                    tox = new Point3d(cmdpln.Origin + (cmdpln.XAxis * length));
                    fromy = new Point3d(cmdpln.Origin);
                    toy = new Point3d(cmdpln.Origin + (cmdpln.YAxis * length));
                    fromz = new Point3d(cmdpln.Origin);
                    toz = new Point3d(cmdpln.Origin + (cmdpln.ZAxis * length));

                    // The base transform is applied unless norotate[i] is true; commands past the
                    // end of norotate get no transform.
                    if (norotate.Count > i && !norotate[i])
                    {
                        fromx = fromx.Transform(basetouniv);
                        tox = tox.Transform(basetouniv);
                        fromy = fromy.Transform(basetouniv);
                        toy = toy.Transform(basetouniv);
                        fromz = fromz.Transform(basetouniv);
                        toz = toz.Transform(basetouniv);
                    }

                    coll.Xfrom.Add(fromx);
                    coll.Xto.Add(tox);
                    coll.Yfrom.Add(fromy);
                    coll.Yto.Add(toy);
                    coll.Zfrom.Add(fromz);
                    coll.Zto.Add(toz);
                }
            };

            return coll;
        }

        //Genereate visframes
        public static List<LorvaLin.Geometry.Polyline> PRC_CreateVisFrames(PRC_CommandData cmd, double length, LorvaLin.Geometry.Plane rotpl, bool norotate)
        {
            // Single-command variant that returns three two-point polylines, colored red, green
            // and blue for the X, Y and Z axes, in that order.
            Polyline visxpln;
            Polyline visypln;
            Polyline viszpln;

            var vised = new List<Polyline>();

            LorvaLin.Geometry.Color red = LorvaLin.Geometry.Color.Red;
            LorvaLin.Geometry.Color green = LorvaLin.Geometry.Color.Green;
            LorvaLin.Geometry.Color blue = LorvaLin.Geometry.Color.Blue;

            // Same plane choice as PRC_MassCreateVisFrames, including the default plane for other
            // command types and the first plane of CIR and SPL.
            LorvaLin.Geometry.Plane cmdpln = new LorvaLin.Geometry.Plane();
            if (cmd.cmdtype == PRC_CommandType.AXIS)
                cmdpln = cmd.PTPAxisMove.pln_tool;
            else if (cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP)
                cmdpln = cmd.LINPTPMove.pln_tool;
            else if (cmd.cmdtype == PRC_CommandType.CIR)
                cmdpln = cmd.SPLCIRmove.pln_tool[0];
            else if (cmd.cmdtype == PRC_CommandType.SPL)
                cmdpln = cmd.SPLCIRmove.pln_tool[0];

            Transform basetouniv = LorvaLin.Geometry.Transform.ChangeBasis(rotpl, LorvaLin.Geometry.Plane.WorldXY);

            visxpln = new Polyline(red);
            visxpln.Add(cmdpln.Origin);
            visxpln.Add(cmdpln.Origin + (cmdpln.XAxis * (length)));
            // The base transform is applied to each polyline only when norotate is true.
            if (norotate)
                visxpln.Transform(basetouniv);

            visypln = new Polyline(green);
            visypln.Add(cmdpln.Origin);
            visypln.Add(cmdpln.Origin + (cmdpln.YAxis * length));
            if (norotate)
                visypln.Transform(basetouniv);

            viszpln = new Polyline(blue);
            viszpln.Add(cmdpln.Origin);
            viszpln.Add(cmdpln.Origin + (cmdpln.ZAxis * length));
            if (norotate)
                viszpln.Transform(basetouniv);

            vised.Add(visxpln);
            vised.Add(visypln);
            vised.Add(viszpln);

            return vised;
        }

        //Create tool frames for visualization
        public static List<LorvaLin.Geometry.Polyline> PRC_CreateToolFrame(LorvaLin.Geometry.Plane toolpl, double length, LorvaLin.Geometry.Plane rotpl)
        {
            // Draws the tool plane as red, green and blue polylines for X, Y and Z; the transform
            // is always applied here.
            Polyline visxpln;
            Polyline visypln;
            Polyline viszpln;

            LorvaLin.Geometry.Color red = LorvaLin.Geometry.Color.Red;
            LorvaLin.Geometry.Color green = LorvaLin.Geometry.Color.Green;
            LorvaLin.Geometry.Color blue = LorvaLin.Geometry.Color.Blue;

            // The ChangeBasis arguments here are WorldXY then rotpl, the reverse order of the two
            // frame methods above.
            Transform basetouniv = LorvaLin.Geometry.Transform.ChangeBasis(LorvaLin.Geometry.Plane.WorldXY, rotpl);

            visxpln = new Polyline(red);
            visxpln.Add(toolpl.Origin);
            visxpln.Add(toolpl.Origin + (toolpl.XAxis * (length)));
            visxpln.Transform(basetouniv);

            visypln = new Polyline(green);
            visypln.Add(toolpl.Origin);
            visypln.Add(toolpl.Origin + (toolpl.YAxis * length));
            visypln.Transform(basetouniv);

            viszpln = new Polyline(blue);
            viszpln.Add(toolpl.Origin);
            viszpln.Add(toolpl.Origin + (toolpl.ZAxis * length));
            viszpln.Transform(basetouniv);

            var vised = new List<Polyline>() { visxpln, visypln, viszpln };
            return vised;
        }

        //Convert nan to 0
        public static double PRC_NaNtoZero(double input)
        {
            // The string formatters use this so that unset external axes print as 0.
            double retval;
            if (double.IsNaN(input))
                retval = 0;
            else retval = input;

            return retval;
        }

        //convert bool toint
        public static int PRC_BoolToInt(bool input)
        {
            if (input)
            {
                return 1;
            }
            else return 0;
        }

        public static string PRC_CAMRobIOtoString(int checkfor, PRC_IOData io)
        {
            // Keys above zero are treated as digital and give "1" for any value above 0, else "0".
            // Zero and negative keys are analog and give two decimals in invariant culture; e.g.
            // 0.5 gives "0.50". A key missing from io gives "0".
            string retstring;
            float iovalue = 0;
            if (io.TryGetValue(checkfor, out iovalue))
            {
                if (checkfor > 0)
                {
                    bool gthn0 = iovalue > 0;

                    if (gthn0)
                        retstring = "1";
                    else retstring = "0";
                }
                else retstring = iovalue.ToString("0.00", CultureInfo.InvariantCulture);
            }
            else retstring = "0";

            return retstring;
        }

        //Calculate rapid velocity based on desired speed
        public static double PRC_AxisSpeed(double speed, PRC_AxVals ax_from, PRC_AxVals ax_to, PRC_AxVals ax_vel, bool externalOnly = false)
        {
            // For each axis, computes |from - to| / velocity scaled by 100 / speed, and returns
            // the largest of these. Example: speed 50 gives factor 2, and A1 moving 90 at velocity
            // 180 gives 0.5 * 2 = 1; if no other axis scores higher, 1 is returned.
            double rapidvel;
            double factor = 100 / speed;

            List<double> values = new List<double>();

            // externalOnly skips the six robot axes, so only external axes count.
            if (!externalOnly)
            {
                values.Add((Math.Abs(ax_from.a01_val - ax_to.a01_val) / ax_vel.a01_val) * factor);
                values.Add((Math.Abs(ax_from.a02_val - ax_to.a02_val) / ax_vel.a02_val) * factor);
                values.Add((Math.Abs(ax_from.a03_val - ax_to.a03_val) / ax_vel.a03_val) * factor);
                values.Add((Math.Abs(ax_from.a04_val - ax_to.a04_val) / ax_vel.a04_val) * factor);
                values.Add((Math.Abs(ax_from.a05_val - ax_to.a05_val) / ax_vel.a05_val) * factor);
                values.Add((Math.Abs(ax_from.a06_val - ax_to.a06_val) / ax_vel.a06_val) * factor);
            }
            // External axes with a zero velocity entry are left out. If nothing remains, for
            // example with externalOnly and all external velocities zero, the result is 0.
            if (ax_vel.e01_val != 0) //only add non rate-limited axes
                values.Add((Math.Abs(ax_from.e01_val - ax_to.e01_val) / ax_vel.e01_val) * factor);
            if (ax_vel.e02_val != 0) //only add non rate-limited axes
                values.Add((Math.Abs(ax_from.e02_val - ax_to.e02_val) / ax_vel.e02_val) * factor);
            if (ax_vel.e03_val != 0) //only add non rate-limited axes
                values.Add((Math.Abs(ax_from.e03_val - ax_to.e03_val) / ax_vel.e03_val) * factor);
            if (ax_vel.e04_val != 0) //only add non rate-limited axes
                values.Add((Math.Abs(ax_from.e04_val - ax_to.e04_val) / ax_vel.e04_val) * factor);

            if (values.Count > 0)
            {
                rapidvel = values.Max();
            }
            else rapidvel = 0;

            return rapidvel;
        }

        //Convert bool to double
        public static double PRC_BooltoDblNaN(bool digin)
        {
            // true gives 1, false gives NaN rather than 0.
            double fin = Convert.ToDouble(digin);
            if (fin == 0)
                fin = Double.NaN;

            return fin;
        }

        //convert zero to NaN
        public static double PRC_ZeroToNaN(double anin)
        {
            // Exactly 0 becomes NaN and other values pass through; -0.0 also equals 0 and becomes
            // NaN.
            double fin = anin;
            if (anin == 0)
                fin = Double.NaN;

            return fin;
        }

        //convert axisvalue list to axvals
        public static double PRC_AxisListtoNaA(List<double> axvals, int index)
        {
            // Reads one entry of a list laid out as in PRC_AxValstoList, with 0-5 for the robot
            // axes and 6-9 for the external axes. A null list or an index at or past Count yields
            // NaN, while a negative index passes the check and makes the list indexer throw.
            double retval;
            if (axvals != null)
            {
                if (axvals.Count > index)
                {
                    retval = axvals[index];
                }
                else
                {
                    retval = Double.NaN;
                }
            }
            else retval = Double.NaN;

            return retval;
        }

        //if a robot is very close to collision, the prc returns distance 1 for any axial distance greather than 1
        //this may lead to a cmd being ignored is the only axial joint being checked is too close to collision
        //instead of ignoring the joint 1 causer, we assume it will be closer to collision until it is elsewhere
        public static PRC_AxVals PRC_CombineCollOOR(PRC_AxVals startcmd, PRC_AxVals endcmd)
        {
            // Sets a field to 1 when the start or the end set holds exactly 1 there; all other
            // fields keep what the PRC_AxVals constructor gives. Example: start A3 = 1 and end A3
            // = 0.4 give A3 = 1, while start A5 = 0.2 and end A5 = 0.7 leave A5 at the default.
            // index_val is combined the same way.
            PRC_AxVals tempax = new PRC_AxVals();
            if (startcmd.a01_val == 1 || endcmd.a01_val == 1)
                tempax.a01_val = 1;
            if (startcmd.a02_val == 1 || endcmd.a02_val == 1)
                tempax.a02_val = 1;
            if (startcmd.a03_val == 1 || endcmd.a03_val == 1)
                tempax.a03_val = 1;
            if (startcmd.a04_val == 1 || endcmd.a04_val == 1)
                tempax.a04_val = 1;
            if (startcmd.a05_val == 1 || endcmd.a05_val == 1)
                tempax.a05_val = 1;
            if (startcmd.a06_val == 1 || endcmd.a06_val == 1)
                tempax.a06_val = 1;
            if (startcmd.e01_val == 1 || endcmd.e01_val == 1)
                tempax.e01_val = 1;
            if (startcmd.e02_val == 1 || endcmd.e02_val == 1)
                tempax.e02_val = 1;
            if (startcmd.e03_val == 1 || endcmd.e03_val == 1)
                tempax.e03_val = 1;
            if (startcmd.e04_val == 1 || endcmd.e04_val == 1)
                tempax.e04_val = 1;
            if (startcmd.index_val == 1 || endcmd.index_val == 1)
                tempax.index_val = 1;

            return tempax;
        }

        //Check if a rob set contains an OOR value
        public static bool PRC_OutOfReach(PRC_AxVals reachdata)
        {
            // Only the six robot axes are checked for the value 1. External axes and index_val are
            // ignored, so a set from PRC_CombineCollOOR flagged only on E1 returns false.
            bool isbad;
            if (reachdata.a01_val == 1 || reachdata.a02_val == 1 || reachdata.a03_val == 1 || reachdata.a04_val == 1 || reachdata.a05_val == 1 || reachdata.a06_val == 1)
                isbad = true;
            else isbad = false;
            return isbad;
        }

        public static string PRC_LoadToolBaseVals(int toolbasetoggle, string path)
        {
            // Reads a text file and, for each line starting with BASE_DATA[ (toolbasetoggle 1) or
            // TOOL_DATA[ (toolbasetoggle 0), appends a record "/X,Y,Z,A,B,C" in invariant culture,
            // in file order. PRC_StringtoCartVals parses the result back. Any other toggle value
            // yields "", and any exception while opening or reading the file, such as a missing
            // file, also returns "".
            try
            {
                StreamReader sr = File.OpenText(path);
                string rv = "";
                string line;

                while ((line = sr.ReadLine()) != null)
                {
                    //only lines long enough to hold a tag are checked
                    if (line.Length > 10)
                    {
                        // The tag is the first ten characters; the length check above also skips
                        // lines of exactly ten characters.
                        string tag = line.Substring(0, 10);

                        if (tag == "BASE_DATA[" & toolbasetoggle == 1)
                        {
                            // Splitting on brackets, braces and commas leaves tokens such as
                            // "X100.5". The first letter, in either case, picks the field and the
                            // rest is parsed, so "X100.5" sets X to 100.5 and "x5" sets X to 5.
                            string[] data = line.Split(new char[] { ']', '[', '{', '}', ',' }, StringSplitOptions.RemoveEmptyEntries);
                            double X = 0;
                            double Y = 0;
                            double Z = 0;
                            double A = 0;
                            double B = 0;
                            double C = 0;

                            // Fields absent from the line stay 0, and if a letter appears twice
                            // the later token wins. A token whose remainder is not a number throws
                            // and is skipped by the inner catch, leaving the field as it was; the
                            // "BASE_DATA" token itself starts with B and is dropped this way.
                            foreach (var item in data)
                            {
                                try
                                {
                                    if (item.Length > 0)
                                    {
                                        bool x = item[0] == 'X' || item[0] == 'x';
                                        if (x) { X = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }

                                        bool y = item[0] == 'Y' || item[0] == 'y';
                                        if (y) { Y = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }

                                        bool z = item[0] == 'Z' || item[0] == 'z';
                                        if (z) { Z = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }

                                        bool a = item[0] == 'A' || item[0] == 'a';
                                        if (a) { A = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }

                                        bool b = item[0] == 'B' || item[0] == 'b';
                                        if (b) { B = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }

                                        bool c = item[0] == 'C' || item[0] == 'c';
                                        if (c) { C = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            // Each record gets a leading "/", e.g. "/100.5,0,0,0,90,0", so the
                            // result starts with "/" whenever at least one line matched.
                            rv = rv + "/" + X.ToString(CultureInfo.InvariantCulture) + "," + Y.ToString(CultureInfo.InvariantCulture) + "," + Z.ToString(CultureInfo.InvariantCulture) + "," + A.ToString(CultureInfo.InvariantCulture) + "," + B.ToString(CultureInfo.InvariantCulture) + "," + C.ToString(CultureInfo.InvariantCulture);
                        }
                        else if (tag == "TOOL_DATA[" & toolbasetoggle == 0)
                        {
                            // Same parsing and output format as the BASE_DATA branch, applied to
                            // TOOL_DATA lines.
                            string[] data = line.Split(new char[] { ']', '[', '{', '}', ',' }, StringSplitOptions.RemoveEmptyEntries);
                            double X = 0;
                            double Y = 0;
                            double Z = 0;
                            double A = 0;
                            double B = 0;
                            double C = 0;

                            foreach (var item in data)
                            {
                                try
                                {
                                    if (item.Length > 0)
                                    {
                                        bool x = item[0] == 'X' || item[0] == 'x';
                                        if (x) { X = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }

                                        bool y = item[0] == 'Y' || item[0] == 'y';
                                        if (y) { Y = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }

                                        bool z = item[0] == 'Z' || item[0] == 'z';
                                        if (z) { Z = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }

                                        bool a = item[0] == 'A' || item[0] == 'a';
                                        if (a) { A = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }

                                        bool b = item[0] == 'B' || item[0] == 'b';
                                        if (b) { B = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }

                                        bool c = item[0] == 'C' || item[0] == 'c';
                                        if (c) { C = Convert.ToDouble(item.Substring(1), CultureInfo.InvariantCulture); }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            rv = rv + "/" + X.ToString(CultureInfo.InvariantCulture) + "," + Y.ToString(CultureInfo.InvariantCulture) + "," + Z.ToString(CultureInfo.InvariantCulture) + "," + A.ToString(CultureInfo.InvariantCulture) + "," + B.ToString(CultureInfo.InvariantCulture) + "," + C.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }
                sr.Dispose();
                return rv;
            }
            catch (Exception)
            {
                return "";
            }
        }

        //Convert datastring to Cartvals list
        public static List<PRC_CartesianVals> PRC_StringtoCartVals(string data)
        {
            var retlist = new List<PRC_CartesianVals>();
            // Empty parts are dropped, so the leading "/" from PRC_LoadToolBaseVals does no harm
            // and "" gives an empty list.
            var d2 = data.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < d2.Length; i++)
            {
                var d1 = d2[i].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // Each record needs at least six comma-separated numbers in invariant culture,
                // otherwise an index or format exception leaves the method. The record's position
                // i is passed as the last constructor argument; e.g. "/1,2,3,0,90,0" gives one
                // entry with index 0.
                var tempcart = new PRC_CartesianVals(Convert.ToDouble(d1[0], CultureInfo.InvariantCulture), Convert.ToDouble(d1[1], CultureInfo.InvariantCulture), Convert.ToDouble(d1[2], CultureInfo.InvariantCulture), Convert.ToDouble(d1[3], CultureInfo.InvariantCulture), Convert.ToDouble(d1[4], CultureInfo.InvariantCulture), Convert.ToDouble(d1[5], CultureInfo.InvariantCulture), i);
                retlist.Add(tempcart);
            }

            return retlist;
        }

        //Abstract version of Join for Meshes
        public static LorvaLin.Geometry.Mesh PRC_JoinMesh(List<LorvaLin.Geometry.Mesh> meshes)
        {
            // Appends every mesh into one new mesh in list order; an empty list gives an empty
            // mesh.
            LorvaLin.Geometry.Mesh returnmesh = new LorvaLin.Geometry.Mesh();
            foreach (var mesh in meshes)
            {
                returnmesh.Append(mesh);
            }
            return returnmesh;
        }

        //Convert axvals to list
        public static List<double> PRC_AxValstoList(this PRC_AxVals axvals)
        {
            // Order is A1 to A6 then E1 to E4, ten entries in all; index_val is not included.
            var returnlist = new List<double>();
            returnlist.Add(axvals.a01_val);
            returnlist.Add(axvals.a02_val);
            returnlist.Add(axvals.a03_val);
            returnlist.Add(axvals.a04_val);
            returnlist.Add(axvals.a05_val);
            returnlist.Add(axvals.a06_val);
            returnlist.Add(axvals.e01_val);
            returnlist.Add(axvals.e02_val);
            returnlist.Add(axvals.e03_val);
            returnlist.Add(axvals.e04_val);

            return returnlist;
        }

        //Merge iostates
        public static PRC_IOData PRC_MergeIOData(PRC_IOData prevstate, PRC_IOData newstate)
        {
            // Starts from a PRC_IOData built from prevstate, then each key in newstate overwrites
            // or adds its value; e.g. prev {1:1, 2:0} and new {2:1} give {1:1, 2:1}. Keys found
            // only in prevstate survive, and cont is always taken from newstate.
            PRC_IOData ret = new PRC_IOData(prevstate);
            foreach (KeyValuePair<int, float> item in newstate)
            {
                ret[item.Key] = item.Value;
            }
            ret.cont = newstate.cont;

            return ret;
        }

        //Convert ioval to list of strings
        public static List<string> PRC_IOValsToList(this PRC_IOState ioval)
        {
            var ret = new List<string>();
            // Positive keys are digital and print as "DI k=True" or "DI k=False", where any
            // nonzero value counts as True. Zero and negative keys print as "AN k=value" in the
            // current culture; e.g. key -2 with 0.5 gives "AN -2=0.5".
            foreach (KeyValuePair<int, float> item in ioval.iodata)
            {
                if (item.Key > 0)
                {
                    ret.Add("DI " + item.Key.ToString() + "=" + Convert.ToBoolean(item.Value).ToString());
                }
                else ret.Add("AN " + item.Key.ToString() + "=" + item.Value.ToString());
            }

            return ret;
        }

        //Lock -1, 0, 1 vectors into place
        public static double PRC_RoundVectors(double val)
        {
            double returnval;
            // Snaps values within 0.00001 of 0, 1 or -1 to exactly that number; e.g. 0.999995
            // becomes 1 while 0.9999 stays. Other values pass through.
            double tol = 0.00001;
            if (Math.Abs(val) < tol)
            {
                returnval = 0;
            }
            else if (Math.Abs(1 - val) < tol)
            {
                returnval = 1;
            }
            else if (Math.Abs(val + 1) < tol)
            {
                returnval = -1;
            }
            else returnval = val;

            return returnval;
        }

        public static List<LorvaLin.Geometry.Plane> PRC_PlntoList(PRC_CommandData cmd)
        {
            // AXIS, LIN and PTP give one plane, CIR and SPL give all of their tool planes, and
            // every other command type gives an empty list.
            var retlist = new List<LorvaLin.Geometry.Plane>();
            if (cmd.cmdtype == PRC_CommandType.AXIS)
            {
                retlist.Add(cmd.PTPAxisMove.pln_tool);
            }
            else if (cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP)
            {
                retlist.Add(cmd.LINPTPMove.pln_tool);
            }
            else if (cmd.cmdtype == PRC_CommandType.CIR || cmd.cmdtype == PRC_CommandType.SPL)
            {
                retlist.AddRange(cmd.SPLCIRmove.pln_tool);
            }

            return retlist;
        }

        //Check if command can contain an actual movement
        public static bool PRC_IsMovementCommand(PRC_CommandData cmd)
        {
            bool returnbool;
            // The same five command types that PRC_PlntoList and the frame methods read planes
            // from.
            if (cmd.cmdtype == PRC_CommandType.AXIS || cmd.cmdtype == PRC_CommandType.CIR || cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP || cmd.cmdtype == PRC_CommandType.SPL)
            {
                returnbool = true;
            }
            else returnbool = false;

            return returnbool;
        }

        //renders the robot based on SimulationResults
        public static void PRC_Render(PRC_ReturnData SimulationData, bool lowres, out List<Mesh> Meshes, out List<Polyline> Polylines, out PRC_FrameCollector frames)
        {
            // Fills the output lists from the simulation result: meshes from every robovis entry,
            // plus polylines for toolpath, current position and skeleton, in that order.
            var AllMeshes = new List<Mesh>();
            var AllPolylines = new List<Polyline>();
            // frames is the collector object held by the simulation result itself, not a new one.
            frames = SimulationData.VisualizationData.visualcartlines;

            // Called before any mesh is read so that robovis holds meshes for the current state;
            // robovis is passed by ref, so the call can replace the list.
            MainMethods.PRC_PLNtoRobotMesh(ref SimulationData.VisualizationData.robovis, SimulationData.VisualizationData.tools, SimulationData.Robot);
            AllPolylines.AddRange(SimulationData.VisualizationData.visualpolylines);
            AllPolylines.AddRange(SimulationData.VisualizationData.actpos);
            AllPolylines.AddRange(SimulationData.VisualizationData.robskeleton);

            foreach (var robvis in SimulationData.VisualizationData.robovis)
            {
                for (int i = 0; i < (robvis.robotmesh.Count); i++)
                {
                    // lowres picks the low-resolution mesh set, otherwise the high-resolution one
                    // is used.
                    var listmesh = !lowres ? robvis.robotmesh[i].GetHighResMesh() : robvis.robotmesh[i].GetLowResMesh();
                    foreach (var item in listmesh)
                    {
                        item.Bake();
                        AllMeshes.Add(item);
                        // ovcolors is matched to robotmesh by index and may be shorter. A missing
                        // or null entry keeps the mesh's own color; otherwise the override
                        // replaces it.
                        if (robvis.ovcolors.Count > i && robvis.ovcolors[i] != null)
                        {
                            item.color = robvis.ovcolors[i];
                        }
                    }
                }

                // Cell meshes are added without color overrides.
                if (robvis.robotcell != null)
                {
                    if (!lowres)
                    {
                        foreach (var item in robvis.robotcell.GetHighResMesh())
                        {
                            item.Bake();
                            AllMeshes.Add(item);
                        };
                    }
                    else
                    {
                        foreach (var item in robvis.robotcell.GetLowResMesh())
                        {
                            item.Bake();
                            AllMeshes.Add(item);
                        };
                    }

                }
            }

            Meshes = AllMeshes;
            Polylines = AllPolylines;
        }

        //Minimally renders robot as meshes
        public static void PRC_MinimalRender(PRC_ReturnData SimulationData, PRC_GUISettings Settings, out List<Plane> Transformations, out List<LorvaLin.Geometry.Mesh> Meshes, out List<LorvaLin.Geometry.Polyline> StaticPolylines, out List<LorvaLin.Geometry.Polyline> DynamicPolylines, out PRC_FrameCollector Frames)
        {
            // Variant of PRC_Render that takes resolution from Settings.uselowresrobot, does not
            // call Bake, and blends override colors instead of replacing them. It also splits
            // polylines into static and dynamic lists and returns the robovis positions.
            List<Mesh> AllMeshes = new List<Mesh>();
            List<Polyline> AllStaticPolylines = new List<Polyline>();
            List<Polyline> AllDynamicPolylines = new List<Polyline>();
            List<Plane> AllPositions = new List<Plane>();

            Frames = SimulationData.VisualizationData.visualcartlines;

            // Unlike PRC_Render, tools are passed by ref here as well.
            MainMethods.PRC_MinimalPLNtoRobotMesh(ref SimulationData.VisualizationData.robovis, ref SimulationData.VisualizationData.tools, SimulationData.Robot);
            //When using gh bezier components, we need to prerender the static polylines. Reduces compute load a little bit
            if (Settings.statictoolpath)
            {
                // Only toolpath polylines can be static; current position and skeleton polylines
                // are always dynamic.
                AllStaticPolylines.AddRange(SimulationData.VisualizationData.visualpolylines);
            }
            else AllDynamicPolylines.AddRange(SimulationData.VisualizationData.visualpolylines);

            AllDynamicPolylines.AddRange(SimulationData.VisualizationData.actpos);
            AllDynamicPolylines.AddRange(SimulationData.VisualizationData.robskeleton);
            foreach (var robvis in SimulationData.VisualizationData.robovis)
            {
                for (int i = 0; i < (robvis.robotmesh.Count); i++)
                {
                    var listmesh = Settings.uselowresrobot ? robvis.robotmesh[i].GetLowResMesh() : robvis.robotmesh[i].GetHighResMesh();
                    foreach (var item in listmesh)
                    {
                        AllMeshes.Add(item);
                        if (robvis.ovcolors.Count > i && robvis.ovcolors[i] != null)
                        {
                            // Blends the mesh color with the override using 0.45, instead of
                            // replacing it as PRC_Render does.
                            item.color = LorvaLin.Geometry.Color.Blend(item.color, robvis.ovcolors[i], 0.45);
                        }
                    }
                }
                if (robvis.robotcell != null)
                {
                    if (!Settings.uselowresrobot)
                    {
                        foreach (var item in robvis.robotcell.GetHighResMesh())
                        {
                            AllMeshes.Add(item);
                        };
                    }
                    else
                    {
                        foreach (var item in robvis.robotcell.GetLowResMesh())
                        {
                            AllMeshes.Add(item);
                        };
                    }
                }
                // robotplnpos of every robovis entry is concatenated into Transformations in
                // robovis order.
                AllPositions.AddRange(robvis.robotplnpos);
            }

            Meshes = AllMeshes;
            StaticPolylines = AllStaticPolylines;
            DynamicPolylines = AllDynamicPolylines;
            Transformations = AllPositions;
        }

        //Convert meshcollection json string back to meshcollectionlist
        public static List<PRC_MeshCollection> PRC_DeserializeMeshCollectionList(string data)
        {
            // Newtonsoft deserializes the JSON into serializable wrappers, which
            // ExtractMeshCollection converts one by one, keeping their order. The JSON text null
            // yields null here, which the foreach cannot enumerate.
            var data1 = JsonConvert.DeserializeObject<List<PRC_SerializableMeshCollection>>(data);
            List<PRC_MeshCollection> retlist = new List<PRC_MeshCollection>();
            foreach (var cl in data1)
            {
                retlist.Add(cl.ExtractMeshCollection());
            }

            return retlist;
        }

        //Adjust toolplane z axis for WPF Display
        public static void PRC_AdjustToolAxisZ(ref PRC_CommandData cmd, bool setZ)
        {
            // Does nothing when setZ is false. Otherwise it calls SetToolAxisZ on
            // cmd.additionaldata, then recomputes the stored Cartesian values from the tool
            // planes; AXIS and other command types only get the first step.
            int i;
            if (setZ == true)
            {
                cmd.additionaldata.SetToolAxisZ();

                if (cmd.cmdtype == PRC_CommandType.LIN || cmd.cmdtype == PRC_CommandType.PTP)
                {
                    cmd.LINPTPMove.cartesianvals = CodeGenMethods.PRC_PLNtoXYZABC(cmd.LINPTPMove.pln_tool, false);
                }
                else if (cmd.cmdtype == PRC_CommandType.SPL || cmd.cmdtype == PRC_CommandType.CIR)
                {
                    // The loop runs over the count of cartesianvals, so pln_tool must hold at
                    // least that many planes; index i addresses both lists.
                    i = 0;
                    while (i < cmd.SPLCIRmove.cartesianvals.Count)
                    {
                        cmd.SPLCIRmove.cartesianvals[i] = CodeGenMethods.PRC_PLNtoXYZABC(cmd.SPLCIRmove.pln_tool[i], false);
                        i++;
                    }
                }
            }
        }

        //Normalize and remap axis value between -1 and 1
        public static double PRC_NormalizeAxisValue(double axisval, double axismin, double axismax)
        {
            // Maps axismin to -1 and axismax to 1 linearly. Example: range -170..170 with value 85
            // gives 255/340 = 0.75, then 0.5. Values outside the range go beyond ±1, and equal min
            // and max divide by zero, giving infinity or NaN.
            var normal = (axisval - axismin)/(axismax - axismin);
            return (normal * 2) - 1;
        }

        //Create ASCII Progressbar
        public static string PRC_ProgressBarChars(int percent, int totalblocks)
        {
            char rec1 = '▰';
            char rec2 = '▱';

            // The filled count is totalblocks * percent / 100, rounded by Convert.ToInt32, which
            // rounds halves to even. With 50 blocks, 45% gives 22.5 → 22 filled and 28 empty,
            // while 47% gives 23.5 → 24. Above 100% the empty count is negative, so no empty
            // blocks are added and the bar grows longer than totalblocks.
            int rec1count = Convert.ToInt32((totalblocks/100.0) * percent);
            int rec2count = totalblocks - rec1count;

            var ret = new List<char>();
            for (int i = 0; i < rec1count; i++)
            {
                ret.Add(rec1);
            }
            for (int i = 0; i < rec2count; i++)
            {
                ret.Add(rec2);
            }

            var outstring = new string(ret.ToArray());

            return outstring;
        }

        private static string PRC_HashString(string text, bool firsttry)
        {
            // The hash mixes in the local time as 12-hour "hh:mm" plus a fixed suffix. The second
            // try uses the time one minute earlier, so a value made just before a minute change
            // still matches; because hh is 12-hour, each time string recurs twice a day.
            var hashput = DateTime.Now;
            hashput = hashput.Add(new TimeSpan(0, -1, 0));
            using (System.Security.Cryptography.SHA256 sha256 = System.Security.Cryptography.SHA256.Create())
            {
                string addstring = "";
                if (firsttry)
                {
                    addstring = DateTime.Now.ToString("hh':'mm") + "HASH_SALT_PLACEHOLDER";
                }
                else addstring = hashput.ToString("hh':'mm") + "HASH_SALT_PLACEHOLDER";

                byte[] hashValue = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text + addstring));
                // SHA-256 of the UTF-8 bytes, written as 64 lowercase hex characters after
                // removing BitConverter's dashes.
                string hash = System.BitConverter.ToString(hashValue).Replace("-", "").ToLower();

                return hash;
            }
        }

        public static bool PRC_VerifyLicenseData(string username, string usermessage, string licensestatus, string verify)
        {
            // Concatenates the three fields without a separator and accepts verify if it equals
            // the hash for the current minute or, failing that, the previous minute. The
            // comparison is an exact, case-sensitive string match, so verify must be lowercase
            // hex.
            bool iscompare = false;
            if (PRC_HashString(username + usermessage + licensestatus, true).Equals(verify))
            {
                iscompare = true;
            }
            else
            {
                var boo = PRC_HashString(username + usermessage + licensestatus, false).Equals(verify);
                if (boo)
                {
                    iscompare = true;
                }
                else iscompare = false;
            }

            return iscompare;
        }
    }
}
