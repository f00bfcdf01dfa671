using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.AresLink;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using Toc09 = CalroVex.AresLink.Toc09Def.TocDef;

using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.TartUI.DocTabs
  {
  /// <summary>
  /// This class contains all of the logic necessary to build a TA_Matrix containing the calibration curves for the creation of
  /// a correlation curve Phase(OSP frequency)
  /// </summary>
  public class OspPhaseSplineSet
    {
    #region Construction

    /// <summary>
    /// Constructs spline based on the input results matrix.  The input results matrix is one created implemented either
    /// a monte-carlo model or a shaker sweep.  We take advantage of the fact that ARES sends an FFT signal to the calibration
    /// shaker at the time when the calibration experiment is run.  Hence, we know the calibrating frequency at the time when the phase correction is measured
    /// </summary>
    /// <param name="rm"></param>
    /// <param name="varList"></param>
    /// <param name="instrument"></param>
    public OspPhaseSplineSet(
      ResultsMatrix rm,
      List<Guid> varList,
      ITartInstrument instrument
      )
      {
      this.outVarList = varList;
      // The source matrix will contain a two column matrix: The first column is frequency, The second column is
      // The numerical derivative of the phase angle wrt frequency for each calibration scan.
      this.sourceMatrix = new TAMatrix( rm, outVarList, false );
      this.tartInstr = instrument;
      this.LastSplineMatrix = new TAMatrix(); //< We haven't built this matrix yet
      // A matrix built from calibration results carries the correction timestamp descriptor, as
      // does one read from the instrument.
      this.TdInfoDate = Toc09.NAresCorStampDateLongLong;
      this.DtCurrentCalibration = DateTime.MinValue;
      }

    /// <summary>
    /// Constructor that builds the phase cprrection matrix from the instruments cubic spline
    /// </summary>
    /// <param name="instrument"></param>
    public OspPhaseSplineSet(
      ITartInstrument instrument,List<Guid> varList
      )
      {
      this.tartInstr = instrument;
      this.outVarList = varList;
      this.TdInfoDate = Toc09.NAresCorStampDateLongLong;
      ISuperTartDB tartDb = tartInstr.SuperTart;
      if (tartInstr.IsOnline)
        {
        // The stored row count decides how much of each instrument array is read back. When
        // offline, LastSplineMatrix stays null and ValidSplineMatrix reports false.
        int splineCount = tartDb.PullIntObject(Toc09.NAresPhaseCorValue);
        this.LastSplineMatrix = buildInstrumentSplineVectors(splineCount);
        }
      this.DtCurrentCalibration = DateTime.MinValue;
      }

    #endregion Construction

    #region Public
    /// <summary>
    /// returns an instance of the last spline matrix created.
    /// NOTE:The derivative values for the last row are invalid because the Spline needs an additional pt to calculate it.
    /// </summary>
    public TAMatrix LastSplineMatrix { get; protected set; }

    /// <summary>
    /// The TocDef describing the calibration timestamp of this object.
    /// </summary>
    public TocDef TdInfoDate{ get; protected set; }

    /// <summary>
    /// Does the LastSplineMatrix variable contain a valid matrix?
    /// </summary>
    public bool ValidSplineMatrix
      {
      get
        {
        // More than three rows are needed for a usable curve. The instrument arrays hold at most
        // splineArraySize entries, so a longer matrix cannot be committed.
        return LastSplineMatrix != null &&
          LastSplineMatrix.RowCount > 3 &&
          LastSplineMatrix.RowCount <= splineArraySize;
        }
      }

    public DateTime DtCurrentCalibration { get; set; }

    /// <summary>
    /// Returns an N x  3 TAVector representing the calibration spine.  The columns of the matrix returned by this routine are:
    /// </summary>
    /// <param name="npts">The number of points in the array representing the spline solution</param>
    /// <param name="logFlag">Indicates whether or not the spline is built in linear or logarithmic space</param>
    public TAMatrix BuildSourceSplineVectors(int npts, bool logFlag)
      {
      TAMatrix newSpline = new TAMatrix( npts, tdSpline.Length );
      double min, max, delta;
      // The spline range spans the source frequency limits, so the resampled curve covers exactly
      // the measured band.
      sourceMatrix.GetRange( iFreq, out min, out max );

      if ( logFlag )
        {
        // In the case where the matrix is a Log Frequency base matrix, we spice out in
        // log space..  still creating a matrix that is linear in the bottom row...
        max = Math.Log10( max );
        min = Math.Log10( min );
        // Points are spaced evenly in log10 space, so the stored frequencies are geometric. For
        // min = 1, max = 100 and npts = 3, they are 1, 10 and 100. This needs min > 0 and npts >
        // 1.
        delta = (max - min) / (npts - 1);
        for ( int iPt = 0; iPt < npts; iPt++ )
          newSpline[iPt, iFreq] = Math.Pow( 10.0, min + iPt * delta );
        }
      else
        {
        // With npts = 1 the divisor is zero, so delta becomes infinite or NaN.
        delta = (max - min) / (npts - 1);
        for ( int iPt = 0; iPt < npts; iPt++ )
          newSpline[iPt, iFreq] = min + iPt * delta;
        }

      CubicSpline cs = new CubicSpline( sourceMatrix, iFreq, iPhase );
      for ( int iPt = 0; iPt < npts; iPt++ )
        {
        double x = newSpline[iPt, iFreq];
        newSpline[iPt, iPhase] = cs.Interpolate( x );
        }

      // Now that we cubic spline to obtain the phase..We need to spline the phase so that we can calculate a derivative vector
      cs = new CubicSpline( newSpline, iFreq, iPhase );
      for ( int iPt = 0; iPt < npts; iPt++ )
        newSpline[iPt, iPhaseDer] = cs.Derivatives[iPt];

      LastSplineMatrix = newSpline;
      return newSpline;
      }
    /// <summary>
    /// Builds a matrix of the analysis phase vectors based on the last spline -- The matrix returned will contain the first and 
    /// second derivatives of the spline at all points...
    /// </summary>
    /// <returns></returns>
    private TAMatrix buildInstrumentSplineVectors( int splLength )
      {
      TAMatrix newSpline = new TAMatrix( splLength, tdSpline.Length );
      // Now we obtain the spline instrument data and populate the matrix...
      for ( int iSpline = 0; iSpline < tdSpline.Length; iSpline++ )
        {
        double[] col = pullSplineArray( tdSpline[iSpline], splLength );
        for ( int iv = 0; iv < col.Length; iv++ )
          newSpline[iv, iSpline] = col[iv];
        }
      return newSpline;
      }

    /// <summary>
    /// Builds an output ResultsMatrix based on the predicted corrector phase from a spline.
    /// </summary>
    /// <param name="rmOut">The output results matrix</param>
    /// <param name="rmIn">The input results matrix - used to get the frequency</param>
    /// <param name="splineMatrix">The input spline matrix</param>
    /// <returns></returns>
    public bool FillOutputMatrix(
      ResultsMatrix rmOut,
      ResultsMatrix rmIn,
      TAMatrix splineMatrix
      )
      {
      using ( Transaction tout = Transaction.On( rmIn ) )
        {
        using ( Transaction tin = Transaction.On( rmOut ) )
          {
          // Output points are cleared and then resized to match the input, so there is one output
          // row per input frequency.
          rmOut.RemoveAllPoints();
          rmOut.PointCount = rmIn.PointCount;

          List<double> freqVector = new List<double>( );
          for ( int i = 0; i < splineMatrix.RowCount; i++ )
            freqVector.Add( splineMatrix[i, iFreq] );

          for ( int iPoint = 0; iPoint < rmIn.PointCount; iPoint++ )
            {
            double val = rmIn.GetDouble( VariableConstants.AngularFrequency, iPoint );
            // BinarySearch assumes the spline frequency column is ascending, which holds for
            // matrices from BuildSourceSplineVectors. A negative result is the bitwise complement
            // of the insertion index.
            int spline_index = freqVector.BinarySearch( val );
            // The input frequency is copied as the output frequency column, whether or not it
            // matches a spline node exactly.
            rmOut.SetValue( iFreq, iPoint, val, FromExperiment.True );

            if ( ! ( spline_index < 0 ) )
              rmOut.SetValue( iPhase, iPoint, splineMatrix[spline_index, 1], FromExperiment.True );
            else
              {
              // Find the closest indice...
              int indice = ~spline_index;
              // Clamp the bracketing pair to the ends of the table so points outside the spline
              // range are extrapolated from the first or last interval. The pair is always rows
              // indice-1 and indice, so the matrix needs at least two rows.
              if ( !( indice < splineMatrix.RowCount ) )
                indice = splineMatrix.RowCount - 1;
              else if ( !( indice > 0 ) )
                indice = 1;
              // Now we can extrapolate
              double x0 = splineMatrix[indice - 1, 0];
              double x1 = splineMatrix[indice, 0];
              // t is the position inside the interval: 0 at x0 and 1 at x1, below 0 or above 1
              // when extrapolating. For x0 = 10, x1 = 20 and val = 15, t = 0.5.
              double t = (val - x0) / ( x1 - x0 );

              double y0 = splineMatrix[indice - 1, 1];
              double y1 = splineMatrix[indice, 1];

              double dy0 = splineMatrix[indice - 1, 2] * ( x1 - x0 );
              double dy1 = splineMatrix[indice, 2] * ( x1 - x0 );

              // We use the HermitSpline to construct the functional form of the cubic spline that we need
              // at the point where we need it..
              double yval = HermiteSpline( t, y0, y1, dy0, dy1 );

              rmOut.SetValue( iPhase, iPoint, yval, FromExperiment.True );
              }
            }
          }
        }

      return true;
      }

    /// <summary>
    /// This routine calculates the r-squared confidence based on the cost-squared
    /// </summary>
    /// <param name="rmSource"></param>
    /// <param name="rmCalc"></param>
    /// <param name="rSqrPhase"></param>
    /// <returns></returns>
    public bool CalculateCorrelationCoefficients( ResultsMatrix rmSource, ResultsMatrix rmCalc, out double rSqrPhase )
      {
      double maxdev;
      double chisq;
      return CalculateCorrelationCoefficients(rmSource, rmCalc, out rSqrPhase, out maxdev, out chisq);
      }

    /// <summary>
    /// Calculate R-squared, max_dev, and chisq to validate splines
    /// </summary>
    /// <param name="rmSource"></param>
    /// <param name="rmCalc"></param>
    /// <param name="rSqrPhase"></param>
    /// <param name="max_dev"> Maximum deviation in degrees </param>
    /// <param name="chi_sq"> Chi-squared in degrees </param>
    /// <returns></returns>
    public bool CalculateCorrelationCoefficients( ResultsMatrix rmSource, ResultsMatrix rmCalc, out double rSqrPhase, out double max_dev, out double chi_sq )
      {
      // With no points there is nothing to compare, so all outputs are zeroed and false is
      // returned.
      if ( rmSource.PointCount == 0 || rmCalc.PointCount == 0 )
        {
        chi_sq = max_dev = rSqrPhase = 0.0;
        return false;
        }

      TAVector srcVector = new TAVector( rmSource.GetDoubles( outVarList[iPhase], 0, rmSource.PointCount, true ) );
      TAVector corrVector = new TAVector( rmCalc.GetDoubles( outVarList[iPhase], 0, rmCalc.PointCount, true ) );

      rSqrPhase = analysisHelper.CalculateRSqr( srcVector, corrVector );

      // compute max_dev and chi_sq
      max_dev = Double.NegativeInfinity;

      chi_sq = 0.0;
      for ( int i = 0; i < srcVector.Count; i++ )
        {
          // The difference is converted from radians to degrees, so max_dev and chi_sq are
          // reported in degrees.
          double Y = ( 180.0 / Math.PI )* Math.Abs( srcVector[i] - corrVector[i] );
        if ( Y > max_dev )
          max_dev = Y;
        chi_sq = chi_sq + Y * Y;
        }
      // This is the square root of the sum of squares divided by the point count, not a mean
      // square. For errors of 3 and 4 degrees over 2 points, it gives 5 / 2 = 2.5.
      chi_sq = Math.Sqrt( chi_sq ) / rmSource.PointCount;

      return true;
      }

    /// <summary>
    /// Commits The spline matrix to the instrument
    /// </summary>
    /// <param name="calValidate"></param>
    /// <returns></returns>
    public bool CommitSplineMatrix( ICalValidate calValidate )
      {
      // An instrument spline matrix has three columns and has many rows...
      TAMatrix splineMatrix = this.LastSplineMatrix;

      // Catch and handle the case when we have rotten output matrix..
      // We need only iterate the first three columns, since iteration flushes the NaN's.
      int nCols = tdSpline.Length;
      int nRows = splineMatrix.RowCount;

      bool success = true;
      // Stop at the first column that fails to transfer. The later columns and the row count are
      // left untouched.
      for ( int i = 0; i < nCols; i++ )
        {
        if ( !commitSpline( tdSpline[i], splineMatrix, i, calValidate ) )
          {
          success = false;
          break;
          }
        }

      if ( success )
        {
        // Then we commit the index into the calibration..
        ISuperTartDB tartWrap = tartInstr.SuperTart;
        // The row count is written only after all three columns have transferred. The instrument
        // therefore never holds a count that points past arrays which failed to commit.
        tartWrap.SetObject( Toc09.NAresPhaseCorValue, nRows );
        tartWrap.PushObjectToServer( Toc09.NAresPhaseCorValue );
        if ( tartWrap.WaitTx( Toc09.NAresPhaseCorValue ) )
          {
          calValidate.AddValidate( Toc09.NAresPhaseCorValue, nRows );
          // If no calibration time was set, the current time is used. It is stored as a Windows
          // file time.
          DateTime dt = this.DtCurrentCalibration == DateTime.MinValue ? DateTime.Now : DtCurrentCalibration;
          tartWrap.SetObject( TdInfoDate, (UInt64)dt.ToFileTime() );
          tartWrap.PushObjectToServer( TdInfoDate );
          // The timestamp write's result is not checked, so a failure here does not change
          // success.
          tartWrap.WaitTx( TdInfoDate );

         
          if ( tartInstr.GeneralScalars is AresTartScalars )
            (tartInstr.GeneralScalars as AresTartScalars).LogCalType( TdInfoDate );
          }
        else
          success = false;
        }

      return success;
      }

    #endregion Public

    #region Privates

    /// <summary>
    /// Commits a single column to the spline output arrays
    /// </summary>
    /// <param name="td"></param>
    /// <param name="splMat"></param>
    /// <param name="colIndex"></param>
    /// <param name="calValidate"></param>
    /// <returns></returns>
    private bool commitSpline( TocDef td, TAMatrix splMat, int colIndex, ICalValidate calValidate )
      {
      ISuperTartDB tartDb = tartInstr.SuperTart;
      // The array has a fixed size, so unused trailing slots are written as zero. A matrix with
      // more than splineArraySize rows would overflow the array here.
      float[] splArray = new float[splineArraySize];
      for ( int v = 0; v < splMat.RowCount; v++ )
        splArray[v] = (float)splMat[v, colIndex];

      for ( int v = 0; v < splineArraySize; v++ )
        tartDb.SetObject( td, v, splArray[v] );

      // The whole fixed-size array is always pushed, whatever the row count. The instrument learns
      // the real length from NAresPhaseCorValue.
      tartDb.PushObjectToServer( td, 0, splineArraySize - 1 );
      if ( tartDb.WaitTx( td, 0, splineArraySize - 1 ) )
        {
        calValidate.AddValidate( td, splArray );
        return true;
        }

      return false;
      }

    private double[] pullSplineArray( TocDef td, int arrayLength )
      {
      ISuperTartDB tartDb = tartInstr.SuperTart;
      double[] dVec = new double[arrayLength];
      // The read covers only the first arrayLength entries. The returned float array must
      // therefore hold at least that many values.
      tartDb.PullObjectFromServer( td, 0, arrayLength );
      tartDb.WaitTx( td );
      float[] fVec = (float[])tartDb.GetObject( td );
      for ( int iv = 0; iv < arrayLength; iv++ )
        dVec[iv] = fVec[iv];
      return dVec;
      }


    /// <summary>
    /// Performs a Hermite Spline calculation using the vector X.  Y is returned.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y0"></param>
    /// <param name="y1"></param>
    /// <param name="t0"></param>
    /// <param name="t1"></param>
    /// <returns></returns>
    protected double HermiteSpline( double x, double y0, double y1, double t0, double t1 )
      {
      double xx = x * x;
      double xxx = xx * x;
      // Despite its name, this holds 2x³.
      double hadamard = xxx + xxx;
      double quad = 3 * xx;
      // Cubic Hermite basis: h00 = 2t³-3t²+1, h10 = t³-2t²+t, h01 = -2t³+3t², h11 = t³-t². The
      // slopes t0 and t1 are used as given and are not scaled by the interval width.
      double val = (hadamard - quad + 1) * y0 + (xxx - (xx + xx) + x) * t0 + (quad - hadamard) * y1 + (xxx - xx) * t1;
      return val;
      }

    #endregion Privates

    #region Privates

    /// <summary>
    /// The matrix containing we-need-to-have overhead...
    /// </summary>
    protected TAMatrix sourceMatrix;

    /// <summary>
    /// A reference to the instrument that we were constructed with...
    /// </summary>
    private ITartInstrument tartInstr;
    private List<Guid> outVarList;

    protected const int iFreq = 0;
    protected const int iPhase = 1;
    protected const int iPhaseDer = 2;

    /// <summary>
    /// The size of the spline vector that we create to hold the phase spine...
    /// </summary>
    private const int splineArraySize = 24;

    /// <summary>
    /// Array containing the vectors implemented in the construction of the calibration spline set..
    /// </summary>
    protected readonly TocDef[] tdSpline =
      new TocDef[]{
      Toc09.NAresFreqArray,
      Toc09.NAresPhaseArray,
      Toc09.NAresPhaseDeriv
      };

    #endregion privates
    }
  }
