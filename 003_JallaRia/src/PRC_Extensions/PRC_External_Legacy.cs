using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JallaRia.PRC_Extensions
{
    /// <summary>
    /// Convert PRC_CommandData into more easily serializable code,
    /// which can be deserialized more easily than the PRC classes.
    /// </summary>
    [JsonConverter(typeof(BaseConverter))]
    public abstract class PRC_ExternalCommand
    {
        /// <summary>
        /// Name of the Command.
        /// Could be 'KRL' or 'Base' or 'PTP' or whatever you prefer,
        /// because its used to recognize which derived type to cast to.
        /// </summary>
        public string CommandType;

        /// <summary>
        /// Convert clientside command back into a PRC_CommandData
        /// </summary>
        /// <returns></returns>
        public abstract PRC_CommandData ToCmd();


        /// <summary>
        /// Serialize a list of cmds to our external command type
        /// </summary>
        /// <param name="cmds"></param>
        /// <returns></returns>
        public static string Serialize (List<PRC_CommandData> cmds)
        {
            // An empty or null list yields an empty string rather than "[]"; Deserialize maps an
            // empty string back to an empty list, so the round trip still holds.
            if (cmds == null || cmds.Count == 0)
                return "";

            List<PRC_ExternalCommand> cmdstoserialize = new List<PRC_ExternalCommand>();
            // Only the seven command types below are carried across; any other type, including
            // literal KRL, is skipped without notice, so the output list can be shorter than the
            // input.
            foreach (PRC_CommandData cmd in cmds)
            {
                if (cmd.cmdtype == PRC_CommandType.LIN)
                {
                    cmdstoserialize.Add(new PRC_External_LIN(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.PTP)
                {
                    cmdstoserialize.Add(new PRC_External_PTP(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.SPL)
                {
                    cmdstoserialize.Add(new PRC_External_SPL(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.CIR)
                {
                    cmdstoserialize.Add(new PRC_External_CIR(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.AXIS)
                {
                    cmdstoserialize.Add(new PRC_External_AXIS(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.DIGIO)
                {
                    cmdstoserialize.Add(new PRC_External_DigOut(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.WAIT)
                {
                    cmdstoserialize.Add(new PRC_External_Wait(cmd));
                }

            }

            // The list's element type is the abstract base, and the JsonConverter attribute on
            // that base routes each element through BaseConverter, which picks the derived type
            // from CommandType.
            return JsonConvert.SerializeObject(cmdstoserialize);
        }

        /// <summary>
        /// Convert a list of cmds to our external command type
        /// </summary>
        /// <param name="cmds"></param>
        /// <returns></returns>
        public static List<PRC_ExternalCommand> toExternalCommands (List<PRC_CommandData> cmds)
        {
            // Unlike Serialize, an empty or null input gives null here, not an empty list, so
            // callers must check for null.
            if (cmds == null || cmds.Count == 0)
                return null;

            List<PRC_ExternalCommand> externalcmds = new List<PRC_ExternalCommand>();
            // This uses the same type mapping as Serialize; keep both in step when a command type
            // is added.
            foreach (PRC_CommandData cmd in cmds)
            {
                if (cmd.cmdtype == PRC_CommandType.LIN)
                {
                    externalcmds.Add(new PRC_External_LIN(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.PTP)
                {
                    externalcmds.Add(new PRC_External_PTP(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.SPL)
                {
                    externalcmds.Add(new PRC_External_SPL(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.CIR)
                {
                    externalcmds.Add(new PRC_External_CIR(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.AXIS)
                {
                    externalcmds.Add(new PRC_External_AXIS(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.DIGIO)
                {
                    externalcmds.Add(new PRC_External_DigOut(cmd));
                }
                else if (cmd.cmdtype == PRC_CommandType.WAIT)
                {
                    externalcmds.Add(new PRC_External_Wait(cmd));
                }

            }

            return externalcmds;
        }

        /// <summary>
        /// Deserialize codeA (serverside) back into codeB for selfintersection check.
        /// </summary>
        /// <param name="strCmds"></param>
        /// <returns></returns>
        public static List<PRC_CommandData> Deserialize (string strCmds)
        {
            // Null and empty input both give a fresh empty list, never null.
            if (strCmds != null && strCmds.Length>0)
            {
                List<PRC_CommandData> CmdData = new List<PRC_CommandData>();

                // Commands keep their JSON order, which is the program order. A null JSON array,
                // such as the text "null", makes the foreach throw.
                foreach (PRC_ExternalCommand cmd in JsonConvert.DeserializeObject<List<PRC_ExternalCommand>>(strCmds))
                {
                    CmdData.Add(cmd.ToCmd());
                }

                return CmdData;
            }
            else 
            {
                return new List<PRC_CommandData>();
            }
        }
    }


    /// <summary>
    /// Point To Point motion.
    /// PTP motions will reorient the tool and move
    /// to the target position as fast as possible.
    /// </summary>
    public class PRC_External_PTP : PRC_ExternalCommand
    {
        public Plane Toolplane = Plane.WorldXY; //Tool Plane.
        /// <summary>
        /// These defaults stay in place for JSON that omits a field, and for a source command that
        /// is not a PTP move.
        /// </summary>
        public string Status = "010";
        public string Interpolation = "C_PTP";
        public int Speed = -1;
        public Double E01 = Double.NaN;
        public Double E02 = Double.NaN;
        public Double E03 = Double.NaN;
        public Double E04 = Double.NaN;

        /// <summary>
        /// Empty constructor, for deserialization purposes
        /// </summary>
        public PRC_External_PTP()
        {
            // CommandType must match the key the converter uses to choose this class when reading
            // JSON.
            CommandType = "PTP";
        }

        /// <summary>
        /// Constructor to turn PRC_CommandData into external version
        /// </summary>
        /// <param name="cmd"></param>
        public PRC_External_PTP(PRC_CommandData cmd)
        {
            CommandType = "PTP";

            // A command of another type leaves every field at its default instead of throwing.
            if (cmd.cmdtype == PRC_CommandType.PTP)
            {
                Toolplane = cmd.LINPTPMove.pln_tool;
                Status = cmd.LINPTPMove.statusbit;
                Interpolation = cmd.LINPTPMove.interpolation;
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // one: 2.5 gives 2, 3.5 gives 4, and 15.7 gives 16. Fractional PTP speeds are lost
                // in the round trip.
                Speed = Convert.ToInt32(cmd.LINPTPMove.speed);
                E01 = cmd.LINPTPMove.axisvals.e01_val;
                E02 = cmd.LINPTPMove.axisvals.e02_val;
                E03 = cmd.LINPTPMove.axisvals.e03_val;
                E04 = cmd.LINPTPMove.axisvals.e04_val;
            }
        }


        /// <summary>
        /// Convert clientside command back into a PRC_CommandData
        /// </summary>
        /// <returns></returns>
        public override PRC_CommandData ToCmd()
        {
            return PRC_Commands.PRC_PTPMove(Toolplane, E01, E02, E03, E04, Speed, Status, Interpolation);
        }
    }


    /// <summary>
    /// Linear motion.
    /// Linear motions will reorient the tool and will 
    /// pass through the defined destination frame, trying
    /// to move along a straight line whilst doing so .
    /// This command is used for all linear motions.
    /// </summary>
    public class PRC_External_LIN : PRC_ExternalCommand
    {
        public Plane Toolplane = Plane.WorldXY; //Tool Plane.
        public string Interpolation = "C_DIS";
        /// <summary>
        /// Unlike PTP, LIN keeps its speed as a double, so no rounding happens here.
        /// </summary>
        public Double Speed = -1.0;
        public Double E01 = Double.NaN;
        public Double E02 = Double.NaN;
        public Double E03 = Double.NaN;
        public Double E04 = Double.NaN;


        /// <summary>
        /// Empty constructor, for deserialization purposes
        /// </summary>
        public PRC_External_LIN()
        {
            CommandType = "LIN";
        }


        /// <summary>
        /// Constructor to turn PRC_CommandData into external version
        /// </summary>
        /// <param name="cmd"></param>
        public PRC_External_LIN(PRC_CommandData cmd)
        {
            CommandType = "LIN";

            // A command of another type leaves the defaults in place.
            if (cmd.cmdtype == PRC_CommandType.LIN)
            {
                Toolplane = cmd.LINPTPMove.pln_tool;
                Interpolation = cmd.LINPTPMove.interpolation;
                Speed = cmd.LINPTPMove.speed;
                E01 = cmd.LINPTPMove.axisvals.e01_val;
                E02 = cmd.LINPTPMove.axisvals.e02_val;
                E03 = cmd.LINPTPMove.axisvals.e03_val;
                E04 = cmd.LINPTPMove.axisvals.e04_val;
            }
        }


        /// <summary>
        /// Convert clientside command back into a PRC_CommandData
        /// </summary>
        /// <returns></returns>
        public override PRC_CommandData ToCmd()
        {
            return PRC_Commands.PRC_LINMove(Toolplane, E01, E02, E03, E04, Speed, Interpolation);
        }

    }


    /// <summary>
    /// AXIS motion.
    /// AXIS motions will move the robot axis to definded axis values,
    /// independent of Tool Orientation etc.
    /// </summary>
    public class PRC_External_AXIS : PRC_ExternalCommand
    {
        /// <summary>
        /// The six axis values default to 0 when the JSON omits them, while the E values default to
        /// NaN.
        /// </summary>
        public Double A01;
        public Double A02;
        public Double A03;
        public Double A04;
        public Double A05;
        public Double A06;
        public string Interpolation = "C_PTP";
        public int Speed = -1;
        public Double E01 = Double.NaN;
        public Double E02 = Double.NaN;
        public Double E03 = Double.NaN;
        public Double E04 = Double.NaN;


        /// <summary>
        /// Empty constructor, for deserialization purposes
        /// </summary>
        public PRC_External_AXIS()
        {
            CommandType = "AXIS";
        }


        /// <summary>
        /// Constructor to turn PRC_CommandData into external version
        /// </summary>
        /// <param name="cmd"></param>
        public PRC_External_AXIS(PRC_CommandData cmd)
        {
            CommandType = "AXIS";

            if (cmd.cmdtype == PRC_CommandType.AXIS)
            {
                Interpolation = cmd.PTPAxisMove.interpolation;
                // The same rounding to an integer applies as for PTP: 7.5 gives 8.
                Speed = Convert.ToInt32(cmd.PTPAxisMove.speed);
                A01 = cmd.PTPAxisMove.axisvals.a01_val;
                A02 = cmd.PTPAxisMove.axisvals.a02_val;
                A03 = cmd.PTPAxisMove.axisvals.a03_val;
                A04 = cmd.PTPAxisMove.axisvals.a04_val;
                A05 = cmd.PTPAxisMove.axisvals.a05_val;
                A06 = cmd.PTPAxisMove.axisvals.a06_val;
                E01 = cmd.PTPAxisMove.axisvals.e01_val;
                E02 = cmd.PTPAxisMove.axisvals.e02_val;
                E03 = cmd.PTPAxisMove.axisvals.e03_val;
                E04 = cmd.PTPAxisMove.axisvals.e04_val;
            }
        }


        /// <summary>
        /// Convert clientside command back into a PRC_CommandData
        /// </summary>
        /// <returns></returns>
        public override PRC_CommandData ToCmd()
        {
            return PRC_Commands.PRC_AXISMove(A01, A02, A03, A04, A05, A06, E01, E02, E03, E04, Speed, Interpolation);
        }


    }


    /// <summary>
    /// External Command to represent a set of PRC CIRmoves.
    /// </summary>
    public class PRC_External_CIR : PRC_ExternalCommand
    {

        /// <summary>
        /// For ToCmd, this needs at least three planes, of which only the first three are read.
        /// </summary>
        public List<Plane> Toolplanes = new List<Plane>();
        public string Interpolation = "C_DIS";
        /// <summary>
        /// ToCmd uses only the first entry of this list, and it needs at least one.
        /// </summary>
        public List<Double> Speed = new List<double>();
        public Double E01 = Double.NaN;
        public Double E02 = Double.NaN;
        public Double E03 = Double.NaN;
        public Double E04 = Double.NaN;

        /// <summary>
        /// Empty constructor, for deserialization purposes
        /// </summary>
        public PRC_External_CIR()
        {
            CommandType = "CIR";
        }


        /// <summary>
        /// Constructor to turn PRC_CommandData into external version
        /// </summary>
        /// <param name="cmd"></param>
        public PRC_External_CIR(PRC_CommandData cmd)
        {
            CommandType = "CIR";

            if (cmd.cmdtype == PRC_CommandType.CIR)
            {
                // Both lists are assigned by reference, so this object shares them with the source
                // command.
                Toolplanes = cmd.SPLCIRmove.pln_tool;
                Interpolation = cmd.SPLCIRmove.interpolation;
                Speed = cmd.SPLCIRmove.speed;
                // Only the first point's E values are kept. It throws if axisvals is empty.
                E01 = cmd.SPLCIRmove.axisvals[0].e01_val;
                E02 = cmd.SPLCIRmove.axisvals[0].e02_val;
                E03 = cmd.SPLCIRmove.axisvals[0].e03_val;
                E04 = cmd.SPLCIRmove.axisvals[0].e04_val;
            }
        }

        /// <summary>
        /// Convert clientside command back into a PRC_CommandData
        /// </summary>
        /// <returns></returns>
        public override PRC_CommandData ToCmd()
        {
            // Fewer than three planes or an empty speed list throws ArgumentOutOfRangeException.
            return PRC_Commands.PRC_CIRMove(Toolplanes[0], Toolplanes[1], Toolplanes[2], E01, E02, E03, E04, Speed[0], Interpolation);
        }
    }


    /// <summary>
    /// Spline motion.
    /// Spline motions are only permitted in sets of atleast 3 linear movements.
    /// These commands allow for a smooth trajectory through all target frames,
    /// as long as the speed between the target positions is
    /// reduced and limited.
    /// </summary>
    public class PRC_External_SPL : PRC_ExternalCommand
    {
        public List<Plane> Toolplanes = new List<Plane>();
        public string Interpolation = "C_DIS";
        public List<Double> Speed = new List<double>();
        public Double E01 = Double.NaN;
        public Double E02 = Double.NaN;
        public Double E03 = Double.NaN;
        public Double E04 = Double.NaN;

        /// <summary>
        /// Empty constructor, for deserialization purposes
        /// </summary>
        public PRC_External_SPL()
        {
            CommandType = "SPL";
        }


        /// <summary>
        /// Constructor to turn PRC_CommandData into external version
        /// </summary>
        /// <param name="cmd"></param>
        public PRC_External_SPL(PRC_CommandData cmd)
        {
            CommandType = "SPL";

            if (cmd.cmdtype == PRC_CommandType.SPL)
            {
                // The lists are shared with the source command, not copied.
                Toolplanes = cmd.SPLCIRmove.pln_tool;
                Interpolation = cmd.SPLCIRmove.interpolation;
                Speed = cmd.SPLCIRmove.speed;
                // E values are taken from the first point only and applied to the whole set on the
                // way back.
                E01 = cmd.SPLCIRmove.axisvals[0].e01_val;
                E02 = cmd.SPLCIRmove.axisvals[0].e02_val;
                E03 = cmd.SPLCIRmove.axisvals[0].e03_val;
                E04 = cmd.SPLCIRmove.axisvals[0].e04_val;
            }
        }


        /// <summary>
        /// Convert clientside command back into a PRC_CommandData
        /// </summary>
        /// <returns></returns>
        public override PRC_CommandData ToCmd()
        {
            // All planes and speeds are passed through, so the list lengths have to match what
            // PRC_SPLMoveLEGACY expects.
            return PRC_Commands.PRC_SPLMoveLEGACY(Toolplanes, Speed, E01, E02, E03, E04, Interpolation);
        }


    }

    /// <summary>
    /// Literal KRL Command.
    /// These literal KRL Commands will be streamed directly to the robot without
    /// any checks. An invalid KRL command can and will cause the robot to crash or
    /// produce undefined behaviour.
    /// </summary>
    public class PRC_External_KRL : PRC_ExternalCommand
    {
        /// <summary>
        /// No constructor from PRC_CommandData exists, and Serialize does not map KRL commands, so
        /// this type only arrives from JSON.
        /// </summary>
        public string KRL = "";

        /// <summary>
        /// Empty constructor, for deserialization purposes
        /// </summary>
        public PRC_External_KRL()
        {
            CommandType = "KRL";
        }

        public override PRC_CommandData ToCmd()
        {
            return PRC_Commands.PRC_KRL(KRL);
        }
    }


    /// <summary>
    /// Change the value of a single digital Output
    /// </summary>
    public class PRC_External_DigOut : PRC_ExternalCommand
    {
        /// <summary>
        /// Index of DigOut
        /// </summary>
        public int num = 1;

        /// <summary>
        /// State of digout (true or false)
        /// </summary>
        public bool state = false;

        /// <summary>
        /// Option to add dependency to previous command
        /// </summary>
        public Boolean cont = false;

        /// <summary>
        /// Empty constructor, for deserialization purposes
        /// </summary>
        public PRC_External_DigOut()
        {
            CommandType = "DigOut";
        }


        /// <summary>
        /// Constructor to turn PRC_CommandData into external version
        /// </summary>
        /// <param name="cmd"></param>
        public PRC_External_DigOut(PRC_CommandData cmd)
        {
            CommandType = "DigOut";

            if (cmd.cmdtype == PRC_CommandType.DIGIO)
            {
                // With no entries in iodata, num and state keep their defaults of 1 and false.
                if (cmd.iovals.iostate.iodata.Keys.Count > 0)
                {
                    // Only the first output is kept; any further entries in iodata are dropped.
                    num = cmd.iovals.iostate.iodata.Keys.First();
                    state = Convert.ToBoolean(cmd.iovals.iostate.iodata[num]);
                    cont = cmd.iovals.iostate.iodata.cont;
                }
            }
        }

        /// <summary>
        /// Convert clientside command back into a PRC_CommandData
        /// </summary>
        /// <returns></returns>
        public override PRC_CommandData ToCmd()
        {
            // The last argument is passed as a fixed value and is not stored in the JSON.
            return PRC_Commands.PRC_DigOut(num, state, cont, -1);
        }
    }


    /// <summary>
    /// Wait is used to create a time dependent pause in program circulation
    /// </summary>
    public class PRC_External_Wait : PRC_ExternalCommand
    {
        /// <summary>
        /// Seconds that the robot should wait for
        /// </summary>
        public double wait;


        /// <summary>
        /// Constructor to turn PRC_CommandData into external version
        /// </summary>
        /// <param name="cmd"></param>
        public PRC_External_Wait(PRC_CommandData cmd)
        {
            CommandType = "Wait";

            if (cmd.cmdtype == PRC_CommandType.WAIT)
            {
                // The command's timestamp is carried over as the wait value.
                wait = cmd.timestamp;
            }
        }


        /// <summary>
        /// Empty constructor, for deserialization purposes
        /// </summary>
        public PRC_External_Wait()
        {
            CommandType = "Wait";
        }


        /// <summary>
        /// Convert clientside command back into a PRC_CommandData
        /// </summary>
        /// <returns></returns>
        public override PRC_CommandData ToCmd()
        {
            return PRC_Commands.PRC_Wait(wait);
        }


    }


    /// <summary>
    /// Tooldata consisting of cartesian coordinates
    /// </summary>
    public class PRC_External_Tool
    {
        public double X, Y, Z;
        public double A, B, C;
        public int Toolnumber;

        public PRC_External_Tool()
        {

        }

        public PRC_External_Tool(PRC_ToolData tool)
        {
            X = tool.toolvals.x_val;
            Y = tool.toolvals.y_val;
            Z = tool.toolvals.z_val;
            A = tool.toolvals.a_val;
            B = tool.toolvals.b_val;
            C = tool.toolvals.c_val;
            Toolnumber = tool.toolid;
        }


        public PRC_ToolData ToTool()
        {
            // Toolnumber becomes the index of the cartesian values.
            var temp_cart = new PRC_CartesianVals(X, Y, Z, A, B, C, Toolnumber);

            // The rebuilt tool always has an empty mesh collection, so geometry does not survive
            // the round trip.
            return PRC_Tools.PRC_CustomTool(new List<PRC_MeshCollection>(), temp_cart, false);
        }
    }


    /// <summary>
    /// Settings
    /// </summary>
    public class PRC_External_Settings
    {
        public Double StartA01;
        /// <summary>
        /// These start and end poses are used for any field the JSON omits; A01 defaults to 0.
        /// </summary>
        public Double StartA02 = -90.00;
        public Double StartA03 = 90.00;
        public Double StartA04 = 10.00;
        public Double StartA05 = -10.00;
        public Double StartA06 = 5.00;
        public Double EndA01;
        public Double EndA02 = -90.00;
        public Double EndA03 = 90.00;
        public Double EndA04 = 10.00;
        public Double EndA05 = -10.00;
        public Double EndA06 = 5.00;
        public Double BaseX;
        public Double BaseY;
        public Double BaseZ;
        public Double BaseA;
        public Double BaseB;
        public Double BaseC;
        public int BaseNum;
        /// <summary>
        /// The PTP speed is an int here as well, matching PRC_External_PTP.Speed.
        /// </summary>
        public int PTPSpeed = 15;
        public Double LINSpeed = 0.35;
        public bool Compress;
        public Double SimulationResolution = 10.0;

        public PRC_External_Settings()
        {

        }

        /// <summary>
        /// Convert this External setting back into a PRC_GUISetting
        /// </summary>
        /// <returns></returns>
        public PRC_GUISettings ToSettings()
        {

            // The nested initializers without "new" assign into the base_cart, robot_startax and
            // robot_endax objects that the constructor has already created. Those objects must be
            // non-null after construction.
            var st = new PRC_GUISettings(true)
            {
                base_cart =
                {
                    x_val = BaseX,
                    y_val = BaseY,
                    z_val = BaseZ,
                    a_val = BaseA,
                    b_val = BaseB,
                    c_val = BaseC,
                    index_val = BaseNum,
                },

                robot_startax =
                {
                    a01_val = StartA01,
                    a02_val = StartA02,
                    a03_val = StartA03,
                    a04_val = StartA04,
                    a05_val = StartA05,
                    a06_val = StartA06
                },

                robot_endax =
                {
                    a01_val = EndA01,
                    a02_val = EndA02,
                    a03_val = EndA03,
                    a04_val = EndA04,
                    a05_val = EndA05,
                    a06_val = EndA06
                },

                PTPstartspeed = PTPSpeed,
                LINstartspeed = LINSpeed,
                outputanalysis = true,
                showallpos = true,
                dosave = false,
                lininterpolationres = SimulationResolution,
                streamkrl = true,
            };


            return st;
        }
    }


    /// <summary>
    /// Robot
    /// </summary>
    public class PRC_External_Robot
    {
        /// <summary>
        /// The words in this value are matched case-sensitively, so a lower-case 'k' or 'r' is
        /// dropped.
        /// </summary>
        public String RobotType = "";

        public PRC_External_Robot()
        {

        }

        public PRC_RobotData ToRobot()
        {
            //only the words of the robot type starting with K or R are kept
            string FinalCommand = "";
            // Consecutive, leading or trailing spaces produce empty words, and word[0] then throws
            // IndexOutOfRangeException. A null RobotType also throws.
            string[] Words = RobotType.Split(' ');

            for (int i = 0; i < Words.Length; i++) {
                
                string word = Words[i];
                // Only words starting with 'R' or 'K' survive. For example, "KR 16 R1610" keeps
                // "KR" and "R1610" and joins them to "KRR1610", while "16" is dropped.
                if (word[0] == 'R' || word[0] == 'K') {
                    FinalCommand += word;
                }
            }
            //removes ' and - 
            Regex rgx = new Regex("[-*'\",_&#^@]");
            // The characters - * ' " , _ & # ^ @ are stripped after joining, so "KR-6" becomes
            // "KR6".
            FinalCommand = rgx.Replace(FinalCommand, string.Empty);

            //Prefix for PRC_Robots method names are always "PRC_"
            string MethodName = "PRC_" + FinalCommand;

            // The robot is looked up by reflection, so renaming a PRC_Robots method breaks every
            // client that sends the old type name. An unmatched name makes GetMethod return null,
            // and the Invoke call then throws.
            PRC_Robots PRC_Robots = new PRC_Robots();

            //calls a PRC_Robots method with MethodName (e.g. "PRC_R2000HM")
            return (PRC_RobotData)PRC_Robots.
                GetType().
                GetMethod(MethodName).
                Invoke(PRC_Robots, null);
        }
    }

    /// <summary>
    /// Command, Tool, Robot and Settings are all here
    /// </summary>
    public class PRC_ExternalData
    {
        /// <summary>
        /// Any of these may be null after deserialization if the JSON omits it.
        /// </summary>
        public List<PRC_ExternalCommand> Commands;
        public PRC_External_Tool Tool;
        public PRC_External_Robot Robot;
        public PRC_External_Settings Settings;

        public PRC_ExternalData(List<PRC_ExternalCommand> Commands, PRC_External_Tool Tool, PRC_External_Robot Robot, PRC_External_Settings Settings)
        {
            this.Commands = Commands;
            this.Tool = Tool;
            this.Robot = Robot;
            this.Settings = Settings;
        }

        /// <summary>
        /// Empty constructor, for deserialization purposes
        /// </summary>
        public PRC_ExternalData()
        {

        }
    }

    /// <summary>
    /// Data to be sent back to server from client
    /// </summary>
    public class PRC_ExternalReturnData
    {
        public List<List<Double>> AxisVals;
        public List<List<Plane>> Transformations;
        public String KRL;
        public List<String> Errormessages;
        public Double Duration;
        public Boolean IsValid;

        public PRC_ExternalReturnData()
        {
        }

        /// <summary>
        /// Constructor to turn CommandData Object and SimulationResults Object into external version
        /// </summary>
        public PRC_ExternalReturnData(List<List<Double>> AxisVals,
                                        List<List<Plane>> Transformations,
                                        String KRL,
                                        List<String> Errormessages,
                                        Double Duration,
                                        Boolean IsValid)
                                        
        {
            //round to two decimal values
            var rounded_axesvals = new List<List<double>>();
            // Every row must hold at least six values, or indexing throws. Values after the sixth
            // are dropped, and a null AxisVals throws.
            foreach (var elem in AxisVals) {
                var subelem = new List<double>();
                for(int i = 0; i<6; i++) {
                    // Math.Round with two digits uses round-half-to-even, so 12.3456 gives 12.35
                    // and 0.125 gives 0.12.
                    subelem.Add(Math.Round(elem[i], 2));
                }
                rounded_axesvals.Add(subelem);
            }
            this.AxisVals = rounded_axesvals;

            var rounded_transformations = new List<List<Plane>>();
            // Planes are rounded to three decimals, which is finer than the two used for the axis
            // values. A null Transformations throws.
            foreach (var elem in Transformations) {
                var subelem = new List<Plane>();
                foreach (var plane in elem) {
                    subelem.Add(plane.Round(3));
                }
                rounded_transformations.Add(subelem);
            }
            this.Transformations = rounded_transformations;
            // KRL and the error list are kept as given, without rounding or copying.
            this.KRL = KRL;
            this.Errormessages = Errormessages;
            this.Duration = Duration;
            this.IsValid = IsValid;
        }
    }

}
