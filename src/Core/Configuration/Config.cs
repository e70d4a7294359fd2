using System;
using BelneVo.Core.Classes;
using BelneVo.Core.Interfaces;

namespace BelneVo.Core.Configuration
{
    /// <summary>
    /// The root node of a configuration tree.
    /// </summary>
    [Serializable]
    public abstract class Config : AbstractNode, ITree
    {
        public AbstractNode AbstractRootNode
        {
            get { return this; }
        }
    }
}
