namespace QuadaRio
{
    using System.Runtime.InteropServices;

    /// <summary>
    ///   Class for stopping server when last object has been count got down to zero
    /// </summary>
    [ComVisible(false)]
    public class ReferenceCountedObject
    {
        /// <summary>
        /// The ReferenceCountedObject Constructor
        /// </summary>
        public ReferenceCountedObject()
        {
            // Every instance adds one to the server's lock count. Only the finalizer removes it,
            // so the count drops only after garbage collection.
            QuadaRio.Instance.Lock();
        }

        /// <summary>
        /// The ReferenceCountedObject Deconstructor
        /// </summary>
        ~ReferenceCountedObject()
        {
            QuadaRio.Instance.Unlock();
        }
    }
}
