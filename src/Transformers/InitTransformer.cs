/*
 * Logs the URL of the record being processed at info level and always succeeds.
 */
using System;
using log4net;

namespace BelneVo.Importer.Transformers
{
  [Serializable]
  public sealed class InitTransformer : Transformer
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(InitTransformer));

    public override bool Transform(ServerProcessContext context)
    {
      Log.Info("InitTransformer Record.Url=" + context.Record.Url);
      return true;
    }
  }
}
