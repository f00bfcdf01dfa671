/*
 * Extends a single-reply comms request to commands whose reply spans several lines, finishing when
 * a line equal to TerminatingString arrives. Request passes TerminatingString to
 * CheckParameter.ForNullOrEmpty and resets the completion flag before handing over to the base
 * request. Every other line goes to the base reply processing, and clearing replies also resets
 * the flag.
 */
using System.ComponentModel;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Communications
{
    //This is really just a version of CommsRequest to deal with commands 
    //that return more than one line.
    internal class MultiLineComms : CommsRequest
    {
        /// <summary>
        /// Set only when the terminator line is processed; cleared on each new Request and by
        /// ClearReplies, so completion from an earlier exchange never carries over.
        /// </summary>
        bool _allDataReceived;

        public MultiLineComms([Localizable(false)] string command, CommsRequestFlags requestFlags, ArInstrumentBase instrument)
            : base(command, requestFlags, instrument)
        {
        }

        protected MultiLineComms()
        { }

        public string TerminatingString { get; set; }

        public override bool AllDataReceived {
            get {
                return _allDataReceived;
            }
        }

        public override ActualCommsError Request()
        {
            CheckParameter.ForNullOrEmpty(TerminatingString);

            _allDataReceived = false;
            return base.Request();
        }

        override protected ArCommsErrorCode ProcessReply(string reply)
        {
            ArCommsErrorCode status = ArCommsErrorCode.None;

            //if we've got our terminator
            if ( reply == TerminatingString ) {
                Trace.WriteLine("terminating string received");
                _allDataReceived = true;
            }
            else {
                status = base.ProcessReply(reply);
            }
            return status;
        }

        override protected void ClearReplies()
        {
            _allDataReceived = false;
            base.ClearReplies();
        }
    }
}
