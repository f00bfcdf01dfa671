/*
 * Represents one command sent to the instrument, together with the response, result, error code
 * and exception that are filled in later. Each instance gets a sequence number from a static
 * counter shared by all commands in the process. The sub-command id comes from the parameter
 * item's Id.
 */
using System;
using System.Threading;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.MercuryDeviceSupport
{
    public class InstrumentCommand
    {
        /// <summary>
        /// Shared by all instances and only changed through Interlocked, so concurrent constructors
        /// still get distinct numbers.
        /// </summary>
        private static int _commandNumber;

        public string CommandKey { get; protected set; }
        public InstrumentCommandType CommandType { get; protected set; }

        public IInstrumentItemBinaryWritable Parameters { get; protected set; }
        public IInstrumentItem Response { get; set; }
        public InstrumentCommandResult Result { get; set; }
        public Exception Exception { get; set; }

        public uint SequenceNumber { get; set; }
        public uint ErrorCode { get; set; }
        public int Timeout { get; set; }
        public uint SubCommandId { get; set; }

        public InstrumentCommand(string commandKey, InstrumentCommandType commandType, IInstrumentItemBinaryWritable parameters)
        {
            CheckParameter.ForNull(commandKey);
            CheckParameterHelper.ForBadInstrumentCommandType(commandType);

            CommandKey = commandKey;
            CommandType = commandType;
            Parameters = parameters;
            Response = null;
            // A new command starts as Ok and has no response until one is assigned.
            Result = InstrumentCommandResult.Ok;
            // parameters must be non-null here, because its Id is read without a check.
            SubCommandId = parameters.Id; 
            // Increment returns the new value, so the first command gets 1, the second 2, and so
            // on.
            SequenceNumber = (uint) Interlocked.Increment(ref _commandNumber);
        }
        
        public string OutDescription
        {
            get
            {
                // A GetProperty command with key "K" and null parameters gives "GetProperty K "
                // followed by an empty string.
                return string.Format("{0} {1} {2}", CommandType, CommandKey, Parameters != null ? Parameters.ToString() : string.Empty);
            }
        }



  }
}
