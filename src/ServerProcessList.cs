/*
 * Serializable collection of server processes; the parent constructor attaches it to an owning
 * node such as the config.
 */
using System;
using BelneVo.Core.Classes;

namespace BelneVo.Importer
{
  [Serializable]
  public sealed class ServerProcessList : AbstractCollectionNode<ServerProcess>
  {
    public ServerProcessList() {}
    public ServerProcessList(AbstractNode parent)
      : base(parent)
    {}
  }
}
