/*
 * Abstract base for server-side extensions that have no state of their own.
 */
using System;
using BelneVo.Core.Classes;

namespace BelneVo.Importer
{
    [Serializable]
    public abstract class ServerExtension : Extension
    {
    }
}
