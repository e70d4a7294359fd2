/*
 * Abstract base for server-side extensions that carry state.
 */
using System;
using BelneVo.Core.Classes;

namespace BelneVo.Importer
{
    [Serializable]
    public abstract class ServerExtensionWithState : ExtensionWithState
    {
    }
}
