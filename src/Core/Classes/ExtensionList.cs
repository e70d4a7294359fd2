/*
 * A list of extensions that can be searched by name or id; each added item takes the list's parent
 * as its own.
 */
using System;
using System.Linq;

namespace BelneVo.Core.Classes
{
    [Serializable]
    public class ExtensionList<T> : AbstractCollectionNode<T> where T : Extension
    {
        public ExtensionList()
        {
        }

        public ExtensionList(AbstractNode parent) : base(parent)
        {
        }

        public T FindByName(string name)
        {
            // With duplicate names the first match wins, and null comes back when nothing matches.
            return this.FirstOrDefault(extension => extension.Name == name);
        }

        public bool ContainsId(string id)
        {
            return this.Any(extension => extension.Id == id);
        }
    }
}
