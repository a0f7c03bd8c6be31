/*
 * Turns a robot program split into a data file and a source file into a list of PRC_CommandData.
 * The data file is read first. Each line is broken into tokens, and declarations are collected
 * into maps keyed by variable name: E6POS positions (Cartesian, external-axis and status values),
 * FDAT tool numbers and PDAT/LDAT velocities. The source file is then read line by line. A running
 * velocity is taken from "Vel" tokens, and each LIN/SLIN or PTP/SPTP line that names a stored
 * position becomes a command, in source order. Both passes need the data file parsed before the
 * source file.
 */
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace JallaRia
{
    public partial class PRC_Utilities
    {
        /// <summary>
        /// Returns null when either file is missing; otherwise returns a list, which is empty if no
        /// motion line matches a declared position.
        /// </summary>
        public static List<PRC_CommandData> PRC_ImportKRLDAT(string srcpath, string datpath)
        {
            List<PRC_CommandData> cmds = new List<PRC_CommandData>();

            // The non-short-circuit | evaluates both checks, and a missing file on either side
            // gives null rather than an empty list.
            if (!File.Exists(srcpath) | !File.Exists(datpath))
            {
                return null;
            }

            string path = datpath;
            StreamReader sr = new StreamReader(path);
            string line = "";
            // Starts at -1, so any motion before the first "Vel" token is built with a velocity of
            // -1.
            double vel = -1;

            // Dictionary.Add throws on a repeated key, so a variable declared twice in the data
            // file aborts the import.
            Dictionary<string, PRC_LINPTPmove> comdefstate = new Dictionary<string, PRC_LINPTPmove>();
            Dictionary<string, int> toolnos = new Dictionary<string, int>();
            Dictionary<string, double> vels = new Dictionary<string, double>();

            List<PRC_CartesianVals> carts = new List<PRC_CartesianVals>(); List<PRC_AxVals> axs = new List<PRC_AxVals>();

            while ((line = sr.ReadLine()) != null)
            {
                if (line.Length > 0)
                {
                    // Braces, colons, commas, equals signs and spaces all split, so each key's
                    // value is the next token. For example, "DECL E6POS XP1={X 10.5,Y 0}" gives
                    // DECL, E6POS, XP1, X, 10.5, Y, 0.
                    char[] delimiterChars = { '{', ':', ',', '}', '=', ' ' };

                    string[] a = line.Split(delimiterChars);
                    List<string> parts = new List<string>();

                    foreach (string item in a)
                    {
                        string b = item.Replace(" ", "");

                        // Consecutive delimiters produce empty strings, which are dropped here so
                        // token positions stay aligned.
                        if (b.Length >= 1)
                        {
                            parts.Add(b);
                        }
                    }

                    // The Count check guarantees parts[2] exists before it is read as the variable
                    // name.
                    if (parts.Count > 3 && (parts[0] == "DECL" & parts[1] == "E6POS"))
                    {
                        PRC_CartesianVals cartvals = new PRC_CartesianVals();
                        PRC_AxVals axvals = new PRC_AxVals();
                        string statusbit = "";
                        string varname = parts[2];

                        // Stops one short of the end so parts[i + 1] is always in range. Keys that
                        // are absent leave their field at its default, and a repeated key keeps
                        // the last value.
                        for (int i = 0; i < parts.Count - 1; i++)
                        {
                            if (parts[i] == "X")
                            {
                                string s = parts[i + 1];
                                cartvals.x_val = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                            }
                            if (parts[i] == "Y")
                            {
                                string s = parts[i + 1];
                                cartvals.y_val = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                            }
                            if (parts[i] == "Z")
                            {
                                string s = parts[i + 1];
                                cartvals.z_val = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                            }
                            if (parts[i] == "A")
                            {
                                string s = parts[i + 1];
                                cartvals.a_val = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                            }
                            if (parts[i] == "B")
                            {
                                string s = parts[i + 1];
                                cartvals.b_val = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                            }
                            if (parts[i] == "C")
                            {
                                string s = parts[i + 1];
                                cartvals.c_val = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                            }


                            if (parts[i] == "E1")
                            {
                                string s = parts[i + 1];
                                axvals.e01_val = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                            }
                            if (parts[i] == "E2")
                            {
                                string s = parts[i + 1];
                                axvals.e02_val = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                            }
                            if (parts[i] == "E3")
                            {
                                string s = parts[i + 1];
                                axvals.e03_val = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                            }
                            if (parts[i] == "E4")
                            {
                                string s = parts[i + 1];
                                axvals.e04_val = Convert.ToDouble(s, CultureInfo.InvariantCulture);
                            }

                            //Statusbit
                            if (parts[i] == "S")
                            {
                                // The integer status is written in binary and left-padded to three
                                // digits. For example, S 6 gives "110" and S 2 gives "010"; values
                                // above 7 give longer strings.
                                statusbit = Convert.ToString(Convert.ToInt32(parts[i + 1]), 2).PadLeft(3, '0');
                            }
                        }

                        PRC_LINPTPmove cmd = new PRC_LINPTPmove();

                        cmd.cartesianvals = cartvals;
                        cmd.axisvals = axvals;
                        cmd.statusbit = statusbit;

                        comdefstate.Add(varname, cmd);
                    }
                    else if (parts.Count > 3 && (parts[0] == "DECL" & parts[1] == "FDAT"))
                    {
                        string toolname = parts[2];
                        int toolno = 0;

                        // Defaults to tool 0 when no TOOL_NO token appears, and the last TOOL_NO
                        // on the line wins.
                        for (int j = 0; j < parts.Count; j++)
                        {
                            if (parts[j] == "TOOL_NO")
                            {
                                toolno = Convert.ToInt32(parts[j + 1]);
                            }
                        }

                        toolnos.Add(toolname, toolno);
                    }
                    else if (parts.Count > 3 && (parts[0] == "DECL" & parts[1] == "PDAT" | parts[0] == "DECL" & parts[1] == "LDAT"))
                    {
                        string velname = parts[2];
                        // Stays -1 when the declaration carries no VEL token.
                        double datvel = -1;

                        for (int j = 0; j < parts.Count; j++)
                        {
                            if (parts[j] == "VEL")
                            {
                                datvel = Convert.ToDouble(parts[j + 1], CultureInfo.InvariantCulture);
                            }
                        }

                        vels.Add(velname, datvel);
                    }
                }
            }

            // The data reader is released before the same variable is reused for the source file.
            sr.Close();
            sr.Dispose();

            path = srcpath;
            sr = new StreamReader(path);
            // Reset so velocity from the data pass cannot leak into the source pass.
            vel = -1;

            while ((line = sr.ReadLine()) != null)
            {
                if (line.Length > 0)
                {
                    char[] delimiterChars = { '{', ':', ',', '}', '=', ' ' };

                    string[] a = line.Split(delimiterChars);
                    List<string> parts = new List<string>();

                    foreach (string item in a)
                    {
                        string b = item.Replace(" ", "");

                        if (b.Length >= 1)
                        {
                            parts.Add(b);
                        }
                    }

                    // Matches "Vel" case-sensitively, unlike "VEL" in the data file. The last
                    // match on a line applies to that line's motion and to every later motion
                    // until another "Vel" appears.
                    for (int i = 0; i < parts.Count - 1; i++)
                    {
                        if (parts[i] == "Vel")
                        {
                            double tempvel = Convert.ToDouble(parts[i + 1], CultureInfo.InvariantCulture);
                            vel = tempvel;
                        }
                    }

                    // Lines with fewer than two tokens are skipped because parts[1] is needed as
                    // the position name below.
                    if (parts.Count <= 1)
                    {

                    }
                    else
                    {
                        // A line such as "LIN XP1" looks up "XP1". Motion lines naming a position
                        // not declared in the data file produce no command.
                        if ((parts[0] == "LIN" | parts[0] == "SLIN") & comdefstate.ContainsKey(parts[1]))
                        {
                            Plane temp = AuxMethods.PRC_CartToPLN(comdefstate[parts[1]].cartesianvals);
                            // The converted plane is rebuilt from the same origin, with its Z axis
                            // and Y axis passed as the two direction arguments, reorienting it
                            // before the command is built.
                            temp = new Plane(temp.Origin, temp.ZAxis, temp.YAxis);

                            // LIN moves take the velocity as a double with approximation "C_DIS";
                            // the status string is not passed.
                            PRC_CommandData cmd = PRC_Commands.PRC_LINMove(
                                temp,
                                comdefstate[parts[1]].axisvals.e01_val,
                                comdefstate[parts[1]].axisvals.e02_val,
                                comdefstate[parts[1]].axisvals.e03_val,
                                comdefstate[parts[1]].axisvals.e04_val,
                                vel,
                                "C_DIS");

                            cmds.Add(cmd);
                        }
                        // This is not an else-if, but the LIN and PTP keywords differ, so a line
                        // matches at most one branch.
                        if ((parts[0] == "PTP" | parts[0] == "SPTP") & comdefstate.ContainsKey(parts[1]))
                        {
                            Plane temp = AuxMethods.PRC_CartToPLN(comdefstate[parts[1]].cartesianvals);
                            temp = new Plane(temp.Origin, temp.ZAxis, temp.YAxis);

                            // Convert.ToInt32 rounds to nearest with ties to even, so 62.5 becomes
                            // 62, 63.5 becomes 64, and -1 stays -1.
                            PRC_CommandData cmd = PRC_Commands.PRC_PTPMove(
                                temp,
                                comdefstate[parts[1]].axisvals.e01_val,
                                comdefstate[parts[1]].axisvals.e02_val,
                                comdefstate[parts[1]].axisvals.e03_val,
                                comdefstate[parts[1]].axisvals.e04_val,
                                Convert.ToInt32(vel),
                                comdefstate[parts[1]].statusbit,
                                "C_PTP");

                            cmds.Add(cmd);
                        }
                    }
                }
            }

            sr.Close();
            sr.Dispose();

            // Commands appear in the order their motion lines occur in the source file.
            return cmds;
        }
    }
}
