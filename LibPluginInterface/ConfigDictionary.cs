using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace LibPluginInterface
{
    /// <summary>
    /// Key/value settings of one config XML file:
    /// &lt;config&gt;&lt;add key="K" value="V"/&gt;...&lt;/config&gt;
    /// </summary>
    public class ConfigDictionary
    {
        /// <summary>
        /// The settings. Reading a key that is not there gives "".
        /// </summary>
        public class ConfigItems : Dictionary<string, string>
        {
            public new string this[string key]
            {
                get
                {
                    string value;
                    return TryGetValue(key, out value) && value != null ? value : "";
                }
                set { base[key] = value; }
            }
        }

        public const string RootElement = "config";
        public const string ItemElement = "add";
        public const string KeyAttribute = "key";
        public const string ValueAttribute = "value";

        private readonly ConfigItems _config = new ConfigItems();

        public ConfigItems Config
        {
            get { return _config; }
        }

        /// <summary>Adds every add element of the document; a later key replaces an earlier one.</summary>
        public void ReadXml(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Name == ItemElement)
                {
                    string key = reader.GetAttribute(KeyAttribute);
                    if (key != null)
                    {
                        _config[key] = reader.GetAttribute(ValueAttribute) ?? "";
                    }
                }
            }
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            foreach (var pair in _config)
            {
                text.AppendLine(pair.Key + "=" + pair.Value);
            }
            return text.ToString();
        }
    }
}
