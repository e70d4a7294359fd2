/*
 * Replaces each record property's value with the result of that property's own converter list.
 */
using System;
using log4net;

namespace BelneVo.Importer.Transformers
{
  [Serializable]
  public sealed class ConverterTransformer : PropertyTransformer
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(ConverterTransformer));

    public override bool TransformProperty(ServerProcessContext context, Property property)
    {
      property.Value = property.Converters.Convert(property.Value);
      return true;
    }
  }
}
