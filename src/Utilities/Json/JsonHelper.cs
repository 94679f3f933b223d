/*
 * Converts objects to and from JSON text with DataContractJsonSerializer over UTF-8 memory
 * streams, checking the type first. The check lets strings, decimals, primitives, enums, byte
 * arrays, dates, date offsets and time spans through, follows arrays to their element type, and
 * otherwise requires [DataContract] on the type, throwing if it is absent.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace com.minera.Mvvm.Utilities.Json
{
    public class JsonHelper
    {
        public static string Serialize(object obj)
        {
            // Checks and serializes by the runtime type, not the declared one; a null obj throws
            // NullReferenceException here.
            EnsureHasDataContractAttribute(obj.GetType());

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType());

            using (MemoryStream ms = new MemoryStream())
            {
                serializer.WriteObject(ms, obj);

                byte[] serializedData = ms.ToArray();
                return Encoding.UTF8.GetString(serializedData, 0, serializedData.Length);
            }
        }

        public static object Deserialize(string text, Type type)
        {
            EnsureHasDataContractAttribute(type);

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(type);

            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            {
                return serializer.ReadObject(ms);
            }
        }

        public static T DeserializeObject<T>(string text)
        {
            return (T)Deserialize(text, typeof(T));
        }

        private static void EnsureHasDataContractAttribute(Type attributeHolder)
        {
            if (attributeHolder == typeof(string))
            {
                return;
            }

            if (attributeHolder == typeof(decimal))
            {
                return;
            }

            if (attributeHolder.GetTypeInfo().IsPrimitive)
            {
                return;
            }

            if (attributeHolder.GetTypeInfo().IsEnum)
            {
                return;
            }

            if (attributeHolder == typeof(Byte[]))
            {
                return;
            }

            if (attributeHolder == typeof(DateTime) ||
                attributeHolder == typeof(DateTimeOffset))
            {
                return;
            }

            if (attributeHolder == typeof(TimeSpan))
            {
                return;
            }

            // Non-null for array types, so int[][] recurses twice down to int; a generic
            // collection is not an array and passes only if it carries the attribute.
            Type elementType = attributeHolder.GetElementType();
            if (elementType != null)
            {
                EnsureHasDataContractAttribute(elementType);
                return;
            }

            // Only the top-level type is checked; the types of its members are not.
            if (attributeHolder.GetTypeInfo().GetCustomAttribute(typeof(DataContractAttribute)) != null)
            {
                return;
            }

            // Pauses an attached debugger at the rejected type before the exception is thrown.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }

            throw new Exception("Missing [DataContract] for " + attributeHolder.ToString());
        }
    }
}
