using System.IO;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace VeltaLio.GHGoo.Tools
{
    /// <summary>
    /// Deep copies for the Duplicate methods of the goo types: the copy shares no object with the
    /// source. A null source gives null.
    /// </summary>
    public static class DeepCopyHelper
    {
        /// <summary>
        /// Copies through a Newtonsoft JSON round trip, so every public read/write property is copied.
        /// </summary>
        public static T DeepCopyJson<T>(this T source)
        {
            if (source == null)
            {
                return default;
            }

            string json = JsonConvert.SerializeObject(source);
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Copies through a DataContractSerializer round trip, for the check result types.
        /// </summary>
        public static T DeepCopyOfDataContract<T>(this T source)
        {
            if (source == null)
            {
                return default;
            }

            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, source);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
