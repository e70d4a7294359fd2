using System;

namespace BelneVo.Core.Converters
{
    /// <summary>
    /// Marks a field as an image; the value passes unchanged.
    /// </summary>
    [Serializable]
    public class ImageDownloadConverter : Converter
    {
        public override object Convert(object value)
        {
            return value;
        }
    }
}
