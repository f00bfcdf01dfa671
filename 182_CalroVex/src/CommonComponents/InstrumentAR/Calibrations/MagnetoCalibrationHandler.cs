/*
 * Runs and stores the magneto-rheology flux density calibration. PerformCalibration runs after the
 * base Perform starts a calibration. It demagnetizes the cell, applies each entry of
 * CurrentPercents in turn and blocks on _waitForUser until Perform is called again. After each
 * wait it records the percent and the flux density scalar in the results zone. Once the current is
 * off, FitPolynomial turns those rows into four coefficients and AddFitZone plots them.
 * SaveCalibration, SendCalibration, DeleteCalibration and ClearAllCalibrations work on a list of
 * named fits stored in the user preferences. The constructor's LoadCalibrations and StoreNames
 * keep that list in step with the preferences.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.MagnetoRheology;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    /// <summary>
    /// Flux density calibration of the magneto-rheology cell. The cell is demagnetized, then a
    /// series of currents is applied; at each the user measures the flux density and continues.
    /// A cubic of flux density against current percent is fitted (A0..A3). A fit can be saved
    /// under a name, and saved fits can be sent to the instrument, deleted or cleared.
    /// </summary>
    internal class MagnetoCalibrationHandler : InstrumentCalibrationBase, IMagnetoCalibration
    {
        #region Constants and Fields

        /// <summary>
        /// Preference layout under SettingsKey: NamesKey holds every saved name joined by
        /// NameSeparator, CurrentNameKey holds the name last sent, and CalibrationKeyPrefix plus a
        /// name holds that fit's coefficients joined by CoefficientSeparator.
        /// </summary>
        private const string SettingsKey = "ARMagnetoCalibration";
        private const string NamesKey = "Names";
        private const string CurrentNameKey = "Current";
        private const string CalibrationKeyPrefix = "Calibration.";
        private const char NameSeparator = '\n';
        private const char CoefficientSeparator = ';';

        /// <summary>
        /// Demagnetization wait, as in the conditioning step.
        /// </summary>
        private const int DemagnetizationTimeMs = 20000;

        /// <summary>
        /// Currents applied, in percent of full scale (values of our own choosing).
        /// </summary>
        private static readonly double[] CurrentPercents = { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };

        /// <summary>
        /// A cubic has PolynomialOrder + 1 = 4 coefficients, which must match the four ResultIds,
        /// the part count ReadCoefficients accepts and the indexes 0..3 that AddFitZone reads.
        /// </summary>
        private const int PolynomialOrder = 3;

        private static readonly Guid PointNumberId = ARScalarIds.ArMagnetoPointNumber;
        private static readonly Guid CurrentPercentId = ARScalarIds.ArMagnetoCurrentPercent;
        private static readonly Guid FluxDensityId = ARScalarIds.MagnetoRheologyFluxDensity;
        private static readonly Guid CalibrationNameId = ARScalarIds.ArMagnetoCalibrationName;
        private static readonly Guid[] ResultIds =
        {
            ARScalarIds.ArMagnetoResultA0,
            ARScalarIds.ArMagnetoResultA1,
            ARScalarIds.ArMagnetoResultA2,
            ARScalarIds.ArMagnetoResultA3
        };

        /// <summary>
        /// Both definition arrays are empty; they are still registered in the constructor and
        /// returned through the overridden definition properties.
        /// </summary>
        private static readonly CalibrationScalarDefinition[] DoubleScalars = new CalibrationScalarDefinition[]
        {
        };

        private static readonly CalibrationScalarDefinition[] IntScalars = new CalibrationScalarDefinition[]
        {
        };

        /// <summary>
        /// The calibration thread blocks on this during the demagnetization wait and at each point;
        /// Perform continues it and CancelCalibration cancels it.
        /// </summary>
        private readonly WaitForUser _waitForUser = new WaitForUser();
        private readonly BindingList<MagnetoCalibration> _calibrations = new BindingList<MagnetoCalibration>();
        private MagnetoCalibrationSubState _subState;
        /// <summary>
        /// Null until a fit succeeds; PerformCalibration resets it at the start, so SaveCalibration
        /// can only save the fit of the latest run.
        /// </summary>
        private double[] _coefficients;
        /// <summary>
        /// Restored by LoadCalibrations and changed only by SetCurrentCalibrationName, so it
        /// survives restarts; empty means no fit has been sent.
        /// </summary>
        private string _currentCalibrationName = String.Empty;

        #endregion Constants and Fields

        #region Constructors

        public MagnetoCalibrationHandler(IInstrumentAr instrument)
            : base(instrument)
        {
            // Every scalar is added before OnFinishInitializingScalars, and ScalarPool lookups on
            // these ids later rely on that registration.
            AddScalars(DoubleScalars);
            AddScalars(IntScalars);
            AddScalar(PointNumberId);
            AddScalar(CurrentPercentId);
            AddScalar(FluxDensityId);
            AddScalar(CalibrationNameId);
            foreach (Guid id in ResultIds)
            {
                AddScalar(id);
            }
            OnFinishInitializingScalars();

            // Read from preferences after the scalars are ready, so the list and current name are
            // valid before any UI binds to them.
            LoadCalibrations();
        }

        #endregion Constructors

        #region Events

        public event EventHandler CurrentCalibrationNameChanged;

        #endregion Events

        #region Public Properties

        public override string CalibrationSettingsKey
        {
            get { return SettingsKey; }
        }

        public MagnetoCalibrationSubState SubState
        {
            get { return _subState; }
        }

        public BindingList<MagnetoCalibration> Calibrations
        {
            get { return _calibrations; }
        }

        /// <summary>
        /// The name of the calibration last sent to the instrument.
        /// </summary>
        public string CurrentCalibrationName
        {
            get { return _currentCalibrationName; }
        }

        public ResultsFileAr ResultsFile { get; private set; }

        public override CalibrationRequiredState CalibrationRequiredState
        {
            // Stays Required until a saved fit has been sent with success; running or saving a
            // calibration alone does not change it.
            get { return String.IsNullOrEmpty(_currentCalibrationName) ? CalibrationRequiredState.Required : CalibrationRequiredState.Done; }
        }

        public override ArInstrumentDocumentType DocumentType
        {
            get { return ArInstrumentDocumentType.AccessoryCalibrations; }
        }

        protected override string CalibrationName
        {
            get { return "Magneto-rheology"; }
        }

        protected override CalibrationScalarDefinition[] IntScalarDefinitions
        {
            get { return IntScalars; }
        }

        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
        {
            get { return DoubleScalars; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Starts the calibration, or continues once the flux density has been entered.
        /// </summary>
        public override void Perform()
        {
            // The same call both starts the run and confirms each measured point: while
            // calibrating it only releases the wait in the point loop, letting the loop read the
            // entered flux density.
            if (!IsCalibrating)
            {
                base.Perform();
            }
            else
            {
                _waitForUser.Continue();
            }
        }

        public override void Accept()
        {
            // Accepting does not save the fit; the coefficients stay in _coefficients until
            // SaveCalibration is called with a name.
            if (IsWaitingForAccept)
            {
                SetSubState(MagnetoCalibrationSubState.Idle);
                OnCalibrationCompleted(ActualCommsError.NoError, CalibratingState.Completed);
            }
        }

        /// <summary>
        /// Sends the saved calibration at index to the instrument and makes it the current one.
        /// </summary>
        public void SendCalibration(int index)
        {
            // Out-of-range indexes are ignored without any error.
            if (index < 0 || index >= _calibrations.Count)
            {
                return;
            }

            string name = _calibrations[index].Name;
            double[] coefficients = ReadCoefficients(name);
            // A missing, blanked or unparsable entry gives null, and nothing is sent.
            if (coefficients == null)
            {
                return;
            }

            var request = new MagnetoRheologyRequest(MagnetoRheologyWaveType.SendPolynomial, CommsRequestFlags.ForceWrite, InstrumentLocal)
            {
                Coefficients = coefficients
            };
            // The current name only moves when the instrument reports no error, so a failed send
            // leaves the previous calibration current.
            if (request.Request().IsNoError)
            {
                SetCurrentCalibrationName(name);
            }
        }

        public void DeleteCalibration(int index)
        {
            if (index < 0 || index >= _calibrations.Count)
            {
                return;
            }

            string name = _calibrations[index].Name;
            _calibrations.RemoveAt(index);
            // The stored entry is blanked rather than removed; ReadCoefficients then sees one
            // empty part and rejects it.
            MainApp.App.Prefs.SetUserSetting(SettingsKey, CalibrationKeyPrefix + name, String.Empty);
            // Rewrites the name list from the BindingList, so the list, not the preferences, is
            // what gets persisted.
            StoreNames();
        }

        public void ClearAllCalibrations()
        {
            foreach (MagnetoCalibration calibration in _calibrations)
            {
                MainApp.App.Prefs.SetUserSetting(SettingsKey, CalibrationKeyPrefix + calibration.Name, String.Empty);
            }
            _calibrations.Clear();
            StoreNames();
        }

        /// <summary>
        /// Saves the fit of the last calibration under name, replacing a saved fit of that name.
        /// </summary>
        public void SaveCalibration(string name)
        {
            if (String.IsNullOrEmpty(name) || _coefficients == null)
            {
                return;
            }

            // The "R" format with the invariant culture writes text that ReadCoefficients can
            // parse back to the same doubles whatever the user's locale.
            string value = String.Join(CoefficientSeparator.ToString(), _coefficients.Select(c => c.ToString("R", CultureInfo.InvariantCulture)));
            MainApp.App.Prefs.SetUserSetting(SettingsKey, CalibrationKeyPrefix + name, value);
            // Saving under an existing name overwrites only its coefficients; the list and
            // NamesKey change only for a new name.
            if (!_calibrations.Any(c => c.Name == name))
            {
                _calibrations.Add(new MagnetoCalibration(name));
                StoreNames();
            }
        }

        #endregion Public Methods

        #region Methods

        protected override void PerformCalibration()
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            _coefficients = null;

            // The results file is rebuilt before OnCalibrationStarted, so listeners see the fresh,
            // empty zone.
            SaveSettings();
            CreateResults();
            OnCalibrationStarted();

            // Demagnetize first so the readings start from no remanent field.
            SetSubState(MagnetoCalibrationSubState.Degaussing);
            var accessory = InstrumentLocal.Accessories.GetSelectedAccessory(ArAccessoryType.MagnetoRheology) as MagnetoRheologyAccessory;
            // With no magneto-rheology accessory selected, demagnetization is skipped and the run
            // goes straight on to the currents.
            if (accessory != null)
            {
                failReason = accessory.Demagnetize();
                if (CheckContinue(failReason))
                {
                    // Waits DemagnetizationTimeMs (20 s) after the demagnetize command before any
                    // current is applied.
                    failReason = _waitForUser.WaitForTime(DemagnetizationTimeMs);
                }
            }
            if (CheckContinue(failReason))
            {
                SetSubState(MagnetoCalibrationSubState.DegaussingComplete);
            }

            // Zone 0 is the "Calibration" zone that CreateResults has just added.
            IResultsZone zone = ResultsFile[0];
            // The loop stops at the first failure or abort, so the rows added stay contiguous and
            // row index equals point.
            for (int point = 0; point < CurrentPercents.Length && CheckContinue(failReason); point++)
            {
                double percent = CurrentPercents[point];
                // PointNumber is 1-based for display: the 0 % point shows as point 1 and the 100 %
                // point as point 11.
                ScalarPool[PointNumberId].SetNumericValue(point + 1);
                ScalarPool[CurrentPercentId].SetValue(percent);

                var request = new MagnetoRheologyRequest(MagnetoRheologyWaveType.ApplyCurrent, CommsRequestFlags.ForceWrite, InstrumentLocal)
                {
                    CurrentPercent = percent
                };
                failReason = request.Request();

                if (CheckContinue(failReason))
                {
                    SetSubState(MagnetoCalibrationSubState.MeasureFluxDensity);
                    // The user reads the field and enters it into the FluxDensityId scalar before
                    // calling Perform, which returns here.
                    failReason = _waitForUser.WaitToContinue();
                }

                if (CheckContinue(failReason))
                {
                    zone.Matrix.AddPoint();
                    zone.Matrix.SetValue(ARVariableConstants.ArMagnetoCurrentPercent, point, percent);
                    // The flux density is taken from the scalar as the user left it; it is not
                    // read from the instrument.
                    zone.Matrix.SetValue(ARVariableConstants.MagnetoRheologyFluxDensity, point, ScalarPool[FluxDensityId].GetDouble());
                }
            }

            // The current is switched off whatever happened.
            var offRequest = new MagnetoRheologyRequest(MagnetoRheologyWaveType.ApplyCurrent, CommsRequestFlags.ForceWrite, InstrumentLocal)
            {
                CurrentPercent = 0
            };
            // Sent even after a failure or abort, so the cell is not left energized;
            // UpdateFailReason merges its result with the earlier one.
            failReason = UpdateFailReason(offRequest.Request(), failReason);

            if (CheckContinue(failReason))
            {
                _coefficients = FitPolynomial(zone);
                if (_coefficients == null)
                {
                    SetSubState(MagnetoCalibrationSubState.Invalid);
                    OnCalibrationCompleted(failReason, CalibratingState.Completed);
                }
                else
                {
                    for (int i = 0; i < ResultIds.Length; i++)
                    {
                        // Copies A0..A3 into the result scalars in ResultIds order, so A0 is the
                        // constant term.
                        ScalarPool[ResultIds[i]].SetValue(_coefficients[i]);
                    }
                    AddFitZone();
                    SetSubState(MagnetoCalibrationSubState.PromptUser);
                    OnCalibrationCompleted(failReason, CalibratingState.WaitingForAccept);
                }
            }
            else
            {
                SetSubState(MagnetoCalibrationSubState.Failed);
                // The base completion state tells a user abort apart from a comms or instrument
                // failure.
                OnCalibrationCompleted(failReason, failReason.IsUserAborted ? CalibratingState.UserAborted : CalibratingState.Failed);
            }
        }

        protected override void CancelCalibration()
        {
            if (IsCalibrating)
            {
                // Releases the blocked calibration thread before the base cancellation, so the
                // wait returns and the loop can exit through CheckContinue.
                _waitForUser.Cancel();
            }
            base.CancelCalibration();
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _waitForUser.Dispose();
                if (ResultsFile != null)
                {
                    ResultsFile.Dispose();
                    ResultsFile = null;
                }
            }

            base.Dispose(isDisposing);
        }

        protected override void Disconnect()
        {
        }

        private void CreateResults()
        {
            // Each run replaces the previous file, so only the latest run's points and fit are
            // kept.
            if (ResultsFile != null)
            {
                ResultsFile.Dispose();
            }
            ResultsFile = new ResultsFileAr(true, String.Empty);
            IResultsZone zone = ResultsFile.AddZone();
            zone.Name = "Calibration";
            zone.Matrix.AddVariable(ARVariableConstants.ArMagnetoCurrentPercent);
            zone.Matrix.AddVariable(ARVariableConstants.MagnetoRheologyFluxDensity);
        }

        /// <summary>
        /// Adds the fitted curve as the last zone, one point per applied current.
        /// </summary>
        private void AddFitZone()
        {
            IResultsZone fitZone = ResultsFile.AddZone();
            fitZone.Name = "Fit";
            fitZone.Matrix.AddVariable(ARVariableConstants.ArMagnetoCurrentPercent);
            fitZone.Matrix.AddVariable(ARVariableConstants.MagnetoRheologyFluxDensity);
            for (int i = 0; i < CurrentPercents.Length; i++)
            {
                double x = CurrentPercents[i];
                // Horner form of A0 + A1 x + A2 x² + A3 x³; for example coefficients {0.1, 0.02,
                // 0, 0} at x = 50 give 0.1 + 50 × 0.02 = 1.1.
                double y = _coefficients[0] + x * (_coefficients[1] + x * (_coefficients[2] + x * _coefficients[3]));
                fitZone.Matrix.AddPoint();
                fitZone.Matrix.SetValue(ARVariableConstants.ArMagnetoCurrentPercent, i, x);
                fitZone.Matrix.SetValue(ARVariableConstants.MagnetoRheologyFluxDensity, i, y);
            }
        }

        /// <summary>
        /// Least-squares cubic of flux density against current percent. Returns null when there
        /// are too few valid points or the fit cannot be solved.
        /// </summary>
        private static double[] FitPolynomial(IResultsZone zone)
        {
            const int size = PolynomialOrder + 1;
            var xs = new List<double>();
            var ys = new List<double>();
            // Rows with NaN in either column are skipped, so the fit uses only completed points.
            for (int i = 0; i < zone.Matrix.PointCount; i++)
            {
                double x = zone.Matrix.GetDouble(ARVariableConstants.ArMagnetoCurrentPercent, i);
                double y = zone.Matrix.GetDouble(ARVariableConstants.MagnetoRheologyFluxDensity, i);
                if (!Double.IsNaN(x) && !Double.IsNaN(y))
                {
                    xs.Add(x);
                    ys.Add(y);
                }
            }
            // Four points are the least that can fix four coefficients; an aborted run with three
            // rows returns null here.
            if (xs.Count < size)
            {
                return null;
            }

            // Normal equations: sum(x^(i+j)) a_j = sum(y x^i).
            var matrix = new double[size, size + 1];
            for (int k = 0; k < xs.Count; k++)
            {
                for (int i = 0; i < size; i++)
                {
                    for (int j = 0; j < size; j++)
                    {
                        // Entry (i, j) sums x^(i+j); with the eleven currents 0..100, (0,0) is 11
                        // because Math.Pow(0, 0) is 1, and (3,3) reaches up to 100^6 = 1e12 per
                        // point.
                        matrix[i, j] += Math.Pow(xs[k], i + j);
                    }
                    matrix[i, size] += ys[k] * Math.Pow(xs[k], i);
                }
            }

            // Gaussian elimination with partial pivoting.
            for (int col = 0; col < size; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < size; row++)
                {
                    // Picks the row with the largest absolute value in this column, which limits
                    // the growth of rounding error given entries that span about twelve orders of
                    // magnitude.
                    if (Math.Abs(matrix[row, col]) > Math.Abs(matrix[pivot, col]))
                    {
                        pivot = row;
                    }
                }
                // A pivot this close to zero means the column has no usable entry, and the fit is
                // abandoned.
                if (Math.Abs(matrix[pivot, col]) < 1e-300)
                {
                    return null;
                }
                if (pivot != col)
                {
                    for (int j = col; j <= size; j++)
                    {
                        double temp = matrix[col, j];
                        matrix[col, j] = matrix[pivot, j];
                        matrix[pivot, j] = temp;
                    }
                }
                // Clears the entries below the pivot, leaving an upper triangular system for the
                // back substitution.
                for (int row = col + 1; row < size; row++)
                {
                    double factor = matrix[row, col] / matrix[col, col];
                    for (int j = col; j <= size; j++)
                    {
                        matrix[row, j] -= factor * matrix[col, j];
                    }
                }
            }

            var coefficients = new double[size];
            // Back substitution from the last row up, since each coefficient needs the ones
            // already solved below it.
            for (int row = size - 1; row >= 0; row--)
            {
                double sum = matrix[row, size];
                for (int j = row + 1; j < size; j++)
                {
                    sum -= matrix[row, j] * coefficients[j];
                }
                coefficients[row] = sum / matrix[row, row];
                // A non-finite result from a nearly singular system is treated as no fit.
                if (Double.IsNaN(coefficients[row]) || Double.IsInfinity(coefficients[row]))
                {
                    return null;
                }
            }
            return coefficients;
        }

        private void LoadCalibrations()
        {
            string names = (string)MainApp.App.Prefs.GetUserSetting(SettingsKey, NamesKey, String.Empty);
            // RemoveEmptyEntries makes an empty or missing setting give an empty list, and drops
            // blanks left by a trailing separator.
            foreach (string name in names.Split(new[] { NameSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                _calibrations.Add(new MagnetoCalibration(name));
            }
            _currentCalibrationName = (string)MainApp.App.Prefs.GetUserSetting(SettingsKey, CurrentNameKey, String.Empty);
        }

        private void StoreNames()
        {
            MainApp.App.Prefs.SetUserSetting(SettingsKey, NamesKey, String.Join(NameSeparator.ToString(), _calibrations.Select(c => c.Name)));
        }

        private static double[] ReadCoefficients(string name)
        {
            string value = (string)MainApp.App.Prefs.GetUserSetting(SettingsKey, CalibrationKeyPrefix + name, String.Empty);
            // An empty entry splits into a single empty part, which fails the count check below.
            string[] parts = value.Split(CoefficientSeparator);
            if (parts.Length != PolynomialOrder + 1)
            {
                return null;
            }
            var coefficients = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out coefficients[i]))
                {
                    return null;
                }
            }
            return coefficients;
        }

        private void SetCurrentCalibrationName(string name)
        {
            _currentCalibrationName = name;
            MainApp.App.Prefs.SetUserSetting(SettingsKey, CurrentNameKey, name);
            ScalarPool[CalibrationNameId].SetValue(name);
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null dereference.
            EventHandler h = CurrentCalibrationNameChanged;
            if (h != null)
            {
                h(this, EventArgs.Empty);
            }
        }

        private void SetSubState(MagnetoCalibrationSubState newSubState)
        {
            // Sub-state changes are announced through the general calibration state notification,
            // and only when the value really changes.
            bool stateChanged = newSubState != _subState;
            _subState = newSubState;
            if (stateChanged)
            {
                OnCalibrationStateChanged(CalibratingState);
            }
        }

        #endregion Methods
    }
}
