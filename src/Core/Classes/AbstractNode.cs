using System;
using System.Xml.Serialization;
using BelneVo.Core.Interfaces;

namespace BelneVo.Core.Classes
{
    /// <summary>
    /// A named node of the configuration tree.
    /// </summary>
    [Serializable]
    public abstract class AbstractNode
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlIgnore]
        public AbstractNode Parent { get; set; }

        /// <summary>
        /// The tree is the one of the topmost ancestor, so a node outside a tree has none.
        /// </summary>
        [XmlIgnore]
        public ITree Tree
        {
            get { return Parent != null ? Parent.Tree : this as ITree; }
        }

        public event EventHandler<NodeChangedArgs> NodeChanged;

        public void InvokeNodeChanged(object sender, NodeChangedArgs args)
        {
            var handler = NodeChanged;
            if (handler != null) handler(sender, args);
        }
    }

    public class NodeChangedArgs : EventArgs
    {
    }
}
