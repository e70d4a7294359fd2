/*
 * Final step that moves every file read for the record into the importer's completed folder,
 * keeping each file name.
 */
using System;
using System.IO;
using BelneVo.Importer.Importers;
using log4net;

namespace BelneVo.Importer.Transformers
{
  [Serializable]
  public sealed class DoneTransformer: Transformer
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(DoneTransformer));

    public override bool Transform(ServerProcessContext context)
    {
      Log.Info("DoneTransformer Record.Url=" + context.Record.Url);

      // The cast throws if the process's importer is not a ResultRecordListImporter.
      ResultRecordListImporter importer = (ResultRecordListImporter)context.ServerProcess.Import;

      foreach (var resolvedFileName in context.ResolvedFileNames)
      {
        File.Move(resolvedFileName, Path.Combine(importer.CompletedFolder, Path.GetFileName(resolvedFileName)));
      }

      return true;
    }
  }
}
