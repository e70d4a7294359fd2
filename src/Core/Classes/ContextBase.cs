namespace BelneVo.Core.Classes
{
    /// <summary>
    /// Base of the state that a run hands from one extension to the next.
    /// </summary>
    public abstract class ContextBase
    {
    }
}
