/*
 * Represents a link field. Type detection accepts a field only when every non-empty value is a
 * well-formed absolute URI.
 */
using System;
using BelneVo.Core.Classes;
using BelneVo.Core.Converters;

namespace BelneVo.Importer.PropertyTypes
{
    [Serializable]
    public sealed class LinkProperty : Property
    {
        public static bool SupportsValues(PropertyData propertyData)
        {
            foreach (var value in propertyData.Values)
            {
                if (!string.IsNullOrEmpty(value.Value) && !Uri.IsWellFormedUriString(value.Value, UriKind.Absolute)) return false;
            }
            return true;
        }
    }
}
