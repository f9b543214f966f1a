using System.Collections.Concurrent;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace RALDATIA.Common;

/// <summary>
/// XmlSerializer helpers. Reading from an XElement takes the element's own name as the root, so an
/// options element of any name fills the options class.
/// </summary>
public static class XmlSerializator
{
	private static readonly ConcurrentDictionary<(Type, string), XmlSerializer> Serializers = new();

	private static XmlSerializer GetSerializer(Type type, string rootName = null)
	{
		return Serializers.GetOrAdd((type, rootName), key => key.Item2 == null
			? new XmlSerializer(key.Item1)
			: new XmlSerializer(key.Item1, new XmlRootAttribute(key.Item2)));
	}

	public static string Serialize(object obj)
	{
		var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
		var builder = new StringBuilder();
		using (var writer = XmlWriter.Create(builder, settings))
		{
			GetSerializer(obj.GetType()).Serialize(writer, obj);
		}

		return builder.ToString();
	}

	public static XElement SerializeToXElement(object obj)
	{
		var document = new XDocument();
		using (var writer = document.CreateWriter())
		{
			GetSerializer(obj.GetType()).Serialize(writer, obj);
		}

		return document.Root;
	}

	/// <summary>
	/// The stream is positioned at its start.
	/// </summary>
	public static Stream SerializeToStream(this object obj)
	{
		var stream = new MemoryStream();
		GetSerializer(obj.GetType()).Serialize(stream, obj);
		stream.Seek(0, SeekOrigin.Begin);
		return stream;
	}

	public static T Deserialize<T>(this Stream stream)
	{
		return (T)GetSerializer(typeof(T)).Deserialize(stream);
	}

	public static T Deserialize<T>(this XElement element)
	{
		using var reader = element.CreateReader();
		return (T)GetSerializer(typeof(T), element.Name.LocalName).Deserialize(reader);
	}

	public static T Deserialize<T>(this string xml)
	{
		var element = XElement.Parse(xml);
		return element.Deserialize<T>();
	}
}
