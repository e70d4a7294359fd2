/*
 * Configuration root holding the category and server process lists, each created with this config
 * as its parent node.
 */
using System;
using BelneVo.Core.Classes;
using BelneVo.Core.Configuration;

namespace BelneVo.Importer
{
  [Serializable]
  public sealed class ServerConfig : Config
  {
    public ServerConfig ()
    {
      ServerProcesses = new ServerProcessList (this);
      Categories = new CategoryList (this);
    }

    public CategoryList Categories { get; set; }
    public ServerProcessList ServerProcesses { get; set; }

  }
}
