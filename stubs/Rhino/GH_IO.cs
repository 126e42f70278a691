// Stand-in for GH_IO (the CAD host's archive library): only the members this plug-in calls, archives kept in memory.
using System.Collections.Generic;
using GH_IO.Serialization;

namespace GH_IO
{
    /// <summary>An object that can write itself to an archive and read itself back.</summary>
    public interface GH_ISerializable
    {
        bool Write(GH_IWriter writer);
        bool Read(GH_IReader reader);
    }
}

namespace GH_IO.Serialization
{
    public interface GH_IReader
    {
        string GetString(string name);
        bool TryGetBoolean(string name, ref bool value);
    }

    public interface GH_IWriter
    {
        void SetString(string name, string value);
        void SetBoolean(string name, bool value);
    }

    /// <summary>A named archive chunk held in memory; one object writes into it and reads back from it.</summary>
    public class GH_Chunk : GH_IReader, GH_IWriter
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public GH_Chunk(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public void SetString(string name, string value) => items[name] = value;

        public void SetBoolean(string name, bool value) => items[name] = value;

        public string GetString(string name)
        {
            return items.TryGetValue(name, out var value) ? value as string : null;
        }

        public bool TryGetBoolean(string name, ref bool value)
        {
            if (items.TryGetValue(name, out var item) && item is bool b)
            {
                value = b;
                return true;
            }
            return false;
        }
    }
}
