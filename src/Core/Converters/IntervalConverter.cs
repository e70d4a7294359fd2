using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BelneVo.Core.Common;

namespace BelneVo.Core.Converters
{
    /// <summary>
    /// Gives the text of the interval in which the value's number lies, or null.
    /// </summary>
    [Serializable]
    public class IntervalConverter : Converter
    {
        public IntervalConverter()
        {
            Intervals = new IntervalList();
        }

        public IntervalList Intervals { get; set; }

        public override object Convert(object value)
        {
            var number = Utils.ParseNumber(value == null ? null : value.ToString());
            var interval = Intervals.FirstOrDefault(i => number >= i.From && number < i.To);
            return interval == null ? null : interval.GetText(null);
        }
    }

    /// <summary>
    /// From is inside the interval, To is not.
    /// </summary>
    [Serializable]
    public class Interval
    {
        [XmlAttribute]
        public double From { get; set; }

        [XmlAttribute]
        public double To { get; set; }

        [XmlIgnore]
        public string FormattedText { get; set; }

        public string GetText(string format)
        {
            return From.ToString(format) + " - " + To.ToString(format);
        }
    }

    [Serializable]
    public class IntervalList : List<Interval>
    {
    }
}
