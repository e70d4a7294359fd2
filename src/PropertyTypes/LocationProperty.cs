/*
 * Represents a location field that automatic type detection never selects.
 */
using System;

namespace BelneVo.Importer.PropertyTypes
{
    [Serializable]
    public sealed class LocationProperty : Property
    {
        public static bool SupportsValues(PropertyData propertyData)
        {
            return false;
        }
    }
}
