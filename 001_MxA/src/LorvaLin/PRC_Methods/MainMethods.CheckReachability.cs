using LorvaLin.PRC_Classes;
using System.Collections.Generic;
using System.Linq;

namespace LorvaLin.PRC_Methods
{
    public partial class MainMethods
    {
        /// <summary>
        /// Sets each command's isoutofrange flags: an axis whose value is NaN or outside the robot's
        /// limits (robot axes) or the external axis' range (E1-E4) gets 1, and index_val is 1 when any
        /// axis is flagged. Splines count every one of their positions. Commands without axis
        /// values get all zero; a missing iscollision is set to all zero as well.
        /// </summary>
        public static void PRC_CheckReachability(ref List<PRC_CommandData> cmds, PRC_RobotData robot, PRC_GUISettings settings)
        {
            foreach (var cmd in cmds)
            {
                var flags = new PRC_AxVals();
                IEnumerable<PRC_AxVals> positions =
                    cmd.PTPAxisMove?.axisvals != null ? new[] { cmd.PTPAxisMove.axisvals } :
                    cmd.LINPTPMove?.axisvals != null ? new[] { cmd.LINPTPMove.axisvals } :
                    cmd.SPLCIRmove?.axisvals != null ? cmd.SPLCIRmove.axisvals.Where(a => a != null) :
                    Enumerable.Empty<PRC_AxVals>();
                foreach (var ax in positions)
                    flags = AuxMethods.PRC_CombineCollOOR(flags, OutOfRange(ax, robot));
                cmd.isoutofrange = flags;
                if (cmd.iscollision == null) cmd.iscollision = new PRC_AxVals();
            }
        }

        /// <summary>1 for each axis of one position that is NaN or outside its limits, index_val 1 when any is.</summary>
        static PRC_AxVals OutOfRange(PRC_AxVals ax, PRC_RobotData robot)
        {
            PRC_AxVals min = robot.robotgeo.min_axlimit, max = robot.robotgeo.max_axlimit;
            double Out(double v, double lo, double hi) => double.IsNaN(v) || v < lo || v > hi ? 1 : 0;
            double Ext(double v, int i) => i < robot.externalaxes.Count ? Out(v, robot.externalaxes[i].rangemin, robot.externalaxes[i].rangemax) : 0;
            double[] f =
            {
                Out(ax.a01_val, min.a01_val, max.a01_val), Out(ax.a02_val, min.a02_val, max.a02_val), Out(ax.a03_val, min.a03_val, max.a03_val),
                Out(ax.a04_val, min.a04_val, max.a04_val), Out(ax.a05_val, min.a05_val, max.a05_val), Out(ax.a06_val, min.a06_val, max.a06_val),
                Ext(ax.e01_val, 0), Ext(ax.e02_val, 1), Ext(ax.e03_val, 2), Ext(ax.e04_val, 3),
            };
            return new PRC_AxVals(f[0], f[1], f[2], f[3], f[4], f[5], f[6], f[7], f[8], f[9], f.Any(x => x > 0) ? 1 : 0);
        }
    }
}
