/*
 * Base for transformers that act on each record property in turn. It calls Init first and Done
 * last, visits every property even after one fails, and succeeds only if all of them succeed.
 */
using System;

namespace BelneVo.Importer.Transformers
{
  [Serializable]
  public abstract class PropertyTransformer: Transformer
  {
    public abstract bool TransformProperty (ServerProcessContext context, Property property);

    public override bool Transform(ServerProcessContext context)
    {
      Init(context);
      bool result = true;
      foreach (Property property in context.RecordProperties)
      {
        result &= TransformProperty(context, property);
      }
      Done(context);
      return result;
    }
  }
}
