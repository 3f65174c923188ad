/*
 * Turns an object into XML text with DataContractSerializer under the object's runtime type, and
 * reads such text back as T.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Xml;

// [Serializable] 객체의 모든 필드를 XML 문자열로
public static class Serializer {
	public static string ObjectToStringSerialize(object obj) {
		StringWriter writer = new StringWriter();
		// The XmlWriter is disposed before ToString so that its buffered XML reaches the
		// StringWriter.
		using(XmlWriter xmlWriter = XmlWriter.Create(writer)) {
			new DataContractSerializer(obj.GetType()).WriteObject(xmlWriter, obj);
		}
		return writer.ToString();
	}

	public static T Deserialize<T>(string data) {
		using(XmlReader xmlReader = XmlReader.Create(new StringReader(data))) {
			return (T)new DataContractSerializer(typeof(T)).ReadObject(xmlReader);
		}
	}
}
