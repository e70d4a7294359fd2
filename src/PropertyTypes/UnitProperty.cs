/*
 * Property holding a value with a unit, stored as VARCHAR(64) unless DbType is set. A static check
 * tells whether every given value parses as a number plus a unit.
 */
using System;
using System.Xml.Serialization;
using BelneVo.Core.Common;
using BelneVo.Core.Common.UnitConverter;

namespace BelneVo.Importer.PropertyTypes
{
  [Serializable]
  public sealed class UnitProperty : Property
  {
    [XmlAttribute]
    public string Unit { get; set; }


    public override string GetDbType()
    {
      if (!string.IsNullOrEmpty(DbType))
        return DbType;
      
      return "VARCHAR(64)";
    }

    public static bool SupportsValues (PropertyData propertyData)
    {
      // Load units file
      var path = Utils.GetFolder() + "units.xml";
      IUnitConverter converter = UnitConverter.InterfaceFactory.CreateUnitConverter();

      // If the units file cannot be loaded, all values are rejected.
      if (converter.LoadUnitsFile (path) != UnitResult.Success)
        return false;

      foreach (PropertyValue propertyValue in propertyData.Values)
      {
        double val;
        string unit;
        UnitResult result = converter.ParseUnitString (
          propertyValue.Value, 
          out val,
          out unit);

        // One value that fails to parse or yields no unit makes the whole set unsupported; an
        // empty Values list passes.
        if (result != UnitResult.Success || string.IsNullOrEmpty(unit))
          return false;
      }

      return true;
    }
  }
}
