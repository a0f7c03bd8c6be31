using System.Collections.Generic;
using LorvaLin.NetCoreAux.IO;
using LorvaLin.PRC_Classes;
using Newtonsoft.Json;

namespace LorvaLin.ExtensionMethods
{
    /// <summary>
    /// The core's command serialiser: JSON (payload types named) packed with PRC_Serializer's
    /// gzip/base64 form.
    /// </summary>
    public static class PRC_SerializeExtensions
    {
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            NullValueHandling = NullValueHandling.Ignore
        };

        public static string Serialize(this List<PRC_CommandData> cmds) =>
            PRC_Serializer.CompressString(JsonConvert.SerializeObject(cmds, JsonSettings));

        public static List<PRC_CommandData> Deserialize(this string text) =>
            JsonConvert.DeserializeObject<List<PRC_CommandData>>(PRC_Serializer.DecompressString(text), JsonSettings);
    }
}
