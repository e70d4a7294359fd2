/*
 * Represents a date field that is stored as DATETIME and exposed as a timestamp attribute, with
 * type detection that uses DateTime.TryParse.
 */
using System;
using System.Xml.Serialization;
using BelneVo.Core.Classes;

namespace BelneVo.Importer.PropertyTypes
{
    [Serializable]
    public sealed class DateProperty : Property, ISphinxAttribute
    {
        public override string GetDbType()
        {
            if (!string.IsNullOrEmpty(DbType)) return DbType;
            return "DATETIME";
        }

        string ISphinxAttribute.GetSphinxDefinition()
        {
            // The "_ts" name matches the UNIX_TIMESTAMP alias produced by
            // Category.GenerateFulltextConfig.
            return "timestamp = " + Name + "_ts";
        }

        string ISphinxAttribute.GetSphinxAttrType()
        {
            return "timestamp";
        }

        public static bool SupportsValues(PropertyData propertyData)
        {
            foreach (var value in propertyData.Values)
            {
                DateTime dummy;
                // Empty values are skipped; a single unparseable value rejects the type.
                if (!string.IsNullOrEmpty(value.Value) && !DateTime.TryParse(value.Value, out dummy)) return false;
            }
            return true;
        }
    }
}
