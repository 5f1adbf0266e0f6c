using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Obvevia
{
    /// <summary>
    /// Saves objects to files or bytes and reads them back, in binary form.
    /// </summary>
    public class Serializer
    {
        public static void SerializeObject(object obj, string fileName, bool isBinary)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                new BinaryFormatter().Serialize(stream, obj);
            }
        }

        public static object DeSerializeObject(string fileName, bool isBinary)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }

        public static byte[] SerializeToBytes(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        public static object DeserializeFromBytes(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
