/*
 * Converts objects to and from byte arrays in binary, XML or JSON through in-memory streams. Bytes
 * from a To method are read back by the matching From method with the same type argument.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Newtonsoft.Json;

public class SerializationUtil
{
    /// <summary>  
    /// 从二进制数据文件中反序列化出对象  
    /// </summary>  
    /// <param name="bytes">a byte array</param>  
    /// <typeparam name="T">反序列化出的对象类型</typeparam>  
    /// <returns>被反序列化的对象</returns>  
    public static T FromBinary<T>(byte[] bytes)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (MemoryStream sr = new MemoryStream(bytes))
        {
            // The cast throws if the stream holds an object of another type.
            return (T)bf.Deserialize(sr);
        }
    }

    public static T FromXml<T>(byte[] bytes)
    {
        XmlSerializer sr = new XmlSerializer(typeof(T));
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // A document containing a DTD makes the reader throw, and with no resolver set, no
            // external resources are fetched.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                return (T)sr.Deserialize(reader);
            }
        }
    }

    public static T FromJson<T>(byte[] bytes)
    {
        JsonSerializer sr = new JsonSerializer();
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            using (TextReader reader = new StreamReader(stream))
            {
                // StreamReader detects encoding from a byte order mark and otherwise reads UTF-8,
                // which matches the UTF-8 StreamWriter used by ToJson.
                return (T)sr.Deserialize(reader, typeof(T));
            }
        }
    }

    /// <summary>  
    /// 将一个对象序列化为二进制数组  
    /// </summary>  
    /// <param name="data">对象</param>  
    /// <returns>序列化后的二进制数组</returns>  
    public static byte[] ToBinary(object data)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (MemoryStream sw = new MemoryStream())
        {
            bf.Serialize(sw, data);
            return sw.ToArray();
        }
    }

    public static byte[] ToXml(object data)
    {
        // Serializes using the runtime type, so FromXml must be given that same type to read the
        // bytes back.
        XmlSerializer sw = new XmlSerializer(data.GetType());
        using (MemoryStream stream = new MemoryStream())
        {
            sw.Serialize(stream, data);
            return stream.ToArray();
        }
    }

    public static byte[] ToJson(object data)
    {
        JsonSerializer sw = new JsonSerializer();
        using (MemoryStream stream = new MemoryStream())
        {
            using (TextWriter writer = new StreamWriter(stream))
            {
                sw.Serialize(writer, data);
                // StreamWriter buffers its output, so without this flush the array could come back
                // empty or cut short.
                writer.Flush();
                return stream.ToArray();
            }
        }
    }

}
