/*
 * Saves a ConfigDictionary as indented UTF-8 XML without a byte order mark: a root element holding
 * one item element per entry, with the key and value as attributes.
 */
using System.Text;
using System.Xml;
using LibPluginInterface;

namespace BomEasySettingWizard
{
    /// <summary>
    /// Writes a ConfigDictionary as the config XML that ConfigDictionary.ReadXml reads.
    /// </summary>
    internal static class BomXml
    {
        public static void Write(ConfigDictionary config, string path)
        {
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = new UTF8Encoding(false);
            // XmlWriter.Create replaces any file already at path; the using block flushes and
            // closes it even when writing throws.
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(ConfigDictionary.RootElement);
                foreach (var pair in config.Config)
                {
                    writer.WriteStartElement(ConfigDictionary.ItemElement);
                    writer.WriteAttributeString(ConfigDictionary.KeyAttribute, pair.Key);
                    // A null value is written as an empty attribute rather than omitted.
                    writer.WriteAttributeString(ConfigDictionary.ValueAttribute, pair.Value ?? "");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }
    }
}
