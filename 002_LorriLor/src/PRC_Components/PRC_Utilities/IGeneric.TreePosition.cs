using Newtonsoft.Json;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    // The tree position of each program node: its own id and the id of the node it sits under.
    public partial class MotionGroup
    {
        /// <summary>
        /// The JSON key strings are the saved format. The property can be renamed, but changing the
        /// attribute string stops older files from filling it.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// Every node class here repeats the same two keys, so all node types share one shape for
        /// their tree links.
        /// </summary>
        [JsonProperty("parentId")]
        public string ParentId { get; set; }
    }

    public partial class LINMove
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("parentId")]
        public string ParentId { get; set; }
    }

    public partial class PTPMove
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("parentId")]
        public string ParentId { get; set; }
    }

    public partial class AXISMove
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("parentId")]
        public string ParentId { get; set; }
    }

    public partial class Sequence
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("parentId")]
        public string ParentId { get; set; }
    }

    public partial class Wait
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("parentId")]
        public string ParentId { get; set; }
    }
}
