/*
 * Represents a choice field whose options are built from the distinct source values. The chosen
 * option's byte code is stored in a TINYINT UNSIGNED column and in an 8-bit attribute, and
 * full-text indexing sees "Name_Value" tokens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using BelneVo.Core.Classes;
using BelneVo.Core.Converters;

namespace BelneVo.Importer.PropertyTypes
{
    [Serializable]
    public sealed class ListProperty : FullTextProperty, ISphinxAttribute
    {
        #region XML serializable properties

        public ListProperty()
        {
            Options = new OptionList();
        }

        public OptionList Options { get; set; }

        [XmlAttribute]
        public bool Multiple { get; set; }

        #endregion

        public override string GetDbType()
        {
            if (!string.IsNullOrEmpty(DbType)) return DbType;
            return "TINYINT UNSIGNED";
        }

        public override string GetFullTextValue()
        {
            return Name + "_" + Value;
        }

        /// <summary>
        /// Never chosen by automatic detection, so it has to be selected explicitly.
        /// </summary>
        public static bool SupportsValues(PropertyData propertyData)
        {
            return false;
        }

        /// <summary>
        /// Rebuilds the options from scratch, numbering them from 0 in the order of Values. For
        /// example, "red" and "blue" become options "0" and "1".
        /// </summary>
        public override void InitFromData(PropertyData propertyData)
        {
            Options.Clear();
            var i = 0;
            foreach (var value in propertyData.Values)
            {
                var option = new Option
                                 {
                                     Text = value.Value,
                                     Value = i.ToString()
                                 };
                Options.Add(option);
                i++;
            }
        }

        /// <summary>
        /// Looks up the option whose Text equals the value exactly and stores its code string. No
        /// match, or a null value, stores DBNull.
        /// </summary>
        public override object GetDbValue()
        {
            if (Value != null)
            {
                foreach (var t in Options)
                {
                    if (t.Text == Value.ToString()) return t.Value;
                }
            }
            return DBNull.Value;
        }

        public string GetSphinxDefinition()
        {
            // Eight bits match the TINYINT UNSIGNED column, so codes should stay within 0–255.
            return "uint=" + Name + ":8";
        }

        public string GetSphinxAttrType()
        {
            return "int";
        }
    }

    /// <summary>
    /// One selectable choice. Text is the visible label and Value the stored code.
    /// </summary>
    [Serializable]
    public sealed class Option
    {
        [XmlAttribute]
        [Description("Use only BYTE values!")]
        public string Value { get; set; }
        [XmlText]
        public string Text { get; set; }
        [XmlAttribute]
        [DefaultValue(true)]
        public bool Enabled { get; set; }

        public Option()
        {
            Enabled = true;
        }
    }

    [Serializable]
    public class OptionList : List<Option>
    {
    }
}
