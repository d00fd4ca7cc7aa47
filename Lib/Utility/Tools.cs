/*
 * Deep-copies an object by serializing it into memory and deserializing it again, so every type in
 * its graph must be [Serializable].
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Utility
{
    public static class Tools
    {
        /// <summary>
        /// Deep copy of a [Serializable] object
        /// </summary>
        public static T CloneObject<T>(T obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, obj);
                // Rewinding is needed, since after Serialize the position sits at the end and
                // Deserialize would find nothing to read.
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
