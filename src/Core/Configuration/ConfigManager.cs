using System;
using System.IO;
using System.Xml.Serialization;
using BelneVo.Core.Classes;

namespace BelneVo.Core.Configuration
{
    /// <summary>
    /// Loads and saves a configuration as an XML file, with every extension type known to the
    /// serializer.
    /// </summary>
    public class ConfigManager<T> where T : Config
    {
        private readonly Type[] _extraTypes;

        /// <param name="extraTypes">The serializer's extra types; null for every extension type.</param>
        public ConfigManager(Type[] extraTypes)
        {
            _extraTypes = extraTypes ?? Extension.GetTypes().ToArray();
        }

        public virtual string FileNameFilter
        {
            get { return "All files (*.*)|*.*"; }
        }

        public T Load(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
            {
                return (T) new XmlSerializer(typeof (T), _extraTypes).Deserialize(stream);
            }
        }

        public void Save(T config, string fileName)
        {
            using (var stream = File.Create(fileName))
            {
                new XmlSerializer(typeof (T), _extraTypes).Serialize(stream, config);
            }
        }
    }
}
