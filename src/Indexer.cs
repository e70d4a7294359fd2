using System;
using BelneVo.Core.Classes;

namespace BelneVo.Importer
{
    /// <summary>
    /// Base of the indexers that a server process validates next to its transformers.
    /// </summary>
    [Serializable]
    public abstract class Indexer : ServerExtensionWithErrorSupport
    {
    }

    [Serializable]
    public sealed class IndexerList : ExtensionList<Indexer>
    {
        public IndexerList()
        {
        }

        public IndexerList(AbstractNode parent) : base(parent)
        {
        }
    }
}
