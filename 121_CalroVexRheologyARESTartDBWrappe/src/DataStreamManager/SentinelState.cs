/*
 * Lists the states a sentinel can be in, from None through running, read errors, re-reads,
 * blocking and cancellation to Done.
 */
using System.Collections.Concurrent;
using System.ComponentModel.Design.Serialization;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    public enum SentinelState 
    {
        None = 0,
        Run = 1,
        ReadError = 2,
        ReRead = 3,
        Blocked = 4,
        Cancel = 5,
        Done = 6
    }
}
