/*
 * Reads back the waveform from the last oscillation request. Request clears the point count and
 * sends OSCWAVE. ProcessReply takes the point count from the first reply, expects one more reply
 * per point, and acknowledges with "N" until all data has arrived. StoreData then turns the data
 * replies into a results matrix with a point index, the applied value and the received value.
 * GetData divides the received value by the displacement factor, and the variable set depends on
 * whether the geometry is linear.
 */
using System;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    //--------------------------------------------------------------------
    /// <summary>
    /// Class to read in the periodic form of the instrument response
    /// to the last oscillation request
    /// </summary>
    //--------------------------------------------------------------------
    internal class WaveFormReadComms : CommsRequest
    {
        /// <summary>
        /// Set from the first reply and cleared at each Request, so a failed header leaves it at 0
        /// and StoreData adds no points.
        /// </summary>
        private int _numberOfPoints;
        
        /// <summary>
        /// Starts at 1, which leaves received values unchanged. The setter accepts only positive
        /// values, which keeps the divisor in GetData non-zero.
        /// </summary>
        private double _displacementFactor = 1;
        
        //----------------------------------------------------------------
        /// <summary>
        /// Construct the request without any shared flags
        /// </summary>
        //----------------------------------------------------------------
        public WaveFormReadComms(double displacementFactor, ArInstrument instrument)
            : base(instrument)
        {
            Command = "OSCWAVE";
            DisplacementFactor = displacementFactor;
        }

        //----------------------------------------------------------------
        /// <summary>
        /// Empty constructor used for testing
        /// </summary>
        //----------------------------------------------------------------
        protected WaveFormReadComms()
        {
        }

        //----------------------------------------------------------------
        /// <summary>
        /// Multiplying factor for displacement
        /// </summary>
        //----------------------------------------------------------------
        public double DisplacementFactor
        {
            get { return _displacementFactor; }
            set
            {
                CheckParameter.ForPositive(value, "DisplacementFactor");
                _displacementFactor = value;
            }
        }

        //----------------------------------------------------------------
        /// <summary>
        /// Request the data
        /// </summary>
        //----------------------------------------------------------------
        public override ActualCommsError Request()
        {
            _numberOfPoints = 0;

            return base.Request();
        }

        //----------------------------------------------------------------
        /// <summary>
        /// Save the data to the results zone
        /// </summary>
        //----------------------------------------------------------------
        public ResultsMatrix StoreData(bool isLinearGeometry)
        {
            // only include variables based on current input/output mode
            // do NOT use GetRheologyVariables() since angular velocity
            // will be returned for LINE geometries
            Guid[] variables;

            // Linear geometries store force and axial displacement. Others store torque and
            // displacement.
            if (isLinearGeometry)
                variables = new Guid[]
                {                    
                    RheologyVariableConstants.WaveformX,                           
                    ARVariableConstants.ARWaveformForce,
                    ARVariableConstants.ARWaveformAxialDisplacement
                };
            else
                variables = new Guid[]
                {
                    RheologyVariableConstants.WaveformX,                            
                    ARVariableConstants.ARWaveformTorque,
                    ARVariableConstants.ARWaveformDisplacement
                };

            ResultsMatrix resMatrix = new ResultsMatrix();

            foreach (Guid id in variables)
                resMatrix.AddVariable(id, ValueStorageType.Override);

            // Stops at the first point that cannot be parsed, so the matrix may hold fewer points
            // than the header announced.
            for (int index = 0; index < _numberOfPoints; index++)
            {
                double appliedValue;
                double receivedValue;
                if (GetData(index, out appliedValue, out receivedValue) == false)
                {
                    Trace.WriteLine("Wave form : Invalid data for point " + index);
                    break;
                }

                resMatrix.AddPoint();
                // The X column holds the point index itself.
                resMatrix.SetValue(variables[0], index, index);
                resMatrix.SetValue(variables[1], index, appliedValue);
                // GetData has already divided the received value by the factor, so it is stored
                // as is; with a factor of 2, a reply of 8 is stored as 4.
                resMatrix.SetValue(variables[2], index, receivedValue);
            }

            return resMatrix;
        }

        //----------------------------------------------------------------
        /// <summary>
        /// Process the instrument reply 
        /// </summary>
        //----------------------------------------------------------------
        protected override ArCommsErrorCode ProcessReply(string reply)
        {
            // must call this method first check for errors!!!
            base.ProcessReply(reply);

            ArCommsErrorCode error = ArCommsErrorCode.None;

            bool sendAck = false;
            // The first reply is the header. It needs more than two tokens, and its first token is
            // the number of points.
            if (ReplyCount == 1)
            {
                string[] tokens = SplitReply(reply);
                if (tokens.Length > 2)
                {
                    _numberOfPoints = 0;
                    if (TryParse(tokens[0], out _numberOfPoints))
                    {
                        // The header plus one reply per point. A count of 64 expects 65 replies.
                        ExpectedReplyCount = _numberOfPoints + 1;
                        sendAck = true;
                    }
                    else
                    {
                        Trace.WriteLine("WaveFormReadComms.ProcessReply Invalid count");
                        error = ArCommsErrorCode.InvalidDataMessage;
                    }                    
                }
                else
                {
                    Trace.WriteLine("WaveFormReadComms.ProcessReply Not enough data");
                    error = ArCommsErrorCode.InvalidDataMessage;
                }
            }
            else
            {
                // Data replies are acknowledged until the expected count is reached. The last one
                // is not acknowledged.
                if (AllDataReceived == false)
                    sendAck = true;
            }

            if (sendAck == true)
                Comms.Write("N");

            return error;
        }

        //----------------------------------------------------------------
        /// <summary>
        /// Get the data from the specified point number
        /// </summary>
        //----------------------------------------------------------------
        private bool GetData(int pointNumber, out double appliedValue, out double receivedValue)
        {
            appliedValue = 0;
            receivedValue = 0;

            bool success = false;
            // Reply 0 is the header, so point n is in reply n+1. With 65 replies, points 0 to 63
            // are valid.
            if (pointNumber >= 0 && pointNumber +1 < ReplyCount)
            {
                string[] tokens = SplitReply(pointNumber +1);
                if (tokens.Length >= 2)
                {
                    if (TryParse(tokens[0], out appliedValue))
                    {
                        if (TryParse(tokens[1], out receivedValue))
                        {
                            receivedValue = receivedValue / _displacementFactor; // for LLG input
                            success = true;
                        }
                    }
                }
            }

            return success;
        }
    }
}
