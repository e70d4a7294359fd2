using System;
using BelneVo.Core.Classes;

namespace BelneVo.Core.Converters
{
    /// <summary>
    /// Turns one value of a record into another.
    /// </summary>
    [Serializable]
    public abstract class Converter : Extension
    {
        public abstract object Convert(object value);
    }
}
