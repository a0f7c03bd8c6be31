/*
 * Reads a KUKA KRL robot program and turns its motion statements into a list of PRC_CommandData in
 * file order. The file extension picks the parser. .src/.SRC files yield LIN moves, Cartesian PTP
 * moves and axis PTP moves, and a $VEL.CP line sets the speed of the next LIN. .dat/.DAT files
 * turn each DECL E6POS into a Cartesian PTP command and each DECL E6AXIS into an axis PTP command.
 * Three target objects keep the last values read, so each new command starts from the previous one
 * of its kind and only overwrites the fields its line gives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using LorvaLin.PRC_Classes;
using LorvaLin.Geometry;
using LorvaLin.PRC_Methods;


// Main Class for assembling classes
namespace JallaRia
{
    public partial class PRC_Utilities
    {
        public static List<PRC_CommandData> PRC_ImportKRL(string filepath)
        {
            //Target Commands
            PRC_LINPTPmove LINtarget = new PRC_LINPTPmove(true, Plane.Unset, "", -1, new PRC_CartesianVals(), new PRC_AxVals());
            // Each new command is built from its target with the copy constructor, so fields a
            // line leaves out come from the previous command of the same kind. For example, "LIN
            // {X 50}" after "LIN {X 10, Y 20, Z 30}" gives X 50, Y 20, Z 30. Before the first such
            // line, the fields hold what the empty PRC_CartesianVals and PRC_AxVals constructors
            // set.
            PRC_LINPTPmove PTPtarget = new PRC_LINPTPmove(true, Plane.Unset, "", -1, new PRC_CartesianVals(), new PRC_AxVals());
            // AXtarget plays the same role for axis-angle moves: PTP lines with A1..A6 values in
            // .src files, and E6AXIS declarations in .dat files.
            PRC_PTPAxismove AXtarget = new PRC_PTPAxismove(new PRC_AxVals(), "", -1);

            List<PRC_CommandData> output = new List<PRC_CommandData>();
            // A missing file gives null instead of an empty list, so callers must tell "no file"
            // apart from "no commands".
            if (File.Exists(filepath))
            {
                
                string line = "";
                // Holds a pending $VEL.CP value; -1 means none is pending. Only a LIN line
                // consumes it, so PTP lines in between leave it waiting.
                double speed = -1;
                // Path.GetExtension keeps the leading dot, and the tests below compare
                // case-sensitively against only the all-lower and all-upper forms.
                string extension = Path.GetExtension(filepath);
                StreamReader sr = new StreamReader(filepath);

                //Scanning the file for motion commands , specifying speed, interpolation  and in the case of DAT 
                if (extension == ".src" | extension == ".SRC")
                {
                    // ReadLine returns null at the end of the file, which ends the loop.
                    while ((line = sr.ReadLine()) != null)
                    {
                        // A line of zero or one character cannot hold a statement, so it is
                        // skipped before any splitting.
                        if (line.Length <= 1)
                            continue;

                        // Splitting on braces, colons, commas, "=" and ";" turns "LIN {X 10, Y 20}
                        // C_DIS" into tokens such as "LIN", "X10", "Y20" and "C_DIS" once spaces
                        // are removed. A trailing comment after ";" is cut off before splitting.
                        char[] splitchar = { '{', ':', ',', '}', '=', ';' };
                        string[] components = line.Split(';')[0].Split(splitchar);
                        // A line that starts with ';' is all comment, so only an empty piece is
                        // left. No parameters are kept, and the line is skipped below.
                        List<string> parameters = new List<string>();

                        for (int i = 0; i < components.Length; i++)
                        {
                            string test = components[i].Replace(" ", "");
                            // Pieces of one character or less are dropped after spaces are
                            // removed, such as the empty piece before '{' or after '}'. So every
                            // kept token has at least two characters, which the current[1] tests
                            // below rely on. A lone "X" with no value is dropped too.
                            if (test.Length > 1)
                            {
                                parameters.Add(test);
                            }
                        }

                        // Reached by lines made only of spaces and separators, or by pure
                        // comments.
                        if (parameters.Count <= 0)
                            continue;

                        //Interpolation Sorting 
                        if (parameters[0] == "LIN" )
                        {
                            // LINmove is a new copy of LINtarget, so the previous LIN's
                            // coordinates, status and axes are its defaults.
                            PRC_LINPTPmove LINmove = new PRC_LINPTPmove(LINtarget);
                            LINmove.isLIN = true;
                            // Every token is checked, including the leading "LIN", which starts
                            // with 'L' and matches no branch.
                            for (int i = 0; i < parameters.Count; i++)
                            {
                                string current = parameters[i];

                                // Cartesian commands
                                if (current[0] == 'X')
                                {
                                    // TrimStart strips every leading 'X', so "X-12.5" becomes
                                    // "-12.5". The invariant culture means the decimal separator
                                    // must be '.'.
                                    string removeX = current.TrimStart('X');
                                    LINmove.cartesianvals.x_val = Convert.ToDouble(removeX, CultureInfo.InvariantCulture);
                                }
                                else if (current[0] == 'Y')
                                {
                                    string removeY = current.TrimStart('Y');
                                    LINmove.cartesianvals.y_val = Convert.ToDouble(removeY, CultureInfo.InvariantCulture);
                                }
                                else if (current[0] == 'Z')
                                {
                                    string removeZ = current.TrimStart('Z');
                                    LINmove.cartesianvals.z_val = Convert.ToDouble(removeZ, CultureInfo.InvariantCulture);
                                }
                                else if (current[0] == 'A')
                                {
                                    string removeA = current.TrimStart('A');
                                    LINmove.cartesianvals.a_val = Convert.ToDouble(removeA, CultureInfo.InvariantCulture);
                                }
                                else if (current[0] == 'B')
                                {
                                    string removeB = current.TrimStart('B');
                                    LINmove.cartesianvals.b_val = Convert.ToDouble(removeB, CultureInfo.InvariantCulture);
                                }
                                else if (current[0] == 'C' && current[1] != '_')
                                {
                                    // The current[1] != '_' test keeps "C_DIS" out of the C
                                    // rotation: "C45" sets 45, while "C_DIS" falls through to the
                                    // interpolation check after the loop.
                                    string removeC = current.TrimStart('C');
                                    LINmove.cartesianvals.c_val = Convert.ToDouble(removeC, CultureInfo.InvariantCulture);
                                }

                                //Axis Commands
                                else if (current[0] == 'E' && current[1] != '6')
                                {
                                    // The test above excludes tokens beginning "E6", such as
                                    // "E6POS". Only E1 to E4 set external axes; E5 and others
                                    // match none of these branches.
                                    if (current[1] == '1')
                                    {
                                        // Replace removes every "E1" in the token, not just the
                                        // prefix. So "E1250.5" gives 250.5 and "E1-90" gives -90.
                                        string removeE1 = current.Replace("E1", string.Empty);
                                        LINmove.axisvals.e01_val = Convert.ToDouble(removeE1, CultureInfo.InvariantCulture);
                                    }
                                    else if (current[1] == '2')
                                    {
                                        string removeE2 = current.Replace("E2", string.Empty);
                                        LINmove.axisvals.e02_val = Convert.ToDouble(removeE2, CultureInfo.InvariantCulture);
                                    }
                                    else if (current[1] == '3')
                                    {
                                        string removeE3 = current.Replace("E3", string.Empty);
                                        LINmove.axisvals.e03_val = Convert.ToDouble(removeE3, CultureInfo.InvariantCulture);
                                    }
                                    else if (current[1] == '4')
                                    {
                                        string removeE4 = current.Replace("E4", string.Empty);
                                        LINmove.axisvals.e04_val = Convert.ToDouble(removeE4, CultureInfo.InvariantCulture);
                                    }
                                }
                            }
                            //Specify which Interpolation Method C_DIS 
                            if (parameters[parameters.Count - 1] == "C_DIS")
                            {
                                LINmove.interpolation = "C_DIS";
                            }

                            // AuxMethods.PRC_CartToPLN turns the X/Y/Z/A/B/C values into a plane.
                            LINmove.pln_tool = AuxMethods.PRC_CartToPLN(LINmove.cartesianvals);
                            // The plane is rebuilt with the same origin, with its Z axis and Y
                            // axis passed as the two direction arguments. The stored tool plane
                            // therefore has a different axis order from the one PRC_CartToPLN
                            // returned.
                            LINmove.pln_tool = new Plane(LINmove.pln_tool.Origin, LINmove.pln_tool.ZAxis, LINmove.pln_tool.YAxis);
                            // LINtarget becomes a copy of this move before the speed is set. So
                            // the stored target, and the next LIN built from it, gets no speed
                            // from this step.
                            LINtarget = new PRC_LINPTPmove(LINmove);

                            //Path velocity is only applied within the valid range
                            if (speed > 0 && speed <= 2)
                            {
                                LINmove.speed = speed;
                                // Resetting to -1 makes a $VEL.CP value apply to exactly one LIN.
                                // A pending value outside the range (0, 2], such as 5, fails the
                                // test, is not reset, and stays pending until another $VEL.CP
                                // replaces it.
                                speed = -1;
                            }
                            // The move goes into output as a LIN command. LINtarget now holds a
                            // separate copy that later lines build on.
                            output.Add(new PRC_CommandData(PRC_CommandType.LIN, LINmove, -1024));
                        }
                        else if (parameters.Count > 1 && parameters[0] == "$VEL.CP")
                        {
                            //Path velocity for the following linear move
                            double velocity;
                            // The velocity is parsed with the invariant culture, like the
                            // coordinates. If parsing fails, velocity is 0 and the pending speed
                            // is left unchanged.
                            double.TryParse(parameters[1], NumberStyles.Float, CultureInfo.InvariantCulture, out velocity);

                            // "$VEL.CP = 0.25" splits on '=' into "$VEL.CP" and "0.25", which
                            // gives 0.25 here. Zero or negative values, and text that fails to
                            // parse, leave any earlier pending speed in place.
                            if (velocity > 0)
                            {
                                speed = velocity;
                            }
                        }
                        else if (parameters[0] == "PTP")
                        {
                            // The second token decides the kind of PTP. "E6POS" or an X
                            // coordinate, as in "PTP {X 10, ...}", gives a Cartesian move.
                            // "E6AXIS" or an A value, as in "PTP {A1 0, ...}" (token "A10"), gives
                            // an axis move. Other forms, such as "PTP HOME", match neither branch
                            // and add nothing.
                            if (parameters[1] == "E6POS" || parameters[1][0] == 'X')
                            {
                                // Unlike the LIN branch, the copy replaces PTPtarget itself, is
                                // filled in place and is then added to output. The next PTP starts
                                // from a new copy, so that later edits do not touch the object
                                // already added.
                                PTPtarget = new PRC_LINPTPmove(PTPtarget);
                                PTPtarget.isLIN = false;
                                for (int i = 0; i < parameters.Count; i++)
                                {
                                    string current = parameters[i];

                                    //Cartesian Commands
                                    if (current[0] == 'X')
                                    {
                                        string removeX = current.TrimStart('X');
                                        PTPtarget.cartesianvals.x_val = Convert.ToDouble(removeX, CultureInfo.InvariantCulture);
                                    }
                                    else if (current[0] == 'Y')
                                    {
                                        string removeY = current.TrimStart('Y');
                                        PTPtarget.cartesianvals.y_val = Convert.ToDouble(removeY, CultureInfo.InvariantCulture);
                                    }
                                    else if (current[0] == 'Z')
                                    {
                                        string removeZ = current.TrimStart('Z');
                                        PTPtarget.cartesianvals.z_val = Convert.ToDouble(removeZ, CultureInfo.InvariantCulture);
                                    }
                                    else if (current[0] == 'A')
                                    {
                                        string removeA = current.TrimStart('A');
                                        PTPtarget.cartesianvals.a_val = Convert.ToDouble(removeA, CultureInfo.InvariantCulture);
                                    }
                                    else if (current[0] == 'B')
                                    {
                                        string removeB = current.TrimStart('B');
                                        PTPtarget.cartesianvals.b_val = Convert.ToDouble(removeB, CultureInfo.InvariantCulture);
                                    }
                                    else if (current[0] == 'C' && current[1] != '_')
                                    {
                                        string removeC = current.TrimStart('C');
                                        PTPtarget.cartesianvals.c_val = Convert.ToDouble(removeC, CultureInfo.InvariantCulture);
                                    }

                                    //Status and Turn
                                    else if (current[0] == 'S')
                                    {
                                        // Quote marks and B characters are removed, so "S'B110'"
                                        // becomes "110". A decimal form such as "S6" is kept as
                                        // "6"; unlike the .dat branch, this branch does no
                                        // conversion to binary.
                                        string status = current.Replace("S", string.Empty);
                                        status = status.Replace("'", string.Empty);
                                        status = status.Replace("B", string.Empty);
                                        PTPtarget.statusbit = status;
                                    }
                                    else if (current[0] == 'T')
                                    {
                                        // Same stripping as for status: "T'B010'" becomes "010".
                                        // Any 'T' after the first is removed too.
                                        string turn = current.Replace("T", string.Empty);
                                        turn = turn.Replace("'", string.Empty);
                                        turn = turn.Replace("B", string.Empty);
                                        PTPtarget.turnbit = turn;
                                    }

                                    //Axis Commands
                                    else if (current[0] == 'E' && current[1] != '6')
                                    {
                                        // Same rules as for LIN: E1 to E4 set external axes, and
                                        // Replace strips the two-character prefix.
                                        if (current[1] == '1')
                                        {
                                            string removeE1 = current.Replace("E1", string.Empty);
                                            PTPtarget.axisvals.e01_val = Convert.ToDouble(removeE1, CultureInfo.InvariantCulture);
                                        }
                                        else if (current[1] == '2')
                                        {
                                            string removeE2 = current.Replace("E2", string.Empty);
                                            PTPtarget.axisvals.e02_val = Convert.ToDouble(removeE2, CultureInfo.InvariantCulture);
                                        }
                                        else if (current[1] == '3')
                                        {
                                            string removeE3 = current.Replace("E3", string.Empty);
                                            PTPtarget.axisvals.e03_val = Convert.ToDouble(removeE3, CultureInfo.InvariantCulture);
                                        }
                                        else if (current[1] == '4')
                                        {
                                            string removeE4 = current.Replace("E4", string.Empty);
                                            PTPtarget.axisvals.e04_val = Convert.ToDouble(removeE4, CultureInfo.InvariantCulture);
                                        }
                                    }
                                }

                                //Specific Interpolation C_DIS
                                if (parameters[parameters.Count - 1] == "C_DIS")
                                {
                                    // Only the last token is compared, as for LIN.
                                    PTPtarget.interpolation = "C_DIS";
                                }

                                // The tool plane is built the same way as for LIN: the converted
                                // plane is rebuilt with its Z and Y axes as the two direction
                                // arguments.
                                PTPtarget.pln_tool = AuxMethods.PRC_CartToPLN(PTPtarget.cartesianvals);
                                PTPtarget.pln_tool = new Plane(PTPtarget.pln_tool.Origin, PTPtarget.pln_tool.ZAxis, PTPtarget.pln_tool.YAxis);
                                PTPtarget.isLIN = false;
                                // The target object itself goes into output as a PTP command.
                                output.Add(new PRC_CommandData(PRC_CommandType.PTP, PTPtarget, -1024));
                            }
                            else if (parameters[1] == "E6AXIS" || parameters[1][0] == 'A')
                            {
                                // Works like the Cartesian branch: AXtarget is replaced by a copy,
                                // filled in place and added. Axes left out of the line keep the
                                // previous axis move's values.
                                AXtarget = new PRC_PTPAxismove(AXtarget);
                                for (int i = 0; i < parameters.Count; i++)
                                {
                                    // Tokens such as "PTP" and "E6AXIS" match none of the branches
                                    // below. "E6AXIS" is excluded by the current[1] != '6' test.
                                    string current = parameters[i];

                                    //Axis Commands 
                                    if (current[0] == 'A')
                                    {
                                        // The second character picks the robot axis. "A2-90" has
                                        // "A2" removed to give -90 for a02_val. Digits other than
                                        // 1 to 6 match nothing.
                                        if (current[1] == '1')
                                        {
                                            string removeA1 = current.Replace("A1", string.Empty);
                                            AXtarget.axisvals.a01_val = Convert.ToDouble(removeA1, CultureInfo.InvariantCulture);
                                        }
                                        else if (current[1] == '2')
                                        {
                                            string removeA2 = current.Replace("A2", string.Empty);
                                            AXtarget.axisvals.a02_val = Convert.ToDouble(removeA2, CultureInfo.InvariantCulture);
                                        }

                                        else if (current[1] == '3')
                                        {
                                            string removeA3 = current.Replace("A3", string.Empty);
                                            AXtarget.axisvals.a03_val = Convert.ToDouble(removeA3, CultureInfo.InvariantCulture);
                                        }
                                        else if (current[1] == '4') 
                                        {
                                            string removeA4 = current.Replace("A4", string.Empty);
                                            AXtarget.axisvals.a04_val = Convert.ToDouble(removeA4, CultureInfo.InvariantCulture);
                                        }
                                        else if (current[1] == '5')
                                        {
                                            string removeA5 = current.Replace("A5", string.Empty);
                                            AXtarget.axisvals.a05_val = Convert.ToDouble(removeA5, CultureInfo.InvariantCulture);
                                        }

                                        else if (current[1] == '6')
                                        {
                                            string removeA6 = current.Replace("A6", string.Empty);
                                            AXtarget.axisvals.a06_val = Convert.ToDouble(removeA6, CultureInfo.InvariantCulture);
                                        }
                                    }
                                    //External axis commands
                                    else if (current[0] == 'E' && current[1] != '6')
                                    {
                                        // External axes E1 to E4 are read just as in the Cartesian
                                        // branches.
                                        if (current[1] == '1')
                                        {
                                            string removeE1 = current.Replace("E1", string.Empty);
                                            AXtarget.axisvals.e01_val = Convert.ToDouble(removeE1, CultureInfo.InvariantCulture);
                                        }
                                        else if (current[1] == '2')
                                        {
                                            string removeE2 = current.Replace("E2", string.Empty);
                                            AXtarget.axisvals.e02_val = Convert.ToDouble(removeE2, CultureInfo.InvariantCulture);
                                        }
                                        else if (current[1] == '3')
                                        {
                                            string removeE3 = current.Replace("E3", string.Empty);
                                            AXtarget.axisvals.e03_val = Convert.ToDouble(removeE3, CultureInfo.InvariantCulture);
                                        }
                                        else if (current[1] == '4')
                                        {
                                            string removeE4 = current.Replace("E4", string.Empty);
                                            AXtarget.axisvals.e04_val = Convert.ToDouble(removeE4, CultureInfo.InvariantCulture);
                                        }
                                    }
                                }

                                // This uses the constructor that takes the axis move and -1024
                                // without a PRC_CommandType, unlike the Cartesian branches.
                                output.Add(new PRC_CommandData(AXtarget, -1024));
                            }
                        }
                    }
                }
                else if (extension == ".dat" | extension == ".DAT")
                {

                    while ((line = sr.ReadLine()) != null)
                    {
                        // Only empty lines are skipped here. Short or non-declaration lines are
                        // filtered out by the declaration test below.
                        if (line.Length <= 0)
                            continue;

                        // '=' and ';' are not separators here. So "XP1=" stays glued to the
                        // declaration piece, and a line such as ";FOLD ..." keeps its ';' and
                        // fails the DECL test.
                        char[] splitchar = { '{', ':', ',', '}' };
                        // For "DECL E6POS XP1={X 10.0,Y 20.0,Z 30.0,A 0.0,B 90.0,C 0.0,S 6,T 27,E1
                        // 0.0}", the first piece is "DECL E6POS XP1=", and the tokens after space
                        // removal are "X10.0", ..., "S6", "T27" and "E10.0".
                        string[] components = line.Split(splitchar);
                        List<String> DATfile = new List<string>();

                        for (int i = 0; i < components.Length; i++)
                        {
                            string test = components[i].Replace(" ", "");
                            if (test.Length > 1)
                            {
                                DATfile.Add(test);
                            }
                        }

                        char[] spacechar = { ' ' };
                        // The raw first piece is split on single spaces, giving ["DECL", "E6POS",
                        // "XP1="] in the example. Leading or doubled spaces produce empty words at
                        // those positions, so such a line fails the DECL/E6POS comparison.
                        string[] declaration = components[0].Split(spacechar);
                        // Fewer than three words cannot form "DECL", a type and a name, and this
                        // check also makes declaration[1] safe to read.
                        if (declaration.Length <= 2)
                            continue;

                        //Reading and saving the position of the tool relative to the base plane in DAT file 
                        if (declaration[0] == "DECL" && declaration[1] == "E6POS")
                        {
                            // Each E6POS declaration starts from a copy of the previous one, so
                            // fields it omits carry over from the earlier declaration.
                            LINtarget = new PRC_LINPTPmove(LINtarget);
                            // The first token, such as "DECLE6POSXP1=", starts with 'D' and
                            // matches no branch. Only X, Y, Z, A, B, C, S and E1 to E4 entries are
                            // read; others such as "T27" fall through.
                            for (int i = 0; i < DATfile.Count; i++)
                            {
                                string dat_line = DATfile[i];
                                //Cartesian commands
                                if (dat_line[0] == 'X')
                                {
                                    string removeX = dat_line.TrimStart('X');
                                    LINtarget.cartesianvals.x_val = Convert.ToDouble(removeX, CultureInfo.InvariantCulture);
                                }
                                else if (dat_line[0] == 'Y')
                                {
                                    string removeY = dat_line.TrimStart('Y');
                                    LINtarget.cartesianvals.y_val = Convert.ToDouble(removeY, CultureInfo.InvariantCulture);
                                }
                                else if (dat_line[0] == 'Z')
                                {
                                    string removeZ = dat_line.TrimStart('Z');
                                    LINtarget.cartesianvals.z_val = Convert.ToDouble(removeZ, CultureInfo.InvariantCulture);
                                }
                                else if (dat_line[0] == 'A')
                                {
                                    string removeA = dat_line.TrimStart('A');
                                    LINtarget.cartesianvals.a_val = Convert.ToDouble(removeA, CultureInfo.InvariantCulture);
                                }
                                else if (dat_line[0] == 'B')
                                {
                                    string removeB = dat_line.TrimStart('B');
                                    LINtarget.cartesianvals.b_val = Convert.ToDouble(removeB, CultureInfo.InvariantCulture);
                                }
                                else if (dat_line[0] == 'C' && dat_line[1] != '_')
                                {
                                    string removeC = dat_line.TrimStart('C');
                                    LINtarget.cartesianvals.c_val = Convert.ToDouble(removeC, CultureInfo.InvariantCulture);
                                }

                                //Status as binary string
                                else if (dat_line[0] == 'S')
                                {
                                    // The S value is read as a decimal integer, with
                                    // Convert.ToInt32 using the current culture, and written in
                                    // base 2: "S6" gives 6 and then "110". Text that is not an
                                    // integer throws a FormatException.
                                    string status = Convert.ToString(Convert.ToInt32(dat_line.Replace("S", string.Empty).Replace("'", string.Empty).Replace("B", string.Empty)), 2);
                                    // The binary text is padded to three digits, so 6 gives "110"
                                    // and 2 gives "010".
                                    status = status.PadLeft(3, '0');
                                    LINtarget.statusbit = status;
                                }

                                else if (dat_line[0] == 'E' && dat_line[1] != '6')
                                {
                                    // E1 to E4 are read as in the .src branches: "E10.0" has "E1"
                                    // removed, giving 0.0.
                                    if (dat_line[1] == '1')
                                    {
                                        string removeE1 = dat_line.Replace("E1", string.Empty);
                                        LINtarget.axisvals.e01_val = Convert.ToDouble(removeE1, CultureInfo.InvariantCulture);
                                    }
                                    else if (dat_line[1] == '2')
                                    {
                                        string removeE2 = dat_line.Replace("E2", string.Empty);
                                        LINtarget.axisvals.e02_val = Convert.ToDouble(removeE2, CultureInfo.InvariantCulture);
                                    }
                                    else if (dat_line[1] == '3')
                                    {
                                        string removeE3 = dat_line.Replace("E3", string.Empty);
                                        LINtarget.axisvals.e03_val = Convert.ToDouble(removeE3, CultureInfo.InvariantCulture);
                                    }
                                    else if (dat_line[1] == '4')
                                    {
                                        string removeE4 = dat_line.Replace("E4", string.Empty);
                                        LINtarget.axisvals.e04_val = Convert.ToDouble(removeE4, CultureInfo.InvariantCulture);
                                    }
                                }
                            }

                            LINtarget.pln_tool = AuxMethods.PRC_CartToPLN(LINtarget.cartesianvals);
                            // The plane is rebuilt the same way as in the .src branches.
                            LINtarget.pln_tool = new Plane(LINtarget.pln_tool.Origin, LINtarget.pln_tool.ZAxis, LINtarget.pln_tool.YAxis);
                            LINtarget.isLIN = false;
                            // Each E6POS declaration becomes a PTP command with isLIN false.
                            // LINtarget itself is added, and the copy at the start of the next
                            // declaration keeps later edits off the object already added.
                            output.Add(new PRC_CommandData(PRC_CommandType.PTP, LINtarget, -1024));
                        }
                        //Reading and saving the position of axis in DAT file 
                        else if (declaration[0] == "DECL" && declaration[1] == "E6AXIS")
                        {
                            // For "DECL E6AXIS XHOME={A1 0.0,A2 -90.0,...}", the tokens are
                            // "A10.0" and "A2-90.0", which set a01_val to 0.0 and a02_val to
                            // -90.0. Axes not listed keep the previous E6AXIS values.
                            AXtarget = new PRC_PTPAxismove(AXtarget);
                            for (int i = 0; i < DATfile.Count; i++)
                            {
                                string axin_dat = DATfile[i];

                                // The declaration token "DECLE6AXIS..." starts with 'D' and is
                                // passed over, like the first token in the E6POS branch.
                                if (axin_dat[0] == 'A')
                                {
                                    if (axin_dat[1] == '1')
                                    {
                                        string removeA1 = axin_dat.Replace("A1", string.Empty);
                                        AXtarget.axisvals.a01_val = Convert.ToDouble(removeA1, CultureInfo.InvariantCulture);
                                    }
                                    else if (axin_dat[1] == '2')
                                    {
                                        string removeA2 = axin_dat.Replace("A2", string.Empty);
                                        AXtarget.axisvals.a02_val = Convert.ToDouble(removeA2, CultureInfo.InvariantCulture);
                                    }

                                    else if (axin_dat[1] == '3')
                                    {
                                        string removeA3 = axin_dat.Replace("A3", string.Empty);
                                        AXtarget.axisvals.a03_val = Convert.ToDouble(removeA3, CultureInfo.InvariantCulture);
                                    }
                                    else if (axin_dat[1] == '4')
                                    {
                                        string removeA4 = axin_dat.Replace("A4", string.Empty);
                                        AXtarget.axisvals.a04_val = Convert.ToDouble(removeA4, CultureInfo.InvariantCulture);
                                    }
                                    else if (axin_dat[1] == '5')
                                    {
                                        string removeA5 = axin_dat.Replace("A5", string.Empty);
                                        AXtarget.axisvals.a05_val = Convert.ToDouble(removeA5, CultureInfo.InvariantCulture);
                                    }
                                    else if (axin_dat[1] == '6')
                                    {
                                        string removeA6 = axin_dat.Replace("A6", string.Empty);
                                        AXtarget.axisvals.a06_val = Convert.ToDouble(removeA6, CultureInfo.InvariantCulture);
                                    }


                                }
                                else if (axin_dat[0] == 'E' && axin_dat[1] != '6')
                                {
                                    // External axes E1 to E4 are read with the same prefix removal
                                    // as elsewhere. "E6..." tokens are excluded by the test above.
                                    if (axin_dat[1] == '1')
                                    {
                                        string removeE1 = axin_dat.Replace("E1", string.Empty);
                                        AXtarget.axisvals.e01_val = Convert.ToDouble(removeE1, CultureInfo.InvariantCulture);
                                    }
                                    else if (axin_dat[1] == '2')
                                    {
                                        string removeE2 = axin_dat.Replace("E2", string.Empty);
                                        AXtarget.axisvals.e02_val = Convert.ToDouble(removeE2, CultureInfo.InvariantCulture);
                                    }
                                    else if (axin_dat[1] == '3')
                                    {
                                        string removeE3 = axin_dat.Replace("E3", string.Empty);
                                        AXtarget.axisvals.e03_val = Convert.ToDouble(removeE3, CultureInfo.InvariantCulture);
                                    }
                                    else if (axin_dat[1] == '4')
                                    {
                                        string removeE4 = axin_dat.Replace("E4", string.Empty);
                                        AXtarget.axisvals.e04_val = Convert.ToDouble(removeE4, CultureInfo.InvariantCulture);
                                    }

                                }
                            }
                            // Added with the same two-argument constructor as axis moves in .src
                            // files.
                            output.Add(new PRC_CommandData(AXtarget, -1024));
                        }
                    }
                }
                // Reached after the chosen branch has read to the end of the file. For an
                // unsupported extension, the reader is opened and closed without reading, and
                // output stays empty.
                sr.Close();
            }
            else
            {
                // The only null return; every existing file gives a list, possibly empty.
                return null;
            }


            // Commands appear in the order their lines occur in the file.
            return output;
        } 
    }
}
