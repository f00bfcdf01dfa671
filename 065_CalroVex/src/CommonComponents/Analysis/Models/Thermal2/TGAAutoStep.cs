using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.Analysis.Models.TGA;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	public class TGAAutoStep : WizardStep, ITGAAutoOptionsHandler
	{
		#region Constructor

		public TGAAutoStep( AnalysisModel model, AnalysisStepDefinition definition )
			: base( model, definition )
		{
			_options.CopyFrom( AnalysisOptions.Instance.TGAAuto );

			//label default settings
			_defaultModelNameLabelVisibility = true;
			EditingDisabled = true;
		}
		#endregion

		#region Visibility etc.
		private double SecondDerivativeThreshold
		{
			get { return 0.000001; }
		}

		/// <summary>
		/// This is needed for a leglacy file which has version 1 of this model created directly from top-down menu (not wizard)
		/// </summary>
		public override bool NeedToAddDerivativeBeforeRunning
		{
			get { return true; }
		}
		#endregion

		#region Supports

		internal override bool SupportsLimitAdjust
		{
			get
			{
				return false; // this is forced false by createLabelParameterLimitParameterVisibility which is then blocked from altering it.
			}
		}

		internal override bool SupportsControlChart
		{
			get { return true; }
		}

		public override bool SupportsPassFail
		{
			get
			{
				return false;
			}
		}

		internal override int LabelCount
		{
			get
			{
				return 1;
			}
		}

		#endregion

		#region Visibility and editing

		protected override void CreateLimitParameterLabelVisibility()
		{
			// do nothing because this is forced false by supportsLimitAdjust but then blocked from altering it.
		}


		#endregion

		#region AnalysisCalculation

		/// <summary>
		///	wade through model.matrix to calculate the area and calculate the series of model parameter tuples
		/// </summary>
		/// <returns></returns>
		protected override void DoAnalysis()
		{
			ResetParametersForQueuedModels();

			bool arrowed = _options.Arrows;
			bool individualColors = _options.IndividualColors;
			UpdateInferredColorBank();

			double heatingRateInDegrees;
			bool isoThermal = IsIsothermal( out heatingRateInDegrees );
			int startIndex;
			// Column 1's maximum sets where the analysis starts, so anything before that row is
			// never examined.
			matrix.GetMax( 1, out startIndex );
			if(!isoThermal)
			{
				//this *should* catch any 'hold for N' segment at the start.
				startIndex = DetectReverseTemperatureAtStart( startIndex );
			}

			int minTransitionIndex = 0;
			if(!isoThermal)
			{
				// The result is measured against the full matrix, so startIndex is subtracted to
				// make it a work-matrix row index. Turning points with a lower index are then
				// ignored as transitions.
				minTransitionIndex = DetectTemperatureNonLinearityAtStart() - startIndex;
			}


			// This must run after startIndex is final. Every later row index, including
			// turning-point indexes and transitionRowIndexes, refers to the work matrix, not to
			// the input matrix.
			CreateWorkMatrix( startIndex );

			// 1 derivative of y axis. 
			TAVector secondDerivative;
			TAVector firstDerivative = CalculateDerivatives( heatingRateInDegrees, out secondDerivative );

			// 2 find transitions from the turning points of the derivative.
			List<int> transitionRowIndexes = FindTransitionsUsingTurningPoints( minTransitionIndex );

			// At this point column 0 is percent, column 2 is time & column 3 is temperature.
			_workMatrix.CopyColumnFrom( 0, _workMatrix[2] );

			// 3 channel peak max or create annotation for uncategorised gradient change
			System.Guid inputId = this.MatrixInputData.Variables[1];
			IVariableRelationships relationships = CalroVex.CommonComponents.Variables.VariablesManager.Instance.FindVariable( inputId );
			bool peakIsPositive = ( relationships.GetVariableRelationshipIndex( Variable.NormalizedRelationship ) == 1 );
			// Consecutive entries bound one step each, so n transition rows give n-1 steps. If
			// only row 0 survives, no step or peak models are queued and only the residue is.
			for(int signalRowIndex = 0; signalRowIndex < transitionRowIndexes.Count - 1; signalRowIndex++)
			{
				// Column 4 keeps the original x values, so limits are set in axis units rather
				// than normalised units.
				double peakStartX = _workMatrix[transitionRowIndexes[signalRowIndex], 4];
				double peakEndX = _workMatrix[transitionRowIndexes[signalRowIndex + 1], 4];
				double transitionStartX = MatrixInputData.GraphAxes[0].AxisValueToBaseValue( peakStartX, _model.AnalysedXVariable );
				double transitionEndX = MatrixInputData.GraphAxes[0].AxisValueToBaseValue( peakEndX, _model.AnalysedXVariable );

				// transition point annotation
				///////////////////////////////

				// need to simulate input selection
				AnalysisModel transitionModel = AnalysisManager.Instance.Create( AnalysisModels.TGASignalChange );

				// select analysed side
				transitionModel.IsQueued = true;
				transitionModel.Step.CopyInputDataFrom( this, true, true );

				// no point wizzing through this as the parameters need an explicit reset to their defaults on a recalc.
				transitionModel.Step.AutoAnalysisColorIndex = signalRowIndex;

				transitionModel.Step.LimitParameters[0].Value = transitionStartX;
				transitionModel.Step.LimitParameters[1].Value = transitionEndX;

				// The modulo wraps the bank. With 5 colours, step 5 reuses colour 0. An empty bank
				// would divide by zero.
				Color transitionColor = _options.CurrentColorBank[signalRowIndex % _options.CurrentColorBank.Count].Color;
				if(individualColors)
				{
					transitionModel.Step.Appearance.LabelsColorType = AnalysisStepColor.Manual;
					transitionModel.Step.Appearance.LinesColor = transitionColor;
					transitionModel.Step.Appearance.LabelsColor = transitionColor;
				}

				transitionModel.Step.ForceArrows = arrowed;
				transitionModel.Step.AssociatedAutoAnalysis = this._model.Id;

				// Each step adds its signal-change model first and then its peak model, so queue
				// order alternates step and peak.
				QueuedAnalyses.Add( new QueuedAnalysis( transitionModel, false, false, 0 ) );

				AnalysisModel peakModel = AnalysisManager.Instance.Create( AnalysisModels.PeakMax );

				// select analysed side
				peakModel.IsQueued = true;

				// no point wizzing through this as the parameters need an explicit reset to their defaults on a recalc.
				peakModel.Step.AutoAnalysisColorIndex = signalRowIndex;

				peakModel.Step.LimitParameters[0].Value = peakStartX;
				peakModel.Step.LimitParameters[1].Value = peakEndX;

				// Only OutputParameter1 stays visible on the peak label.
				peakModel.Step.LabelVisibility.SetAllVisibility( false );
				peakModel.Step.LabelVisibility.SetVisibility( "OutputParameter1", true );
				( peakModel.Step as PeakMaxStep ).SuppressBaseline = true;

				if(individualColors)
				{
					Color individualColor = _options.CurrentColorBank[signalRowIndex % _options.CurrentColorBank.Count].Color;
					peakModel.Step.Appearance.LabelsColorType = AnalysisStepColor.Manual;
					peakModel.Step.Appearance.LinesColor = individualColor;
					peakModel.Step.Appearance.LabelsColor = individualColor;
				}

				peakModel.Step.ForceArrows = arrowed;
				peakModel.Step.AssociatedAutoAnalysis = this._model.Id;

				( peakModel.Step as PeakMaxStep ).PeakSense = PeakMaxModel.Sense.OppositeAxisSense;
				QueuedAnalyses.Add( new QueuedAnalysis( peakModel, true, false, 0 ) );
			}

			// 4. create residue annotation subject to user setting

			AnalysisModel residueModel = AnalysisManager.Instance.Create( AnalysisModels.TGAResidue );

			// need to simulate input selection
			double endX = _workMatrix[firstDerivative.Count - 1, 4]; //time or temperature end make sure right way round
			endX = MatrixInputData.GraphAxes[0].AxisValueToBaseValue( endX, _model.AnalysedXVariable );

			// select analysed side
			residueModel.IsQueued = true;
			residueModel.Step.CopyInputDataFrom( this, true, true );

			// no point wizzing through this as the parameters need an explicit reset to their defaults on a recalc.
			residueModel.Step.AutoAnalysisColorIndex = transitionRowIndexes.Count;
			residueModel.Step.LimitParameters[0].Value = endX;

			Color residueColor = _options.CurrentColorBank[transitionRowIndexes.Count % _options.CurrentColorBank.Count].Color;
			if(individualColors)
			{
				residueModel.Step.Appearance.LabelsColorType = AnalysisStepColor.Manual;
				residueModel.Step.Appearance.LinesColor = residueColor;
				residueModel.Step.Appearance.LabelsColor = residueColor;
			}

			residueModel.Step.ForceArrows = arrowed;

			residueModel.Step.AssociatedAutoAnalysis = this._model.Id;

			// Queue this model, because it cannot be run until the asscoaited signal_change model exists (since the end time must be obtained from the signal_change model)
			// For exactly the opposite reason, the end date for the residue model is needed by the signal_change model. There seems to be no way to establish this circularity
			// such that the nonvisible models are run first.
			QueuedAnalyses.Add( new QueuedAnalysis( residueModel, false, false, 0 ) );
		}

		private bool CheckWeightForTransition( int startIndex, int endIndex, double weightSensitivity )
		{
			const int startIndexToSkip = 5;  // as in overshoot detection, skip first 5 points to avoid issues

			bool transitionFound = true;
			int n = endIndex - startIndex + 1;

			// Spans of 15 rows or fewer skip both checks, so they are always accepted. n counts
			// both endpoints, so rows 10..25 give n = 16 and are checked.
			if(n > (startIndexToSkip + 10))
			{
				// <1>detect some percentage (say 30) of rows where percentage is less than first five


				// start value check
				double startTotal = 0.0;
				// The reference level is the mean of the first five rows of column 5, the original
				// y.
				for(int i = 0; i < startIndexToSkip; i++)
				{
					startTotal += _workMatrix[startIndex + i, 5];
				}

				double startAverage = startTotal / startIndexToSkip;

				// some other value check
				double lineTotal = 0.0;
				int rowCount = 0;

				for(int i = startIndexToSkip; i < n; i++)
				{
					double checkedValue = _workMatrix[startIndex + i, 5];
					if(checkedValue > startAverage)
						rowCount++;
					// Only the last five rows of the span feed lineTotal, so endAverage is a
					// five-point mean.
					if(i >= n - startIndexToSkip)
						lineTotal += _workMatrix[startIndex + i, 5];
				}
				// A step whose rows rise above the start level too often is rejected. For n = 40,
				// 13 such rows (more than 12) reject it.
				if((double)rowCount > 0.3 * (double)n)
					transitionFound = false;

				// <2>detect some sensitivity in decreasing percentage across the full range


				// fix for TFS 20253 - to normalize out the effect of perturbation coming from normalizing the weight percentage from [ 0 , 100 ] range.

				double endAverage = lineTotal / startIndexToSkip;
				// The factor is 100 divided by column 0's maximum before normalising. With a
				// maximum of 50, a mean drop of 3 becomes 6 and is then compared against the user
				// threshold.
				double averageValuesDifference = ( startAverage - endAverage ) * _sensitivityNormalizingFactor ;

				if(averageValuesDifference < weightSensitivity)

					transitionFound = false;



			}

			return transitionFound;
		}

		protected override bool BespokeInitializationEpilogue()
		{
			bool returnValue = base.BespokeInitializationEpilogue();
			if(returnValue) // time, temperature and weight & weight % are essential
			{
				IResultsZone zone = MatrixInputData.InputZone;
				Guid _zoneId = MatrixInputData.Variables[1];
				if(!_deserialized)
				{
					int weightIndex, weightPercentIndex;
					if(!CheckForAndAddTimeAndTemperature( false ) ||
						  !CheckForAndAddWeightAndWeightPercent( out weightIndex, out weightPercentIndex, true ))
						returnValue = false;
				}
			}
			return returnValue;
		}


		/// <summary>
		/// Clears the output matrix.
		/// </summary>
		public override void GenerateTheoreticalCurve()
		{
			outputMatrix.RowCount = 0;
		}

		/// <summary>
		/// Create manipulations, I'm going to use later, on the analysis matrix.
		/// </summary>
		private void CreateWorkMatrix( int startIndex )
		{
			_workMatrix = new AnalysisMatrix();
			// Columns 4 and 5 keep the raw x and y. Column 0 is reused for the raw percentage,
			// because columns 0 and 1 are rescaled below.
			_workMatrix.CopyFrom( matrix, startIndex, matrix.RowCount - 1 );
			_workMatrix.ColumnCount += 2;
			_workMatrix.CopyColumnFrom( 4, _workMatrix[0] );
			_workMatrix.CopyColumnFrom( 5, _workMatrix[1] );
			_workMatrix.CopyColumnFrom( 0, _workMatrix[2] ); //use to extract actual percentage to check small weight datasets.

			// normalise values both axes
			double weightMax, tempMax, weightRange, tempMin;

			weightMax = _workMatrix[0].Max;
			weightRange = _workMatrix[0].Min;
			tempMax = _workMatrix[1].Max;
			tempMin = _workMatrix[1].Min;

			// fix for TFS 20253 - to normalize out the effect of perturbation coming from normalizing the weight percentage from [ 0 , 100 ] range.
			double overshootCorrection = 1.0;
			// This has to be taken before column 0 is rescaled, because it is based on the
			// unscaled maximum.
			_sensitivityNormalizingFactor = 100.0 / tempMax;

			_workMatrix.SubtractFromColumn( 0, weightRange );
			// Maps column 0 onto 0..100. With a minimum of 20 and a maximum of 70, a value of 45
			// becomes 50.
			_workMatrix.MultiplyColumnBy( 0, 100 / ( weightMax - weightRange ) );
			_workMatrix.SubtractFromColumn( 1, tempMin );
			// Column 1 is mapped onto 0..100 in the same way. Later thresholds such as
			// _finalDropThreshold work on this scale.
			_workMatrix.MultiplyColumnBy( 1, 100 / ( tempMax - tempMin ) / overshootCorrection );
		}

		private bool IsIsothermal( out double heatingRate )
		{
			bool isoThermal = false;

			// work out heating rate and check if we are isothermal
			int dataLength = matrix.RowCount;
			double startTime = matrix[0, 0];
			double endTime = matrix[dataLength - 1, 0];

			double startTemp = matrix[0, 3];
			double endTemp = matrix[dataLength - 1, 3];

			// The rate is end-to-end, so a mid-run hold does not count as isothermal when the ends
			// differ.
			heatingRate = ( endTemp - startTemp ) / ( endTime - startTime );

			if(Math.Abs( heatingRate ) < 0.00016666666666666666 )
			{
				isoThermal = true;
				// Isothermal runs report a rate of zero, and callers then skip the temperature
				// start corrections.
				heatingRate = 0.0;
			}
			return isoThermal;
		}

		/// <summary>
		/// Calculation of the first and second derivatives.
		/// </summary>
		/// <returns>A vector of the first derivatives</returns>
		private TAVector CalculateDerivatives( double heatingRate, out TAVector secondDerivative )
		{
			TAVector firstDerivative;

			double firstWindow = _firstDerivativeWindow;

			bool rerunDerivatives = false;

			// The following loop will be run at least once.
			do
			{
				AnalysisMatrix resultMatrix = new AnalysisMatrix();
				resultMatrix.CopyFrom( _workMatrix ); // we first need to copy data from it

				// calculate first derivatives
				AnalysisModel firstDerivativeModel = AnalysisManager.Instance.Create( AnalysisModels.Derivative );

				DerivativeStep firstDerivativeStep = firstDerivativeModel.Step as DerivativeStep;

				firstDerivativeStep.Technique = DerivativeTechnique.LeastSquaresWindow;
				firstDerivativeStep.Type = DerivativeType.Derivative;
				firstDerivativeStep.WindowType = DerivativeAndSmoothingWindowType.X;
				firstDerivativeStep.Window = firstWindow;
				// Reuses the same step object for both passes. Only the window changes between
				// them.
				firstDerivativeStep.Go( _workMatrix, resultMatrix );

				firstDerivative = resultMatrix.GetColumn( 1 );

				// calculate second derivatives
				AnalysisMatrix secondDerivativeInputMatrix = new AnalysisMatrix();

				secondDerivativeInputMatrix.CopyFrom( resultMatrix );
				firstDerivativeStep.Window = _secondDerivativeWindow;
				// The second derivative is taken from the first-derivative result, not from the
				// raw data.
				firstDerivativeStep.Go( resultMatrix, secondDerivativeInputMatrix );
				secondDerivative = secondDerivativeInputMatrix.GetColumn( 1 );

				TurningPointFinder finder = new TurningPointFinder( resultMatrix, 3, 1, _turningPointSensitivity, _turningPointEitherSideCount );
				_turningPoints = finder.TurningPoints;

				rerunDerivatives = false;
				// Too many turning points means the curve is noisy. The window doubles (3, 6, 12,
				// ...) and everything is recomputed until at most 20 remain.
				if(_turningPoints.Count > _turningPointCountIncreaseWindowThreshold)
				{
					firstWindow *= 2;
					rerunDerivatives = true;
				}
			}
			while(rerunDerivatives);

			return firstDerivative;
		}


		/// <summary>
		/// Sets the inferred color bank to be displayed in usercontrol, but does not change the users chosen color bank
		/// </summary>
		void UpdateInferredColorBank()
		{
			Color lineColor = TAColor.CharacteriseAsRedBlueOrGreen( InputLineColor );
			_options.UpdateInferredBank( lineColor );
		}

		private List<int> FindTransitionsUsingTurningPoints( int minimumTransitionIndex )
		{
			List<int> resultMatrixDerivativeIndexes = new List<int>() { 0 };

			int n = _turningPoints.Count;

			for(int i = 0; i < n; i++)
			{
				TurningPoint tp = _turningPoints[i];

				// A peak qualifies if it is above -2 or stands above valley neighbours, and only
				// at or after the non-linearity limit.
				if(tp.IsPeak && ( tp.Y > _turningPointMinimumAllowed || TurningPointsEitherSideAreValleysWithMoreNegativeValue( i ) ) &&
							tp.Index >= minimumTransitionIndex) // needs to be higher than specified threshold
				{
					// Each candidate is checked against the last accepted transition, so a
					// rejected peak does not shift the start of the next check.
					if(CheckWeightForTransition( resultMatrixDerivativeIndexes[ resultMatrixDerivativeIndexes.Count - 1], tp.Index, _options.Threshold ))
						resultMatrixDerivativeIndexes.Add( tp.Index ); //retain index in the full matrix as well as in resultMatrix and derivative
				}
			}

			// TFS 20627 1) Grab row index of final data row
			int finalRowIndex = _workMatrix.RowCount - 1;
			int finalPeakPosition = resultMatrixDerivativeIndexes.Count - 1;

			// The list always holds row 0, so this test only fails when the last entry is already
			// the final row.
			if(finalPeakPosition >= 0 && resultMatrixDerivativeIndexes[finalPeakPosition] < finalRowIndex)
			{
				// TFS 20627 2) Grab row index of the last transition
				int finalPeakRowIdx = resultMatrixDerivativeIndexes[finalPeakPosition];

				// TFS 20627 3) Get a comparative Y value of both Rows
				double finalPeakY = _workMatrix[ finalPeakRowIdx, 1];
				double lastY = _workMatrix[ finalRowIndex, 1];

				if(finalPeakY > lastY)
				{
					double valueDifference = finalPeakY - lastY;

					//check if there is a preconfigured drop off that would change this, if not ..
					if(valueDifference > _finalDropThreshold)
					{
						// Make sure we approve of using this peak ie, too close to the end or other problems??.
						if(CheckWeightForTransition( resultMatrixDerivativeIndexes[ resultMatrixDerivativeIndexes.Count - 1], finalRowIndex, _options.Threshold ))
							resultMatrixDerivativeIndexes.Add( finalRowIndex );
					}
					else
					{
						//...move the last transition to the last data point
						resultMatrixDerivativeIndexes[finalPeakPosition] = finalRowIndex;
					}
				}
			}
			return resultMatrixDerivativeIndexes;

		}

		/// <summary>
		/// Only slightly documented function that returns true if there is a peak at a particular index which has valleys at both sides either are more negative
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		private bool TurningPointsEitherSideAreValleysWithMoreNegativeValue( int index )
		{
			double localValue = _turningPoints[index].Y;

			// The index checks come first, so the neighbour lookups never run past either end of
			// the list.
			return index > 0 && index < _turningPoints.Count - 1 && !_turningPoints[index - 1].IsPeak && _turningPoints[index - 1].Y < localValue && !_turningPoints[index + 1].IsPeak && _turningPoints[index + 1].Y < localValue;
		}

		private List<int> FindTransitions( TAVector firstDerivative, TAVector secondDerivative, bool isIsoThermal, double weightSensitivity )
		{
			List<int> resultMatrixDerivativeIndexes = new List<int>() { 0 };

			// find peaks in second derivatives. We need to hit a terminal velocity for drying.
			double minSecondDerivative = Double.PositiveInfinity;
			int minSecondDerivativeIndex = -1;

			// A dip is accepted only after the second derivative goes above the threshold, through
			// zero, below minus the threshold, and back above zero, in that order.
			SearchStage stage = SearchStage.WaitingForGoneUpThroughHighThreshold;
			// we must go up through _thresholdSecondDerivatives before we get >= zero
			// We must go down throught -_thresholdSecondDerivatives before we go <=0

			int maxSecondDerivativeIndex = 0;
			double maxSecondDerivative = Double.NegativeInfinity;
			double maxSecondDerivativeX = Double.NaN;

			int minSecondDerivativeIndex2 = 0;
			double minSecondDerivative2 = Double.PositiveInfinity;
			double minSecondDerivativeX2 = Double.NaN;


			// Use the internal index not the data series index =+ we need data series index for if/when we extract signal.
			for(int i = 0; i < secondDerivative.Count; i++)
			{
				double d2 = secondDerivative[i];
				double x = _workMatrix[i, 0];

				// TFS 20255 also find absolute minimum for second derivatives (for checking length of the edge).
				if(Math.Abs( d2 ) < Math.Abs( minSecondDerivative ) )
				{
					minSecondDerivative = d2;
					minSecondDerivativeIndex = i;
				}

				// to require d1 > 0 we need to record x - not y - for that peak.

				if(d2 > maxSecondDerivative)
				{
					maxSecondDerivativeX = x;
					maxSecondDerivative = d2;
					maxSecondDerivativeIndex = i;
				}

				if(d2 < minSecondDerivative2)
				{
					minSecondDerivativeX2 = x;
					minSecondDerivative2 = d2;
					minSecondDerivativeIndex2 = i;
				}

				// Entering the search resets the running extremes, so maxima from earlier
				// stretches are not compared.
				if(stage == SearchStage.WaitingForGoneUpThroughHighThreshold && d2 > SecondDerivativeThreshold)
				{
					stage = SearchStage.WaitingForGoneBackDownThroughZero;
					maxSecondDerivative = d2;
					maxSecondDerivativeX = x;
					minSecondDerivative = d2;
					minSecondDerivativeIndex = i;
				}
				else if(stage == SearchStage.WaitingForGoneBackDownThroughZero && d2 < 0.0)
				{
					stage = SearchStage.WaitingForGoneDownThroughLowThreshold;
				}
				else if(stage == SearchStage.WaitingForGoneDownThroughLowThreshold && d2 < -SecondDerivativeThreshold)
				{
					// re-implementation of Rule R11 of test check dist/qa/recipes/thermal/tga_auto

					// R11 is failed when is:
					//	(i)..the heat rate is increasing with time between max values
					// and
					//	(ii) the heat rate increasing monotonically.

					bool isStraightlineLegacyTest = true;

					// condition (i) - if fails exit the function without going any further
					if(maxSecondDerivativeIndex < minSecondDerivativeIndex2)
					{
						isStraightlineLegacyTest = false;
					}
					else
					{
						//find the index of the minimum first derivative between the extrema in the second derivative, then test for monotonic increase of either side.

						// Note the efficiency of the analysis may be improved by not going through this morass of loops several times - but it very well models what
						// the original authors intended. In particular we don't check if the minimum occurs at an extremum.
						double minimumFirstDerivative = Double.PositiveInfinity;
						int minimumFirstDerivativeIndex = 0;


						for(int j = minSecondDerivativeIndex2; j <= maxSecondDerivativeIndex; j++)
						{
							if(firstDerivative[j] < minimumFirstDerivative)
							{
								minimumFirstDerivative = firstDerivative[j];
								minimumFirstDerivativeIndex = j;
							}
						}

						// capture whether the segment left of (and excluding) the minima is monotonically increasing or decreasing - whichever is exact.

						double sampleRange = ( maxSecondDerivativeIndex - minimumFirstDerivativeIndex ) / 10.0;
						sampleRange = Math.Max( sampleRange, 1.0 );

						double maxFirstDerivative = Double.PositiveInfinity;

						for(double sampleIndex = minSecondDerivativeIndex2; sampleIndex <= minimumFirstDerivativeIndex; sampleIndex += sampleRange)
						{
							double currentFirstDerivative = firstDerivative[(int) sampleIndex];
							if(currentFirstDerivative > maxFirstDerivative)
							{
								isStraightlineLegacyTest = false;
							}
							maxFirstDerivative = currentFirstDerivative;
						}

						// repeat the process for the segment starting at the minimum.

						sampleRange = ( maxSecondDerivativeIndex - minimumFirstDerivativeIndex ) / 10.0;
						sampleRange = Math.Max( sampleRange, 1.0 );
						double minFirstDerivative = Double.NegativeInfinity;

						for(double sampleIndex = minimumFirstDerivativeIndex; sampleIndex <= minimumFirstDerivativeIndex; sampleIndex += sampleRange)
						{
							double currentFirstDerivative = firstDerivative[(int) sampleIndex];
							if(currentFirstDerivative < minFirstDerivative)
							{
								isStraightlineLegacyTest = false;
							}
							minFirstDerivative = currentFirstDerivative;
						}
					}

					if(isStraightlineLegacyTest)
					{
						stage = SearchStage.WaitingForGoneBackUpThroughZero;
						minSecondDerivative2 = d2;
						minSecondDerivativeX2 = x;
					}
					else
					{
						stage = SearchStage.WaitingForGoneUpThroughHighThreshold;
					}

				}
				else if(stage == SearchStage.WaitingForGoneBackUpThroughZero)
				{
					if(d2 > 0.0)
					{
						// Outside isothermal runs, a dip within 3.0 x units of the last maximum is
						// skipped but the search still restarts.
						if(( x - maxSecondDerivativeX ) > 3.0 || isIsoThermal) // ignore peak if it's within 3.0 of the previously detected peak.
						{
							//check if timeframe from last transition is reasonable
							if(CheckWeightForTransition( resultMatrixDerivativeIndexes[resultMatrixDerivativeIndexes.Count - 1], minSecondDerivativeIndex, weightSensitivity ))
								resultMatrixDerivativeIndexes.Add( minSecondDerivativeIndex ); //retain index in the full matrix as well as in resultMatrix and derivative
						}
						stage = SearchStage.WaitingForGoneUpThroughHighThreshold;
					}
				}
			}

			// Find the end point: the last transition is dropped if the step up to the end is too small.
			int lastIndex = resultMatrixDerivativeIndexes[resultMatrixDerivativeIndexes.Count - 1];

			// If the final stretch fails the weight check, the last interior transition is
			// dropped. The data end is then always appended as the closing boundary.
			if(!CheckWeightForTransition( lastIndex, firstDerivative.Count - 1, weightSensitivity ))
			{
				resultMatrixDerivativeIndexes.Remove( lastIndex );
			}

			resultMatrixDerivativeIndexes.Add( firstDerivative.Count - 1 ); //retain index in the full matrix as well as in resultMatrix and derivative

			return resultMatrixDerivativeIndexes;
		}

		/// <summary>
		/// Finds the models generated by this auto analysis.
		/// </summary>
		/// <returns></returns>
		private List<Guid> FindAssociatedModels()
		{
			List<Guid> result = new List<Guid>();

			foreach(Guid id in View.AnalysisModelIds)
			{
				AnalysisModel model = View.GetAnalysis( id );

				if(model.Step.AssociatedAutoAnalysis == _model.Id)
				{
					result.Add( id );
				}
			}

			return result;
		}

		/// <summary>
		/// Mimics what classic does to detect when to stop a calculation at overshoot
		/// </summary>
		/// <returns></returns>
		private int DetectTemperatureNonLinearityAtStart()
		{
			// The reference slope of column 3 against column 2 is fitted over the second quarter
			// of the rows, and the trend check begins at the middle row.
			double localSlope = new Statistics( matrix, 2, 3, matrix.RowCount / 4, matrix.RowCount / 2 ).Slope;
			int start = matrix.RowCount / 2;
			int result = matrix.CheckSlopeTrendAgainstValueAndTolerance( 0, _temperatureNonLinearityWindow, localSlope, _temperatureNonLinearityWindow, 2, 3, _temperatureNonLinearityThreshold, start, false );
			return result;
		}

		/// <summary>
		/// Finds the last point from startIndex on where the temperature runs against the direction of the run
		/// </summary>
		/// <param name="startIndex">The original startIndex value, normaly the max of time</param>
		/// <returns></returns>
		private int DetectReverseTemperatureAtStart( int startIndex )
		{
			double temperatureValue = matrix[ startIndex, 3 ];

			bool heating = !Cooling;
			for(int i = startIndex; i < matrix.RowCount; i++)
			{
				double checkedTemperature = matrix[ i, 3 ];

				// The loop keeps the last row that falls below the start temperature when heating,
				// or rises above it when cooling, not the first.
				if((heating && (checkedTemperature < temperatureValue )) || 
					(Cooling && (checkedTemperature > temperatureValue)))
				{
					startIndex = i;
				}
			}

			return startIndex;
		}

		/// <summary>
		/// Fugly hack to check first and last temperatures.
		/// </summary>
		private bool Cooling
		{
			get
			{
				bool lessAtStart = matrix[0, 2] < matrix[matrix.RowCount - 1, 2];
				bool lessAtStart2 = matrix[0, 3] < matrix[matrix.RowCount - 1, 3];

				// True when the first-versus-last ordering of column 2 differs from that of column
				// 3.
				return ( lessAtStart == lessAtStart2 ) ? false : true;
			}
		}

		#endregion


		//These methods update the parameters in preparation for when the labels are generated
		//For matrix input model parameters are always double

		#region repopulating visible model paramers - UpdateParametersForQueuedModels
		/// <summary>
		/// Resets all numeric output parameters to zero before the queued models are regenerated.
		/// </summary>
		private void ResetParametersForQueuedModels()
		{
			for(int i = 0; i < OutputParameters.Count; i++)
			{
				AnalysisParameter analysisParameter = OutputParameters[i];

				if(analysisParameter.IsNumeric)
					analysisParameter.Value = 0.0;
			}
		}

		// records the gui labels that can be shown for each sub analysis. These are parameter visibility and what order the parameters are in. Format of array:
		// 1 .. make visible
		// 2 .. weightchange
		// 3 .. make visible
		// 4 .. percentage (or 'mass change percentage' - value does not change)
		private bool[] _outputParameterAdaptivelyVisible = new bool[OutputIndexCount];


		private const int FirstWeightLossIndexOutput = 0;
		private const int WeightLossIndexIncrement = 4;
		private const int MaxWeightLossIndex = 3;

		private const int FirstPeakMaxIndexOutput = 3;
		private const int PeakMaxIndexIncrement = 4;
		private const int MaxPeakMaxIndex = 3;

		private const int FirstResidueIndexOutput = 16;
		private const int ResidueIndexIncrement = 2;
		private const int MaxResidueIndex = 0; // 0 gives 1 as a count start index 16 - stop at 18 for 3

		private const int OutputIndexCount = FirstResidueIndexOutput + 2;

		/// <summary>
		/// Updates the output parameters for auto models
		/// </summary>
		private void UpdateParametersForQueuedModels()
		{
			if(View != null)
			{
				// Suppresses change handling while many parameters are written. It is switched
				// back on after the loop.
				IgnoreParameterChanges = true;

				List<Guid> associatedModels = FindAssociatedModels();

				int weightIndex = 0;
				int peakMaxIndex = 0;
				int residueCount = 0;

				// Visibility is rebuilt from scratch on every call, so deleted models leave no
				// stale flags.
				Array.Clear( _outputParameterAdaptivelyVisible, 0, OutputIndexCount );

				foreach(Guid analysisId in associatedModels)
				{
					AnalysisModel anaModel = View.GetAnalysis( analysisId );

					if((anaModel is TGASignalChangeModel) && (weightIndex <= 3))
					{
						TGASignalChangeStep tgaStep = anaModel.Step as TGASignalChangeStep;
						AnalysisStepLabelVisibility visiblity = tgaStep.LabelVisibility;

						// Step k fills slots 4k..4k+2 and its peak uses 4k+3. For k = 2 that is 8,
						// 9, 10 and 11. At most four of each are taken.
						int index = weightIndex++ * WeightLossIndexIncrement;

						// The first slot of each step only carries the value 1, and its visibility
						// flag stays false.
						OutputParameters[ index++ ].Value = 1;
						_outputParameterAdaptivelyVisible[ index ] = visiblity[ LabelVisibilityKey.OutputParameter( 6 )].Visible;
						OutputParameters[ index++ ].Value = tgaStep.WeightChange;
						_outputParameterAdaptivelyVisible[ index ] = visiblity[ LabelVisibilityKey.OutputParameter( 8 )].Visible;
						OutputParameters[ index++ ].Value = tgaStep.WeightChangePercent;
					}
					if((anaModel is PeakMaxModel) && (peakMaxIndex <= 3))
					{
						PeakMaxStep analysis = anaModel.Step as PeakMaxStep;
						AnalysisStepLabelVisibility visiblity = analysis.LabelVisibility;

						int index = FirstPeakMaxIndexOutput + peakMaxIndex++ * PeakMaxIndexIncrement;

						_outputParameterAdaptivelyVisible[ index ] = visiblity[ LabelVisibilityKey.OutputParameter( 1 )].Visible;
						OutputParameters[ index++ ].Value = analysis.PeakX;
					}
					if((anaModel is TGAResidueModel) && (residueCount <= MaxResidueIndex)) // i.e. only once please
					{
						TGAResidueStep tgaStep = anaModel.Step as TGAResidueStep;
						AnalysisStepLabelVisibility visiblity = tgaStep.LabelVisibility;

						// The residue uses slots 16 and 17, which is why the arrays hold 18
						// entries.
						int index = FirstResidueIndexOutput + residueCount++ * ResidueIndexIncrement;

						_outputParameterAdaptivelyVisible[ index ] = visiblity[ LabelVisibilityKey.OutputParameter( 6 )].Visible;
						OutputParameters[ index++ ].Value = tgaStep.Weight;
						_outputParameterAdaptivelyVisible[ index ] = visiblity[ LabelVisibilityKey.OutputParameter( 7 )].Visible;
						OutputParameters[ index++ ].Value = tgaStep.WeightPercent;
					}
				}

				IgnoreParameterChanges = false;
			}
		}

		// WARNING - the next method presumes that output parameter rows and i.e. build labels ordering to be identical. This is currently true but is fragile behaviour that can be broken by rearrnging any ordering of labels.
		protected override void BeforeGetLabelOrLogText()
		{
			// Summary values are refreshed from the live models immediately before labels or log
			// text are built.
			UpdateParametersForQueuedModels();
		}

		protected override bool IsLabelAdaptivelyVisible( AnalysisLabelVisibility item )
		{
			int index;

			if(LabelVisibilityKey.TryGetOutputParameterIndex(item.Key, out index)) // i.e. is an parameter we are affecting.
				return _outputParameterAdaptivelyVisible[index];

			return false; // don't over-ride visibility - the base case is that not for our step.
		}
		#endregion


		#region queueing - TGAOptions, View

		public TGAAutoOptions TGAOptions
		{
			get { return _options; }
			set
			{
				// On setting the new options, compare against the old ones to see which ofthe old analysis models need updating.

				bool recalculate = false;

				// Only a threshold change regenerates the models. Colour and arrow changes restyle
				// the existing models in place.
				if(!ExtensionMethods.EqualishTo( _options.Threshold, value.Threshold ) )
				{
					recalculate = true;
				}

				_options.CopyFrom( value );

				// recalculates all thegenerated analyses because we need to activate them or delete them as required and potentially update annotation colors
				if(View != null)
				{
					List<Guid> idList = FindAssociatedModels();

					if(recalculate)
					{
						// *delete* all associated analyses from the graph for the stepped mode
						// they will not be saved in the AnalysisFile, and should not be.
						View.DeleteAnalyses( idList );
						this.QueuedAnalyses.Clear();

						// i.e. re-force deletion of associated models, regenerate them with the new colours and then regenerate the color bank.
						View.SelectVariable( _model.AnalysedYVariable );
						View.CheckIfNeedToAddDerivativeBeforeRunningAnalysis( _model );
						// Start the analysis
						AnalysisManager.Instance.AddRunningModel( _model, View );
						_model.Step.State = AnalysisStepState.SelectingInputParameters;
						_model.Start( AnalysisModelThreading.Current );
					}
					else
					{
						foreach(Guid analysisId in idList)
						{
							AnalysisModel anaModel = View.GetAnalysis( analysisId );

							// AutoAnalysisColorIndex was stored at creation, so restyling keeps
							// each model on the same bank entry when the bank changes.
							Color individualColor = _options.CurrentColorBank[anaModel.Step.AutoAnalysisColorIndex % _options.CurrentColorBank.Count].Color;

							// Appearance events are held back so that the colour-type and colour
							// changes take effect together.
							anaModel.Step.Appearance.SuspendEvents();
							if(_options.IndividualColors)
							{
								anaModel.Step.Appearance.LabelsColorType = AnalysisStepColor.Manual;
								anaModel.Step.Appearance.LinesColor = individualColor;
								anaModel.Step.Appearance.LabelsColor = individualColor;
							}
							else
							{
								anaModel.Step.Appearance.LabelsColorType = AnalysisStepColor.MatchCurve;
							}
							anaModel.Step.Appearance.ResumeEvents();

							anaModel.Step.ForceArrows = _options.Arrows;

							View.UpdateAnalysisModelAppearance( anaModel, true );
						}
					}
				}
			}
		}

		public IAnalyseableView View
		{
			get;
			set;
		}

		public Color InputLineColor
		{
			get;
			set;
		}
		#endregion

		#region Fast Serialization

		public override EntityId? Write( IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null )
		{
			EntityId step = writer.GetNextEntityId( entityIdToUse );
			FastSerializationWriteHelperV2.Write( writer, step, ObjectTypeId, Version, FastWriteContent, context );
			return step;
		}

		private void FastWriteContent( IWriter writer, EntityId entityId, object context )
		{
			// The options are written before the base step content. Read must consume them in the
			// same order.
			EntityId? autoAlanysisOptionId = _options.Write( writer, context );

			writer.WriteField( entityId, Fields.TGAAutoOptions, autoAlanysisOptionId );

			// normal step
			base.Write( writer, context, entityId );
		}

		public override bool Read( System.IO.BinaryReader reader, IFastSerializationLog log, object o )
		{
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2( ObjectTypeId, Version, reader, log, this );

			byte thisVersion;
			int thisByteCount;

			bool ok = helper.PreRead( out thisVersion, out thisByteCount );

			if(ok)
			{
				ok = FastReadContent( reader, log, thisVersion, thisByteCount, o );
				helper.PostRead();
			}

			return ok;
		}

		private bool FastReadContent( System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o )
		{
			_options.Read( reader, log, o );

			// normal step
			return base.Read( reader, log, o );
		}

		private byte Version
		{
			// Written into the stream header and checked on read. Changing it or the type id stops
			// earlier files from loading.
			get { return 1; }
		}

		private short ObjectTypeId
		{
			get { return 12082; }
		}
		#endregion

		#region TGACalculationContext class and Fields
		protected const int TimeColumn = 2;
		protected const int TemperatureColumn = 3;
		protected const int OriginalXColumn = 4;
		protected const int OriginalYColumn = 5;

		private double _firstDerivativeWindow = 3.0;
		private double _secondDerivativeWindow = 2.0;

		protected AnalysisMatrix _workMatrix;

		/// <summary>
		/// Holds manual or auto settings
		/// </summary>
		private TGAAutoOptions _options = new TGAAutoOptions();

		/// <summary>
		/// Stays 0 until CreateWorkMatrix runs, which would make every weight check fail.
		/// </summary>
		private double _sensitivityNormalizingFactor = 0.0;

		/// <summary>
		/// Turning points of the first derivative, found while calculating the derivatives.
		/// </summary>
		List<TurningPoint> _turningPoints;
		private double _turningPointSensitivity = 0.01;
		private int _turningPointEitherSideCount = 3;
		private double _turningPointMinimumAllowed = -2.0;
		private int _turningPointCountIncreaseWindowThreshold = 20;

		int _temperatureNonLinearityWindow = 10;
		double _temperatureNonLinearityThreshold = 0.1;

		// Minimum drop between the last transition and the end of the data for a further transition to be added at the end
		private double _finalDropThreshold = 5;

		/// <summary>
		/// The stages follow the second derivative up through the threshold, down through zero,
		/// below minus the threshold, and back up through zero.
		/// </summary>
		private enum SearchStage
		{
			WaitingForGoneUpThroughHighThreshold = 0,
			WaitingForGoneBackDownThroughZero = 1,
			WaitingForGoneDownThroughLowThreshold = 2,
			WaitingForGoneBackUpThroughZero = 3,
		}
		#endregion
	}
}
