/*
 * Pairs a reply value with the comms error of the request that produced it.
 */
namespace CalroVex.InstrumentARComms
{
    public class CommsReply<T>
    {
        public CommsReply(T value, ActualCommsError commsError)
        {
            CommsError = commsError;
            Value = value;
        }

        protected CommsReply()
        {
        }

        public ActualCommsError CommsError
        {
            get;
            protected set;
        }

        /// <summary>
        /// Throws if CommsError was never set, as with the protected constructor.
        /// </summary>
        public bool IsNoError => CommsError.IsNoError;

        public T Value
        {
            get;
            private set;

        }

    }
}
