using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace BelneVo.Core.Common
{
    public static class Utils
    {
        /// <summary>
        /// The program's folder, with a trailing separator.
        /// </summary>
        public static string GetFolder()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            return folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// True while XmlSerializer is creating the calling object.
        /// </summary>
        public static bool IsXmlSerializerCall()
        {
            return new StackTrace().GetFrames().Any(frame =>
            {
                var method = frame.GetMethod();
                return method != null && typeof (XmlSerializationReader).IsAssignableFrom(method.DeclaringType);
            });
        }

        /// <summary>
        /// A column name made from a property name: "Engine power (kW)" gives "Engine_power__kW_".
        /// </summary>
        public static string CleanPropertyName(string name)
        {
            return Regex.Replace(name, "[^A-Za-z0-9_]", "_");
        }

        /// <summary>
        /// The types of baseType's assembly that derive from it, without the abstract ones when
        /// concreteOnly is set.
        /// </summary>
        public static List<Type> GetTypesOf(Type baseType, bool concreteOnly)
        {
            return baseType.Assembly.GetTypes()
                .Where(type => baseType.IsAssignableFrom(type) && !(concreteOnly && type.IsAbstract))
                .ToList();
        }

        /// <summary>
        /// The text as a number, or NaN where the whole text is no number.
        /// </summary>
        public static double ParseNumber(string text)
        {
            double result;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : double.NaN;
        }
    }
}
