/*
 * Holds source-to-target category pairs in a bindable list that can be serialized to XML and
 * searched by source.
 */
namespace BelneVo.Importer {
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;

    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class CategoryMapping {
        [XmlAttribute]
        public string Source { get; set; }

        [XmlAttribute]
        public string Target { get; set; }
    }

    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed class CategoryMappingList : BindingList<CategoryMapping> {
        /// <summary>
        /// Matches the first entry by exact, case-sensitive comparison, so a later duplicate source
        /// is never reached; an unmatched source yields an empty string.
        /// </summary>
        public string GetTarget(string source) {
            CategoryMapping mapping = this.FirstOrDefault(m => m.Source == source);

            if (mapping != null) {
                return mapping.Target;
            }

            return "";
        }

        /// <summary>
        /// Appends without checking for duplicates and returns the new entry.
        /// </summary>
        public CategoryMapping Add(string source, string target) {
            var mapping = new CategoryMapping {
                Source = source,
                Target = target
            };

            base.Add(mapping);
            return mapping;
        }
    }
}
