/*
 * Maps a source field name to a target name, with a list type that looks targets up and adds
 * pairs.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace BelneVo.Importer
{
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class PropertyMapping
    {
        [XmlAttribute]
        public string Source { get; set; }

        [XmlAttribute]
        public string Target { get; set; }
    }

    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class PropertyMappingList : BindingList<PropertyMapping>
    {
        /// <summary>
        /// The first mapping with an exactly equal Source wins. An unmapped source yields "".
        /// </summary>
        public string GetTarget(string source)
        {
            var mapping = this.FirstOrDefault(m => m.Source == source);
            return mapping != null ? mapping.Target : "";
        }

        /// <summary>
        /// Duplicates are not checked, and GetTarget only ever finds the first one.
        /// </summary>
        public PropertyMapping Add(string source, string target)
        {
            var mapping = new PropertyMapping
                              {
                                  Source = source,
                                  Target = target
                              };
            base.Add(mapping);
            return mapping;
        }
    }
}
