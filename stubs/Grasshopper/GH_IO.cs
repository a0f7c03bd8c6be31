// Stand-in for the host program's file archive (GH_IO.Serialization): a key/value archive, so
// that what a component or parameter writes can be read back.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GH_IO.Serialization
{
    public interface GH_IWriter
    {
        void SetBoolean(string key, bool value);
        void SetInt32(string key, int value);
        void SetDouble(string key, double value);
        void SetString(string key, string value);
    }

    public interface GH_IReader
    {
        bool GetBoolean(string key);
        int GetInt32(string key);
        double GetDouble(string key);
        string GetString(string key);
        bool ItemExists(string key);
    }

    /// <summary>One archive chunk: values by key. Reading a key that was never written throws.</summary>
    public class GH_LooseChunk : GH_IWriter, GH_IReader
    {
        readonly Dictionary<string, string> items = new Dictionary<string, string>();
        public GH_LooseChunk(string name) { Name = name; }
        public string Name { get; }
        public int ItemCount => items.Count;

        public void SetBoolean(string key, bool value) => items[key] = value ? "true" : "false";
        public void SetInt32(string key, int value) => items[key] = value.ToString(CultureInfo.InvariantCulture);
        public void SetDouble(string key, double value) => items[key] = value.ToString("R", CultureInfo.InvariantCulture);
        public void SetString(string key, string value) => items[key] = value;

        public bool ItemExists(string key) => items.ContainsKey(key);
        string Get(string key) => items.TryGetValue(key, out var v) ? v : throw new KeyNotFoundException("No archive item named " + key);
        public bool GetBoolean(string key) => Get(key) == "true";
        public int GetInt32(string key) => int.Parse(Get(key), CultureInfo.InvariantCulture);
        public double GetDouble(string key) => double.Parse(Get(key), CultureInfo.InvariantCulture);
        public string GetString(string key) => Get(key);
    }
}
