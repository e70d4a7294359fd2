using System;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace BelneVo.Core.Converters
{
    /// <summary>
    /// Replaces the matches of Pattern in the value's text with Replacement.
    /// </summary>
    [Serializable]
    public class RegexConverter : Converter
    {
        [XmlAttribute]
        public string Pattern { get; set; }

        [XmlAttribute]
        public string Replacement { get; set; }

        public override object Convert(object value)
        {
            if (value == null || string.IsNullOrEmpty(Pattern)) return value;
            return Regex.Replace(value.ToString(), Pattern, Replacement ?? "");
        }
    }
}
