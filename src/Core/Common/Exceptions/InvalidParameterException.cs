using System;
using BelneVo.Core.Classes;

namespace BelneVo.Core.Common.Exceptions
{
    /// <summary>
    /// A value that a run met does not fit the settings.
    /// </summary>
    public class InvalidParameterException : Exception
    {
        public InvalidParameterException(ContextBase context, Extension extension, string message)
            : base(message)
        {
        }
    }
}
