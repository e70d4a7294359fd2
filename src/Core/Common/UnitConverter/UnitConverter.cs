using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace BelneVo.Core.Common.UnitConverter
{
    public enum UnitResult
    {
        Success,
        FileNotFound,
        InvalidFile,
        InvalidNumber,
        UnknownUnit
    }

    public interface IUnitConverter
    {
        UnitResult LoadUnitsFile(string path);
        UnitResult ParseUnitString(string text, out double value, out string unit);
    }

    /// <summary>
    /// Reads a number with an optional unit symbol, such as "12 kg", knowing the units of a units
    /// file.
    /// </summary>
    public class UnitConverter : IUnitConverter
    {
        private static readonly Regex NumberWithUnit = new Regex(@"^\s*([-+]?\d+(?:\.\d+)?)\s*(.*?)\s*$");
        private readonly List<string> _symbols = new List<string>();

        public static class InterfaceFactory
        {
            public static IUnitConverter CreateUnitConverter()
            {
                return new UnitConverter();
            }
        }

        /// <summary>
        /// The file lists units as &lt;Unit Symbol="kg" Name="kilogram" Quantity="Mass" /&gt;.
        /// </summary>
        public UnitResult LoadUnitsFile(string path)
        {
            if (!File.Exists(path)) return UnitResult.FileNotFound;
            try
            {
                _symbols.Clear();
                _symbols.AddRange(XDocument.Load(path).Descendants("Unit").Select(unit => (string) unit.Attribute("Symbol")));
                return UnitResult.Success;
            }
            catch (Exception)
            {
                return UnitResult.InvalidFile;
            }
        }

        /// <summary>
        /// "12 kg" gives 12 and "kg"; "12" gives 12 and an empty unit; "12 foo" is an unknown unit.
        /// </summary>
        public UnitResult ParseUnitString(string text, out double value, out string unit)
        {
            value = 0;
            unit = "";
            var match = NumberWithUnit.Match(text ?? "");
            if (!match.Success) return UnitResult.InvalidNumber;

            value = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
            unit = match.Groups[2].Value;
            if (unit.Length > 0 && !_symbols.Contains(unit)) return UnitResult.UnknownUnit;
            return UnitResult.Success;
        }
    }
}
