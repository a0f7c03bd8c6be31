/*
 * Builds an in-memory tree of program nodes for JSON export with Newtonsoft.Json. A Sequence and a
 * MotionGroup each keep an ordered list of child ids, while one shared NodeMap stores every node
 * under that same id. Each node constructor sets a fixed type tag written as "__st", takes a
 * generated id and default values, and wraps its target in nested params and target objects. Ids
 * come from one static counter shared by all node kinds, so the order in which nodes are created
 * decides their numbers. Children lists and the map stay in step only when nodes are added through
 * EnqueueCommand or AddMove.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    /// <summary>
    /// Process-wide counter that numbers node ids; every node constructor here draws from it, so
    /// ids stay distinct only while it is not reset.
    /// </summary>
    public class IntCounter
    {
        /// <summary>
        /// Static, so every node type shares it; it starts at zero.
        /// </summary>
        static int _intval;

        public static int Next
        {
            // Post-increment returns the current value and then advances it: with _intval at 4, a
            // MotionGroup and then a LINMove get "Motion Group 4" and "Move 5", and the counter is
            // left at 6.
            get { return _intval++; }
            // Assigning resets the numbering; assigning a value already handed out lets later
            // constructors produce an id that is already a key in a NodeMap.
            set { _intval = value; }
        }
    }

    /// <summary>
    /// Flat lookup from node id to node; the tree shape lives only in the Children id lists, and
    /// Dictionary.Add throws on an id already present.
    /// </summary>
    public class NodeMap : Dictionary<string, IGeneric> { }

    /// <summary>
    /// Contract shared by every tree node, so containers and NodeMap can hold any node kind by its
    /// Id.
    /// </summary>
    public interface IGeneric {
        string Id { get; set; }
        string ParentId { get; set; }
        /// <summary>
        /// Each constructor sets St to a fixed string that tells which node kind the JSON object
        /// is.
        /// </summary>
        [JsonProperty("__st")]
        string St { get; set; }
        [JsonProperty("name")]
        string Name { get; set; }
        [JsonProperty("nodeDisabled")]
        bool NodeDisabled { get; set; }
        [JsonProperty("description")]
        string Description { get; set; }
    }

    public partial class MotionGroup : IGeneric
    {
        /// <summary>
        /// Container for moves that share a motion type, speed, acceleration and tool frame; speed
        /// and acceleration default to 0.5, the same values individual moves start with.
        /// </summary>
        public MotionGroup(string parentId, string motionType, double speed = 0.5, double acceleration = 0.5) 
        {
            St = "TtMoveArmNode";
            // Consumes one counter value, so the id and the default Name are the same string, e.g.
            // "Motion Group 3".
            Id = "Motion Group " + IntCounter.Next.ToString();
            // The parent id is fixed at construction, unlike moves, whose ParentId AddMove sets
            // later.
            ParentId = parentId;
            Name = Id;
            NodeDisabled = false;
            Description = "";
            MotionType = motionType;
            Speed = speed;
            Acceleration = acceleration;
            // Passes the same two ids that Tcp uses as its defaults, so this is equal to new
            // Tcp().
            Tcp = new Tcp("kuka.worldgraph.schunk-gripper.SchunkGripper/8f91ee47-2f79-4081-9f98-7e0d518433a0","1e93c6fb-d642-4f25-8c02-e7d8bffececd");
            // Starts empty; AddMove appends in call order, and that is the order the list is
            // serialized in.
            Children = new List<string>();
        }

        /// <summary>
        /// Links a move into this group: the move's ParentId is overwritten with this group's Id,
        /// its id is appended to Children, and the move is stored in nodeMap. Dictionary.Add throws
        /// if that id is already a key.
        /// </summary>
        public void AddMove(IGeneric move, ref NodeMap nodeMap) {
            move.ParentId = Id;
            Children.Add(move.Id);
            nodeMap.Add(move.Id, move);
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("nodeDisabled")]
        public bool NodeDisabled { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("children")]
        public List<string> Children { get; set; }
        [JsonProperty("speed")]
        public double Speed { get; set; }
        [JsonProperty("acceleration")]
        public double Acceleration { get; set; }
        [JsonProperty("motionType")]
        public string MotionType { get; set; }
        [JsonProperty("tcp")]
        public Tcp Tcp { get; set; }
    }

    public partial class LINMove : IGeneric
    {
        /// <summary>
        /// Linear move to a Cartesian pose: the transform is wrapped as Frame, then LINTarget, then
        /// LINParams, and each layer adds its own type tag.
        /// </summary>
        public LINMove(Transform target) {
            St = "TtWaypointNode";
            Id = "Move " + IntCounter.Next.ToString();
            // Stays empty until AddMove sets it to the owning group's id.
            ParentId = "";
            Name = Id;
            NodeDisabled = false;
            Description = "";
            // Override stays false, and speed and acceleration stay at 0.5, unless they are
            // changed after construction.
            Override = false;
            Speed = 0.5;
            Acceleration = 0.5;
            Params = new LINParams(new LINTarget(new Frame(target)));
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("nodeDisabled")]
        public bool NodeDisabled { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("override")]
        public bool Override { get; set; }
        [JsonProperty("speed")]
        public double Speed { get; set; }
        [JsonProperty("acceleration")]
        public double Acceleration { get; set; }
        [JsonProperty("params")]
        public LINParams Params { get; set; }
    }

    public partial class PTPMove : IGeneric
    {
        /// <summary>
        /// Point-to-point move to a Cartesian pose; built like LINMove except that the target and
        /// params carry PTP tags.
        /// </summary>
        public PTPMove(Transform target)
        {
            St = "TtWaypointNode";
            Id = "Move " + IntCounter.Next.ToString();
            ParentId = "";
            Name = Id;
            NodeDisabled = false;
            Description = "";
            Override = false;
            Speed = 0.5;
            Acceleration = 0.5;
            Params = new PTPParams(new PTPTarget(new Frame(target)));
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("nodeDisabled")]
        public bool NodeDisabled { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("override")]
        public bool Override { get; set; }
        [JsonProperty("speed")]
        public double Speed { get; set; }
        [JsonProperty("acceleration")]
        public double Acceleration { get; set; }
        [JsonProperty("params")]
        public PTPParams Params { get; set; }
    }

    public partial class AXISMove : IGeneric
    {
        /// <summary>
        /// Point-to-point move given as joint angles instead of a Cartesian pose; the angles go
        /// straight into AXISTarget without a Frame.
        /// </summary>
        public AXISMove(Angles angles)
        {
            St = "TtWaypointNode";
            Id = "Move " + IntCounter.Next.ToString();
            ParentId = "";
            Name = Id;
            NodeDisabled = false;
            Description = "";
            Override = false;
            Speed = 0.5;
            Acceleration = 0.5;
            Params = new AXISParams(new AXISTarget(angles));
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("nodeDisabled")]
        public bool NodeDisabled { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("override")]
        public bool Override { get; set; }
        [JsonProperty("speed")]
        public double Speed { get; set; }
        [JsonProperty("acceleration")]
        public double Acceleration { get; set; }
        [JsonProperty("params")]
        public AXISParams Params { get; set; }
    }

    /// <summary>
    /// Pair of global and local ids with a type tag; it has no constructor, so St stays null until
    /// it is assigned.
    /// </summary>
    public class Parent
    {

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("globalId")]
        public string GlobalId { get; set; }
        [JsonProperty("localId")]
        public string LocalId { get; set; }
    }

    /// <summary>
    /// Version entry with no parent type: V is 2 and P is null, which is written as JSON null.
    /// </summary>
    public class ProgramTree
    {
        public ProgramTree()
        {
            V = 2;
            P = null;
        }

        [JsonProperty("v")]
        public int V { get; set; }
        [JsonProperty("p")]
        public object P { get; set; }
    }

    /// <summary>
    /// Local variable block; Vars has no members, so it is written as an empty object.
    /// </summary>
    public class ProgramVars
    {
        public ProgramVars()
        {
            St = "LocalVars";
            Vars = new Vars();
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("vars")]
        public Vars Vars { get; set; }
    }

    /// <summary>
    /// Top-level document with a fixed manifest tag and an Sv of 0; the node map is handed to Data
    /// when the document is built.
    /// </summary>
    public class Root
    {
        public Root(NodeMap nodeMap) 
        {
            St = "SchemaJsonManifest";
            Sv = 0;
            Data = new Data(nodeMap);
            Manifest = new Manifest();
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("__sv")]
        public int Sv { get; set; }
        [JsonProperty("data")]
        public Data Data { get; set; }
        [JsonProperty("manifest")]
        public Manifest Manifest { get; set; }
    }

    public class Rotation
    {
        /// <summary>
        /// Arguments come in w, x, y, z order with the scalar first, so Rotation(1, 0, 0, 0) is the
        /// identity quaternion; no normalization is done here.
        /// </summary>
        public Rotation(double w, double x, double y, double z)
        {
            St = "math.Quaternion";
            W = w;
            X = x;
            Y = y;
            Z = z;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("w")]
        public double W { get; set; }
        [JsonProperty("x")]
        public double X { get; set; }
        [JsonProperty("y")]
        public double Y { get; set; }
        [JsonProperty("z")]
        public double Z { get; set; }
    }

    public partial class Sequence : IGeneric
    {
        /// <summary>
        /// Root container: its Name is always "main", while its Id still consumes a counter value,
        /// e.g. "Sequence 0" if it is the first node made.
        /// </summary>
        public Sequence()
        {
            St = "TtSequenceNode";
            Id = "Sequence " + IntCounter.Next.ToString();
            ParentId = "";
            Name = "main";
            NodeDisabled = false;
            Description = "";
            Children = new List<string>();
        }

        /// <summary>
        /// Appends a node's id and stores the node in nodeMap. Unlike AddMove it leaves the child's
        /// ParentId unchanged, so a MotionGroup keeps the parent id given to its constructor.
        /// Dictionary.Add throws if the id is already a key.
        /// </summary>
        public void EnqueueCommand(IGeneric cmd, ref NodeMap nodeMap)
        {
            Children.Add(cmd.Id);
            nodeMap.Add(cmd.Id, cmd);
        }
        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("nodeDisabled")]
        public bool NodeDisabled { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("children")]
        public List<string> Children { get; set; }

    }

    public class LINTarget 
    {
        public LINTarget(Frame frame) {
            St = "robot.CartTarget.Frame";
            Frame = frame;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("frame")]
        public Frame Frame { get; set; }
    }

    public class PTPTarget
    {
        public PTPTarget(Frame frame)
        {
            St = "robot.PtpTarget.Frame";
            Frame = frame;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("frame")]
        public Frame Frame { get; set; }
    }

    /// <summary>
    /// Holds joint angles rather than a Frame.
    /// </summary>
    public class AXISTarget
    {
        public AXISTarget(Angles angles)
        {
            St = "robot.PtpTarget.Joint6";
            Angles = angles;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("angles")]
        public Angles Angles { get; set; }
    }

    /// <summary>
    /// Tool frame reference; both ids default to one fixed global and local pair, and that pair is
    /// used whenever a MotionGroup is built.
    /// </summary>
    public class Tcp
    {
        public Tcp(string globalId = "kuka.worldgraph.schunk-gripper.SchunkGripper/8f91ee47-2f79-4081-9f98-7e0d518433a0", string localId = "1e93c6fb-d642-4f25-8c02-e7d8bffececd")
        {
            St = "geo.FrameRef";
            GlobalId = globalId;
            LocalId = localId;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("globalId")]
        public string GlobalId { get; set; }
        [JsonProperty("localId")]
        public string LocalId { get; set; }
    }

    /// <summary>
    /// Pose made of a translation and a quaternion rotation; LINMove and PTPMove take it as their
    /// target.
    /// </summary>
    public class Transform
    {
        public Transform(Translation translation, Rotation rotation)
        {
            St = "geo.Transform";
            Translation = translation;
            Rotation = rotation;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("translation")]
        public Translation Translation { get; set; }
        [JsonProperty("rotation")]
        public Rotation Rotation { get; set; }
    }

    public class Translation
    {
        public Translation(double x, double y, double z)
        {
            St = "math.Vec3";
            X = x;
            Y = y;
            Z = z;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("x")]
        public double X { get; set; }
        [JsonProperty("y")]
        public double Y { get; set; }
        [JsonProperty("z")]
        public double Z { get; set; }
    }

    /// <summary>
    /// This class and the Tt classes below each hold a version V and the name of a parent type P.
    /// They form a chain: TtWaypointNode and TtWaitNode point to TtNodeBase, TtMoveArmNode and
    /// TtSequenceNode point to TtCompositeNode, which points to TtNodeBase.
    /// </summary>
    public class TtCompositeNode
    {
        public TtCompositeNode()
        {
            V = 0;
            P = "TtNodeBase";
        }

        [JsonProperty("v")]
        public int V { get; set; }
        [JsonProperty("p")]
        public string P { get; set; }
    }

    public class TtMoveArmNode
    {
        public TtMoveArmNode()
        {
            V = 2;
            P = "TtCompositeNode";
        }

        [JsonProperty("v")]
        public int V { get; set; }
        [JsonProperty("p")]
        public string P { get; set; }
    }

    public class TtNodeBase
    {
        public TtNodeBase()
        {
            V = 0;
            // A null P marks the end of the parent chain.
            P = null;
        }

        [JsonProperty("v")]
        public int V { get; set; }
        [JsonProperty("p")]
        public object P { get; set; }
    }

    public class TtSequenceNode
    {
        public TtSequenceNode()
        {
            V = 0;
            P = "TtCompositeNode";
        }

        [JsonProperty("v")]
        public int V { get; set; }
        [JsonProperty("p")]
        public string P { get; set; }
    }

    public class TtWaitNode
    {
        public TtWaitNode()
        {
            V = 1;
            P = "TtNodeBase";
        }

        [JsonProperty("v")]
        public int V { get; set; }
        [JsonProperty("p")]
        public string P { get; set; }
    }

    public class TtWaypointNode
    {
        public TtWaypointNode()
        {
            V = 2;
            P = "TtNodeBase";
        }

        [JsonProperty("v")]
        public int V { get; set; }
        [JsonProperty("p")]
        public string P { get; set; }
    }

    /// <summary>
    /// Has no members, so it is written as {}.
    /// </summary>
    public class Vars
    {
    }

    public partial class Wait : IGeneric
    {
        /// <summary>
        /// Pause node; millis goes into WaitParams unchecked, so zero or negative values pass
        /// through as given.
        /// </summary>
        public Wait(int millis)
        {
            St = "TtWaitNode";
            Id = "Wait " + IntCounter.Next.ToString();
            ParentId = "";
            Name = Id;
            NodeDisabled = false;
            Description = "";
            Params = new WaitParams(millis);
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("nodeDisabled")]
        public bool NodeDisabled { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("params")]
        public WaitParams Params { get; set; }
    }

    public class LINParams
    {
        public LINParams(LINTarget target)
        {
            St = "nodes.MoveSegmentParams.Lin";
            Target = target;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("target")]
        public LINTarget Target { get; set; }
    }

    public class PTPParams
    {
        public PTPParams(PTPTarget target)
        {
            St = "nodes.MoveSegmentParams.Ptp";
            Target = target;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("target")]
        public PTPTarget Target { get; set; }
    }

    /// <summary>
    /// Uses the same params tag as PTPParams; only the AXISTarget tag tells joint targets apart
    /// from Cartesian ones.
    /// </summary>
    public class AXISParams
    {
        public AXISParams(AXISTarget target)
        {
            St = "nodes.MoveSegmentParams.Ptp";
            Target = target;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("target")]
        public AXISTarget Target { get; set; }
    }

    /// <summary>
    /// Duration in milliseconds for a Wait node.
    /// </summary>
    public class WaitParams
    {
        public WaitParams(int millis)
        {
            St = "nodes.WaitParams.Millis";
            Millis = millis;
        }

        [JsonProperty("__st")]
        public string St { get; set; }
        [JsonProperty("millis")]
        public int Millis { get; set; }
    }
}
