using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace BelneVo.Core.Classes
{
    /// <summary>
    /// A list of nodes whose items get the list's parent as their parent.
    /// </summary>
    [Serializable]
    public abstract class AbstractCollectionNode<T> : Collection<T> where T : AbstractNode
    {
        protected AbstractCollectionNode()
        {
        }

        protected AbstractCollectionNode(AbstractNode parent)
        {
            Parent = parent;
        }

        [XmlIgnore]
        public AbstractNode Parent { get; set; }

        protected override void InsertItem(int index, T item)
        {
            item.Parent = Parent;
            base.InsertItem(index, item);
        }
    }
}
