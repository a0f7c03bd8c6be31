using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LorvaLin.NetCoreAux.IO;
using LorvaLin.PRC_Classes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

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
            NullValueHandling = NullValueHandling.Include,
            ContractResolver = new CommandFieldsResolver()
        };

        /// <summary>PRC_CommandData's typed payload properties are views of cmdpayload: only its fields are written and read.</summary>
        class CommandFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                base.GetSerializableMembers(objectType).Where(m => objectType != typeof(PRC_CommandData) || m is FieldInfo).ToList();
        }

        public static string Serialize(this List<PRC_CommandData> cmds) =>
            PRC_Serializer.CompressString(JsonConvert.SerializeObject(cmds, JsonSettings));

        public static List<PRC_CommandData> Deserialize(this string text) =>
            JsonConvert.DeserializeObject<List<PRC_CommandData>>(PRC_Serializer.DecompressString(text), JsonSettings);
    }
}
