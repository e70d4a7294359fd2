/*
 * Represents an image field stored as a BLOB. It is detected by an image-download converter or by
 * all-local file URLs.
 */
using System;

namespace BelneVo.Importer.PropertyTypes
{
    [Serializable]
    public class ImageProperty : Property
    {
        public static bool SupportsValues(PropertyData propertyData)
        {
            if (propertyData.ConverterType == typeof(Core.Converters.ImageDownloadConverter).FullName) return true;
            foreach (var value in propertyData.Values)
            {
                if (!value.Value.StartsWith("file:///")) return false;
            }
            return true;
        }

        public override string GetDbType()
        {
            return "BLOB";
        }
    }
}
