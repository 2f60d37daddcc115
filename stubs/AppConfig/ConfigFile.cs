// Stand-in for the maker's AppConfig settings library, written from its callers: sections of
// typed properties with defaults, kept in a plain XML file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace AppConfig
{
    public abstract class ConfigFile
    {
        readonly List<ConfigSection> sections = new List<ConfigSection>();

        protected ConfigFile()
        {
            InitConfig();
        }

        protected abstract string ApplicationName { get; }

        protected virtual void InitConfig()
        {
        }

        protected ConfigSection AddSection(string name, bool hidden, string description)
        {
            ConfigSection section = new ConfigSection(name, description);
            sections.Add(section);
            return section;
        }

        /// <summary>
        /// Reads the values the file holds; a missing file or entry keeps the default.
        /// </summary>
        public virtual void Load(string file)
        {
            if (!File.Exists(file))
                return;
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            foreach (ConfigSection section in sections)
            {
                foreach (ConfigProperty property in section.Properties)
                {
                    XmlNode node = doc.DocumentElement.SelectSingleNode(section.Name + "/" + property.Name);
                    if (node != null)
                        property.StringValue = node.InnerText;
                }
            }
        }

        public virtual void Save(string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(ApplicationName);
            doc.AppendChild(root);
            foreach (ConfigSection section in sections)
            {
                XmlElement element = doc.CreateElement(section.Name);
                element.SetAttribute("description", section.Description);
                foreach (ConfigProperty property in section.Properties)
                    element.AppendChild(doc.CreateElement(property.Name)).InnerText = property.StringValue;
                root.AppendChild(element);
            }
            doc.Save(file);
        }
    }

    public class ConfigSection
    {
        readonly Dictionary<string, ConfigProperty> properties = new Dictionary<string, ConfigProperty>();

        internal ConfigSection(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }
        public string Description { get; private set; }

        internal IEnumerable<ConfigProperty> Properties
        {
            get { return properties.Values; }
        }

        public ConfigProperty this[string name]
        {
            get { return properties[name]; }
        }

        public void AddProperty(string name, Type type, object defaultValue)
        {
            properties[name] = new ConfigProperty(name, type, defaultValue);
        }
    }

    public class ConfigProperty
    {
        readonly Type type;
        object value;

        internal ConfigProperty(string name, Type type, object defaultValue)
        {
            Name = name;
            this.type = type;
            value = defaultValue;
        }

        public string Name { get; private set; }

        public int IntValue
        {
            get { return Convert.ToInt32(value, CultureInfo.InvariantCulture); }
            set { this.value = value; }
        }

        /// <summary>
        /// Text that does not read as the property's type keeps the value it had.
        /// </summary>
        public string StringValue
        {
            get { return Convert.ToString(value, CultureInfo.InvariantCulture); }
            set
            {
                try
                {
                    this.value = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                }
            }
        }
    }
}
