using System.Collections.Generic;
using System.Linq;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    public partial class MainMethods
    {
        /// <summary>
        /// Splits cmdin by command type, solves joint angles for PTP and LIN moves, and replaces
        /// cmdin with a new list ordered by hdr_id. Commands of any other type are dropped.
        /// </summary>
        public static void PRC_CalcKin(ref List<PRC_CommandData> cmdin, PRC_RobotData robot)
        {
            int cmdin_count = cmdin.Count;

            List<PRC_CommandData> kinpart = new List<PRC_CommandData>();
            List<PRC_CommandData> circsplpart = new List<PRC_CommandData>();
            List<PRC_CommandData> cmdout = new List<PRC_CommandData>();
            List<PRC_AxVals> axvals = new List<PRC_AxVals>();

            int axvals_count;

            for (int i = 0; i < cmdin_count; i++)
            {

                // check if a PTP or LIN command is present - inverse kinematics is applied to such kind of commands
                bool kincmd = cmdin[i].cmdtype == PRC_CommandType.PTP || cmdin[i].cmdtype == PRC_CommandType.LIN;

                // divide cmdin into (i) kinematics, (ii) spl and cir commands and (iii) commands passed through directly
                
                if (kincmd == true) // in the case of a kinetic command - add the command to the kinematic part, refers to PTP - LIN commands
                {
                    kinpart.Add(cmdin[i]);
                }

                else if (cmdin[i].cmdtype == PRC_CommandType.AXIS)
                {
                    cmdout.Add(cmdin[i]);
                }

                else if (cmdin[i].cmdtype == PRC_CommandType.SPL || cmdin[i].cmdtype == PRC_CommandType.CIR) // spls and cirs are collected separately
                {
                    circsplpart.Add(cmdin[i]);
                }      
                else if (cmdin[i].cmdtype == PRC_CommandType.WAIT)
                {
                    cmdout.Add(cmdin[i]);
                }
                else if (cmdin[i].cmdtype == PRC_CommandType.ROBOTEAM)
                {
                    cmdout.Add(cmdin[i]);
                }


            }

            AuxMethods.PRC_SPLCIRKinematic(circsplpart, robot);

            // add spl and cir commands if there is at least one spl or cir
            if (circsplpart.Count > 0)
            {
                cmdout.AddRange(circsplpart);
            }
            

            // calculate axis values and inverse kinematic movement commands
            axvals = new List<PRC_AxVals>();
            if (robot.robtype == PRC_KinematicType.robot7dof)
            {
                axvals = iiwaSunriseMethods.PRC_iiwa_InverseKinematic(kinpart, robot);
            }
            else
            {
                axvals = KinematicMethods.PRC_InverseKinematic(kinpart, robot); // calculate kinematics - axis values
            }
            

            axvals_count = axvals.Count;
            // Axis values are paired with kinpart by index, so the solver must return them in
            // command order. Kinematic commands without a matching value are left out of the
            // output.
            for (int i = 0; i < axvals_count; i++)
            {
                kinpart[i].LINPTPMove.axisvals = axvals[i]; // set axis values to cmd
                // Kinematic commands are appended last. The stable OrderBy below keeps this append
                // order among commands that share an hdr_id.
                cmdout.Add(kinpart[i]); // merge kin and others
            }
            
      
            // sort - based on id
            cmdout = cmdout.OrderBy(x => x.cmdid).ToList<PRC_CommandData>(); // sort the list
            
            // Rebinds the caller's reference. The list passed in is left unchanged.
            cmdin = cmdout;
        }
    }
}
