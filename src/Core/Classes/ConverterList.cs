/*
 * Chains converters: each one's output is the next one's input, and the parent given to the
 * constructor becomes the parent of every converter added.
 */
using System;
using BelneVo.Core.Converters;

namespace BelneVo.Core.Classes
{
    [Serializable]
    public class ConverterList : ExtensionList<Converter>
    {
        public ConverterList()
        {
        }

        public ConverterList(AbstractNode parent) : base(parent)
        {
        }

        /// <summary>
        /// Runs the value through each converter in order.
        /// </summary>
        public object Convert(object value)
        {
            // The list's order decides the result, and an empty list returns the value unchanged.
            foreach (var converter in this)
            {
                value = converter.Convert(value);
            }
            return value;
        }
    }
}
