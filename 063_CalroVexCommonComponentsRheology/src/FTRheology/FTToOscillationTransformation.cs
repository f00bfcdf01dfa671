namespace CalroVex.CommonComponents.RheologyGeneral.FTRheology
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using CalroVex.CommonComponents.Analysis;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.CommonComponents.RheologyGeneral.Geometries;
	using CalroVex.CommonComponents.Variables;
	using CalroVex.CommonComponents.ApplicationSupport;
	using CalroVex.Utils;
	using static CalroVex.Utils.MainApp;
	using CalroVex.Common.General.ModalDialogSentinel;
	using CalroVex.Common.PublicInterfaces.Utils.Enums;
	using CalroVex.Rheology.Common.RheologyGeneral;

	/// <summary>
	/// FTT Transformation
	/// </summary>
	public class FTToOscillationTransformation : ResultsTransformation
	{
		#region Static and Constants
		/// <summary>Normal/Ares II Trans Compl data guid</summary>
		private readonly Guid AresG2TransComplData = new Guid("8c22c91e-29b0-4f5f-adb6-db5a7307c6f5");

		/// <summary>Points per second for AR data collection</summary>
		private const double ArPointsPerSecond = 976.5625;

		#endregion

		#region Fields
		/// <summary>Whether the transformation produces interfacial variables</summary>
		protected bool _isInterfacial;

		/// <summary>Number of harmonics</summary>
		protected int harmonics;

		/// <summary>Number of data elements</summary>
		protected int elementCount;

		/// <summary>Angular frequency</summary>
		protected double omega;

		/// <summary>Temperature</summary>
		protected double temperature;

		/// <summary>Input time</summary>
		protected double inputTime;

		/// <summary>Input stress</summary>
		protected double inputStress;

		/// <summary>Dynamic Modulus</summary>
		protected Complex[] xmod;

		/// <summary>Amplitude of stress over harmonics</summary>
		protected double[] stressMagnitudeHarmonic;

		/// <summary>Phase of stress over harmonics</summary>
		protected double[] stressPhaseHarmonic;

		/// <summary>Relative amplitude of stress over harmonics</summary>
		protected double[] stressRelativeMagnitudeHarmonic;

		/// <summary>Relative phase of stress over harmonics</summary>
		protected double[] stressRelativePhaseHarmonic;

		/// <summary>Relative phase of stress over harmonics</summary>
		protected double[] stressRelativePhaseHarmonicDeg;

		/// <summary>Amplitude of strain over harmonics</summary>
		protected double[] strainMagnitudeHarmonic;

		/// <summary>Phase of strain over harmonics</summary>
		protected double[] strainPhaseHarmonic;

		/// <summary>Phase over harmonics</summary>
		protected double[] phaseHarmonic;

		/// <summary>Amplitude of displacement in fundamental</summary>
		protected double displacementMagnitudeFundamental;

		/// <summary>Amplitude of stress in fundamental</summary>
		protected double stressMagnitudeFundamental;

		/// <summary>Whether harmonic variables in fundamental applies</summary>
		protected bool suppressHarmonicVariablesInFundamental;

		/// <summary>Whether modulus variables in harmonics applies</summary>
		protected bool suppressModulusVariablesInHarmonics;
		#endregion

		#region Properties
		/// <summary>Whether only the F(h) data element should be output</summary>
		protected virtual bool HarmonicsOnly { get { return true; } }

		/// <summary>Whether Summary step required</summary>
		protected virtual bool SummaryRequired { get { return true; } }
		#endregion

		#region ResultsTransformation overrides
		/// <summary>
		/// Type
		/// </summary>
		[System.ComponentModel.Localizable(false)]
		public override string Type { get { return "FTToOscillationTransformation"; } }

		/// <summary>File name modifier</summary>
		public override string FileNameModifier { get { return CalroVex.CommonComponents.RheologyGeneral.Properties.Resources.FileNameModifierHarmonicOscillation; } }

		/// <summary>Transformation name</summary>
		public override string TransformationName { get { return CalroVex.CommonComponents.RheologyGeneral.Properties.Resources.TransformationNameHarmonicOscillation; } }

		/// <summary>
		/// Function that determines if the transformation can process the given results object
		/// </summary>
		/// <param name="results">The results object to test</param>
		/// <param name="index">Index into results to check</param>
		/// <returns>Whether the transformation can be used with the results object</returns>
		protected override bool CanTransform(IResultsFile results, int index)
		{
			bool result = false;
			string error;
			// A step qualifies only if the FT rheology option is present. It must then be either
			// an oscillation stress-ramp step with an amplitude or oscillation ramp type and the
			// needed variables, or a manual oscillation step, which is handled from its stored
			// power spectrum.
			if (FTRheologyOption.Present
					&& (!(results[index].ProcedureType != ProcedureType.OscStrRam
							|| ((results[index].RampType != (int)OscillationRampType.Amplitude && results[index].RampType != (int)OscillationRampType.Frequency)
									|| !CheckVariables(results[index], out error))) ||
							results[index].ProcedureType == ProcedureType.OscManual))
			{
				// AR steps that record a controlled variable are rejected when that variable is
				// stress. Steps from other instruments, or without the scalar, pass this test.
				if (!(results.InstrumentRange == InstrumentRange.AR && results[index].ScalarPool.ContainsScalar(RheologyScalarIds.ControlledVariableId))
						|| results[index].ScalarPool[RheologyScalarIds.ControlledVariableId].GetGuid() != VariableConstants.Stress)
					result = true;
			}

			return result;
		}

		/// <summary>
        /// Create new steps in results based on existing steps
        /// </summary>
        /// <param name="theResults">the results to process</param>
        /// <param name="baseFileIndex">index of file with converted steps</param>
        /// <returns>List of results objects</returns>
        public override List<IResultsFile> Transform(List<IResultsFile> theResults, out int baseFileIndex)
        {
			CheckParameter.ForNull(theResults, null);

			List<List<int>> stepIndices = new List<List<int>>();
			for (int i = 0; i < theResults.Count; i++)
			{
				stepIndices.Add(null);
			}

			return Transform(theResults, stepIndices, out baseFileIndex);
		}

		/// <summary>
		/// Create new steps in results based on existing steps
		/// </summary>
		/// <param name="theResults">the results to process</param>
		/// <param name="theStepIndices">a list containing the zones to convert for each results file (if null all zones are checked)</param>
		/// <param name="baseFileIndex">index of file with converted steps</param>
		/// <returns>List of results objects</returns>
		private List<IResultsFile> Transform(List<IResultsFile> theResults,
			List<List<int>> theStepIndices, out int baseFileIndex)
		{
			CheckParameter.ForNull(theResults, null);
			CheckParameter.ForNull(theStepIndices, null);

			List<IResultsFile> newResults = new List<IResultsFile>();
			baseFileIndex = -1;

			List<double> fundamentalFrequencies = new List<double>();
			List<double> nyquistFrequencies = new List<double>();
			List<string> titles = new List<string>();

			string error = string.Empty;
			string warn = string.Empty;

			bool good = true;
			bool atLeastOneFile = false;
			for (int resultIndex = 0; resultIndex < theResults.Count; resultIndex++)
			{
				IResultsFile originalResults = theResults[resultIndex];
				// Validation runs on clones so that ApplyLimits and the checks never touch the
				// caller's results.
				IResultsFile clonedResults = (IResultsFile)originalResults.Clone();
				if (clonedResults != null)
				{
					if (theStepIndices[resultIndex] == null)
					{
						// A null entry means every suitable step is used. The list found here is
						// written back so that the second pass processes exactly the same steps.
						theStepIndices[resultIndex] = GetSuitableStepIndices(clonedResults);
					}

					foreach (int i in theStepIndices[resultIndex])
					{
						// Only stress-ramp steps are checked for cycles; manual steps carry their
						// harmonics already and need no check.
						if (clonedResults[i].ProcedureType == ProcedureType.OscStrRam)
						{
							IResultsZone step = clonedResults[i];
							if (LimitsActive)
							{
								ApplyLimits(step);
							}

							atLeastOneFile = true;
							int cycleCount, startPoint, endPoint;
							double fundamentalFrequency, nyquistFrequency;
							string stepError, stepWarn;
							if (!CheckCycles(step, out cycleCount, out startPoint, out endPoint,
								out fundamentalFrequency, out nyquistFrequency, out stepError, out stepWarn))
							{
								// Errors from all steps of all files are gathered so that one
								// message reports every problem.
								error = string.Format("{0}\n{1}", error, stepError);
								good = false;
							}
							else
							{
								if (!string.IsNullOrEmpty(stepWarn))
								{
									warn = string.Format("{0}\n{1}", warn, stepWarn);
								}

								fundamentalFrequencies.Add(fundamentalFrequency);
								nyquistFrequencies.Add(nyquistFrequency);
								titles.Add(string.Format("{0} - {1}", clonedResults.Name, clonedResults[i].Name));
							}

							if (!CheckVariables(clonedResults[i], out stepError))
							{
								error = string.Format("{0}\n{1}", error, stepError);
								good = false;
							}
						}
					}
				}
			}

			// A single failing step cancels the transformation for every file, and an empty list
			// is returned.
			if (!good)
			{
                if (RestApiAutomatedContext.IsActive)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10491, string.Format("{0}\n{1}", Properties.Resources.FTRheologyErrors, error), null, false);
                }
                else
                {
                    TAMessageBox.Show(App.MainForm, Properties.Resources.FTRheology, string.Format("{0}\n{1}", Properties.Resources.FTRheologyErrors, error), MessageBoxIcon.Exclamation);
                }
			}
			else
			{
				// Warnings alone do not stop the run; it goes ahead only if the answer to the
				// prompt is Yes.
				if (!(string.IsNullOrEmpty(warn)))
				{
					good = TAMessageBox.Show(App.MainForm, Properties.Resources.FTRheology, string.Format("{0}\n{1}", Properties.Resources.FTRheologyWarnings, warn), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider>().CommonComponents_RheologyGeneral_FTRheology_FTToOscillationTransformation_PromptFTRheologyWarnings()) == DialogResult.Yes;
				}

				if (good)
				{
					// Maximum number of harmonics that gets collected
					int maxHarmonic = 0;

					// Text that may be added to the results log
					string additionalText = string.Empty;

					// Prompt the user for the number of harmonics to include per file. Fundamental is always included.
					if (atLeastOneFile)
					{
						// One dialog serves all files, so the chosen harmonic count and
						// suppression flags apply to every step.
						TransformFTToOscillationForm frm = new TransformFTToOscillationForm(titles, fundamentalFrequencies, nyquistFrequencies);
						// The form's values are read even when the dialog is cancelled; they are
						// used only if it returned OK.
						good = (frm.ShowDialog(App.MainForm) == DialogResult.OK);

						maxHarmonic = frm.MaxHarmonic;
						suppressHarmonicVariablesInFundamental = frm.SuppressHarmonicVariablesInFundamental;
						suppressModulusVariablesInHarmonics = frm.SuppressModulusVariablesInHarmonics;
						additionalText = frm.AdditionalTextForResultsLog;
						frm.Dispose();
					}

					if (good)
					{
						// Change to an hour glass - this may take a while
						Cursor prevCursor = App.MainForm.Cursor;
						App.MainForm.Cursor = Cursors.WaitCursor;

						// The second pass clones each source again and repeats the cycle check per
						// step, using the indices settled in the first pass.
						for (int i = 0; i < theResults.Count; ++i)
						{
							newResults.AddRange(Transform(theResults[i], theStepIndices[i], maxHarmonic));
						}

						// The cursor is restored only after every file has been transformed.
						App.MainForm.Cursor = prevCursor;

						AdditionalTextForResultsLog = additionalText;
					}
				}
			}

			return newResults;
		}

        /// <summary>
        /// Create new steps in results based on existing steps
        /// </summary>
        /// <param name="results">A Results File to scan</param>
        /// <param name="stepIndices">A vector containing the zones to convert.  Can also be null, in which case all zones in the file will be checked</param>
        /// <param name="baseFileIndex">index of file with converted steps</param>
        /// <returns>the new results object if the transformation applies, otherwise the original results object</returns>
        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
        {
			CheckParameter.ForNull(results, null);
			CheckParameter.ForNull(stepIndices, null);

			// A single file is wrapped in one-element lists so that it goes through the same
			// validation and prompt path as several files.
			List<IResultsFile> rfs = new List<IResultsFile> { results };
			List<List<int>> steps = new List<List<int>> { stepIndices };
			return Transform(rfs, steps, out baseFileIndex);
		}

		/// <summary>
		/// Create new steps in results based on existing steps, creating a fresh result file containing the fundamental and harmonics up to the specified number
		/// </summary>
		/// <param name="results">A Results File to scan</param>
		/// <param name="stepIndices">A vector containing the indexes of the steps to convert.  Can also be null, in which case all the appropriate steps in the file will be converted</param>
		/// <param name="maxHarmonic">The maximum number of harmonics (inclusive)</param>
		/// <returns>The new results object if the transformation applies, otherwise the original results object</returns>
		protected virtual List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, int maxHarmonic)
		{
			CheckParameter.ForNull(results, null);
			CheckParameter.ForNull(stepIndices, null);

			List<IResultsFile> newOnes = new List<IResultsFile>();

			IResultsFile clonedResults = (IResultsFile)results.Clone();
			if (clonedResults != null)
			{
				if (stepIndices == null)
				{
					stepIndices = GetSuitableStepIndices(clonedResults);
				}

				// The clone is added to the output only once, and only when some step actually
				// produced a new step.
				bool addResultsOnDemand = true;
				// The zone count is taken before any summary or new step is appended; the removal
				// loop at the end relies on it.
				int originalPointCount = clonedResults.Count;

				// Whether the file is interfacial is decided from its first selected step alone
				// and then applies to every step and to the summary.
				_isInterfacial = stepIndices.Count > 0 && (clonedResults[stepIndices[0]].Matrix.ContainsVariable(RheologyVariableConstants.ShearStressInterfacial) ||
					clonedResults[stepIndices[0]].Matrix.ContainsVariable(RheologyVariableConstants.OscillatoryStressInterfacial));

				// Summary Step
				IResultsZone summaryStep = null;
				int summaryIndex = 0;
				if (SummaryRequired && stepIndices.Count > 0)
				{
					// The summary step is created before the per-step steps, so it precedes them
					// once the original zones are removed.
					summaryStep = CreateSummaryStep(clonedResults);
				}

				foreach (int i in stepIndices)
				{
					IResultsZone step = clonedResults[i];
					IResultsZone newStep = null;
					if (LimitsActive) 
					{
						ApplyLimits(step);
					}
					if (step.ProcedureType == ProcedureType.OscStrRam)
					{
						int cycleCount, startPoint, endPoint;
						double fundamentalFrequency, nyquistFrequency;
						string error, warn;
						bool ok = CheckCycles(step, out cycleCount, out startPoint, out endPoint,
							out fundamentalFrequency, out nyquistFrequency, out error, out warn);
						if (ok)
						{
							if (addResultsOnDemand)
							{
								newOnes.Add(clonedResults);
								addResultsOnDemand = false;
							}

							newStep = CreateNewStep(clonedResults, step);
							// The harmonic count is set before crunching because Crunch and
							// CrunchAr size their arrays from it.
							harmonics = maxHarmonic;
							// AR data go through their own calculation because of sign, phase and
							// inertia conventions that differ from Crunch.
							if (step.File.InstrumentRange == InstrumentRange.AR)
							{
								CrunchAr(step, newStep, cycleCount, startPoint, endPoint);
							}
							else
							{
								Crunch(step, newStep, cycleCount, startPoint, endPoint);
							}

							AddData(newStep);
						}
					}
					else
					{
						// Steps other than stress-ramp steps are taken from the power spectrum
						// already stored in the step, with no DFT.
						if (addResultsOnDemand)
						{
							newOnes.Add(clonedResults);
							addResultsOnDemand = false;
						}

						newStep = CreateNewStep(clonedResults, step);
						CrunchPowerSpectrum(step, newStep);
						AddData(newStep);
					}

					if (SummaryRequired)
					{
						// The summary row index advances once per selected step, in the order of
						// stepIndices.
						AddSummaryData(summaryStep, newStep, summaryIndex++);
					}
				}

				// The original zones occupy indices below originalPointCount, so removing them
				// from the top down leaves only the summary and the new steps.
				for (int i = originalPointCount - 1; i >= 0; --i)
				{
					clonedResults.RemoveZone(i);
				}
			}

			return newOnes;
		}
		#endregion

		#region Operations
		/// <summary>
		/// Function that determines if the step has at least one full cycle
		/// </summary>
		/// <param name="step">The step to test</param>
		/// <param name="cycleCount">Number of complete oscillation cycles in the input step</param>
		/// <param name="startPoint">First point of the first complete cycle</param>
		/// <param name="endPoint">Last point of the last complete cycle</param>
		/// <param name="fundamentalFrequency">The frequency of the first complete cycle</param>
		/// <param name="nyquistFrequency">The Nyquist frequency (half of the cycle frequency)</param>
		/// <param name="error">Any error message</param>
		/// <param name="warn">Any warning message</param>
		/// <returns>Whether the step has one or more full cycles in its data</returns>
		protected bool CheckCycles(IResultsZone step, out int cycleCount, out int startPoint, out int endPoint,
			out double fundamentalFrequency, out double nyquistFrequency, out string error, out string warn)
		{
			Guid displacementVariable = VariableConstants.Displacement;
			double[] strainValues = step.Matrix.GetDoubles(step.Matrix.GetVariableIndex(displacementVariable), 0, step.Matrix.PointCount, true);
			if (step.File.InstrumentRange == InstrumentRange.AR)
			{
				// AR displacement is centred on the midpoint of its extremes before the zero
				// crossings are searched, so an offset signal still crosses zero once per half
				// cycle.
				CentreValues(strainValues);
			}

			startPoint = 0;
			endPoint = 0;
			cycleCount = 0;
			fundamentalFrequency = 0.0;
			nyquistFrequency = 0.0;
			error = null;
			warn = null;

			List<int> crossPoints = new List<int>();
			int pointCount = step.Matrix.PointCount;
			int lastPoint = -5;

			for (int i = 0; i < pointCount - 1; ++i)
			{
				double first = strainValues[i];
				double second = strainValues[i + 1];
				// A zero crossing is any sign change between neighbouring samples, and the
				// crossing is recorded at the first sample past it. A new crossing is accepted
				// only more than 5 samples after the previous one, so chatter around zero counts
				// once.
				if (((first < 0.0 && second >= 0.0) || (second < 0.0 && first >= 0.0)) && (i - lastPoint) > 5)
				{
					crossPoints.Add(i + 1);
					lastPoint = i;
				}
			}

			int crossPointsCount = crossPoints.Count;
			// With exactly two crossings, only one half cycle lies between them, so the cycle
			// length is taken as twice that spacing. For example, crossings at 40 and 90 give a
			// cycle of (90 - 40) * 2 = 100 points.
			if (crossPointsCount == 2)
			{
				int numPoints = (crossPoints[1] - crossPoints[0]) * 2;
				// A step up to 3 points short of a full cycle is still accepted. The whole step is
				// then used as the cycle, and a warning is raised instead of an error.
				if (pointCount < numPoints && pointCount >= numPoints - 3)
				{
					numPoints = pointCount;
					warn = string.Format(Properties.Resources.FTRheologyNearlyACompleteCycle, step.Name);
				}

				if (pointCount < numPoints)
				{
					error = string.Format(Properties.Resources.FTRheologyNotACompleteCycle, step.Name);
				}
				else
				{
					// The single cycle is taken from the end of the step, so the window always
					// finishes on the last sample.
					startPoint = pointCount - numPoints;
					endPoint = pointCount - 1;
					cycleCount = 1;
					if (Math.Sign(strainValues[startPoint + 5]) == +1)
					{
					}
				}
			}
			else if (crossPointsCount == 0)
			{
				error = string.Format(Properties.Resources.FTRheologyNotACompleteCycle, step.Name);
			}
			else
			{
				// An odd number of crossings brackets whole cycles from the first crossing to the
				// last. For example, 5 crossings give (5 - 1) / 2 = 2 cycles. With an even count
				// the last crossing is dropped so that the window still ends on a whole cycle; 6
				// crossings also give 2 cycles.
				if (crossPointsCount % 2 == 1)
				{
					startPoint = crossPoints[0];
					endPoint = crossPoints[crossPointsCount - 1] - 1;
					cycleCount = (crossPointsCount - 1) / 2;
				}
				else
				{
					startPoint = crossPoints[0];
					endPoint = crossPoints[crossPointsCount - 2] - 1;
					cycleCount = (crossPointsCount - 2) / 2;
				}

				if (Math.Sign(strainValues[startPoint + 5]) == 0)
				{
				}
			}

			// For AR data the crossing-based window is replaced. The cycle count is the elapsed
			// step time multiplied by the procedure frequency, truncated, and the window always
			// starts at point 0.
			if (step.File.InstrumentRange == InstrumentRange.AR && step.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureAngularFrequency))
			{
				double frequency = step.ScalarPool[RheologyScalarIds.ProcedureAngularFrequency].GetDouble() / (2.0 * Math.PI);
				double time = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointCount - 1) - step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, 0);
				cycleCount = (int)(time * frequency);

				Guid phaseDataTypeId = new Guid(" {27592552-1C40-437F-9CE3-F6F63BD87FAB}");
				ScalarPool oscillatoryPhasePool = step.File.Procedure.ScalarPool;
				// The scalar, when present, is a power-of-two exponent that divides the points per
				// cycle; without it the factor is 1.
				int factor = oscillatoryPhasePool.ContainsScalar(phaseDataTypeId) ? 1 << oscillatoryPhasePool[phaseDataTypeId].GetInt() : 1;
				// For example, an angular frequency of 6.2832 rad/s is 1 Hz. With a factor of 1
				// that gives 976.5625 points per cycle, so 3 cycles end at point (int)(3 *
				// 976.5625) = 2929.
				double pointsInCycle = ArPointsPerSecond / frequency / factor;
				startPoint = 0;
				endPoint = (int)(cycleCount * pointsInCycle);
			}

			if (cycleCount > 0)
			{
				double startTime = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, startPoint);
				double endTime = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, endPoint);
				// The fundamental frequency is cycles per second over the chosen window. The
				// Nyquist value is half the sample rate over that window; for example, 200
				// intervals in 2 s give 50 Hz.
				fundamentalFrequency = (double)cycleCount / (endTime - startTime);
				nyquistFrequency = (endPoint - startPoint) / (endTime - startTime) / 2.0;
			}

			// The step is usable only if at least one whole cycle was found; every out value keeps
			// its zero or null default otherwise.
			return (cycleCount > 0);
		}

		/// <summary>
		/// Centre the values about the midpoint of their range
		/// </summary>
		/// <param name="values">The values to centralise</param>
		private void CentreValues(double[] values)
		{
			double minimum = double.PositiveInfinity;
			double maximum = double.NegativeInfinity;

			int lastPos = values.Length;
			if (lastPos > 0)
			{
				for (int i = 0; i < lastPos; ++i)
				{
					double val = values[i];
					if (val < minimum)
					{
						minimum = val;
					}

					if (val > maximum)
					{
						maximum = val;
					}
				}

				// For example, values ranging from 2 to 6 have a midpoint of 4 and become -2 to 2.
				// An empty array is left unchanged.
				double mean = (minimum + maximum) / 2.0;
				for (int i = 0; i < lastPos; ++i)
				{
					values[i] -= mean;
				}
			}
		}

		/// <summary>
		/// Function that determines if the step is missing a variable needed
		/// </summary>
		/// <param name="step">The step to test</param>
		/// <param name="error">Any error message</param>
		/// <returns>Whether the step has the related variable(s)</returns>
		protected bool CheckVariables(IResultsZone step, out string error)
		{
			bool result = true;
			error = null;

			if (step.File.InstrumentRange == InstrumentRange.AR)
			{
				if (!step.Matrix.ContainsVariable(VariableConstants.Displacement))
				{
					error = string.Format(Properties.Resources.FTRheologyMissingTransComplData, step.Name);
					result = false;
				}
			}
			else
			{
				if (!step.Matrix.ContainsVariable(AresG2TransComplData) && !step.Matrix.ContainsVariable(new Guid("19926A77-9A46-4854-8F4D-46B6BBE1918F")))
				{
					error = string.Format(Properties.Resources.FTRheologyMissingTransComplData, step.Name);
					result = false;
				}
			}

			return result;
		}

		/// <summary>
		/// Crunch the numbers
		/// </summary>
		/// <param name="step">Original oscillation step</param>
		/// <param name="newStep">New step to fill</param>
		/// <param name="cycleCount">Number of complete oscillation cycles in the input step</param>
		/// <param name="startPoint">First point of the first complete cycle</param>
		/// <param name="endPoint">Last point of the last complete cycle</param>
		protected void Crunch(IResultsZone step, IResultsZone newStep, int cycleCount, int startPoint, int endPoint)
		{
			RheologyGeometry geometry = step.File.Geometry as RheologyGeometry;
			CheckParameter.ForNull(geometry, null);

			if (geometry == null)
			{
				return;
			}  

			// steps is the index of the fundamental in the DFT output. With HarmonicsOnly there is
			// one bin per harmonic and the fundamental is at 0. Otherwise bins are spaced at
			// 1/cycleCount of the fundamental. For example, 3 harmonics over 4 cycles give 3 * 4 +
			// 1 = 13 bins, with the fundamental at 4.
			int steps = HarmonicsOnly ? 0 : cycleCount;
			elementCount = HarmonicsOnly ? harmonics : harmonics * cycleCount + 1;
			int data = endPoint - startPoint + 1;

			double firstTime = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, startPoint);
			double lastTime = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, endPoint);
			// The angular frequency is measured from the window rather than taken from the
			// procedure. For example, 2 cycles in 1.6 s give 2 / 1.6 * 2π ≈ 7.85 rad/s.
			omega = (double)cycleCount / (lastTime - firstTime) * 2.0 * Math.PI;

			double minimumStress = double.MaxValue;
			double maximumStress = double.MinValue;
			double sumTime = 0.0;

			Guid stressVar = _isInterfacial ? RheologyVariableConstants.ShearStressInterfacial : VariableConstants.ShearStress;
			for (int i = startPoint; i <= endPoint; i++)
			{
				double shearStress = step.Matrix.GetDouble(stressVar, i);
				if (shearStress < minimumStress)
				{
					minimumStress = shearStress;
				}

				if (shearStress > maximumStress)
				{
					maximumStress = shearStress;
				}

				sumTime += step.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, i);
			}

			// The stress amplitude is the mean of the absolute extremes. For example, -98 and 102
			// give 100.
			inputStress = (Math.Abs(maximumStress) + Math.Abs(minimumStress)) / 2.0;
			// The divisor is the number of summed points.
			inputTime = sumTime / (endPoint - startPoint + 1);

			DFT dft = new DFT();
			Complex[] u = dft.Transform(step.Matrix, VariableConstants.Strain, startPoint, endPoint, harmonics, cycleCount, HarmonicsOnly);
			Complex[] x = dft.Transform(step.Matrix, stressVar, startPoint, endPoint, harmonics, cycleCount, HarmonicsOnly);
			Complex[] f;
			if (step.Matrix.ContainsVariable(AresG2TransComplData))
			{
				f = dft.Transform(step.Matrix, AresG2TransComplData, startPoint, endPoint, harmonics, cycleCount, HarmonicsOnly);
			}
			else
			{
				f = dft.Transform(step.Matrix, new Guid("19926A77-9A46-4854-8F4D-46B6BBE1918F"), startPoint, endPoint, harmonics, cycleCount, HarmonicsOnly);
			}

			Complex[] stress = new Complex[elementCount];
			for (int j = 0; j < elementCount; ++j)
			{
				stress[j] = new Complex(x[j].Real, x[j].Imag);
			}
			
			// The transducer inertia defaults to a fixed value when the option scalar is absent.
			// Geometry inertia is added to it.
			double m = step.File.Options.ScalarPool.MainBucket.Contains(RheologyScalarIds.TransducerInertia) ? step.File.Options.ScalarPool.MainBucket[RheologyScalarIds.TransducerInertia].GetDouble() : 0.000108;
			double I = geometry.Inertia;
			double M = m + I;
			double mOmega2 = M * omega * omega;
			double a1 = mOmega2 * geometry.StressConstant;
			// The inertia term is added to the real part only and is scaled by the magnitude of
			// each harmonic of the third channel.
			for (int j = 0; j < elementCount; ++j)
			{
				stress[j].Real += f[j].Modulus * a1;
			}

			Complex[] strain = new Complex[elementCount];
			for (int j = 0; j < elementCount; ++j)
			{
				strain[j] = new Complex(u[j].Real, u[j].Imag);
			}

			double ca = 0.00022811;
			double c = geometry.Compliance + geometry.LowerCompliance;
			double C = ca + c;
			double kappa0 = geometry.StrainConstant;
			// When geometry factors depend on the gap, the strain constant is looked up at the
			// mean gap over the analysed window.
			if (geometry.FactorsVary)
			{
				double averageGap = 0.0;
				for (int i = 0; i < data; i++)
				{
					averageGap += step.Matrix.GetDouble(VariableConstants.Gap, startPoint + i);
				}

				averageGap /= data;
				kappa0 = geometry.GetFactor(RheologyScalarIds.StrainConstant, RheologyScalarIds.Gap, averageGap);
			}

			// The compliance correction subtracts a multiple of the corrected stress from the
			// strain, so the inertia correction above must come first.
			a1 = C * kappa0 / geometry.StressConstant;
			for (int j = 0; j < elementCount; ++j)
			{
				strain[j].Real -= a1 * stress[j].Real;
				strain[j].Imag -= a1 * stress[j].Imag;
			}

			// Set fundamental values
			displacementMagnitudeFundamental = strain[steps].Modulus;
			stressMagnitudeFundamental = stress[steps].Modulus;
			// Phases in this branch are shifted by π/2. CrunchAr uses the raw argument, having
			// rotated the data instead.
			double deltaO = strain[steps].Argument + Math.PI / 2.0;
			double delta0 = stress[steps].Argument + Math.PI / 2.0;

			// Set harmonic values
			stressMagnitudeHarmonic = new double[elementCount];
			stressPhaseHarmonic = new double[elementCount];
			stressRelativeMagnitudeHarmonic = new double[elementCount];
			stressRelativePhaseHarmonic = new double[elementCount];
			stressRelativePhaseHarmonicDeg = new double[elementCount];
			strainMagnitudeHarmonic = new double[elementCount];
			strainPhaseHarmonic = new double[elementCount];
			phaseHarmonic = new double[elementCount];
			for (int i = 0; i < elementCount; i++)
			{
				stressMagnitudeHarmonic[i] = stress[i].Modulus;
				stressPhaseHarmonic[i] = stress[i].Argument + Math.PI / 2.0;
				stressRelativeMagnitudeHarmonic[i] = stressMagnitudeHarmonic[i] / stressMagnitudeFundamental;
				// x1 is the harmonic order of bin i: i + 1 with HarmonicsOnly, and i / cycleCount
				// otherwise. For example, bin 8 over 4 cycles is order 2.
				double x1 = HarmonicsOnly ? (i + 1.0) : (double)i / (double)cycleCount;
				// The relative phase removes x1 times the fundamental phase, so each harmonic is
				// measured against the fundamental.
				stressRelativePhaseHarmonic[i] = stressPhaseHarmonic[i] + Math.PI / 2.0 - x1 * (delta0 + Math.PI / 2.0);
				stressRelativePhaseHarmonicDeg[i] = stressRelativePhaseHarmonic[i] / Math.PI * 180.0;
				strainMagnitudeHarmonic[i] = strain[i].Modulus;
				strainPhaseHarmonic[i] = strain[i].Argument + Math.PI / 2.0;
				phaseHarmonic[i] = stressPhaseHarmonic[i] - x1 * deltaO;
				// Wrapping comes after the relative values are formed, so those use the unwrapped
				// phases.
				stressPhaseHarmonic[i] = this.Reduce(stressPhaseHarmonic[i]);
				strainPhaseHarmonic[i] = this.Reduce(strainPhaseHarmonic[i]);
				stressRelativePhaseHarmonic[i] = this.Reduce(stressRelativePhaseHarmonic[i]);
				phaseHarmonic[i] = this.Reduce(phaseHarmonic[i]);
			}

			// Generalised modulus
			xmod = new Complex[elementCount];
			for (int i = 0; i < elementCount; i++)
			{
				xmod[i] = new Complex(0.0, 0.0);
				// The generalised modulus uses i + 1 as the order even when HarmonicsOnly is
				// false.
				xmod[i].Real = stressMagnitudeHarmonic[i] * Math.Cos(stressPhaseHarmonic[i] - (i + 1.0) * deltaO) / displacementMagnitudeFundamental;
				xmod[i].Imag = stressMagnitudeHarmonic[i] * Math.Sin(stressPhaseHarmonic[i] - (i + 1.0) * deltaO) / displacementMagnitudeFundamental;
			}

			// Average temperature
			int pointCount = step.Matrix.PointCount;
			temperature = 0.0;
			// Temperature is averaged over every point of the step, not only the analysed window.
			// An empty step divides by zero.
			for (int i = 0; i < pointCount; ++i)
			{
				temperature += step.Matrix.GetDouble(VariableConstants.Temperature, i);
			}

			temperature /= pointCount;
		}

		/// <summary>
		/// Crunch the numbers for AR
		/// </summary>
		/// <remarks>
		/// This method differs from Crunch above in the following ways:
		///		1.	The positive values are to the right for AR.  
		///			So, all values have to be negated and swapped around (imaginary with real and real with imaginary).
		///			Swapping the sign of the imaginary harmonics is the same as conjugating the complex number
		///		2.	The inertial torque of instrument and geometry is added to the measured torque before
		///			stress and strain are computed
		/// </remarks>
		/// <param name="step">Original oscillation step</param>
		/// <param name="newStep">New step to fill</param>
		/// <param name="cycleCount">Number of complete oscillation cycles in the input step</param>
		/// <param name="startPoint">First point of the first complete cycle</param>
		/// <param name="endPoint">Last point of the last complete cycle</param>
		protected void CrunchAr(IResultsZone step, IResultsZone newStep, int cycleCount, int startPoint, int endPoint)
		{
			RheologyGeometry geometry = step.File.Geometry as RheologyGeometry;
			CheckParameter.ForNull(geometry, null);

			if (geometry == null)
			{
				return;
			}

			int steps = HarmonicsOnly ? 0 : cycleCount;
			elementCount = HarmonicsOnly ? harmonics : harmonics * cycleCount + 1;
			int data = endPoint - startPoint + 1;

			double firstTime = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, startPoint);
			double lastTime = step.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, endPoint);
			omega = (double)cycleCount / (lastTime - firstTime) * 2.0 * Math.PI;

			double minimumStress = double.MaxValue;
			double maximumStress = double.MinValue;
			double sumTime = 0.0;

			Guid stressVar = _isInterfacial ? RheologyVariableConstants.ShearStressInterfacial : VariableConstants.ShearStress;
			for (int i = startPoint; i <= endPoint; i++)
			{
				double shearStress = step.Matrix.GetDouble(stressVar, i);
				if (shearStress < minimumStress)
				{
					minimumStress = shearStress;
				}

				if (shearStress > maximumStress)
				{
					maximumStress = shearStress;
				}

				sumTime += step.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, i);
			}

			inputStress = (Math.Abs(maximumStress) + Math.Abs(minimumStress)) / 2.0;
			inputTime = sumTime / (endPoint - startPoint + 1);

			DFT dft = new DFT();
			// AR uses displacement and torque directly; stress and strain are derived below.
			Complex[] u = dft.Transform(step.Matrix, VariableConstants.Displacement, startPoint, endPoint, harmonics, cycleCount, HarmonicsOnly);
			Complex[] t = dft.Transform(step.Matrix, VariableConstants.Torque, startPoint, endPoint, harmonics, cycleCount, HarmonicsOnly);

			// Negate imaginary components and swap real with imaginary parts (rotate 90 degrees)
			for (int j = 0; j < elementCount; ++j)
			{
				// Negating the imaginary part and then swapping the parts multiplies each value by
				// i. For example, 1 + 2i becomes -2 + 1i.
				u[j].Imag = -u[j].Imag;
				t[j].Imag = -t[j].Imag;
				double save = u[j].Real;
				u[j].Real = u[j].Imag;
				u[j].Imag = save;
				save = t[j].Real;
				t[j].Real = t[j].Imag;
				t[j].Imag = save;
			}

			Complex[] torque = new Complex[elementCount];
			Complex[] stress = new Complex[elementCount];

			// Calculate torques
			double iTransducer = step.File.Options.ScalarPool[RheologyScalarIds.InstrumentInertia].GetDouble();
			double iFixture = geometry.Inertia;
			double I = iTransducer + iFixture;
			double K = geometry.StressConstant;
			for (int j = 0; j < elementCount; ++j)
			{
				// The inertial torque of each bin uses the square of the angular frequency at that
				// bin's order, multiplied by displacement. Example: order 3 at ω = 2 uses 36 · I.
				double index = HarmonicsOnly ? j + 1.0 : (double)j / (double)cycleCount;
				double omega2 = Math.Pow(omega * index, 2.0);
				Complex inertialTorque = I * omega2 * u[j];
				// Stress and strain are both derived from the inertia-corrected torque, so this
				// sum must come before either.
				torque[j] = t[j] + inertialTorque;

				// Calculate stress
				stress[j] = torque[j] * K;
			}

			// Calculate strain
			Complex[] strain = new Complex[elementCount];
			double c = geometry.Compliance;
			double kappa0 = geometry.StrainConstant;
			if (geometry.FactorsVary)
			{
				double averageGap = 0.0;
				for (int i = 0; i < data; i++)
				{
					averageGap += step.Matrix.GetDouble(VariableConstants.Gap, startPoint + i);
				}

				averageGap /= data;
				kappa0 = geometry.GetFactor(RheologyScalarIds.StrainConstant, RheologyScalarIds.Gap, averageGap);
			}

			for (int j = 0; j < elementCount; ++j)
			{
				// Strain is the displacement with compliance times torque removed, scaled by the
				// strain constant.
				strain[j] = (u[j] - c * torque[j]) * kappa0;
			}

			// Set fundamental values
			displacementMagnitudeFundamental = strain[steps].Modulus;
			stressMagnitudeFundamental = stress[steps].Modulus;
			double deltaO = strain[steps].Argument;
			// The stress phases here carry a phase offset proportional to ω and the harmonic
			// order; the strain phases do not.
			double delta0 = stress[steps].Argument - omega * 0.00050;

			// Set harmonic values
			stressMagnitudeHarmonic = new double[elementCount];
			stressPhaseHarmonic = new double[elementCount];
			stressRelativeMagnitudeHarmonic = new double[elementCount];
			stressRelativePhaseHarmonic = new double[elementCount];
			stressRelativePhaseHarmonicDeg = new double[elementCount];
			strainMagnitudeHarmonic = new double[elementCount];
			strainPhaseHarmonic = new double[elementCount];
			phaseHarmonic = new double[elementCount];
			for (int i = 0; i < elementCount; i++)
			{
				double x1 = HarmonicsOnly ? i + 1.0 : (double)i / (double)cycleCount;
				stressMagnitudeHarmonic[i] = stress[i].Modulus;
				stressPhaseHarmonic[i] = stress[i].Argument - omega * x1 * 0.00050;
				stressRelativeMagnitudeHarmonic[i] = stressMagnitudeHarmonic[i] / stressMagnitudeFundamental;
				stressRelativePhaseHarmonic[i] = stressPhaseHarmonic[i] + Math.PI / 2.0 - x1 * (delta0 + Math.PI / 2.0);
				stressRelativePhaseHarmonicDeg[i] = stressRelativePhaseHarmonic[i] / Math.PI * 180.0;
				strainMagnitudeHarmonic[i] = strain[i].Modulus;
				strainPhaseHarmonic[i] = strain[i].Argument;
				phaseHarmonic[i] = stressPhaseHarmonic[i] - x1 * deltaO;
				stressPhaseHarmonic[i] = this.Reduce(stressPhaseHarmonic[i]);
				strainPhaseHarmonic[i] = this.Reduce(strainPhaseHarmonic[i]);
				stressRelativePhaseHarmonic[i] = this.Reduce(stressRelativePhaseHarmonic[i]);
				phaseHarmonic[i] = this.Reduce(phaseHarmonic[i]);
			}

			// Generalised modulus
			xmod = new Complex[elementCount];
			for (int i = 0; i < elementCount; i++)
			{
				xmod[i] = new Complex(0.0, 0.0);
				xmod[i].Real = stressMagnitudeHarmonic[i] * Math.Cos(stressPhaseHarmonic[i] - (i + 1.0) * deltaO) / displacementMagnitudeFundamental;
				xmod[i].Imag = stressMagnitudeHarmonic[i] * Math.Sin(stressPhaseHarmonic[i] - (i + 1.0) * deltaO) / displacementMagnitudeFundamental;
			}

			// Average temperature
			int pointCount = step.Matrix.PointCount;
			temperature = 0d;
			for (int i = 0; i < pointCount; ++i)
			{
				temperature += step.Matrix.GetDouble(VariableConstants.Temperature, i);
			}

			temperature /= pointCount;
		}

		/// <summary>
		/// Crunches data by looking at power spectrum
		/// </summary>
		/// <param name="step">Original oscillation step</param>
		/// <param name="newStep">New step to fill</param>
		private void CrunchPowerSpectrum(IResultsZone step, IResultsZone newStep)
		{
			// Get stress variable
			Guid sigmaId = _isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress;

			// Reading scalars from step and not from newStep since data has not been copied to newStep yet
			omega = step.ScalarPool[ScalarIds.AngularFrequency].GetDouble();
			// These scalars are read from the source step because AddData writes them to the new
			// step afterwards.
			inputStress = step.ScalarPool[RheologyScalarIds.FTInputStress].GetDouble();
			inputTime = step.ScalarPool[RheologyScalarIds.FTExperimentTime].GetDouble();
			temperature = step.ScalarPool[ScalarIds.Temperature].GetDouble();

			int steps = step.Matrix.PointCount;
			// The harmonic count is the harmonic number stored in the last row.
			elementCount = step.Matrix.GetInt(VariableConstants.Harmonic, steps - 1);
			// Rows are grouped in equal blocks per harmonic, and harmonic i + 1 is read at row (i
			// + 1) * data. Integer division drops any leftover rows.
			int data = (steps / elementCount);

			this.stressMagnitudeHarmonic = new double[elementCount];
			this.stressPhaseHarmonic = new double[elementCount];
			this.stressRelativeMagnitudeHarmonic = new double[elementCount];
			this.stressRelativePhaseHarmonic = new double[elementCount];
			this.stressRelativePhaseHarmonicDeg = new double[elementCount];
			this.strainMagnitudeHarmonic = new double[elementCount];
			this.strainPhaseHarmonic = new double[elementCount];
			this.phaseHarmonic = new double[elementCount];

			double stressPhase0 = 0.0;
			double strainPhase0 = 0.0;
			xmod = new Complex[elementCount];
			for (int i = 0; i < elementCount; ++i)
			{
				int that = Math.Min((i + 1) * data, steps - 1);
				stressMagnitudeHarmonic[i] = step.Matrix.GetDouble(sigmaId, that);
				strainMagnitudeHarmonic[i] = step.Matrix.GetDouble(VariableConstants.OscillatoryStrain, that);
				stressPhaseHarmonic[i] = step.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, that);
				strainPhaseHarmonic[i] = step.Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, that);

				// Set fundamental values
				if (i == 0)
				{
					// Index 0 is the fundamental; later harmonics are divided by its magnitudes
					// and offset by multiples of its phases.
					displacementMagnitudeFundamental = strainMagnitudeHarmonic[i];
					strainPhase0 = strainPhaseHarmonic[i];
					stressMagnitudeFundamental = stressMagnitudeHarmonic[i];
					stressPhase0 = stressPhaseHarmonic[i];
				}

				phaseHarmonic[i] = stressPhaseHarmonic[i] - (i + 1) * strainPhase0;

				stressRelativeMagnitudeHarmonic[i] = stressMagnitudeHarmonic[i] / stressMagnitudeFundamental;
				stressRelativePhaseHarmonic[i] = stressPhaseHarmonic[i] + Math.PI / 2.0 - (i + 1) * (stressPhase0 + Math.PI / 2.0);

				stressPhaseHarmonic[i] = this.Reduce(stressPhaseHarmonic[i]);
				strainPhaseHarmonic[i] = this.Reduce(strainPhaseHarmonic[i]);
				stressRelativePhaseHarmonic[i] = this.Reduce(this.stressRelativePhaseHarmonic[i]);
				phaseHarmonic[i] = this.Reduce(phaseHarmonic[i]);

				xmod[i] = new Complex(0.0, 0.0);
				xmod[i].Real = stressMagnitudeHarmonic[i] * Math.Cos(stressPhaseHarmonic[i] - (i + 1) * strainPhase0) / displacementMagnitudeFundamental;
				xmod[i].Imag = stressMagnitudeHarmonic[i] * Math.Sin(stressPhaseHarmonic[i] - (i + 1) * strainPhase0) / displacementMagnitudeFundamental;
			}

			// For this branch the suppression flags come from the stored step and override the
			// dialog choices for this step and all later steps.
			suppressModulusVariablesInHarmonics = step.ScalarPool[RheologyScalarIds.FTSuppressModulusVariablesInHarmonics].GetBool();
			suppressHarmonicVariablesInFundamental = step.ScalarPool[RheologyScalarIds.FTSuppressHarmonicVariablesInFundamental].GetBool();
		}

		/// <summary>
		/// Create a new oscillation step in the results
		/// </summary>
		/// <param name="newResults">The results to create the step in</param>
		/// <param name="step">The original step, used for naming based on the source data and applying the original Scalars to</param>
		/// <returns>The newly created step</returns>
		protected virtual IResultsZone CreateNewStep(IResultsFile newResults, IResultsZone step)
		{
			// The output step is an oscillation step with a time ramp and no default variables,
			// one row per harmonic.
			IResultsZone newStep = newResults.AddZone(ProcedureType.OscStrPst, ResultsFile.AddDefaultVariables.None, false, false, false, false);
			newStep.RampType = (int)OscillationRampType.Time;
			newStep.Name = string.Format("{0} {1}", step.Name, Properties.Resources.FileNameModifierOscillation);

			newStep.Matrix.AddVariable(_isInterfacial ? RheologyVariableConstants.GPrimeInterfacial : VariableConstants.GPrime);
			newStep.Matrix.AddVariable(_isInterfacial ? RheologyVariableConstants.GDoublePrimeInterfacial : VariableConstants.GDoublePrime);
			newStep.Matrix.AddVariable(VariableConstants.Delta);
			newStep.Matrix.AddVariable(VariableConstants.AngularFrequency);
			newStep.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
			newStep.Matrix.AddVariable(VariableConstants.Temperature);
			newStep.Matrix.AddVariable(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress);
			newStep.Matrix.AddVariable(VariableConstants.OscillatoryStrain);
			newStep.Matrix.AddVariable(VariableConstants.HarmonicIntensity);
			newStep.Matrix.AddVariable(RheologyVariableConstants.HarmonicPhase);
			newStep.Matrix.AddVariable(VariableConstants.Harmonic);
			newStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevE);
			newStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevV);
			newStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevEIntensity);
			newStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevVIntensity);
			newStep.Matrix.AddVariable(RheologyVariableConstants.GPrimeHidden);
			newStep.Matrix.AddVariable(RheologyVariableConstants.GDoublePrimeHidden);
			// The hidden columns keep the moduli even when the visible ones are blanked by
			// suppression.
			newStep.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.GPrimeHidden, true);
			newStep.Matrix.SetColumnHiddenFromUser(RheologyVariableConstants.GDoublePrimeHidden, true);

			if (_isInterfacial)
			{
				newStep.Matrix.AddVariable(RheologyVariableConstants.GStarInterfacial, ResultsColumn.DefaultValueType.Unknown);
				newStep.Matrix.AddVariable(RheologyVariableConstants.EtaStarInterfacial, ResultsColumn.DefaultValueType.Unknown);
				newStep.Matrix.AddVariable(RheologyVariableConstants.JStarInterfacial, ResultsColumn.DefaultValueType.Unknown);
				newStep.Matrix.AddVariable(RheologyVariableConstants.EtaPrimeInterfacial, ResultsColumn.DefaultValueType.Unknown);
				newStep.Matrix.AddVariable(RheologyVariableConstants.EtaDoublePrimeInterfacial, ResultsColumn.DefaultValueType.Unknown);
				newStep.Matrix.AddVariable(RheologyVariableConstants.JPrimeInterfacial, ResultsColumn.DefaultValueType.Unknown);
				newStep.Matrix.AddVariable(RheologyVariableConstants.JDoublePrimeInterfacial, ResultsColumn.DefaultValueType.Unknown);
			}

			((IResultsZoneEx)newStep).UseGenericCalculator = true;
			// Calculated variables are registered after all measured columns, so they can be
			// derived from them.
			newStep.Matrix.AddAvailableCalculatedVariables();

			return newStep;
		}

		/// <summary>
		/// Reduce phase value to within a certain range
		/// </summary>
		/// <param name="value">The value to reduce</param>
		/// <returns>The reduced value</returns>
		private double Reduce(double value)
		{
			// Phases are wrapped into [0, 2π). For example, 7.0 becomes about 0.717 and -1.0
			// becomes about 5.283. Values at or beyond ±1000 are left unwrapped on that side,
			// which bounds the loops.
			if (value < 1000.0)
			{
				while (value >= 2.0 * Math.PI)
				{
					value -= 2.0 * Math.PI;
				}
			}

			if (value > -1000.0)
			{
				while (value < 0.0)
				{
					value += 2.0 * Math.PI;
				}
			}

			return value;
		}

		/// <summary>
		/// Add data to new step
		/// </summary>
		/// <param name="newStep">The new step to fill</param>
		protected virtual void AddData(IResultsZone newStep)
		{
			double g = 0.0;
			double m = 0.0;
			double visc = 0.0;
			double qotv = 0.0;

			double fundG = double.NaN;
			double fundV = double.NaN;
			for (int i = 0; i < elementCount; ++i)
			{
				// Full moduli
				double gp = xmod[i].Real;
				double gpp = xmod[i].Imag;

				// Chebyshev coefficients apply to odd harmonics only
				double e = i % 2 == 0 ? gp * Math.Pow(-1.0, (double)(i / 2)) : double.NaN;
				double v = i % 2 == 0 ? gpp / omega : double.NaN;

				if (i == 0)
				{
					// The fundamental coefficients are kept so that later rows can be expressed
					// relative to them. When the fundamental is NaN every ratio is NaN.
					fundG = e;
					fundV = v;
				}

				// One row is added per harmonic in order, so row i always holds harmonic i + 1.
				newStep.Matrix.AddPoint();
				// Each row's angular frequency is the fundamental ω times the harmonic number.
				newStep.Matrix.SetValue(VariableConstants.AngularFrequency, i, omega * (i + 1), FromExperiment.Yes);
				// The visible moduli can be blanked for harmonics above the first, while the
				// hidden copies always keep the computed values.
				newStep.Matrix.SetValue(_isInterfacial ? RheologyVariableConstants.GPrimeInterfacial : VariableConstants.GPrime, i, suppressModulusVariablesInHarmonics && i > 0 ? double.NaN : gp, FromExperiment.Yes);
				newStep.Matrix.SetValue(RheologyVariableConstants.GPrimeHidden, i, gp, FromExperiment.Yes);
				newStep.Matrix.SetValue(_isInterfacial ? RheologyVariableConstants.GDoublePrimeInterfacial : VariableConstants.GDoublePrime, i, suppressModulusVariablesInHarmonics && i > 0 ? double.NaN : gpp, FromExperiment.Yes);
				newStep.Matrix.SetValue(RheologyVariableConstants.GDoublePrimeHidden, i, gpp, FromExperiment.Yes);
				newStep.Matrix.SetValue(VariableConstants.Temperature, i, temperature, FromExperiment.Yes);
				newStep.Matrix.SetValue(VariableConstants.Delta, i, phaseHarmonic[i], FromExperiment.Yes);
				newStep.Matrix.SetValue(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress, i, stressMagnitudeHarmonic[i], FromExperiment.Yes);
				newStep.Matrix.SetValue(VariableConstants.OscillatoryStrain, i, strainMagnitudeHarmonic[i], FromExperiment.Yes);
				// Suppression blanks the harmonic-relative columns only on the fundamental row.
				newStep.Matrix.SetValue(VariableConstants.HarmonicIntensity, i, suppressHarmonicVariablesInFundamental && i <= 0 ? double.NaN : stressRelativeMagnitudeHarmonic[i], FromExperiment.Yes);
				newStep.Matrix.SetValue(RheologyVariableConstants.HarmonicPhase, i, suppressHarmonicVariablesInFundamental && i <= 0 ? double.NaN : stressRelativePhaseHarmonic[i], FromExperiment.Yes);
				newStep.Matrix.SetValue(VariableConstants.Harmonic, i, i + 1, FromExperiment.Yes);
				newStep.Matrix.SetValue(RheologyVariableConstants.ChebishevE, i, suppressHarmonicVariablesInFundamental && i <= 0 ? double.NaN : e, FromExperiment.Yes);
				newStep.Matrix.SetValue(RheologyVariableConstants.ChebishevV, i, suppressHarmonicVariablesInFundamental && i <= 0 ? double.NaN : v, FromExperiment.Yes);
				newStep.Matrix.SetValue(VariableConstants.ExperimentTimeSeconds, i, inputTime, FromExperiment.Yes);
				newStep.Matrix.SetValue(RheologyVariableConstants.ChebishevEIntensity, i, suppressHarmonicVariablesInFundamental && i <= 0 ? double.NaN : e / fundG, FromExperiment.Yes);
				newStep.Matrix.SetValue(RheologyVariableConstants.ChebishevVIntensity, i, suppressHarmonicVariablesInFundamental && i <= 0 ? double.NaN : v / fundV, FromExperiment.Yes);

				// The extra interfacial variables are written only where the moduli themselves are
				// shown.
				if (_isInterfacial && (i == 0 || !suppressModulusVariablesInHarmonics))
				{
					double gstar = Math.Sqrt(gp * gp + gpp * gpp);
					double jstar = 1.0 / gstar;
					double omega1 = omega * (i + 1);
					double delta = (phaseHarmonic[i]);

					newStep.Matrix.SetValue(RheologyVariableConstants.GStarInterfacial, i, gstar, FromExperiment.Yes);
					newStep.Matrix.SetValue(RheologyVariableConstants.EtaStarInterfacial, i, gstar / omega1, FromExperiment.Yes);
					newStep.Matrix.SetValue(RheologyVariableConstants.JStarInterfacial, i, jstar, FromExperiment.Yes);
					newStep.Matrix.SetValue(RheologyVariableConstants.EtaPrimeInterfacial, i, gpp / omega1, FromExperiment.Yes);
					newStep.Matrix.SetValue(RheologyVariableConstants.EtaDoublePrimeInterfacial, i, gp / omega1, FromExperiment.Yes);
					newStep.Matrix.SetValue(RheologyVariableConstants.JPrimeInterfacial, i, jstar * Math.Cos(delta), FromExperiment.Yes);
					newStep.Matrix.SetValue(RheologyVariableConstants.JDoublePrimeInterfacial, i, jstar * Math.Sin(delta), FromExperiment.Yes);
				}
			}

			// m = Σ n·G'n, g = Σ (-1)^k·G'n, the viscous term = Σ G''n / ω, and the rate term = Σ
			// n·(-1)^k·G''n / ω, all over odd harmonics. For example, G'1 = 100 and G'3 = 10 give
			// m = 130, g = 90 and a stiffening parameter of (90 - 130) / 90 ≈ -0.44.
			for (int i = 0; i < elementCount; i += 2)
			{
				double gp = xmod[i].Real;
				double gpp = xmod[i].Imag;

				m += (i + 1) * gp;
				g += Math.Pow(-1.0, (double)(i / 2)) * gp;
				qotv += (i + 1) * Math.Pow(-1.0, (double)(i / 2)) * gpp;
				visc += gpp;
			}

			visc /= omega;
			qotv /= omega;
			// A zero g or zero viscous sum gives an infinite or NaN parameter, which is stored
			// unchanged.
			double stiffeningParameter = (g - m) / g;
			double thickeningParameter = (visc - qotv) / visc;
			// Q is the third row's harmonic intensity divided by the square of the fundamental
			// strain. It is 0 when fewer than three harmonics exist.
			double Q = elementCount >= 3 ? newStep.Matrix.GetDouble(VariableConstants.HarmonicIntensity, 2) / (displacementMagnitudeFundamental * displacementMagnitudeFundamental) : 0.0;

			// Set scalars
			newStep.ScalarPool[ScalarIds.QValue].SetValue(Q);
			newStep.ScalarPool[RheologyScalarIds.StiffeningParameter].SetValue(stiffeningParameter);
			newStep.ScalarPool[RheologyScalarIds.ThickeningParameter].SetValue(thickeningParameter);
			newStep.ScalarPool[RheologyScalarIds.FTInputStress].SetValue(inputStress);
			newStep.ScalarPool[RheologyScalarIds.LargeStrainModulus].SetValue(g);
			newStep.ScalarPool[RheologyScalarIds.MinimumStrainModulus].SetValue(m);
			newStep.ScalarPool[RheologyScalarIds.LargeStrainRateViscosity].SetValue(visc);
			newStep.ScalarPool[RheologyScalarIds.MinimumStrainRateViscosity].SetValue(qotv);

			if (elementCount >= 3)
			{
				newStep.ScalarPool[RheologyScalarIds.ChebishevE3Intensity].SetValue(elementCount >= 3 ? newStep.Matrix.GetDouble(RheologyVariableConstants.ChebishevEIntensity, 2) : double.NaN);
				newStep.ScalarPool[RheologyScalarIds.ChebishevV3Intensity].SetValue(elementCount >= 3 ? newStep.Matrix.GetDouble(RheologyVariableConstants.ChebishevVIntensity, 2) : double.NaN);
			}
		}

		/// <summary>
		/// Get output indices of steps which can be converted
		/// </summary>
		/// <param name="results">The results to inspect</param>
		/// <returns>Indices of steps which are OK</returns>
		protected List<int> GetSuitableStepIndices(IResultsFile results)
		{
			List<int> items = new List<int>();
			for (int j = 0; j < results.Count; ++j)
			{
				if (CanTransform(results, j))
				{
					items.Add(j);
				}
			}

			return items;
		}

		/// <summary>
		/// Create a new summary step in the results
		/// </summary>
		/// <param name="newResults">The results to create the step in</param>
		/// <returns>The newly created step</returns>
		private IResultsZone CreateSummaryStep(IResultsFile newResults)
		{
			// The summary holds one row per processed step, taken from row 0 of each new step and
			// from its scalars.
			IResultsZone newStep = newResults.AddZone(ProcedureType.Summary, false, false, false, false);
			newStep.Name = Properties.Resources.FTSummaryStepName;

			newStep.Matrix.AddVariable(VariableConstants.AngularFrequency);
			newStep.Matrix.AddVariable(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress);
			newStep.Matrix.AddVariable(VariableConstants.OscillatoryStrain);
			newStep.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds);
			newStep.Matrix.AddVariable(VariableConstants.Temperature);
			newStep.Matrix.AddVariable(RheologyVariableConstants.LargeStrainModulus);
			newStep.Matrix.AddVariable(RheologyVariableConstants.MinimumStrainModulus);
			newStep.Matrix.AddVariable(RheologyVariableConstants.LargeStrainRateViscosity);
			newStep.Matrix.AddVariable(RheologyVariableConstants.MinimumStrainRateViscosity);
			newStep.Matrix.AddVariable(VariableConstants.QValue);
			newStep.Matrix.AddVariable(RheologyVariableConstants.StiffeningParameter);
			newStep.Matrix.AddVariable(RheologyVariableConstants.ThickeningParameter);
			newStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevE3Intensity);
			newStep.Matrix.AddVariable(RheologyVariableConstants.ChebishevV3Intensity);

			newStep.RampType = (int)OscillationRampType.Frequency;
			newStep.Matrix.AddAvailableCalculatedVariables();

			return newStep;
		}

		/// <summary>
		/// Add data to new summary step
		/// </summary>
		/// <param name="summaryStep">The summary step to fill</param>
		/// <param name="step">The step to transform</param>
		/// <param name="index">Row in the summary step</param>
		private void AddSummaryData(IResultsZone summaryStep, IResultsZone step, int index)
		{
			summaryStep.Matrix.AddPoint();
			Guid oscStress = _isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress;
			summaryStep.Matrix.SetValue(VariableConstants.AngularFrequency, index, step.Matrix.GetDouble(VariableConstants.AngularFrequency, 0), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(oscStress, index, step.Matrix.GetDouble(oscStress, 0), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(VariableConstants.OscillatoryStrain, index, step.Matrix.GetDouble(VariableConstants.OscillatoryStrain, 0), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(VariableConstants.ExperimentTimeSeconds, index, step.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(VariableConstants.Temperature, index, step.Matrix.GetDouble(VariableConstants.Temperature, 0), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(RheologyVariableConstants.LargeStrainModulus, index, step.ScalarPool[RheologyScalarIds.LargeStrainModulus].GetDouble(), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(RheologyVariableConstants.MinimumStrainModulus, index, step.ScalarPool[RheologyScalarIds.MinimumStrainModulus].GetDouble(), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(RheologyVariableConstants.LargeStrainRateViscosity, index, step.ScalarPool[RheologyScalarIds.LargeStrainRateViscosity].GetDouble(), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(RheologyVariableConstants.MinimumStrainRateViscosity, index, step.ScalarPool[RheologyScalarIds.MinimumStrainRateViscosity].GetDouble(), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(VariableConstants.QValue, index, step.ScalarPool[ScalarIds.QValue].GetDouble(), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(RheologyVariableConstants.StiffeningParameter, index, step.ScalarPool[RheologyScalarIds.StiffeningParameter].GetDouble(), FromExperiment.Yes);
			summaryStep.Matrix.SetValue(RheologyVariableConstants.ThickeningParameter, index, step.ScalarPool[RheologyScalarIds.ThickeningParameter].GetDouble(), FromExperiment.Yes);
			// The third-harmonic ratios exist only if the new step has at least three rows;
			// otherwise NaN is stored.
			summaryStep.Matrix.SetValue(RheologyVariableConstants.ChebishevE3Intensity, index, step.Matrix.PointCount >= 3 ? step.Matrix.GetDouble(RheologyVariableConstants.ChebishevEIntensity, 2) : double.NaN, FromExperiment.Yes);
			summaryStep.Matrix.SetValue(RheologyVariableConstants.ChebishevV3Intensity, index, step.Matrix.PointCount >= 3 ? step.Matrix.GetDouble(RheologyVariableConstants.ChebishevVIntensity, 2) : double.NaN, FromExperiment.Yes);

			// Modify the RampType of the Summary step if it is clear that the data were from an Oscillatory Strain sweep or an Oscillatory Frequency Sweep
			if (index == 1) 
			{
				// Use the second point if it exists so there is less chance of division by zero
				double firstAngularFrequency = summaryStep.Matrix.GetDouble(VariableConstants.AngularFrequency, 0);
				// When the second row is added, a strain difference of more than 3% between the
				// first two rows marks the summary as an amplitude sweep.
				double otherStrain = summaryStep.Matrix.GetDouble(VariableConstants.OscillatoryStrain, 1);
				double oscStrain = summaryStep.Matrix.GetDouble(VariableConstants.OscillatoryStrain, 0);
				if (Math.Abs(oscStrain / otherStrain - 1.0) > 0.03)
				{
					summaryStep.RampType = (int)OscillationRampType.Amplitude;
				}
				if (Math.Abs(firstAngularFrequency / summaryStep.Matrix.GetDouble(VariableConstants.AngularFrequency, 1) - 1.0) > 1.03)
				{
					summaryStep.RampType = (int)OscillationRampType.Time;
				}
			}
		}

		/// <summary>
		/// Default presentation view for results
		/// </summary>
		/// <returns>Default presentation view for results</returns>
		public override ResultsDocDefaultViews DefaultViews
		{
			get
			{
				ResultsDocDefaultViews defaultViews = new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.Props);
				return defaultViews;
			}
		}
		#endregion
	}
}
