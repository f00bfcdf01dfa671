/*
 * Keeps an ordered record of oscillation tries for one point, each holding a try number, torque,
 * amplitude and gap. Entries come either from the caller through AddTry or from instrument queries
 * through Request. Clear empties the list between points. StoreData turns the list into a results
 * matrix with one row per try and columns for try number, oscillatory torque and oscillatory
 * displacement. The gap is recorded in each entry but is not written to the matrix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// StrainTryInformation
    /// </summary>
    internal class StrainTryInformation
    {
        #region Private Data Members
        /// <summary>
        /// private data member
        /// </summary>
        private readonly OscillationStep _step;

        /// <summary>
        /// private data member
        /// </summary>
        private readonly List<TryInformation> _tries = new List<TryInformation>();
        #endregion

        #region Public Properties
        /// <summary>
        /// StrainTryInformation
        /// </summary>
        public int Count
        {
            get { return _tries.Count; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// StrainTryInformation
        /// </summary>
        /// <param name="step"></param>
        public StrainTryInformation(OscillationStep step)
        {
            // The step is required because Request and both ReadValue overloads reach the
            // instrument through it.
            CheckParameter.ForNull(step, null);

            _step = step;
        }

        protected StrainTryInformation()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// StrainTryInformation
        /// </summary>
        /// <returns></returns>
        public ActualCommsError Request()
        {
            // Reads the try number, torque, amplitude and gap from the instrument in that order.
            // Any failed read returns its error at once, and no partial entry is added.
            TryInformation info = new TryInformation();

            int tryNum;
            ActualCommsError error = ReadValue("READ OTRY", out tryNum);
            if (!error.IsNoError)
            {
                return error;
            }

            info.TryNumber = tryNum;

            double value;
            error = ReadValue("READ AUTOTORQUE", out value);
            if (!error.IsNoError)
            {
                return error;
            }

            info.Torque = value;

            error = ReadValue("READ AUTOAMP", out value);
            if (!error.IsNoError)
            {
                return error;
            }

            info.Amplitude = value;

            CommsReply<GapValue> reply = _step.ReadGap();
            error = reply.CommsError;
            if (!error.IsNoError)
            {
                return error;
            }

            info.Gap = reply.Value.InstrumentGap;
            _tries.Add(info);

            return error;
        }

        /// <summary>
        /// StrainTryInformation
        /// </summary>
        /// <param name="torque"></param>
        /// <param name="amplitude"></param>
        /// <param name="gap"></param>
        public void AddTry(double torque, double amplitude, double gap)
        {
            // Numbers each try by the current list length, so entries added this way count 0, 1, 2
            // and so on after each Clear.
            TryInformation info = new TryInformation { TryNumber = Count, Torque = torque, Amplitude = amplitude, Gap = gap };

            _tries.Add(info);
        }

        /// <summary>
        /// StrainTryInformation
        /// </summary>
        public void Clear()
        {
            _tries.Clear();
        }
        
        /// <summary>
        /// StrainTryInformation
        /// </summary>
        /// <returns></returns>
        public ResultsMatrix StoreData()
        {
            // Builds a fresh matrix on each call, so calling it twice gives two independent
            // snapshots of the current list.
            ResultsMatrix matrix = new ResultsMatrix();

            Guid[] vars = new[] { ARVariableConstants.TryNumber, VariableConstants.OscillatoryTorque, VariableConstants.OscillatoryDisplacement };
            foreach (Guid var in vars)
            {
                matrix.AddVariable(var, ValueStorageType.Double);
            }

            // The row index matches the list index, so rows appear in the order the tries were
            // added.
            for (int i = 0; i < Count; i++)
            {
                matrix.AddPoint();

                matrix.SetValue(ARVariableConstants.TryNumber, i, _tries[i].TryNumber, FromExperiment.No);
                matrix.SetValue(VariableConstants.OscillatoryTorque, i, _tries[i].Torque, FromExperiment.No);
                matrix.SetValue(VariableConstants.OscillatoryDisplacement, i, _tries[i].Amplitude, FromExperiment.No);
            }

            return matrix;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// StrainTryInformation
        /// </summary>
        /// <param name="command"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private ActualCommsError ReadValue([Localizable(false)] string command, out double value)
        {
            CommsValueRequest request = new CommsValueRequest(command, CommsRequestFlags.Typical, _step.Instrument.Comms);
            ActualCommsError error = request.Request();

            value = request.ExtractDoubleRequestValue(error);

            return error;
        }

        /// <summary>
        /// StrainTryInformation
        /// </summary>
        /// <param name="command"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private ActualCommsError ReadValue([Localizable(false)] string command, out int value)
        {
            CommsValueRequest request = new CommsValueRequest(command, CommsRequestFlags.Typical, _step.Instrument);
            ActualCommsError error = request.Request();

            value = request.ExtractIntRequestValue(error);

            return error;
        }
        #endregion

        #region Private Classes
        /// <summary>
        /// TryInformation
        /// </summary>
        private class TryInformation
        {
            /// <summary>
            /// TryInformation
            /// </summary>
            public int TryNumber { get; set; }

            /// <summary>
            /// TryInformation
            /// </summary>
            public double Torque { get; set; }

            /// <summary>
            /// TryInformation
            /// </summary>
            public double Amplitude { get; set; }

            /// <summary>
            /// TryInformation
            /// </summary>
            public double Gap { get; set; }
        }
        #endregion
    }
}
