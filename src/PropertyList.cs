/*
 * Holds a category's properties as a list of Property extensions, optionally attached to a parent
 * node.
 */
using System;
using BelneVo.Core.Classes;

namespace BelneVo.Importer
{
    [Serializable]
    public sealed class PropertyList : ExtensionList<Property>
    {
        public PropertyList()
        {
        }

        public PropertyList(AbstractNode parent)
            : base(parent)
        {
        }
    }
}
