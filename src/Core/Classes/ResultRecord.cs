/*
 * The XML shape of scraped records: category and URL as attributes, and each field as an element
 * whose text is its value.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BelneVo.Core.Classes
{
    /// <summary>
    /// A scraped record: its category, its address and its fields.
    /// </summary>
    [Serializable]
    public class ResultRecord
    {
        public ResultRecord()
        {
            // Starts with an empty list so fields can be added without a null check.
            ResultFields = new List<ResultField>();
        }

        [XmlAttribute]
        public string CategoryId { get; set; }

        [XmlAttribute]
        public string Url { get; set; }

        public List<ResultField> ResultFields { get; set; }
    }

    [Serializable]
    public class ResultField
    {
        [XmlAttribute]
        public string PropertyName { get; set; }

        [XmlText]
        public string Value { get; set; }
    }
}
