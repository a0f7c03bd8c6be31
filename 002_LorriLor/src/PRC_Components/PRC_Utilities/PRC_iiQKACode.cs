/*
 * Turns a list of Grasshopper planes into a JSON program tree, returns it as text and also copies
 * it to the Windows clipboard. The component reads the planes and hands them to
 * iiQKACore.BuildiiQKA. That method builds one sequence, then a motion group holding a fixed joint
 * move and a point-to-point move to the first plane, then "Toolpath" motion groups of linear moves
 * through every plane. Plane origins are divided by 1000, and orientations become quaternions
 * passed in W, X, Y, Z order. One NodeMap collects every node through ref arguments and is finally
 * wrapped in Root for serialization.
 */
using Grasshopper.Kernel;
using LorriLor.PRC_GH_Methods;
using Newtonsoft.Json;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    /// <summary>
    /// iiQKACode
    /// </summary>
    public class PRC_iiQKACode : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the PRC_iiQKACode class.
        /// </summary>
        public PRC_iiQKACode()
          : base("iiQKA", "iiQKA",
              "Creates a JSON file for iiQKA.",
              "KUKA|prc", "07 | Internal")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter("Frames", "FRAMES", "Frames.", GH_ParamAccess.list);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Serialized Commands", "TXT", "Serialized Commands", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Plane> pln = new List<Plane>();

            // The list stays empty if the input has no planes, and BuildiiQKA reads the first
            // element.
            DA.GetDataList(0, pln);

            string iiqkacode = iiQKACore.BuildiiQKA(pln);
            DA.SetData(0, iiqkacode);
        }

        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetInternalComponentExposure(GH_Exposure.secondary);
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return LorriLor.Properties.Resources.prctag;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{0ae0cea5-3e0b-4322-999e-da8c4767b428}"); }
        }
    }
    public class iiQKACore
    {
        /// <summary>
        /// plns must hold at least one plane, because plns[0] is read for the start pose before any
        /// loop runs.
        /// </summary>
        public static string BuildiiQKA(List<Plane> plns)
        {
            var plane0 = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(plns[0]).ToQuaternion();

            // Every AddMove and EnqueueCommand call below receives this same map by ref, and the
            // map is what gets serialized, so all nodes must be registered through it.
            NodeMap nodeMap = new NodeMap();
            Sequence sequence = new Sequence();
            nodeMap.Add(sequence.Id, sequence);
            // The group is tied to its sequence through sequence.Id, so the sequence has to exist
            // and be added to the map first.
            var mg = new MotionGroup(sequence.Id, "Joint", 0.5, 0.5);
            // These joint values are constant, so every generated program opens with the same
            // joint move whatever planes are given.
            var axismove = new AXISMove(new Angles(0.43, -1.10, 0.74, -0.40, 0.97, 0.14));
            var ptpmove= new PTPMove(new Transform(new Translation
            (plns[0].OriginX / 1000, plns[0].OriginY / 1000, plns[0].OriginZ / 1000), 
            new Rotation(plane0.W, plane0.X, plane0.Y, plane0.Z)));
            // Moves are added in order, so the joint move comes before the point-to-point move to
            // the first plane.
            mg.AddMove(axismove, ref nodeMap);
            mg.AddMove(ptpmove, ref nodeMap);


            sequence.EnqueueCommand(mg, ref nodeMap);

            // Linear moves go into a separate group, and the first plane is visited again here by
            // a linear move after the point-to-point move.
            var mg2 = new MotionGroup(sequence.Id, "Toolpath", 1, 1);

            // The counter is incremented before the check, so the first group gets 9 moves and
            // later groups 10; with 25 planes the groups hold planes 1-9, 10-19 and 20-25.
            int i = 0;

            foreach(Plane pln in plns)
            {
                i++;
                if (i > 9)
                {
                    // The full group is enqueued before the current plane is added, and that plane
                    // then starts the new group with the counter reset to 0.
                    sequence.EnqueueCommand(mg2, ref nodeMap);

                    mg2 = new MotionGroup(sequence.Id, "Toolpath", 1, 1);
                    i = 0;
                }

                var plan_temp = pln;
                var plane = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(plan_temp).ToQuaternion();

                var linmove = new LINMove(new Transform(new Translation
                    (plan_temp.OriginX / 1000, plan_temp.OriginY / 1000, plan_temp.OriginZ / 1000),
                    new Rotation(plane.W, plane.X, plane.Y, plane.Z)));

                mg2.AddMove(linmove, ref nodeMap);
            }

            // The last, partly filled group is only enqueued here; with 9 or fewer planes this is
            // the sole toolpath group.
            sequence.EnqueueCommand(mg2, ref nodeMap);

            string serializedframes = JsonConvert.SerializeObject(new Root(nodeMap));
            // The clipboard's previous contents are replaced with the same JSON that is returned.
            Clipboard.SetText(serializedframes);
            return serializedframes;
        }
    }
    /// <summary>
    /// Serialized as an object tagged "__st": "robot.Joint6" with six joint values j1 to j6,
    /// exactly as passed in.
    /// </summary>
    public class Angles
    {
        public Angles(
            double j1,
            double j2,
            double j3,
            double j4,
            double j5,
            double j6
            )
        {
            St = "robot.Joint6";
            J1 = j1;
            J2 = j2;
            J3 = j3;
            J4 = j4;
            J5 = j5;
            J6 = j6;
        }
        [JsonProperty("__st")]
        public string St { get; set; }

        [JsonProperty("j1")]
        public double J1 { get; set; }

        [JsonProperty("j2")]
        public double J2 { get; set; }

        [JsonProperty("j3")]
        public double J3 { get; set; }

        [JsonProperty("j4")]
        public double J4 { get; set; }

        [JsonProperty("j5")]
        public double J5 { get; set; }

        [JsonProperty("j6")]
        public double J6 { get; set; }
    }


    /// <summary>
    /// Root-level tree data whose id and "__st" tag are the same fixed strings for every output,
    /// with an empty ProgramVars instance.
    /// </summary>
    public class Data
    {
        public Data(NodeMap nodeMap)
        {
            St = "ProgramTree";
            NodeMap = nodeMap;
            Id = "a75ba861-dbf6-4b21-b13f-a96dae94f0fe";
            ProgramVars = new ProgramVars();
        }
        [JsonProperty("__st")]
        public string St { get; set; }

        [JsonProperty("nodeMap")]
        public NodeMap NodeMap { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("programVars")]
        public ProgramVars ProgramVars { get; set; }
    }
    /// <summary>
    /// A frame always parented to the same fixed scene root reference, with an empty description
    /// and a single-space calibration entry.
    /// </summary>
    public class Frame
    {
        public Frame(Transform transform)
        {
            St = "geo.Frame";
            Parent = new Parent
            {
                St = "geo.FrameRef",
                GlobalId = "kuka.worldgraph.scene.Scene/309cd8dd-ac8f-44ff-bb91-74cd8cf620d0",
                LocalId = "root"
            };
            Description = "";
            Transform = transform;
            // The number comes from IntCounter.Next, so frame names depend on that counter's state
            // when the frame is built.
            Name = "Frame " + IntCounter.Next.ToString();
            Calibration = new List<string> { " " };
        }

        [JsonProperty("__st")]
        public string St { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("parent")]
        public Parent Parent { get; set; }

        [JsonProperty("transform")]
        public Transform Transform { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("calibration")]
        public List<string> Calibration { get; set; }

    }


    /// <summary>
    /// Serialized as "v": 0 and, under default Newtonsoft settings, "p": null.
    /// </summary>
    public class LocalVars
    {
        public LocalVars()
        {
            V = 0;
            P = null;
        }
        [JsonProperty("v")]
        public int V { get; set; }

        [JsonProperty("p")]
        public object P { get; set; }
    }


    /// <summary>
    /// Bundles one default instance of each node-type class, with JSON keys matching the property
    /// names.
    /// </summary>
    public class Manifest
    {
        public Manifest()
        {
            ProgramTree = new ProgramTree();
            TtSequenceNode = new TtSequenceNode();
            TtCompositeNode = new TtCompositeNode();
            TtNodeBase = new TtNodeBase();
            TtWaypointNode = new TtWaypointNode();
            TtMoveArmNode = new TtMoveArmNode();
            TtWaitNode = new TtWaitNode();
            LocalVars = new LocalVars();
        }
        [JsonProperty("ProgramTree")]
        public ProgramTree ProgramTree { get; set; }

        [JsonProperty("TtSequenceNode")]
        public TtSequenceNode TtSequenceNode { get; set; }

        [JsonProperty("TtCompositeNode")]
        public TtCompositeNode TtCompositeNode { get; set; }

        [JsonProperty("TtNodeBase")]
        public TtNodeBase TtNodeBase { get; set; }

        [JsonProperty("TtWaypointNode")]
        public TtWaypointNode TtWaypointNode { get; set; }

        [JsonProperty("TtMoveArmNode")]
        public TtMoveArmNode TtMoveArmNode { get; set; }

        [JsonProperty("TtWaitNode")]
        public TtWaitNode TtWaitNode { get; set; }

        [JsonProperty("LocalVars")]
        public LocalVars LocalVars { get; set; }
    }
}
