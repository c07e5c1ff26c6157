/*
 * Converts a value of T to and from a UTF-8 JSON string with DataContractJsonSerializer, so T must
 * be serializable by that serializer. Each call builds its own serializer and works through an
 * in-memory stream; nothing is shared between calls.
 */
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;

namespace ALNOFEN.Kinect.SkeletonTracker.Utils
{
    /// <summary>
    /// Reads and writes a [DataContract] class as one line of UTF-8 JSON.
    /// </summary>
    public static class JsonSerializer<T>
    {
        public static string ToJson(T obj)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                // ToArray copies every byte written, whatever the stream position, so the string
                // needs no rewind first.
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson(string json)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
