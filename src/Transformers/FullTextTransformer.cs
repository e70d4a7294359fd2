/*
 * Concatenates the text of FullText-mode properties, each followed by a space, into the context's
 * FullText for the record.
 */
using System;
using System.Text;
using log4net;

namespace BelneVo.Importer.Transformers
{
  [Serializable]
  public sealed class FullTextTransformer: PropertyTransformer
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(FullTextTransformer));

    private StringBuilder _fulltext;

    /// <summary>
    /// Clears the buffer for each record. The base Transform calls this before its loop, and Done
    /// publishes the result afterwards.
    /// </summary>
    public override bool Init(ServerProcessContext context)
    {
      _fulltext = new StringBuilder();
      context.FullText = "";
      return true;
    }

    public override bool Done(ServerProcessContext context)
    {
      context.FullText = _fulltext.ToString();
      return true;
    }

    public override bool TransformProperty(ServerProcessContext context, Property property)
    {
      if (property.Mode != PropertyMode.FullText)
        return true;

      if (property is FullTextProperty)
      {
         var ftprop = property as FullTextProperty;
         _fulltext.Append(ftprop.GetFullTextValue() + " ");
      }
      else
      {
        // Other properties use the value's string form, so a null value adds just the space.
        _fulltext.Append(property.Value + " ");
      }
      return true;
    }
  }
}
