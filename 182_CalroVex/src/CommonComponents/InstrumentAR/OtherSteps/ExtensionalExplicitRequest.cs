/*
 * Reads one extensional data point by sending four separate value reads to the instrument and
 * packing the results into an eleven-slot PtData record. The request is constructed with the
 * displacement read as its base command, but Request issues every read itself through a new
 * CommsValueRequest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.OtherSteps
{
	/// <summary>
	/// Request for the next data point for extensional.
	/// </summary>
    internal class ExtensionalExplicitRequest : CommsRequest
	{
		#region Private Types

		private const string ReadDisplacementCommand = "READ DISP";
		private const string ReadSpeedCommand = "READ SPEED";
		private const string ReadTorqueCommand = "READ TORQUE";

		#endregion

		#region Construction

		public ExtensionalExplicitRequest(CommsRequestFlags requestFlags, ArInstrument instrument)
			: base(ReadDisplacementCommand, requestFlags, instrument)
		{
		}
		#endregion

        #region Public Properties

        public PtData DataRecord { get; private set; }
        public DateTime PointTime { get; protected set; }
        public DateTime StepStartTime { get; set; }
        #endregion
        #region CommsRequest overrides

        /// <summary>
        /// Slot 0 holds seconds since StepStartTime, taken before any read; displacement goes to
        /// slot 5, temperature to 1, speed to 3 and torque to 2, and the other slots stay 0. Reads
        /// stop at the first error, DataRecord then stays null, and the error is both traced and
        /// stored in RequestError.
        /// </summary>
        public override ActualCommsError Request()
		{
			DataRecord = null;
			List<double> values = new List<double>(11);
			for (int i = 0; i < 11; i++) {
				values.Add(0);
			}

			PointTime = DateTime.UtcNow;
			values[0] = (PointTime - this.StepStartTime).TotalSeconds;
            ActualCommsError ret = this.ReadValue(ReadDisplacementCommand, values, 5);
            if (ret.IsNoError) {
                ret = this.ReadValue("READ TEMP", values, 1);
            }
            if (ret.IsNoError) {
                ret = this.ReadValue(ReadSpeedCommand, values, 3);
            }
            if (ret.IsNoError) {
                ret = this.ReadValue(ReadTorqueCommand, values, 2);
            }

            if (ret.IsNoError) {
                DataRecord = new PtData(values, DataConfigureSettings.None, 0);
            }
            else {
                Trace.WriteLine("Explicit request failed " + ret);
            }
            RequestError = ret;

			return ret;
		}

		#endregion

		private ActualCommsError ReadValue(string command, List<double> values, int index)
		{
			// A value is written into its slot only on success, so a failed read leaves that slot
			// at 0.
			CommsValueRequest request = new CommsValueRequest(command, CommsRequestFlags.ImmediateCommand, Comms);
			ActualCommsError ret = request.Request();
			if (ret.IsNoError) {
				values[index] = request.DoubleValue;
			}
			return ret;
		}
	}
}
