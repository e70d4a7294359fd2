/*
 * Runs a chain of transformers over one record in list order and stops at the first failure.
 */
using System;
using BelneVo.Core.Classes;
using log4net;

namespace BelneVo.Importer
{
  public sealed class TransformerList: ExtensionList<Transformer>
  {
    public TransformerList() {}
    public TransformerList(AbstractNode parent) : base(parent)
    {}

    private static readonly ILog Log = LogManager.GetLogger(typeof(TransformerList));

    public bool Transform(ServerProcessContext context)
    {
      bool result = true;
      foreach (Transformer transformer in this)
      {
        transformer.Init(context);
        try
        {
          // Done still runs when Transform returns false, and only then does the chain stop.
          result &= transformer.Transform(context);
        }
        catch (Exception ex)
        {
          // An exception is logged and ends the chain at once, skipping Done for that transformer.
          Log.Error("", ex);
          return false;
        }
        transformer.Done(context);
        if (!result)
          return false;
      }
      return result;
    }
  }
}
