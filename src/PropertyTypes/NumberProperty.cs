/*
 * Represents a numeric field whose column type and full-text attribute follow from Bits, Decimals
 * and Signed. Type detection accepts a field when every value parses as a number.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BelneVo.Core.Classes;
using BelneVo.Core.Common;

namespace BelneVo.Importer.PropertyTypes
{
    [Serializable]
    public sealed class NumberProperty : Property, ISphinxAttribute
    {
        [DefaultValue(32)]
        [XmlAttribute]
        public int Bits { get; set; }
        [XmlAttribute]
        public int Decimals { get; set; }

        [DefaultValue(false)]
        [XmlAttribute]
        public bool Signed { get; set; }

        public NumberProperty()
        {
            Bits = 32;
            Decimals = 0;
            Signed = false;
        }

        /// <summary>
        /// An explicit DbType wins. For example, Bits 16, unsigned and no decimals gives "SMALLINT
        /// UNSIGNED". Any width other than 8, 16 or 32 gives BIGINT, and Decimals 2 gives
        /// "DECIMAL(12,2)" whatever Bits and Signed are.
        /// </summary>
        public override string GetDbType()
        {
            if (!string.IsNullOrEmpty(DbType)) return DbType;
            string result;
            if (Decimals == 0)
            {
                switch (Bits)
                {
                    case 8:
                        result = "TINYINT";
                        break;
                    case 16:
                        result = "SMALLINT";
                        break;
                    case 32:
                        result = "INTEGER(11)";
                        break;
                    default:
                        result = "BIGINT";
                        break;
                }
                if (!Signed) result += " UNSIGNED";
            }
            else
            {
                result = "DECIMAL(12," + Decimals + ")";
            }
            return result;
        }

        /// <summary>
        /// Signed is not consulted here. Bits 16 gives "uint=Name:16", 32 gives a plain uint, more
        /// than 32 gives bigint, and any decimals give float.
        /// </summary>
        public string GetSphinxDefinition()
        {
            if (Decimals == 0)
            {
                if (Bits > 32) return "bigint=" + Name;
                if (Bits == 32) return "uint=" + Name;
                return "uint=" + Name + ":" + Bits;
            }
            return "float=" + Name;
        }

        public string GetSphinxAttrType()
        {
            if (Decimals == 0) return "int";
            return "float";
        }

        public static bool SupportsValues(PropertyData propertyData)
        {
            foreach (var value in propertyData.Values)
            {
                // A single value that Utils.ParseNumber turns into NaN rejects the type.
                if (double.IsNaN(Utils.ParseNumber(value.Value))) return false;
            }
            return true;
        }
    }
}
