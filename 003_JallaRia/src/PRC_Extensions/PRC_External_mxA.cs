/*
 * Converts the library's mxA settings and controller feedback to and from flat public-field
 * classes that Json.NET can serialize, and reads polymorphic external commands from JSON. Each
 * flat class copies every value out of the library object in one constructor and builds a fresh
 * library object in its To method. BaseConverter loads a command object, picks a concrete command
 * class from its "CommandType" text, and deserializes that class with a resolver that drops
 * converters for concrete command types, so the nested call is not handed back to a converter.
 * Writing commands is left to Json.NET's default serialization.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using LorvaLin;
using LorvaLin.PRC_Classes;
using LorvaLin.mxA.mxA_Classes;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JallaRia.PRC_Extensions
{
    /// <summary>
    /// Flat copy of the mxA settings: start and end axis values, base frame and index, start
    /// speeds, axis flags, initial status, robot name and tool frame. A new instance holds the
    /// defaults below.
    /// </summary>
    public class PRC_mxA_External_Settings
    {
        /// <summary>
        /// The default end axis values equal these start values.
        /// </summary>
        public double StartA01 = 0;
        public double StartA02 = -90;
        public double StartA03 = 90;
        public double StartA04 = 10;
        public double StartA05 = -10;
        public double StartA06 = 5;
        public double EndA01 = 0;
        public double EndA02 = -90;
        public double EndA03 = 90;
        public double EndA04 = 10;
        public double EndA05 = -10;
        public double EndA06 = 5;
        public double BaseX = 0;
        public double BaseY = 0;
        public double BaseZ = 0;
        public double BaseA = 0;
        public double BaseB = 0;
        public double BaseC = 0;
        public int BaseNum = 1;
        public int PTPSpeed = 15;
        public double LINSpeed = 0.35;
        /// <summary>
        /// By default axis values are used at the start but not at the end.
        /// </summary>
        public bool UseAxisatStart = true;
        public bool UseAxisatEnd = false;
        public string InitialStatus = "110";
        public string RobotName = "KR10R1100";
        public double ToolX = 0;
        public double ToolY = 0;
        public double ToolZ = 0;
        public double ToolA = 0;
        public double ToolB = 0;
        public double ToolC = 0;
        public int Toolnumber = 1;

        public PRC_mxA_External_Settings()
        {

        }

        /// <summary>
        /// Reads settings.robot_startax, robot_endax, base_cart, robot and tool.toolvals directly,
        /// so each must be non-null or a NullReferenceException is thrown. Only the robot's name
        /// and the tool's frame values and id are kept; other robot and tool data is not carried
        /// over.
        /// </summary>
        public PRC_mxA_External_Settings(PRC_mxA_Settings settings)
        {
            StartA01 = settings.robot_startax.a01_val;
            StartA02 = settings.robot_startax.a02_val;
            StartA03 = settings.robot_startax.a03_val;
            StartA04 = settings.robot_startax.a04_val;
            StartA05 = settings.robot_startax.a05_val;
            StartA06 = settings.robot_startax.a06_val;
            EndA01 = settings.robot_endax.a01_val;
            EndA02 = settings.robot_endax.a02_val;
            EndA03 = settings.robot_endax.a03_val;
            EndA04 = settings.robot_endax.a04_val;
            EndA05 = settings.robot_endax.a05_val;
            EndA06 = settings.robot_endax.a06_val;
            BaseX = settings.base_cart.x_val;
            BaseY = settings.base_cart.y_val;
            BaseZ = settings.base_cart.z_val;
            BaseA = settings.base_cart.a_val;
            BaseB = settings.base_cart.b_val;
            BaseC = settings.base_cart.c_val;
            BaseNum = settings.base_cart.index_val;
            PTPSpeed = settings.PTPstartspeed;
            LINSpeed = settings.LINstartspeed;
            UseAxisatStart = settings.axisstart;
            UseAxisatEnd = settings.axisend;
            InitialStatus = settings.initialstatus;
            RobotName = settings.robot.robotname;
            ToolX = settings.tool.toolvals.x_val;
            ToolY = settings.tool.toolvals.y_val;
            ToolZ = settings.tool.toolvals.z_val;
            ToolA = settings.tool.toolvals.a_val;
            ToolB = settings.tool.toolvals.b_val;
            ToolC = settings.tool.toolvals.c_val;
            Toolnumber = settings.tool.toolid;
        }

        /// <summary>
        /// Assigns members of base_cart, robot_startax and robot_endax straight away, so it relies
        /// on a new PRC_mxA_Settings already holding those objects.
        /// </summary>
        public PRC_mxA_Settings ToSettings()
        {
            PRC_mxA_Settings settings = new PRC_mxA_Settings();
            settings.base_cart.x_val = BaseX;
            settings.base_cart.y_val = BaseY;
            settings.base_cart.z_val = BaseZ;
            settings.base_cart.a_val = BaseA;
            settings.base_cart.b_val = BaseB;
            settings.base_cart.c_val = BaseC;
            settings.base_cart.index_val = BaseNum;
            settings.robot_startax.a01_val = StartA01;
            settings.robot_startax.a02_val = StartA02;
            settings.robot_startax.a03_val = StartA03;
            settings.robot_startax.a04_val = StartA04;
            settings.robot_startax.a05_val = StartA05;
            settings.robot_startax.a06_val = StartA06;
            settings.robot_endax.a01_val = EndA01;
            settings.robot_endax.a02_val = EndA02;
            settings.robot_endax.a03_val = EndA03;
            settings.robot_endax.a04_val = EndA04;
            settings.robot_endax.a05_val = EndA05;
            settings.robot_endax.a06_val = EndA06;
            settings.PTPstartspeed = PTPSpeed;
            settings.LINstartspeed = LINSpeed;
            settings.axisstart = UseAxisatStart;
            settings.axisend = UseAxisatEnd;
            settings.initialstatus = InitialStatus;
            // The robot is rebuilt from its name alone through PRC_External_Robot.ToRobot.
            PRC_External_Robot robot = new PRC_External_Robot();
            robot.RobotType = RobotName;
            settings.robot = robot.ToRobot();
            // Toolnumber becomes the frame's last argument. The tool is built with an empty mesh
            // list, so it carries only its frame values and number.
            PRC_CartesianVals cartesianVals = new PRC_CartesianVals(ToolX, ToolY, ToolZ, ToolA, ToolB, ToolC, Toolnumber);
            PRC_ToolData toolData = PRC_Tools.PRC_CustomTool(new List<LorvaLin.Geometry.PRC_MeshCollection>(), cartesianVals, false);
            settings.tool = toolData;
            settings.refresh3d = -1;
            return settings;
        }
        

    }

    /// <summary>
    /// Flat snapshot of controller feedback: axis and Cartesian positions, current base and tool,
    /// eight digital inputs, process data and controller state.
    /// </summary>
    public class PRC_External_mxAReturnData
    {
        /// <summary>
        /// Positions start as zeroed objects, so a default instance has no null members to
        /// serialize.
        /// </summary>
        public PRC_AxVals AxisPos = new PRC_AxVals(0, 0, 0, 0, 0, 0);
        public PRC_CartesianVals CartesianPos = new PRC_CartesianVals(0, 0, 0, 0, 0, 0, 0);
        public PRC_CartesianVals CurrentBase = new PRC_CartesianVals(0, 0, 0, 0, 0, 0, 0);
        public PRC_CartesianVals CurrentTool = new PRC_CartesianVals(0, 0, 0, 0, 0, 0, 0);
        public bool DigIn1;
        public bool DigIn2;
        public bool DigIn3;
        public bool DigIn4;
        public bool DigIn5;
        public bool DigIn6;
        public bool DigIn7;
        public bool DigIn8;
        public string Debug = "";
        public int Buffer = 0;
        public int Queue = 0;
        public PRC_mxA_ControllerState ControllerState = PRC_mxA_ControllerState.HALTED;
        public string Programname = "";
        public double Progress = 0;

        public PRC_External_mxAReturnData()
        {

        }

        /// <summary>
        /// Reads data.ProcessData for the debug text, buffer, queue, program name and progress, so
        /// it must not be null.
        /// </summary>
        public PRC_External_mxAReturnData(PRC_mxA_ReturnData data)
        {
            AxisPos = data.AxisPosition;
            CartesianPos = data.CartesianPosition;
            CurrentTool = data.CurrenTool;
            CurrentBase = data.CurrentBase;
            Debug = data.ProcessData.GetDebugData();
            ControllerState = data.ControllerState;
            // Reads inputs 1 through 8, the keys ToReturnData writes. If InputState is null or has
            // fewer than eight entries, all eight flags stay false.
            if (data.InputState != null && data.InputState.Count >= 8)
            {
                // Convert.ToBoolean treats any nonzero number as true, so 1.0 gives true and 0.0
                // gives false.
                DigIn1 = Convert.ToBoolean(data.InputState[1]);
                DigIn2 = Convert.ToBoolean(data.InputState[2]);
                DigIn3 = Convert.ToBoolean(data.InputState[3]);
                DigIn4 = Convert.ToBoolean(data.InputState[4]);
                DigIn5 = Convert.ToBoolean(data.InputState[5]);
                DigIn6 = Convert.ToBoolean(data.InputState[6]);
                DigIn7 = Convert.ToBoolean(data.InputState[7]);
                DigIn8 = Convert.ToBoolean(data.InputState[8]);
            }
            Buffer = data.ProcessData.GetBuffer();
            Queue = data.ProcessData.GetQueue();
            Programname = data.ProcessData.GetProgramName();
            // Stored as a fraction. ToReturnData scales it back to a whole count out of 100.
            Progress = data.ProcessData.GetProgressNormalized();
        }

        /// <summary>
        /// Builds fresh library objects from the flat fields. bufferline is always an empty list,
        /// because the flat form holds no buffer points.
        /// </summary>
        public PRC_mxA_ReturnData ToReturnData()
        {
            PRC_mxA_ReturnData data = new PRC_mxA_ReturnData();
            data.AxisPosition = AxisPos;
            data.bufferline = new List<LorvaLin.Geometry.Point3d>();
            data.CartesianPosition = CartesianPos;
            data.ControllerState = ControllerState;
            data.CurrentBase = CurrentBase;
            data.CurrenTool = CurrentTool;
            PRC_IOData ioData = new PRC_IOData();
            // Convert.ToSingle turns true into 1 and false into 0, which the constructor above
            // reads back as the same flags.
            ioData.Add(1, Convert.ToSingle(DigIn1));
            ioData.Add(2, Convert.ToSingle(DigIn2));
            ioData.Add(3, Convert.ToSingle(DigIn3));
            ioData.Add(4, Convert.ToSingle(DigIn4));
            ioData.Add(5, Convert.ToSingle(DigIn5));
            ioData.Add(6, Convert.ToSingle(DigIn6));
            ioData.Add(7, Convert.ToSingle(DigIn7));
            ioData.Add(8, Convert.ToSingle(DigIn8));
            data.InputState = ioData;
            PRC_mxA_AdditionalData processData = new PRC_mxA_AdditionalData();
            processData.SetDebugData(Debug);
            processData.SetProgramName(Programname);
            // Progress is rounded to a whole percent. For 0.456 the count is 46 of 100.
            // Convert.ToInt32 rounds halves to even, so 0.125 gives 12.5 and then 12.
            processData.SetProgress(Convert.ToInt32(100.0 * Progress), 100);
            processData.SetQueue(Queue);
            processData.SetBuffer(Buffer);
            data.ProcessData = processData;
            return data;
        }
    }

    /// <summary>
    /// Contract resolver for the nested deserialization inside BaseConverter.
    /// </summary>
    public class BaseSpecifiedConcreteClassConverter : DefaultContractResolver
    {
        protected override JsonConverter ResolveContractConverter(Type objectType)
        {
            // For any concrete type derived from PRC_ExternalCommand, no contract converter is
            // used. A converter it would get, such as one it inherits, could route the read back
            // into BaseConverter.ReadJson and recurse.
            if (typeof(PRC_ExternalCommand).IsAssignableFrom(objectType) && !objectType.IsAbstract)
                return null;

            return base.ResolveContractConverter(objectType);
        }
    }

    public class BaseConverter : JsonConverter
    {
        /// <summary>
        /// One shared settings instance, built once and used for every nested read. It holds only
        /// the resolver, so settings from the outer serializer are not applied to the nested read.
        /// </summary>
        private static JsonSerializerSettings SpecifiedSubclassConversion = new JsonSerializerSettings() { ContractResolver = new BaseSpecifiedConcreteClassConverter() };

        public override bool CanConvert(Type objectType)
        {
            // Matches only the exact base type. A request for a concrete command type is not
            // handled here.
            return (objectType == typeof(PRC_ExternalCommand));
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
                                                JsonSerializer serializer)
        {
            // Loads the whole object first, so "CommandType" can be read wherever it appears among
            // the properties.
            var jo = JObject.Load(reader);
            var type = jo["CommandType"].Value<string>();

            // Matching is exact and case-sensitive. For example, "Lin" matches no case.
            switch (type)
            {
                case "DigOut":
                    // The loaded object is written back to JSON text and read again as the chosen
                    // class, using the resolver that keeps converters off concrete command types.
                    return JsonConvert.DeserializeObject<PRC_External_DigOut>(jo.ToString(), SpecifiedSubclassConversion);
                case "Wait":
                    return JsonConvert.DeserializeObject<PRC_External_Wait>(jo.ToString(), SpecifiedSubclassConversion);
                case "AXIS":
                    return JsonConvert.DeserializeObject<PRC_External_AXIS>(jo.ToString(), SpecifiedSubclassConversion);
                case "PTP":
                    return JsonConvert.DeserializeObject<PRC_External_PTP>(jo.ToString(), SpecifiedSubclassConversion);
                case "LIN":
                    return JsonConvert.DeserializeObject<PRC_External_LIN>(jo.ToString(), SpecifiedSubclassConversion);
                case "KRL":
                    return JsonConvert.DeserializeObject<PRC_External_KRL>(jo.ToString(), SpecifiedSubclassConversion);
                case "CIR":
                    return JsonConvert.DeserializeObject<PRC_External_CIR>(jo.ToString(), SpecifiedSubclassConversion);
                case "SPL":
                    return JsonConvert.DeserializeObject<PRC_External_SPL>(jo.ToString(), SpecifiedSubclassConversion);
            }
            // Any CommandType not listed above ends the read with a plain Exception.
            throw new Exception();
        }

        /// <summary>
        /// Returning false makes Json.NET serialize commands with its default handling, so
        /// WriteJson is never reached through the serializer.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Reached only if called directly, since CanWrite is false.
            throw new NotSupportedException();
        }
    }
}
