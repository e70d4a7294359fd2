/*
 * Text property with a length limit. It picks its column type from that limit, supplies its
 * value's string form as full text, and describes itself as a str2ordinal attribute.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BelneVo.Core.Classes;

namespace BelneVo.Importer.PropertyTypes
{
  [Serializable]
  public sealed class TextProperty: FullTextProperty, ISphinxAttribute
  {
    [XmlAttribute]
    public int MaxLength { set; get; }

    [XmlAttribute, DefaultValue(false)]
    public bool MultiLine { set; get; }

    public TextProperty()
    {
      MaxLength = 250;
    }

    public override ConverterList CreateConverters ()
    {
      return new ConverterList ();
    }

    public override string GetDbType()
    {
      if (!string.IsNullOrEmpty(DbType))
        return DbType;

      // An explicit DbType wins; otherwise MaxLength 250 gives VARCHAR(250) and 251 gives TEXT.
      if (MaxLength > 250)
        return "TEXT";

      return "VARCHAR(" + MaxLength + ")";
    }

    public override string GetFullTextValue()
    {
      // A null value contributes empty text rather than failing.
      if (Value != null) 
        return Value.ToString();
      
      return "";
    }

    public string GetSphinxDefinition()
    {
      return "str2ordinal = " + Name;
    }

    public string GetSphinxAttrType()
    {
      return "str2ordinal";
    }
  }
}
