/*
 * Builds the record's property list. Each result field's name is renamed through Mapping when a
 * target exists, matched to a property of the record's category, and copied with the field's
 * value. An unmatched field only raises a warning.
 */
using System;
using BelneVo.Core.Classes;
using log4net;

namespace BelneVo.Importer.Transformers
{
  [Serializable]
  public sealed class PropertyMappingTransformer: Transformer
  {
    public PropertyMappingList Mapping { get; set; }

    public PropertyMappingTransformer()
    {
      Mapping = new PropertyMappingList();
    }

    private static readonly ILog Log = LogManager.GetLogger(typeof(PropertyMappingTransformer));

    public override bool Transform (ServerProcessContext context)
    {
      foreach (ResultField resultField in context.Record.ResultFields)
      {
        string name = resultField.PropertyName;
        string target = Mapping.GetTarget(name);
        if (!string.IsNullOrEmpty(target))
        {
          Log.Debug("Property mapped: " + name + " -> " + target);
          name = target;
        }
        else
        {
          Log.Debug("Property not mapped: " + name);
        }
       
        // RecordCategory must already be set by an earlier step. The lookup uses the mapped name,
        // so a renamed field is found only under its target name.
        Property prop = context.RecordCategory.Properties.FindByName(name);
        if (prop == null)
        {
          SetWarning(context, "Property not found by name: " + name);
          continue;
        }

        // The copy keeps the category's property definition unchanged while this record's value
        // and table name are set.
        Property clone = prop.ShallowClone();
        clone.Value = resultField.Value;


        // A property without its own table falls back to the category's table.
        if (string.IsNullOrEmpty(clone.DbTableName)) 
          clone.DbTableName = context.RecordCategory.TableName;

        context.RecordProperties.Add(clone);
      }
      return true;
    }
  }
}
