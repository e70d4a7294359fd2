/*
 * Represents a numeric field that is shown and indexed by the interval it falls into. Intervals
 * are labeled with TextFormat for input rendering, and the full-text value comes from running the
 * raw value through an IntervalConverter.
 */
using System;
using System.Xml.Serialization;
using BelneVo.Core.Classes;
using BelneVo.Core.Common;
using BelneVo.Core.Converters;

namespace BelneVo.Importer.PropertyTypes
{
    [Serializable]
    public sealed class IntervalProperty : FullTextProperty, ISphinxAttribute
    {
        public IntervalList Intervals { get; set; }

        [XmlAttribute]
        public string TextFormat { get; set; }

        public IntervalProperty()
        {
            Intervals = new IntervalList();
            TextFormat = "F0";
        }

        public override ConverterList CreateConverters()
        {
            return new ConverterList();
        }

        /// <summary>
        /// Each interval's label is formatted before the base rendering, so the template sees
        /// current texts, for example with "F0" for whole numbers.
        /// </summary>
        public override string RenderInput(string templateName)
        {
            foreach (var interval in Intervals)
            {
                interval.FormattedText = interval.GetText(TextFormat);
            }
            return base.RenderInput(templateName);
        }

        public override string GetDbType()
        {
            // neni int!! musi se umet ulozit 200000 - 500000 apod
            if (string.IsNullOrEmpty(DbType)) return "VARCHAR(64)";
            return DbType;
        }

        /// <summary>
        /// Returns null when the converter finds no interval for the value.
        /// </summary>
        public override string GetFullTextValue()
        {
            var converter = new IntervalConverter
                            {
                                Intervals = Intervals
                            };
            var value = converter.Convert(Value);
            if (value != null) return value.ToString();
            return null;
        }

        public string GetSphinxDefinition()
        {
            // Exposed as an 8-bit unsigned attribute.
            return "uint=" + Name + ":8";
        }

        public string GetSphinxAttrType()
        {
            return "int";
        }
    }
}
