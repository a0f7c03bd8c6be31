using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace LorvaLin.PRC_Classes
{
    /// <summary>Base of every command payload; PRC_CommandData.cmdpayload holds one of them.</summary>
    public abstract class PRC_CommandPayload
    {
        /// <summary>The command as one line of text.</summary>
        public abstract string AsString { get; }
    }

    /// <summary>Custom KRL text, inserted into the program as it is.</summary>
    public class PRC_KRL : PRC_CommandPayload
    {
        public string krlcmd;
        public int id;
        public int hash;
        /// <summary>
        /// Both states start as new objects, so a command built through the constructor below still
        /// has them.
        /// </summary>
        public PRC_IOState iostate = new PRC_IOState();
        public PRC_ToolState toolstate = new PRC_ToolState();

        /// <summary>
        /// Newtonsoft.Json builds the object through this constructor. iostate and toolstate are
        /// not among its parameters.
        /// </summary>
        [JsonConstructor]
        public PRC_KRL(string krlcmd, int id, int hash)
        {
            this.krlcmd = krlcmd;
            this.id = id;
            this.hash = hash;
        }

        public PRC_KRL(PRC_KRL ToClone)
        {
            krlcmd = ToClone.krlcmd;
            id = ToClone.id;
            hash = ToClone.hash;
            iostate = ToClone.iostate == null ? null : new PRC_IOState(ToClone.iostate);
            toolstate = ToClone.toolstate == null ? null : new PRC_ToolState(ToClone.toolstate);
        }

        public int PRC_KRLHash() => (krlcmd + id.ToString()).GetHashCode();
        public override string AsString => "KRL: " + krlcmd;
    }

    /// <summary>Digital and analog output values.</summary>
    public class PRC_IOCmd : PRC_CommandPayload
    {
        public PRC_IOState iostate;

        [JsonConstructor]
        public PRC_IOCmd(PRC_IOState iostate) { this.iostate = iostate; }
        public PRC_IOCmd(PRC_IOCmd ToClone) { iostate = ToClone.iostate == null ? null : new PRC_IOState(ToClone.iostate); }

        /// <summary>
        /// A missing state or io map hashes to 0. Otherwise the pairs are joined as "key=value" in
        /// the map's enumeration order, then combined with cont.
        /// </summary>
        public int PRC_IOHash() => iostate == null || iostate.iodata == null ? 0
            : string.Join(";", iostate.iodata.Select(kv => kv.Key + "=" + kv.Value)).GetHashCode() ^ iostate.iodata.cont.GetHashCode();
        /// <summary>
        /// Positive keys print as digital outputs, and all others as analog with the sign dropped,
        /// e.g. key -3 with value 5 prints "ANOUT 3=5".
        /// </summary>
        public override string AsString => "IO: " + (iostate?.iodata == null ? "" : string.Join(", ", iostate.iodata.Select(kv => (kv.Key > 0 ? "OUT " : "ANOUT ") + System.Math.Abs(kv.Key) + "=" + kv.Value)));
    }

    /// <summary>Changes the active tool (tool null: only the tool state changes).</summary>
    public class PRC_ChangeTool : PRC_CommandPayload
    {
        public PRC_ToolData tool;
        public int state;

        [JsonConstructor]
        public PRC_ChangeTool(PRC_ToolData tool, int state) { this.tool = tool; this.state = state; }
        public PRC_ChangeTool(PRC_ChangeTool ToClone)
        {
            // A null tool, meaning only the state changes, stays null in the copy.
            tool = ToClone.tool == null ? null : new PRC_ToolData(ToClone.tool);
            state = ToClone.state;
        }

        public override string AsString => "TOOL: " + (tool?.toolname ?? "state") + " | " + state;
    }

    /// <summary>A team synchronisation point between two robots.</summary>
    public class PRC_RTCMD : PRC_CommandPayload
    {
        public PRC_RTSyncType synctype;
        public string RTID;
        public int thisrob;
        public int otherrob;

        [JsonConstructor]
        public PRC_RTCMD(PRC_RTSyncType synctype, string RTID, int thisrob, int otherrob)
        {
            this.synctype = synctype;
            this.RTID = RTID;
            this.thisrob = thisrob;
            this.otherrob = otherrob;
        }

        public PRC_RTCMD(PRC_RTCMD ToClone) : this(ToClone.synctype, ToClone.RTID, ToClone.thisrob, ToClone.otherrob) { }

        /// <summary>
        /// The "/" keeps robot pairs apart, e.g. 1 and 23 give "1/23" while 12 and 3 give "12/3".
        /// </summary>
        public int PRC_RTCMDHash() => (synctype.ToString() + RTID + thisrob + "/" + otherrob).GetHashCode();
        public override string AsString => "SYNC: " + synctype + " " + RTID;
    }

    /// <summary>A group of commands that RunPRC expands in place.</summary>
    public class PRC_CMDCollector : PRC_CommandPayload
    {
        public List<PRC_CommandData> cmds;
        public string tag;

        [JsonConstructor]
        public PRC_CMDCollector(List<PRC_CommandData> cmds, string tag)
        {
            this.cmds = cmds;
            this.tag = tag;
        }

        public PRC_CMDCollector(PRC_CMDCollector ToClone)
        {
            // Each command is copied through PRC_CommandData's copy constructor, so the group can
            // change without touching the source list.
            cmds = ToClone.cmds?.Select(c => new PRC_CommandData(c)).ToList();
            tag = ToClone.tag;
        }

        public override string AsString => "GROUP: " + tag + " | " + (cmds?.Count ?? 0) + " commands";

        public int PRC_CMDCollectorHash()
        {
            // A null tag hashes like an empty one. Each command folds in as h * 31 plus c.hash, so
            // reordering the commands changes the result. int overflow wraps.
            int h = (tag ?? "").GetHashCode();
            if (cmds != null)
                foreach (var c in cmds) h = h * 31 + c.hash;
            return h;
        }
    }
}
