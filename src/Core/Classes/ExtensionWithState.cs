/*
 * An extension base that adds no members of its own.
 */
using System;

namespace BelneVo.Core.Classes
{
    [Serializable]
    public abstract class ExtensionWithState : Extension
    {
    }
}
