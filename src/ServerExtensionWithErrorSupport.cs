/*
 * Base for server extensions with error support whose Validate accepts any context unless
 * overridden.
 */
namespace BelneVo.Importer {
    using System;
    using BelneVo.Core.Classes;

    [Serializable]
    public abstract class ServerExtensionWithErrorSupport : ExtensionWithErrorSupport {
        public virtual bool Validate(ServerProcessContext context) {
            return true;
        }
    }
}
