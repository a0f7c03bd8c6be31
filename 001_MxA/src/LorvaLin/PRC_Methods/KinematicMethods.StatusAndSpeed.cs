/*
 * Adjusts axis angles so each one's sign matches a turn-bit string, and tests whether a move
 * between two axis angles is faster than a scaled speed limit. PRC_StatusAdjust reads each
 * character of the turn string and shifts the matching axis by one full turn when its sign
 * disagrees with the character. PRC_CheckExcessiveSpeed turns an angle change and a time into a
 * speed and compares it with a limit times a factor. The two static methods share no state and
 * need no call order.
 */
using LorvaLin.PRC_Classes;
using LorvaLin.Geometry;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;

namespace LorvaLin.PRC_Methods
{
    public partial class KinematicMethods
    {
        /// <summary>
        /// Method to adjust axes status input received from grasshopper.
        /// It has the originally given axes value plus a turn bit to calculate
        /// angle adjustment to match the KUKA axes status.
        /// </summary>
        /// <param name="axes"></param>
        /// <param name="turnbit"></param>
        /// <returns></returns>
        public static PRC_AxVals PRC_StatusAdjust(PRC_AxVals axes, string turnbit)
        {
            PRC_AxVals PRC_AxVals_go = axes;
            bool flag_a06_positive = false, flag_a03_turn = false;
            // Turn characters run in reverse axis order: index 0 drives a06 and index 5 drives
            // a01. The string must hold at least six characters or indexing throws. Any character
            // other than '0' or '1' leaves that axis unchanged.
            if (turnbit[0] == '0')
            {
                if (PRC_AxVals_go.a06_val < 0.0)
                {
                    // '0' asks for a non-negative angle, so a negative angle gains one turn; for
                    // example, -90 becomes 270. Only one turn is added, so an angle below -360
                    // stays negative.
                    PRC_AxVals_go.a06_val += 360.0;
                }
            }
            else if (turnbit[0] == '1')
            {
                flag_a06_positive = PRC_AxVals_go.a06_val >= 0.0;
                if (flag_a06_positive)
                {
                    // '1' asks for a negative angle, so zero or a positive angle loses one turn;
                    // for example, 90 becomes -270, and 0 becomes -360.
                    PRC_AxVals_go.a06_val -= 360.0;
                }
            }

            if (turnbit[1] == '0')
            {
                if (PRC_AxVals_go.a05_val < 0.0)
                {
                    PRC_AxVals_go.a05_val += 360.0;
                }
            }
            else if (turnbit[1] == '1')
            {
                if (PRC_AxVals_go.a05_val >= 0.0)
                {
                    PRC_AxVals_go.a05_val -= 360.0;
                }
            }

            if (turnbit[2] == '0')
            {
                if (PRC_AxVals_go.a04_val < 0.0)
                {
                    PRC_AxVals_go.a04_val += 360.0;
                }
            }
            else if (turnbit[2] == '1')
            {
                if (PRC_AxVals_go.a04_val >= 0.0)
                {
                    PRC_AxVals_go.a04_val -= 360.0;
                }
            }

            if (turnbit[3] == '0')
            {
                if (PRC_AxVals_go.a03_val < 0.0)
                {
                    PRC_AxVals_go.a03_val += 360.0;
                }
            }
            else
            {
                // Only '1' sets the flag. Any other character skips the shift.
                flag_a03_turn = turnbit[3] == '1';
                if (flag_a03_turn)
                {
                    if (PRC_AxVals_go.a03_val >= 0.0)
                    {
                        PRC_AxVals_go.a03_val -= 360.0;
                    }
                }
            }

            if (turnbit[4] == '0')
            {
                if (PRC_AxVals_go.a02_val < 0.0)
                {
                    PRC_AxVals_go.a02_val += 360.0;
                }
            }
            else if (turnbit[4] == '1')
            {
                if (PRC_AxVals_go.a02_val >= 0.0)
                {
                    PRC_AxVals_go.a02_val -= 360.0;
                }
            }

            if (turnbit[4] == '0')
            {
                if (PRC_AxVals_go.a02_val < 0.0)
                {
                    PRC_AxVals_go.a02_val += 360.0;
                }
            }
            else if (turnbit[4] == '1')
            {
                if (PRC_AxVals_go.a02_val >= 0.0)
                {
                    PRC_AxVals_go.a02_val -= 360.0;
                }
            }

            if (turnbit[5] == '0')
            {
                if (PRC_AxVals_go.a01_val < 0.0)
                {
                    PRC_AxVals_go.a01_val += 360.0;
                }
            }
            else if (turnbit[5] == '1')
            {
                if (PRC_AxVals_go.a01_val >= 0.0)
                {
                    PRC_AxVals_go.a01_val -= 360.0;
                }
            }
            // The adjusted values are returned through the same PRC_AxVals variable that started
            // as the input.
            return PRC_AxVals_go;
        }

        /// <summary>
        /// Method to check excessive axis movement assuming time and factor is given
        /// </summary>
        /// <param name="beforeaxis"></param>
        /// <param name="afteraxis"></param>
        /// <param name="time"></param>
        /// <param name="axisspeed"></param>
        /// <param name="factor"></param>
        /// <returns></returns>
        public static bool PRC_CheckExcessiveSpeed(double beforeaxis, double afteraxis, double time, double axisspeed, double factor)
        {
            /* returns true when movement is excessive, false otherwise */
            bool flag_excessivespeed = false;

            // A zero time or factor yields false instead of a division by zero or a zero limit.
            // The single | evaluates both comparisons.
            if (time == 0.0 | factor == 0.0)
            {
                flag_excessivespeed = false;
            }
            else
            {
                // The speed is the absolute angle change per unit of time. For example, a move
                // from 10 to 40 over 0.5 gives 60. With axisspeed 100 and factor 0.5, the limit is
                // 50, so the result is true.
                double speeddiff = Math.Abs(beforeaxis - afteraxis) / time;
                flag_excessivespeed = speeddiff > axisspeed * factor ? true : false;
            }
            return flag_excessivespeed;
        }
    }
}
