/*
 * Turns single robot commands into lists of output program lines: an axis move wrapped in "#MCS
 * ON"/"#MCS OFF", a SPLINE block, CIRC and SCIRC moves, and team synchronization lines. Each
 * method can first write the command's tag as a ";" line, then converts virtual external axis
 * values to real ones through AuxMethods.PRC_AxvalVirtualtoReal and turns NaN into zero so every
 * numeric field prints a number. Every call returns a new list for the caller to append. The
 * methods share no state, but PRC_FormatSPL rewrites the command's speed list in place. The
 * "0.###" format keeps at most three decimals, so 12.34567 prints as 12.346.
 */
using System;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    public partial class CodeGenMethods
    {
        /// <summary>
        /// Writes a G0 line whose X, Y, Z, A, B, C fields take the six axis values a01 to a06 as
        /// they are; only the external axes go through the virtual-to-real conversion. The cncextax
        /// list supplies the letter placed before each external value, so it must hold at least as
        /// many entries as the axes written, up to three. For example, with one external axis,
        /// cncextax[0] "U" and a NaN e01 value, the line ends in " U0".
        /// </summary>
        private static System.Collections.Generic.List<string> PRC_FormatAxisCNC(PRC_CommandData currentcmd, System.Collections.Generic.List<string> cncextax, bool writetag, PRC_RobotData robot)
        {
            PRC_AxVals extaxisrealvals = new PRC_AxVals();

            System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();

            // The tag line is written only when tagging is on, additional data exists and its tag
            // is neither empty nor null.
            if (writetag && currentcmd.additionaldata != null && currentcmd.additionaldata.GetTag() != "" && currentcmd.additionaldata.GetTag() != null)
            {
                temp.Add(";" + currentcmd.additionaldata.GetTag());
            }

            temp.Add("#MCS ON");

            //Get Extaxis Values
            extaxisrealvals = AuxMethods.PRC_AxvalVirtualtoReal(currentcmd.PTPAxisMove.axisvals, robot);

            // The robot's external axis count selects how many external fields follow the six axis
            // fields.
            if (robot.externalaxes.Count == 0)
            {
                string temp1 = string.Format("G0 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###}", currentcmd.PTPAxisMove.axisvals.a01_val, currentcmd.PTPAxisMove.axisvals.a02_val, currentcmd.PTPAxisMove.axisvals.a03_val, currentcmd.PTPAxisMove.axisvals.a04_val, currentcmd.PTPAxisMove.axisvals.a05_val, currentcmd.PTPAxisMove.axisvals.a06_val);
                temp.Add(temp1);
            }
            else if (robot.externalaxes.Count == 1)
            {
                string temp3 = string.Format("G0 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###} {6}{7:0.###}", currentcmd.PTPAxisMove.axisvals.a01_val, currentcmd.PTPAxisMove.axisvals.a02_val, currentcmd.PTPAxisMove.axisvals.a03_val, currentcmd.PTPAxisMove.axisvals.a04_val, currentcmd.PTPAxisMove.axisvals.a05_val, currentcmd.PTPAxisMove.axisvals.a06_val, cncextax[0], AuxMethods.PRC_NaNtoZero(extaxisrealvals.e01_val));
                temp.Add(temp3);
            }
            else if (robot.externalaxes.Count == 2)
            {
                string temp4 = string.Format("G0 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###} {6}{7:0.###} {8}{9:0.###}", currentcmd.PTPAxisMove.axisvals.a01_val, currentcmd.PTPAxisMove.axisvals.a02_val, currentcmd.PTPAxisMove.axisvals.a03_val, currentcmd.PTPAxisMove.axisvals.a04_val, currentcmd.PTPAxisMove.axisvals.a05_val, currentcmd.PTPAxisMove.axisvals.a06_val, cncextax[0], AuxMethods.PRC_NaNtoZero(extaxisrealvals.e01_val), cncextax[1], AuxMethods.PRC_NaNtoZero(extaxisrealvals.e02_val));
                temp.Add(temp4);
            }
            else
            {
                string temp5 = string.Format("G0 X{0:0.###} Y{1:0.###} Z{2:0.###} A{3:0.###} B{4:0.###} C{5:0.###} {6}{7:0.###} {8}{9:0.###} {10}{11:0.###}", currentcmd.PTPAxisMove.axisvals.a01_val, currentcmd.PTPAxisMove.axisvals.a02_val, currentcmd.PTPAxisMove.axisvals.a03_val, currentcmd.PTPAxisMove.axisvals.a04_val, currentcmd.PTPAxisMove.axisvals.a05_val, currentcmd.PTPAxisMove.axisvals.a06_val, cncextax[0], AuxMethods.PRC_NaNtoZero(extaxisrealvals.e01_val), cncextax[1], AuxMethods.PRC_NaNtoZero(extaxisrealvals.e02_val), cncextax[2], AuxMethods.PRC_NaNtoZero(extaxisrealvals.e03_val));
                temp.Add(temp5);
            }

            temp.Add("#MCS OFF");
            return temp;
        }

        /// <summary>
        /// Writes one SPL line per waypoint between SPLINE and ENDSPLINE, starting at index 1, so
        /// the point at index 0 is never output. Each SPL line always carries E1 to E4, with NaN
        /// written as 0.
        /// </summary>
        private static System.Collections.Generic.List<string> PRC_FormatSPL(PRC_CommandData cmd, bool writetag, PRC_RobotData robot)
        {
            // Starting at -1 makes the first SPL line carry a speed clause, unless its speed is
            // itself -1.
            double oldspeed = -1;
            PRC_AxVals tempvals = new PRC_AxVals();
            string tempstring, speedstring;
            System.Collections.Generic.List<string> writecommands = new System.Collections.Generic.List<string>();

            if (writetag && cmd.additionaldata != null && cmd.additionaldata.GetTag() != "" && cmd.additionaldata.GetTag() != null)
            {
                writecommands.Add(";" + cmd.additionaldata.GetTag());
            }

            writecommands.Add("SPLINE");
            // Index of the last point; the loop below runs from 1 up to and including it.
            int waypointcount = cmd.SPLCIRmove.cartesianvals.Count - 1;
            int i;

            // When the speed list does not have one entry per point, it is rebuilt from its first
            // entry, and this changes the command itself. An empty speed list makes speed[0]
            // throw. For example, with four points and speeds [0.3], the list becomes [0.3, 0.3,
            // 0.3, 0.3].
            if (cmd.SPLCIRmove.speed.Count != cmd.SPLCIRmove.cartesianvals.Count)
            {
                double tempspeed = cmd.SPLCIRmove.speed[0];
                cmd.SPLCIRmove.speed.Clear();

                for (i = 0; i < cmd.SPLCIRmove.cartesianvals.Count; i++)
                {
                    cmd.SPLCIRmove.speed.Add(tempspeed);
                }
            }

            for (i = 1; i <= waypointcount; i++)
            {
                tempvals = AuxMethods.PRC_AxvalVirtualtoReal(cmd.SPLCIRmove.axisvals[i], robot);
                tempstring = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}", cmd.SPLCIRmove.cartesianvals[i].x_val, cmd.SPLCIRmove.cartesianvals[i].y_val, cmd.SPLCIRmove.cartesianvals[i].z_val, cmd.SPLCIRmove.cartesianvals[i].a_val, cmd.SPLCIRmove.cartesianvals[i].b_val, cmd.SPLCIRmove.cartesianvals[i].c_val, AuxMethods.PRC_NaNtoZero(tempvals.e01_val), AuxMethods.PRC_NaNtoZero(tempvals.e02_val), AuxMethods.PRC_NaNtoZero(tempvals.e03_val), AuxMethods.PRC_NaNtoZero(tempvals.e04_val));

                speedstring = "";

                // A speed clause is added only when the speed differs from the one last written.
                // Speeds [0.2, 0.2, 0.2, 0.5] give a clause on point 1, none on point 2 and a new
                // clause on point 3.
                if (cmd.SPLCIRmove.speed[i] != oldspeed)
                {
                    speedstring = string.Format(" WITH $VEL=SVEL_CP({0:0.###})", cmd.SPLCIRmove.speed[i]);
                    oldspeed = cmd.SPLCIRmove.speed[i];
                }

                tempstring = "SPL {" + tempstring + "}" + speedstring;
                writecommands.Add(tempstring);
            }

            writecommands.Add("ENDSPLINE");
            return writecommands;
        }
        /// <summary>
        /// Builds one CIRC line from the points at index 1 and index 2, written in that order, so
        /// both the cartesian and the axis lists need at least three entries. The point at index 0
        /// is not used.
        /// </summary>
        public static System.Collections.Generic.List<string> PRC_FormatCIR(PRC_CommandData cmd, bool writetag, bool oriset, PRC_RobotData robot)
        {
            System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();

            if (writetag && cmd.additionaldata != null && cmd.additionaldata.GetTag() != "" && cmd.additionaldata.GetTag() != null)
            {
                temp.Add(";" + cmd.additionaldata.GetTag());
            }

            PRC_AxVals tempvals1 = AuxMethods.PRC_AxvalVirtualtoReal(cmd.SPLCIRmove.axisvals[1], robot);
            PRC_AxVals tempvals2 = AuxMethods.PRC_AxvalVirtualtoReal(cmd.SPLCIRmove.axisvals[2], robot);

            string tempstring1 = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}", cmd.SPLCIRmove.cartesianvals[1].x_val, cmd.SPLCIRmove.cartesianvals[1].y_val, cmd.SPLCIRmove.cartesianvals[1].z_val, cmd.SPLCIRmove.cartesianvals[1].a_val, cmd.SPLCIRmove.cartesianvals[1].b_val, cmd.SPLCIRmove.cartesianvals[1].c_val, AuxMethods.PRC_NaNtoZero(tempvals1.e01_val), AuxMethods.PRC_NaNtoZero(tempvals1.e02_val), AuxMethods.PRC_NaNtoZero(tempvals1.e03_val), AuxMethods.PRC_NaNtoZero(tempvals1.e04_val));
            string tempstring2 = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}", cmd.SPLCIRmove.cartesianvals[2].x_val, cmd.SPLCIRmove.cartesianvals[2].y_val, cmd.SPLCIRmove.cartesianvals[2].z_val, cmd.SPLCIRmove.cartesianvals[2].a_val, cmd.SPLCIRmove.cartesianvals[2].b_val, cmd.SPLCIRmove.cartesianvals[2].c_val, AuxMethods.PRC_NaNtoZero(tempvals2.e01_val), AuxMethods.PRC_NaNtoZero(tempvals2.e02_val), AuxMethods.PRC_NaNtoZero(tempvals2.e03_val), AuxMethods.PRC_NaNtoZero(tempvals2.e04_val));

            // The orientation-type line is written before the move only when the caller says it
            // has not yet been set.
            if (oriset == false)
            {
                temp.Add("$ORI_TYPE=#VAR");
            }

            // The interpolation text is appended after a space even when it is empty.
            tempstring1 = "CIRC {" + tempstring1 + "},{" + tempstring2 + "} " + cmd.SPLCIRmove.interpolation;
            
            
            temp.Add(tempstring1);
            return temp;
        }

        /// <summary>
        /// Same layout as PRC_FormatCIR, with points 1 and 2 and the optional "$ORI_TYPE=#VAR"
        /// line, but it writes the SCIRC keyword in place of CIRC.
        /// </summary>
        public static System.Collections.Generic.List<string> PRC_FormatSCIR(PRC_CommandData cmd, bool writetag, bool oriset, PRC_RobotData robot)
        {
            PRC_AxVals tempvals1 = new PRC_AxVals();
            PRC_AxVals tempvals2 = new PRC_AxVals();
            string tempstring1, tempstring2, tempcommand;
            System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();

            if (writetag && cmd.additionaldata != null && cmd.additionaldata.GetTag() != "" && cmd.additionaldata.GetTag() != null)
            {
                temp.Add(";" + cmd.additionaldata.GetTag());
            }

            tempvals1 = AuxMethods.PRC_AxvalVirtualtoReal(cmd.SPLCIRmove.axisvals[1], robot);
            tempvals2 = AuxMethods.PRC_AxvalVirtualtoReal(cmd.SPLCIRmove.axisvals[2], robot);

            tempstring1 = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}", cmd.SPLCIRmove.cartesianvals[1].x_val, cmd.SPLCIRmove.cartesianvals[1].y_val, cmd.SPLCIRmove.cartesianvals[1].z_val, cmd.SPLCIRmove.cartesianvals[1].a_val, cmd.SPLCIRmove.cartesianvals[1].b_val, cmd.SPLCIRmove.cartesianvals[1].c_val, AuxMethods.PRC_NaNtoZero(tempvals1.e01_val), AuxMethods.PRC_NaNtoZero(tempvals1.e02_val), AuxMethods.PRC_NaNtoZero(tempvals1.e03_val), AuxMethods.PRC_NaNtoZero(tempvals1.e04_val));
            tempstring2 = string.Format("X {0:0.###}, Y {1:0.###}, Z {2:0.###}, A {3:0.###}, B {4:0.###}, C {5:0.###}, E1 {6:0.###}, E2 {7:0.###}, E3 {8:0.###}, E4 {9:0.###}", cmd.SPLCIRmove.cartesianvals[2].x_val, cmd.SPLCIRmove.cartesianvals[2].y_val, cmd.SPLCIRmove.cartesianvals[2].z_val, cmd.SPLCIRmove.cartesianvals[2].a_val, cmd.SPLCIRmove.cartesianvals[2].b_val, cmd.SPLCIRmove.cartesianvals[2].c_val, AuxMethods.PRC_NaNtoZero(tempvals2.e01_val), AuxMethods.PRC_NaNtoZero(tempvals2.e02_val), AuxMethods.PRC_NaNtoZero(tempvals2.e03_val), AuxMethods.PRC_NaNtoZero(tempvals2.e04_val));

            if (oriset == false)
            {
                temp.Add("$ORI_TYPE=#VAR");
            }

            tempcommand = "SCIRC {" + tempstring1 + "},{" + tempstring2 + "} " + cmd.SPLCIRmove.interpolation;
            temp.Add(tempcommand);

            return temp;
        }

        /// <summary>
        /// Writes synchronization lines for a team command. The sync type picks one of three forms;
        /// any other type returns only the optional tag line or an empty list. The tag switch is
        /// read from settings here instead of from a parameter.
        /// </summary>
        private static System.Collections.Generic.List<string> PRC_FormatRT(PRC_CommandData cmd, PRC_GUISettings settings)
        {
            System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();

            if (settings.writetag && cmd.additionaldata != null && cmd.additionaldata.GetTag() != "" && cmd.additionaldata.GetTag() != null)
            {
                temp.Add(";" + cmd.additionaldata.GetTag());
            }
            // A counter handshake: the counter value is the ID without its first two characters,
            // so the ID needs at least two characters or Substring throws. For example, an ID of
            // "RT5" sets the output variable to 5 and then waits until the input variable is at
            // least 5.
            if (cmd.RoboTeamCMD.synctype == PRC_RTSyncType.FAKE)
            {
                string counter_adr = cmd.RoboTeamCMD.RTID.Substring(2);
                temp.Add(settings.rt_fakeoutvar + " = " + counter_adr);
                temp.Add("WAIT FOR (" + settings.rt_fakeinvar + " >= " + counter_adr + ")");
            }
            // Program-level sync passes the full ID as a quoted string together with the fixed
            // value 3.
            if (cmd.RoboTeamCMD.synctype == PRC_RTSyncType.PROG)
            {
                string tempstring = "SyncCmd(#ProgSync, \"" + cmd.RoboTeamCMD.RTID + "\",3)";
                temp.Add(tempstring);
            }
            // Motion sync uses the same call shape with #MotionSync in place of #ProgSync.
            if (cmd.RoboTeamCMD.synctype == PRC_RTSyncType.MOVE)
            {
                string tempstring = "SyncCmd(#MotionSync, \"" + cmd.RoboTeamCMD.RTID + "\",3)";
                temp.Add(tempstring);
            }

            return temp;
        }
    }
}
