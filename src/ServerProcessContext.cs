/*
 * Per-record working state shared by a server process's transformers. InitRecord resets it for
 * each record, and the transformers then fill in the category, the cloned properties, the full
 * text and the paths of files they read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BelneVo.Core.Classes;

namespace BelneVo.Importer
{
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class ServerProcessContext : ContextBase
  {
    public ResultRecord Record;
    public ServerConfig ServerConfig;

    public ServerProcess ServerProcess;
    public readonly List<String> ResolvedFileNames;

    public string FullText;

    public PropertyList RecordProperties;
    public Category RecordCategory;

    public ServerProcessContext()
    {
      ResolvedFileNames = new List<string>();
    }

    public void InitRecord(ResultRecord record)
    {
      Record = record;
      ResolvedFileNames.Clear();
      FullText = "";
      RecordCategory = null;
      RecordProperties = new PropertyList();
    }
  }
}
