using System.Collections.Generic;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        /// <summary>
        /// Writes the program's code files into settings.savedir: the formats the settings select
        /// (KRL .src/.dat, CAMROB, CNC, and Java for a 7-axis robot) through PRC_KRLCodeGen. An empty
        /// list writes nothing.
        /// </summary>
        public static void PRC_TaskKRLCodeGen(List<PRC_CommandData> cmd, PRC_GUISettings settings, PRC_RobotData robot)
        {
            // Guards cmd[0] inside the generator; an empty list generates nothing.
            if (cmd.Count > 0)
                PRC_KRLCodeGen(cmd, settings, robot, false);
        }
    }
}
