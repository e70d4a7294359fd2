using BelneVo.Core.Classes;

namespace BelneVo.Core.Interfaces
{
    /// <summary>
    /// A tree of nodes, known by its root node.
    /// </summary>
    public interface ITree
    {
        AbstractNode AbstractRootNode { get; }
    }
}
