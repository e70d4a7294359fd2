/*
 * Represents a yes/no field that is stored as a BIT and exposed to full-text search both as a bool
 * attribute and as a "Name_Value" token.
 */
using System;
using BelneVo.Core.Classes;
using BelneVo.Core.Converters;

namespace BelneVo.Importer.PropertyTypes
{
    [Serializable]
    public sealed class BoolProperty : FullTextProperty, ISphinxAttribute
    {
        public override ConverterList CreateConverters()
        {
            var result = new ConverterList();
            result.Add(new RegexConverter());
            return result;
        }

        public override string GetDbType()
        {
            if (!string.IsNullOrEmpty(DbType)) return DbType;
            return "BIT";
        }

        public override object GetDbValue()
        {
            var text = Value == null ? "" : Value.ToString().ToLower();
            // Case-insensitive. "1", "yes" and "true" give 1, and anything else, null included,
            // gives 0. So "Yes" gives 1 and "no" gives 0.
            return text == "1" || text == "yes" || text == "true" ? 1 : 0;
        }

        public string GetSphinxDefinition()
        {
            return "bool = " + Name;
        }

        public string GetSphinxAttrType()
        {
            return "bool";
        }

        public override string GetFullTextValue()
        {
            // For example, a property "InStock" with value True yields the token "InStock_True".
            return Name + "_" + Value;
        }

        /// <summary>
        /// Empty values are ignored, and only text that Boolean.TryParse accepts, such as "True" or
        /// "false", counts. An empty list counts as supported.
        /// </summary>
        public static bool SupportsValues(PropertyData propertyData)
        {
            foreach (var value in propertyData.Values)
            {
                bool dummy;
                if (!string.IsNullOrEmpty(value.Value) && !Boolean.TryParse(value.Value, out dummy)) return false;
            }
            return true;
        }
    }
}
