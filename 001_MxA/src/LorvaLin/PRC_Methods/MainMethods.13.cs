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
                    FlagOutOfRange(ax, robot, flags);
                cmd.isoutofrange = flags;
                if (cmd.iscollision == null) cmd.iscollision = new PRC_AxVals();
            }
        }

        static void FlagOutOfRange(PRC_AxVals ax, PRC_RobotData robot, PRC_AxVals flags)
        {
            PRC_AxVals min = robot.robotgeo.min_axlimit, max = robot.robotgeo.max_axlimit;
            double[] v = { ax.a01_val, ax.a02_val, ax.a03_val, ax.a04_val, ax.a05_val, ax.a06_val };
            double[] lo = { min.a01_val, min.a02_val, min.a03_val, min.a04_val, min.a05_val, min.a06_val };
            double[] hi = { max.a01_val, max.a02_val, max.a03_val, max.a04_val, max.a05_val, max.a06_val };
            var f = new double[10];
            for (int i = 0; i < 6; i++)
                if (double.IsNaN(v[i]) || v[i] < lo[i] || v[i] > hi[i]) f[i] = 1;
            double[] e = { ax.e01_val, ax.e02_val, ax.e03_val, ax.e04_val };
            for (int i = 0; i < 4 && i < robot.externalaxes.Count; i++)
                if (double.IsNaN(e[i]) || e[i] < robot.externalaxes[i].rangemin || e[i] > robot.externalaxes[i].rangemax) f[6 + i] = 1;
            flags.a01_val = System.Math.Max(flags.a01_val, f[0]); flags.a02_val = System.Math.Max(flags.a02_val, f[1]);
            flags.a03_val = System.Math.Max(flags.a03_val, f[2]); flags.a04_val = System.Math.Max(flags.a04_val, f[3]);
            flags.a05_val = System.Math.Max(flags.a05_val, f[4]); flags.a06_val = System.Math.Max(flags.a06_val, f[5]);
            flags.e01_val = System.Math.Max(flags.e01_val, f[6]); flags.e02_val = System.Math.Max(flags.e02_val, f[7]);
            flags.e03_val = System.Math.Max(flags.e03_val, f[8]); flags.e04_val = System.Math.Max(flags.e04_val, f[9]);
            if (f.Any(x => x > 0)) flags.index_val = 1;
        }
    }
}
