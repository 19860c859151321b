/*
 * Lets a generic dictionary pass through XmlSerializer by writing each entry as an item element
 * that holds a key element and a value element, each serialized with its own XmlSerializer, and by
 * reading that same layout back into the dictionary.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SerializationTools
{
    /// <summary>A dictionary that XmlSerializer can write and read: one item element (key, value) per entry.</summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keys = new XmlSerializer(typeof(TKey)), values = new XmlSerializer(typeof(TValue));
            // This must be checked before Read moves past the start tag; an empty wrapper element
            // has no end tag, so the method returns without calling ReadEndElement.
            bool empty = reader.IsEmptyElement;
            reader.Read();
            if (empty)
                return;
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");
                reader.ReadStartElement("key");
                TKey key = (TKey)keys.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement("value");
                TValue value = (TValue)values.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadEndElement();
                // Add throws on a key already present, so a document with duplicate keys fails
                // instead of overwriting; MoveToContent then skips whitespace so the loop test
                // sees the next item or the wrapper's end.
                Add(key, value);
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keys = new XmlSerializer(typeof(TKey)), values = new XmlSerializer(typeof(TValue));
            foreach (KeyValuePair<TKey, TValue> entry in this)
            {
                writer.WriteStartElement("item");
                writer.WriteStartElement("key");
                keys.Serialize(writer, entry.Key);
                writer.WriteEndElement();
                writer.WriteStartElement("value");
                values.Serialize(writer, entry.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
    }
}
