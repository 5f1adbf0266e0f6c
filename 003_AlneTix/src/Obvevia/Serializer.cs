using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters.Soap;

namespace Obvevia
{
    /// <summary>
    /// Saves objects to files or bytes and reads them back, in binary or SOAP form.
    /// </summary>
    public class Serializer
    {
        private static IFormatter GetFormatter(bool isBinary)
        {
            return isBinary ? (IFormatter)new BinaryFormatter() : new SoapFormatter();
        }

        public static void SerializeObject(object obj, string fileName, bool isBinary)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                GetFormatter(isBinary).Serialize(stream, obj);
            }
        }

        public static object DeSerializeObject(string fileName, bool isBinary)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return GetFormatter(isBinary).Deserialize(stream);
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
