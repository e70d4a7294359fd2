using System;
using log4net;

namespace BelneVo.Core.Classes
{
    /// <summary>
    /// An extension that reports errors and warnings of a run through log4net.
    /// </summary>
    [Serializable]
    public abstract class ExtensionWithErrorSupport : Extension
    {
        public void SetError(ContextBase context, Exception ex)
        {
            LogManager.GetLogger(GetType()).Error(Name, ex);
        }

        public void SetWarning(ContextBase context, string message)
        {
            LogManager.GetLogger(GetType()).Warn(message);
        }
    }
}
