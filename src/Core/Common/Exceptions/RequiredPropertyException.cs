using System;
using BelneVo.Core.Classes;

namespace BelneVo.Core.Common.Exceptions
{
    /// <summary>
    /// A setting that a run needs is missing.
    /// </summary>
    public class RequiredPropertyException : Exception
    {
        public RequiredPropertyException(ContextBase context, Extension extension, string message)
            : base(message)
        {
        }
    }
}
