using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2 {
	/// <summary>
	/// Peak integration step with a fixed output layout: the per-division outputs are blocks of ten
	/// slots each (17, 27, 37, 47, 57), so the scalar outputs after them start at 67.
	/// </summary>
	public class GeneralPeakIntegrationStep : PeakIntegrationStep {
		#region Construction

		public GeneralPeakIntegrationStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition) {
			this.writeScalars = false;
			this.rememberSampleSize = false;
			this.supportsNormalized = false;  // 11-Dec-2020: too confusing to mark your peak as exothermic up and see the area as negative
			this.supportsSpecialArea = false;
			this.DivideRunningIntegralIndexInput = 23;
			this.DivideRunningIntegralAtIndexInput = 24;

			this.baselineSlopeIndexOutput = 0;
			this.PeakAreaUnsignedIndexOutput = 1;
			this.PeakAreaIndexOutput = 2;
			// The normalized area shares slot 2 with the signed area; this works only because
			// normalization is turned off above.
			this.PeakAreaNormalizedIndexOutput = 2;
			this.peakHeightIndexOutput = 3;
			this.peakWidthAtHalfHeightIndexOutput = 4;
			this.peakMaxXIndexOutput = 5;
			this.peakMaxYIndexOutput = 6;
			this.peakMaxTimeIndexOutput = 7;
			this.PeakMaxTemperatureIndexOutput = 8;
			this.onsetPresentIndexOutput = 9;
			this.OnsetXIndexOutput = 10;
			this.onsetYIndexOutput = 11;
			this.onsetTimeSlopeIndexOutput = 12;
			this.onsetTemperatureSlopeIndexOutput = 13;
			this.onsetTimeIndexOutput = 14;
			this.onsetTemperatureIndexOutput = 15;
			this.peakDivisionCountIndexOutput = 16;
			this.peakDivisionLeftIndexOutput = 17;
			this.peakDivisionRightIndexOutput = 27;
			this.peakDivisionAreaUnsignedIndexOutput = 37;
			this.peakDivisionAreaIndexOutput = 47;
			this.peakDivisionAreaPercentageIndexOutput = 57;
			this.onsetTemperatureSlopeUnnormalizedIndexOutput = 67;
			this.dividedIntegralAreaUnsignedIndexOutput = 68;
			this.dividedIntegralAreaIndexOutput = 69;
		}
		#endregion

		#region Protected properties

		/// <summary>
		/// These two bounds must follow the index table in the constructor: 15 is the last slot
		/// before the division blocks, and 68 is the first labelled slot after them.
		/// </summary>
		protected override int LastLabelledOutputParameterIndexBeforePeakDivisions { get { return 15; } }
		protected override int FirstLabelledOutputParameterIndexAfterPeakDivisions { get { return 68; } }

		#endregion
		#region Protected methods

		/// <summary>
		/// Trapezoidal integration of signal minus baseline, from the left end point to the right
		/// one. The first and last trapezoids use the interpolated end point values instead of
		/// matrix rows. Worked example: with y 5 and 7, baseline 1 and 1, and x 0 to 2, the area is
		/// (5+7-1-1)*2/2 = 10.
		/// </summary>
		protected override double CalculateArea(bool isMain, int sigmoidalStartIndex) {
			var isLinearBaseline = this.BaselineType == PeakIntegrationBaseline.Linear;
			var endPointXValue0 = this.endPointValues[0, 0];
			var endPointXValue1 = this.endPointValues[1, 0];
			var endPointYValue0 = this.endPointValues[0, 1];
			var endPointYValue1 = this.endPointValues[1, 1];
			var endPointIndex0 = this.endPointIndices[0];
			var endPointIndex1 = this.endPointIndices[1];
			double baselineSlope = double.NaN;
			if (isLinearBaseline) {
				baselineSlope = this.linearStats.Slope;
			}
			var sum = 0.0;

			// 10-Jan-2020: to get peak height
			var maxYIndex = -1; var currentPeakIndex = 0;
			// The start is the opposite infinity for the peak's polarity, so the first compared
			// point always replaces it.
			var maxY = this.isNegative ? double.PositiveInfinity : double.NegativeInfinity;
			var maxYX = double.NaN; var maxYTime = double.NaN; var maxYTemperature = double.NaN;
			var peakHeight = this.isNegative ? double.PositiveInfinity : double.NegativeInfinity;
			var widthAtHalfHeight = double.NaN;

			// When no integral start x is set, the offset stays 0 and running integrals are
			// counted from the left end point.
			var ignoreZero = double.IsNaN(this._integralStartX);

			// 18-Feb-2022: track when we've actually included a zero area and set it appropriately
			var zeroAdded = false;

			// 18-Feb-2022: start at baseline
			this._integralOffset = 0.0;

			// 10-Jan-2020: modified from TAPeakIntegration to get peak height
			for (int i = endPointIndex0 - 1; i <= endPointIndex1; i++) {
				// The first pass has i = endPointIndex0 - 1, which may be -1; the bounds check
				// keeps the lookup from running off either end of the matrix.
				var index = i >= 0 && i < this.matrix.RowCount ? matrix.GetOriginalIndex(i) : 0;
				var originalIndex = i >= 0 && i < this.matrix.RowCount ? this._backupInputPointNumbers[index] : 0;
				double xval0 = i == endPointIndex0 - 1 ? endPointXValue0 : this.matrix[i, 0];
				double xval1 = i == endPointIndex1     ? endPointXValue1 : this.matrix[i + 1, 0];
				double yval0 = i == endPointIndex0 - 1 ? endPointYValue0 : this.matrix[i, 1];
				double yval1 = i == endPointIndex1     ? endPointYValue1 : this.matrix[i + 1, 1];
				// A sigmoidal baseline is stored from sigmoidalStartIndex, so the row index is
				// shifted before it is looked up. The end points use interpolation because they
				// may fall between rows.
				double b0    = i == endPointIndex0 - 1 ? (isLinearBaseline ? this.linearStats.GetYAt(endPointXValue0) : this.GetInterpolatedNonLinearBaselineY(endPointXValue0, 0, sigmoidalStartIndex)) : (isLinearBaseline ? this.linearStats.GetYAt(xval0) : this.baseline[(i - sigmoidalStartIndex)    ]);
				double b1    = i == endPointIndex1     ? (isLinearBaseline ? this.linearStats.GetYAt(endPointXValue1) : this.GetInterpolatedNonLinearBaselineY(endPointXValue1, 0, sigmoidalStartIndex)) : (isLinearBaseline ? this.linearStats.GetYAt(xval1) : this.baseline[(i - sigmoidalStartIndex) + 1]);
				double area = ((yval0 + yval1 - b0 - b1) * (xval1 - xval0)) / 2.0;
				// Runs only once, on the trapezoid that contains the integral start x; setting
				// ignoreZero stops it from running again.
				if (!ignoreZero && xval0 <= this._integralStartX && xval1 >= this._integralStartX) {
					// 18-Feb-2022: areas can start at zero but nonzero-ish or even be exactly zero for the point,
					//              so we need some special logic to let the starting point work correctly
					ignoreZero = true;
					zeroAdded = true;
					this._integralOffset = sum;
					// 21-Sep-2022: only use the interpolated offset if we didn't exactly hit the integral start x value (avoid NaN/Infinity)
					if (!xval0.EqualishTo(xval1)) {
						// 18-Feb-2022: it is quite similar to above, but let's do it a little differently to prevent potential overflow
						//              while keeping limited precision loss
						var percentAtIntegralStart = (this._integralStartX - xval0) / (xval1 - xval0);
						this._integralOffset = sum + (percentAtIntegralStart * area);
					}
					else {
						// 8-Jan-2024: this is very confusing when you do consecutive integrals with the dividing feature where subsequent
						//             integral start points can themselves be on an inflection point; so this catch just says that if we
						//             were exactly on the point, we consider it not to have been added (as happens above when ignoreZero is false)
						zeroAdded = false;
					}
				}
				sum += area;

				// 9-Feb-2020: integral will always be one extra unless on first point (within loop after computation) or exactly on endpoint (end after computation)
				if (isMain) {
					// The first pass only covers the left end point segment and allocates the
					// output vectors. Every later pass writes one slot, so baseline.Count must
					// equal the number of rows from index0 to index1.
					if (i == endPointIndex0 - 1) {
						// 10-Jan-2020: initialize height vector to known size of baseline
						this._peakHeight = new TAVector(this.baseline.Count);
						this.integral = new TAVector(this.baseline.Count);
						this._integralPointIndices = new int[this.baseline.Count];
					}
					else if (i <= endPointIndex1) {
						// 10-Jan-2020: calculating height off baseline within the loop
						var diff = yval0 - b0;
						this._peakHeight[currentPeakIndex] = diff;
						if ( (!this.isNegative &&  diff > peakHeight) || 
							 ( this.isNegative &&  diff < peakHeight)) {
							maxYIndex = i;
							maxY = yval0;
							maxYTime = xval0;
							// Column 3 is read as temperature, and column 0 as the x value.
							maxYTemperature = this.matrix[i, 3];
							maxYX = this.matrix[i, 0];
							peakHeight = diff;
						}


						if (ignoreZero && !zeroAdded) {
							// Subtracting area gives the integral up to the start of this point,
							// not its end. The point where the offset was just taken gets NaN
							// instead.
							this.integral[currentPeakIndex] = sum - area - this._integralOffset;
						} else {
							this.integral[currentPeakIndex] = double.NaN;
							zeroAdded = false;
						}

						// 8-Feb-2022: tracking integrals/peaks by input point to allow for consumers to filter just to input points
						this._integralPointIndices[currentPeakIndex] = originalIndex;
						currentPeakIndex++;
					}
				}                
			}

			if (isMain) {
				// 10-Jan-2020: store additional items here for convenience
				// They are the same every integral
				if (maxYIndex != -1) {
					if (isLinearBaseline) {
						// 9-Feb-2020: keep the baseline slope in final calc
						baselineSlope = this.linearStats.Slope;
						// Height is measured against the line through the left end point using the
						// fitted slope, not against linearStats.GetYAt.
						peakHeight = maxY - (endPointYValue0 + baselineSlope * (maxYX - endPointXValue0));
					} else {
						// The baseline is indexed from endPointIndex0 here, which differs from the
						// sigmoidalStartIndex offset used inside the loop.
						peakHeight = maxY - this.baseline[maxYIndex - endPointIndex0];
					}

					// The line through the two half-way points, between each end point and the
					// maximum, is crossed with the curve on both sides of the maximum. The gap
					// between the two crossings is the width at half height.
					var latestXStart =/* leftX  */(endPointXValue0 + maxYX) / 2.0;
					var latestXEnd   = /* rightX */(endPointXValue1 + maxYX) / 2.0;
					var latestYStart = (endPointYValue0 + maxY) / 2.0;
					var latestYEnd   = (endPointYValue1 + maxY) / 2.0;
					var line = new Statistics((TAMatrix)null);
					line.AddPoint(latestXStart, latestYStart);
					line.AddPoint(latestXEnd, latestYEnd);
					var yForXMaxYTime = line.GetYAt(maxYTime);
					// 5-Aug-2022: get return values are key to widthAtHalfHeight calculation
					this.GetExtrapolatedIntersection(0, maxYX, yForXMaxYTime, line.Slope, false, out var newLeftX , out var _, false, false);
					this.GetExtrapolatedIntersection(0, maxYX, yForXMaxYTime, line.Slope, true , out var newRightX, out var _, false, false);
					widthAtHalfHeight = newRightX - newLeftX; 
				}

				// 10-Jan-2020: output
				// 18-Feb-2022: flipped these to show we're the unsigned colleague
				this.OutputParameters[this.PeakAreaIndexOutput  ].Value = sum;
				// The unsigned area is computed from the signed value that was just written, so
				// these two lines must stay in this order.
				this.OutputParameters[this.PeakAreaUnsignedIndexOutput].Value = Math.Abs(this.OutputParameters[this.PeakAreaIndexOutput].Value);
				this.OutputParameters[this.peakHeightIndexOutput  ].Value = peakHeight;
				this.OutputParameters[this.peakWidthAtHalfHeightIndexOutput  ].Value = widthAtHalfHeight;
				this.OutputParameters[this.peakMaxXIndexOutput ].Value = maxYX;
				this.OutputParameters[this.peakMaxYIndexOutput ].Value = maxY;
				this.OutputParameters[this.peakMaxTimeIndexOutput ].Value = maxYTime;
				this.OutputParameters[this.PeakMaxTemperatureIndexOutput  ].Value = maxYTemperature;
				// 9-Feb-2020: keep baseline slope
				this.OutputParameters[this.baselineSlopeIndexOutput  ].Value = baselineSlope;

				// The offset is taken out only for the divided-integral outputs and then added
				// back, so the method still returns the full area.
				sum -= this._integralOffset;
				// 8-Jan-2020: keep track of this too
				this.OutputParameters[this.dividedIntegralAreaIndexOutput  ].Value = sum;
				this.OutputParameters[this.dividedIntegralAreaUnsignedIndexOutput].Value = Math.Abs(sum);

				this._integralTotal = sum;
				sum += this._integralOffset;
			}
			return sum;
		}
		
		/// <summary>
		/// Builds an S-shaped baseline. It starts from the straight chord between the end points,
		/// then repeatedly blends the left tangent into the right one by the running fraction of
		/// the area.
		/// </summary>
		protected override void DoSigmoidal() {
			var x1 = 0.0;
			var x2 = 0.0;

			switch (this.SigmoidalLeftEndpointType) {
				case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal:
				case PeakIntegrationSigmoidalBaselineEndpoint.Tangent: {
					this.SetEndPointY(0, this.GetInterpolatedValue(this.GetEndPointX(0), 1));
					x1 = this.GetEndPointX(0);
					break;
				}
				case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent: {
					this.SetEndPointY(0, this.GetInterpolatedValue(this.GetEndPointX(0), 1));
					this.SetEndPointY(1, this.GetInterpolatedValue(this.GetEndPointX(1), 1));
					// With a manual tangent, the integration starts at the inner end of the
					// tangent range, and the mirror case on the right uses Min.
					x1 = Math.Max(this.GetEndPointX(0), this.GetEndPointX(1));
					break;
				}
			}
			switch (this.SigmoidalRightEndpointType) {
				case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal:
				case PeakIntegrationSigmoidalBaselineEndpoint.Tangent: {
					this.SetEndPointY(5, this.GetInterpolatedValue(this.GetEndPointX(5), 1));
					x2 = this.GetEndPointX(5);
					break;
				}
				case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent: {
					this.SetEndPointY(5, this.GetInterpolatedValue(this.GetEndPointX(5), 1));
					this.SetEndPointY(4, this.GetInterpolatedValue(this.GetEndPointX(4), 1));
					x2 = Math.Min(this.GetEndPointX(5), this.GetEndPointX(4));
					break;
				}
			}

			// 10-Jan-2020: this can dynamically adjust now
			this.RegisterEndPointValues(x1, x2);

			var endPointXValue0 = this.endPointValues[0, 0];
			var endPointXValue1 = this.endPointValues[1, 0];
			var endPointYValue0 = this.endPointValues[0, 1];
			var endPointYValue1 = this.endPointValues[1, 1];
			var endPointIndex0 = this.endPointIndices[0];
			var endPointIndex1 = this.endPointIndices[1];

			var a1 = 0.0;            
			var b1 = 0.0;
			var a2 = 0.0;            
			var b2 = 0.0;
			switch (this.SigmoidalLeftEndpointType) {
				case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal: {
					a1 = 0.0;
					b1 = endPointYValue0;
					break;
				}
				case PeakIntegrationSigmoidalBaselineEndpoint.Tangent: {
					var tangentStats = this.GetTangentSlope(endPointIndex0, 0);
					a1 = tangentStats.Slope;
					b1 = tangentStats.Intercept;
					break;
				}
				case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent: {
					var index1 = this.GetXIndex(this.GetEndPointX(0));
					var index2 = this.GetXIndex(this.GetEndPointX(1));

					// 17-Nov-2020: When a user defines tangents that extend
					// over a region of constant slope, this tangent is all that is used for the sigmoidal baseline. 
					var tangentStats = new Statistics(this.matrix, 0, 1, Math.Abs(index2 - index1) + 1, Math.Min(index1, index2));
					a1 = tangentStats.Slope;
					b1 = tangentStats.Intercept;
					break;
				}
			}
			switch (this.SigmoidalRightEndpointType) {
				case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal: {
					a2 = 0;
					b2 = endPointYValue1;
					break;
				}
				case PeakIntegrationSigmoidalBaselineEndpoint.Tangent: {
					var tangentStats = this.GetTangentSlope(endPointIndex1, 0);
					a2 = tangentStats.Slope;
					b2 = tangentStats.Intercept;
					break;
				}
				case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent: {
					var index1 = this.GetXIndex(this.GetEndPointX(5));
					var index2 = this.GetXIndex(this.GetEndPointX(4));

					// 17-Nov-2020: the manual tangent is defined by the GetEndPointX values
					var tangentStats = new Statistics(this.matrix, 0, 1, Math.Abs(index2 - index1) + 1, Math.Min(index1, index2));
					a2 = tangentStats.Slope;
					b2 = tangentStats.Intercept;
					break;
				}
			}

			// Holds one value per row from index0 to index1, which is the size CalculateArea
			// expects.
			this.baseline = new TAVector(endPointIndex1 - endPointIndex0 + 1);

			var slope = (endPointYValue1 - endPointYValue0) / (endPointXValue1 - endPointXValue0);
			var intercept = endPointYValue0 - slope * endPointXValue0;
			for (int i = endPointIndex0; i <= endPointIndex1; i++) {
				this.baseline[i - endPointIndex0] = slope * this.matrix[i, 0] + intercept;
			}

			var origSum = this.CalculateArea(isMain: false);

			var newSum = origSum;
			var oldSum = 0.0;
			var iterationCount = 0;
			do {
				// 10-Jan-2020: to make it easier to debug via watch at least
				oldSum = newSum;
				newSum = 0.0;

				for (int i = endPointIndex0 - 1; i <= endPointIndex1; i++) {
					double xval0 = i == endPointIndex0 - 1 ? endPointXValue0 : this.matrix[i, 0];
					double xval1 = i == endPointIndex1     ? endPointXValue1 : this.matrix[i + 1, 0];
					double yval0 = i == endPointIndex0 - 1 ? endPointYValue0 : this.matrix[i, 1];
					double yval1 = i == endPointIndex1     ? endPointYValue1 : this.matrix[i + 1, 1];
					double bval0 = i == endPointIndex0 - 1 ? endPointYValue0 : this.baseline[(i - endPointIndex0)    ];
					double bval1 = i == endPointIndex1     ? endPointYValue1 : this.baseline[(i - endPointIndex0) + 1];
					double area = ((yval0 + yval1 - bval0 - bval1) * (xval1 - xval0)) / 2.0;
					newSum += area;


					{
						// 13-Jan-2020: moved to outside relative to original code; this matches B behavior (at least for common case - need to check two tangents endpoints chart)
						if (i != endPointIndex0 - 1) {
							var baseline1 = this.matrix[i, 0] * a1 + b1;
							var baseline2 = this.matrix[i, 0] * a2 + b2;
							// The blend weight is the share of area built up so far, going from 0
							// at the left edge toward 1 at the right. An oldSum of zero gives NaN
							// or infinity here.
							var seedY = baseline1 + (newSum / oldSum) * (baseline2 - baseline1);
							this.baseline[i - endPointIndex0] = seedY;
						}
					}
				}                

				newSum = this.CalculateArea(false);

				iterationCount++;
			} while (iterationCount < 10 && Math.Abs(newSum - oldSum) / oldSum > SeedYWhiskerTowardBaseline);

			// 8-Jul-2019: out of forced mode, set integral polarity based on what we know about the peak
			// 13-Jan-2020: port of B implementation to set display sign
			this.isNegative = this.IsNegative2();
			this.OutputParameters[this.PeakAreaIndexOutput].Value = newSum;
			this.OutputParameters[this.PeakAreaUnsignedIndexOutput].Value = Math.Abs(newSum);
		}
		
		#endregion
	}
}
