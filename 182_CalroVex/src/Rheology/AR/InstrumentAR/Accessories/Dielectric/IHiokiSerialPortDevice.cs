/*
 * A disposable serial port where Connect reports success as a bool. Flush, send and a timed query
 * return a HiokiSerialPortCommunicationError, and the query passes back its reply.
 */
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric
{
    interface IHiokiSerialPortDevice : IDisposable
    {
        bool Connect(string port, int baudRate);
        HiokiSerialPortCommunicationError Flush();
        HiokiSerialPortCommunicationError SendMsg(string strMsg);
        HiokiSerialPortCommunicationError SendQueryMsg(string strMsg, int timeout_ms, out string reply);
    }
}
