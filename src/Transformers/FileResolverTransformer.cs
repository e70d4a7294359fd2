using System;
using System.Collections.Generic;
using System.IO;
using BelneVo.Core.Common;
using BelneVo.Importer.Importers;
using log4net;

namespace BelneVo.Importer.Transformers
{
  [Serializable]
  public sealed class FileResolverTransformer: PropertyTransformer
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(FileResolverTransformer));

    public override bool TransformProperty(ServerProcessContext context, Property property)
    {
      Log.Info("FileResolverTransformer");
      if (property.Value == null)
        return true;

      string url = property.Value.ToString();
      if (!url.StartsWith("file:///")) 
        return true;
      
      if (property.Mode == PropertyMode.Field)
      {
        var fileName = url.Substring(8);
        if (!Path.IsPathRooted(fileName) && context.ServerProcess.Import is ResultRecordListImporter)
        {
          // Relative path
          ResultRecordListImporter importer = context.ServerProcess.Import as ResultRecordListImporter;
          fileName = Path.Combine(importer.SourceFolder, fileName);
        }

        if (File.Exists(fileName))
        {
          property.Value = File.ReadAllBytes(fileName);

          context.ResolvedFileNames.Add(fileName);
        }
        else
        {
          // A missing file records an error and fails this property; the base loop still visits
          // the remaining properties.
          SetError(context, new FileNotFoundException("Resolved file not found", fileName));
          return false;
        }
      }
      return true;
    }
  }
}
