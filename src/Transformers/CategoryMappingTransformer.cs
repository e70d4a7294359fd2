/*
 * Maps a record's source category id to a configured category and stores it on the context.
 * Validate requires a non-empty mapping whose every target exists among the configured categories.
 * When a lookup fails, an optional modal dialog lets the user repair the mapping and the whole
 * lookup repeats; otherwise an exception is thrown.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using BelneVo.Core.Classes;
using BelneVo.Core.Common.Exceptions;
using BelneVo.Importer.Forms;
using log4net;

namespace BelneVo.Importer.Transformers
{
  [Serializable]
  public sealed class CategoryMappingTransformer : Transformer
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(CategoryMappingTransformer));

    public CategoryMappingList Mapping { get; set; }

    [DefaultValue(true)]
    public bool ShowMapperFormOnError { get; set; }

    public CategoryMappingTransformer()
    {
      Mapping = new CategoryMappingList ();
      ShowMapperFormOnError = true;
    }

    public override bool Validate(ServerProcessContext context)
    {
      if (Mapping.Count == 0)
        throw new RequiredPropertyException(context, this, "Category mapping is missing");

      foreach (CategoryMapping categoryMapping in Mapping)
      {
        var category = context.ServerConfig.Categories.FirstOrDefault(c => c.Id == categoryMapping.Target);
        if (category == null)
          throw new RequiredPropertyException(context, this, "Target category not found: " + categoryMapping.Target);
      }

      return true;
    }

    /// <summary>
    /// Returns true only when the dialog is enabled and closed with OK. The caller then retries, so
    /// its loop ends only on success, a cancelled dialog, or the dialog being turned off.
    /// </summary>
    bool TryToFixCategory (ServerProcessContext context)
    {
      if (!ShowMapperFormOnError)
        return false;

      using (var mapperForm = new CategoryMappingForm())
      {
        mapperForm.Init(context.ServerConfig, this);
        return mapperForm.ShowDialog() == DialogResult.OK;
      }
    }

    public override bool Transform(ServerProcessContext context)
    {
      string sourceId = context.Record.CategoryId;
      while (true)
      {
        string targetId = Mapping.GetTarget(sourceId);
        // A source id with no entry in Mapping either opens the dialog or fails with the unmapped
        // id.
        if (string.IsNullOrEmpty(targetId))
        {
          if (TryToFixCategory(context))
            continue;

          throw new InvalidParameterException(context, this, "Record category is not mapped: " + sourceId);
        }

        Log.Debug("Target category: " + targetId);

        // A target id that matches no configured category is handled the same way as a missing
        // mapping.
        Category category = context.ServerConfig.Categories.FirstOrDefault(c => c.Id == targetId);
        if (category == null)
        {
          if (TryToFixCategory(context))
            continue;

          throw new InvalidParameterException(context, this, "Category not found by target id: " + targetId);
        }
        context.RecordCategory = category;
        break;
      }
      return true;
    }
  }
}
