using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// XmlSerializer round trips through strings. Text that is not well-formed XML throws the
/// XmlException that callers catch.
/// </summary>
public static class XMLTools {

	public static string XmlSerializeToString (object objectInstance) {
		XmlSerializer serializer = new XmlSerializer(objectInstance.GetType());
		using (StringWriter writer = new StringWriter()) {
			serializer.Serialize(writer, objectInstance);
			return writer.ToString();
		}
	}

	public static T XmlDeserializeFromString<T> (string objectData) {
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (StringReader reader = new StringReader(objectData)) {
			try {
				return (T)serializer.Deserialize(reader);
			}
			catch (InvalidOperationException e) when (e.InnerException is XmlException) {
				throw e.InnerException;
			}
		}
	}

	/// <summary>
	/// Whether the text's root element is the one T is written as.
	/// </summary>
	public static bool XmlCanDeserializeFromString<T> (string objectData) {
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		using (XmlReader reader = XmlReader.Create(new StringReader(objectData))) {
			return serializer.CanDeserialize(reader);
		}
	}
}
