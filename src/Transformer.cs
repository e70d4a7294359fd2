using System;

namespace BelneVo.Importer
{
    /// <summary>
    /// One step of the chain that every imported record runs through.
    /// </summary>
    [Serializable]
    public abstract class Transformer : ServerExtensionWithErrorSupport
    {
        public abstract bool Transform(ServerProcessContext context);

        /// <summary>
        /// Called before each Transform.
        /// </summary>
        public virtual bool Init(ServerProcessContext context)
        {
            return true;
        }

        /// <summary>
        /// Called after each Transform that did not throw.
        /// </summary>
        public virtual bool Done(ServerProcessContext context)
        {
            return true;
        }

        /// <summary>
        /// Called when the server process starts.
        /// </summary>
        public virtual void InitContext(ServerProcessContext context)
        {
        }

        /// <summary>
        /// Called when the server process stops.
        /// </summary>
        public virtual void DoneContext(ServerProcessContext context)
        {
        }
    }
}
