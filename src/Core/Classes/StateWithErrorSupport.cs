/*
 * A serializable holder of one integer Value, with no other members.
 */
using System;

namespace BelneVo.Core.Classes
{
    [Serializable]
    public class StateWithErrorSupport
    {
        public int Value { get; set; }
    }
}
