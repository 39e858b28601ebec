/*
 * Converts values to and from JSON text with DataContractJsonSerializer, going through an
 * in-memory stream and UTF-8 both ways; the pipe server uses Deserialize to turn each incoming
 * request string into a PipeRequest.
 */
namespace A {
    using System.IO;
    using System.Runtime.Serialization.Json;
    using System.Text;
    
    public class JsonHelper {
        
        public JsonHelper() {
        }
        
        public static string Serialize<T>(T value) {
            MemoryStream stream = new MemoryStream();
            try {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
                serializer.WriteObject(stream, value);
                // ToArray copies the whole written buffer no matter where WriteObject left the
                // stream position.
                byte[] bytes = stream.ToArray();
                return Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            finally {
                if ((stream != null)) {
                    stream.Dispose();
                }
            }
        }
        
        public static T Deserialize<T>(string json) {
            // json must not be null, since Encoding.GetBytes throws on a null string.
            MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json));
            try {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
                return ((T)(serializer.ReadObject(stream)));
            }
            finally {
                if ((stream != null)) {
                    stream.Dispose();
                }
            }
        }
    }
}
