/*
 * Estimates, from a procedure's scalar pool, how many data points a rheology procedure step will
 * record and how many seconds its acquisition will take. Every method is static and reads settings
 * through GetInt, GetDouble, GetDoubles and GetBool. Each one branches on a selector such as
 * frequency type, ramp type, multiwave type or sampling rate type to produce a log-spaced, linear
 * or discrete-list count. Oscillation point counts are often scaled by oscCorrelationOrTransient.
 * Time estimates sum per-frequency seconds from CalcOscCorrelationPointAcqSeconds, reached through
 * calcFreqAcqTime, which returns 0 unless the pool holds the frequency-correlation scalar. The
 * class keeps no mutable state, so its methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
  public class ProcPointsAres : ProcPointsBase
  {
    /// <summary>
    /// Added before an int cast to round a non-negative double half up, e.g. 4.5 gives 5 and 4.49
    /// gives 4; calcOspTime subtracts it instead, so 10.7 gives 10 and 10.2 gives 9.
    /// </summary>
    private const double RoundUpOrDownDouble = 0.5;
    /// <summary>
    /// Scalar ids for the six procedure waves in wave order; index i here pairs with index i in
    /// arbyTimes.
    /// </summary>
    private static readonly List<Guid> arbyEnabled = new List<Guid>
    {
      RheologyScalarIds.ProcedureWave1,     RheologyScalarIds.ProcedureWave2,     RheologyScalarIds.ProcedureWave3,
      RheologyScalarIds.ProcedureWave4,     RheologyScalarIds.ProcedureWave5,     RheologyScalarIds.ProcedureWave6
    };

    /// <summary>
    /// Time ids for the same six waves, kept in the same order as arbyEnabled.
    /// </summary>
    private static readonly List<Guid> arbyTimes = new List<Guid>
    {
      RheologyScalarIds.ProcedureWave1Time, RheologyScalarIds.ProcedureWave2Time, RheologyScalarIds.ProcedureWave3Time,
      RheologyScalarIds.ProcedureWave4Time, RheologyScalarIds.ProcedureWave5Time, RheologyScalarIds.ProcedureWave6Time
    };

    /// <summary>
    /// Fixed point count for the creep pre-test sweep; the procedure argument is not read.
    /// calcCreepPreTestAcqTest adds 0.35 s for each of these points.
    /// </summary>
    internal static int creepPreTestPoints(IProcedure p) => 21;

    /// <summary>
    /// Counts frequency points of a sweep by FrequencyTypeSelect: 0 for log spacing, 1 for linear
    /// spacing, 2 for a discrete list; any other selector gives 0. With isChirp false the count is
    /// multiplied by oscCorrelationOrTransient. CheckChirpStep passes true to get the bare
    /// frequency count.
    /// </summary>
    internal static int freqPoints(IProcedure p, bool isChirp = false)
    {
      int freqSelect = GetInt(p, RheologyScalarIds.ProcedureFrequencyTypeSelect);
      var retVal = 0;

      if (freqSelect == 0)
      {
        double[] bounds = GetDoubles(p, RheologyScalarIds.ProcedureAngularFrequency, RheologyScalarIds.ProcedureEndAngularFrequency);

        int pointsPerDec = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);
        // Decades between the two bounds, whichever is larger. For example, 1 and 100 give 2, so 5
        // points per decade yields (int)(2*5)+1 = 11. A fractional product is truncated before the
        // +1, so 1.5 decades at 5 per decade gives 7+1 = 8.
        double dec = Math.Abs(Math.Log10(bounds[0]) - Math.Log10(bounds[1]));
        retVal = (int) (dec * pointsPerDec) + 1;
      }
      else if (freqSelect == 1)
      {
        int type = GetInt(p, RheologyScalarIds.ProcedureFrequencyLinearPointCountType);

        if (type == 0)
        {
          double[] data = GetDoubles(p,
            RheologyScalarIds.ProcedureAngularFrequency,
            RheologyScalarIds.ProcedureEndAngularFrequency,
            RheologyScalarIds.ProcedureAngularFrequencyIncrement);

          // Range divided by the increment, rounded up, plus one for the start point; e.g. 10 to 1
          // with increment 2 gives ceil(4.5)+1 = 6.
          double delta = Math.Abs(data[1] - data[0]);
          retVal = (int) Math.Ceiling(delta / data[2]) + 1;
        }
        else
        {
          retVal = GetInt(p, RheologyScalarIds.ProcedureFrequencyNumberOfPoints);
        }
      }
      else if (freqSelect == 2)
      {
        // Counts the leading entries of the discrete list. The first zeroish value ends the count,
        // so [1, 10, 0, 5] gives 2 and an empty list gives 0.
        int cnt = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).Count;
        retVal = 0;

        for (; retVal < cnt; retVal++)
        {
          double value = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).GetDouble(retVal);

          if (value.IsZeroish())
          {
            break;
          }
        }
      }
      //chirp has no descriptions 
      return isChirp ? retVal : retVal * oscCorrelationOrTransient(p);
    }

    /// <summary>
    /// Uses the same three-way count as freqPoints, but over the Osp frequency ids and without the
    /// oscCorrelationOrTransient factor. The log branch takes its bounds from ProcedureOspFreq and
    /// ProcedureEndOspFreq; the linear and discrete branches use the angular Osp ids.
    /// </summary>
    internal static int freqOspPoints(IProcedure p)
    {
      int freqSelect = GetInt(p, RheologyScalarIds.ProcedureFrequencyTypeSelect);
      var retVal = 0;

      if (freqSelect == 0)
      {
        double[] bounds = GetDoubles(p, RheologyScalarIds.ProcedureOspFreq, RheologyScalarIds.ProcedureEndOspFreq);

        int pointsPerDec = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);
        double dec = Math.Abs(Math.Log10(bounds[0]) - Math.Log10(bounds[1]));
        // (int)(decades * pointsPerDecade) + 1; e.g. 0.1 to 100 at 3 per decade gives 3*3+1 = 10.
        retVal = (int) (dec * pointsPerDec) + 1;
      }
      else if (freqSelect == 1)
      {
        int type = GetInt(p, RheologyScalarIds.ProcedureFrequencyLinearPointCountType);

        if (type == 0)
        {
          double[] data = GetDoubles(p,
            RheologyScalarIds.ProcedureAngularOspFreq,
            RheologyScalarIds.ProcedureEndAngularOspFreq,
            RheologyScalarIds.ProcedureAngularOspFreqIncrement);

          double delta = Math.Abs(data[1] - data[0]);
          retVal = (int) Math.Ceiling(delta / data[2]) + 1;
        }
        else
        {
          retVal = GetInt(p, RheologyScalarIds.ProcedureFrequencyNumberOfPoints);
        }
      }
      else if (freqSelect == 2)
      {
        // Discrete Osp frequencies are counted up to the first zeroish entry.
        int cnt = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularOspFreqs]).Count;
        retVal = 0;

        for (; retVal < cnt; retVal++)
        {
          double value = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularOspFreqs]).GetDouble(retVal);

          if (value.IsZeroish())
          {
            break;
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Frequency points per temperature for the Osp temperature step, selected by
    /// FrequencyRampType, whose values are shifted by one against FrequencyTypeSelect: 1 log, 2
    /// linear, 3 discrete. Ramp type 0 and unmatched values keep the starting value of 1, a single
    /// frequency.
    /// </summary>
    private static int ospTempFreqPoints(IProcedure p)
    {
      int freqSelect = GetInt(p, RheologyScalarIds.ProcedureFrequencyRampType);
      var retVal = 1;

      if (freqSelect == 1)
      {
        double[] bounds = GetDoubles(p, RheologyScalarIds.ProcedureAngularOspFreq, RheologyScalarIds.ProcedureEndAngularOspFreq);

        int pointsPerDec = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);
        double dec = Math.Abs(Math.Log10(bounds[0]) - Math.Log10(bounds[1]));
        retVal = (int) (dec * pointsPerDec) + 1;
      }
      else if (freqSelect == 2)
      {
        int type = GetInt(p, RheologyScalarIds.ProcedureFrequencyLinearPointCountType);

        if (type == 0)
        {
          double[] data = GetDoubles(p,
            RheologyScalarIds.ProcedureAngularOspFreq,
            RheologyScalarIds.ProcedureEndAngularOspFreq,
            RheologyScalarIds.ProcedureAngularOspFreqIncrement);

          double delta = Math.Abs(data[1] - data[0]);
          retVal = (int) Math.Ceiling(delta / data[2]) + 1;
        }
        else
        {
          retVal = GetInt(p, RheologyScalarIds.ProcedureFrequencyNumberOfPoints);
        }
      }
      else if (freqSelect == 3)
      {
        int cnt = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularOspFreqs]).Count;
        retVal = 0;

        for (; retVal < cnt; retVal++)
        {
          double value = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularOspFreqs]).GetDouble(retVal);

          if (value.IsZeroish())
          {
            break;
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Multiplier applied to point counts for oscillation acquisition. It is 1 when the OscAcqMode
    /// scalar is absent or the mode is 0. Otherwise, when FrequencyCorrelation equals 1, it is the
    /// cycle count from sampleCyclPerfreqCorr at the start angular frequency times OscCylePts. For
    /// any other FrequencyCorrelation value it is SamplingCycles. E.g. 10 rad/s maps to 14 cycles,
    /// and 3 points per cycle make the factor 42.
    /// </summary>
    private static int oscCorrelationOrTransient(IProcedure p)
    {
      // A pool without OscAcqMode skips every read below and counts each point once.
      if (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureOscAcqMode))
      {
        int mode = GetInt(p, RheologyScalarIds.ProcedureOscAcqMode);

        //mode 0 is Osc Correlation or 1 is Transient
        if (mode == 0)
        {
          return 1;
        }

        int type = GetInt(p, TartScalarIds.ProcedureFrequencyCorrelation);

        if (type == 1)
        {
          double freq = GetDouble(p, RheologyScalarIds.ProcedureAngularFrequency);
          int sampleCyclesPerSample = sampleCyclPerfreqCorr(freq);
          int wavesPerCyclePerSample = GetInt(p, TartScalarIds.ProcedureOscCylePts);
          return sampleCyclesPerSample * wavesPerCyclePerSample;
        }
        int numberOfOscillationSamples = GetInt(p, RheologyScalarIds.ProcedureSamplingCycles);
        return numberOfOscillationSamples;
      }
      return 1;
    }

    /// <summary>
    /// Counts strain points of an Osp step. OSPAmplMode picks the id set: 0 strain ratio, 1
    /// oscillatory strain, 2 or 3 ortho strain; any other mode returns 0. AmplitudeRampType then
    /// picks log, linear or discrete counting. Mode 0 is the exception: there the spacing is
    /// OSPShearMode + 1, so shear mode 0 counts linearly, 1 counts the discrete list, and higher
    /// modes match no branch and give 0. No oscillation factor is applied.
    /// </summary>
    internal static int ospStrnPoints(IProcedure p)
    {
      int ospMode = GetInt(p, RheologyScalarIds.ProcedureOSPAmplMode),
        type = GetInt(p, RheologyScalarIds.ProcedureAmplitudeRampType),
        retVal = 0;
      // Every matched mode below assigns a discrete list id, so this stays Guid.Empty only on the
      // early return.
      Guid listId = Guid.Empty;
      double[] data;

      if (ospMode == 0)
      {
        data = GetDoubles(p,
          RheologyScalarIds.ProcedureOrthoStrainRatio,
          RheologyScalarIds.ProcedureOrthoStrainRatioFinal,
          RheologyScalarIds.ProcedureOrthoStrainRatioIncr);

        // Overrides the ramp type read above, moving shear mode 0 to linear spacing and 1 to the
        // discrete list.
        type = GetInt(p, RheologyScalarIds.ProcedureOSPShearMode) + 1;
        listId = RheologyScalarIds.ProcedureOrthoDiscreteStrainRatio;
      }
      else if (ospMode == 1)
      {
        data = GetDoubles
        (
          p,
          RheologyScalarIds.ProcedureOscStrainZero,
          RheologyScalarIds.ProcedureEndOscillatoryStrain,
          RheologyScalarIds.ProcedureOscillatoryStrainIncrement
        );

        listId = RheologyScalarIds.ProcedureDiscreteOscillatoryStrains;
      }
      else if (ospMode == 2 || ospMode == 3)
      {
        data = GetDoubles(p,
          RheologyScalarIds.ProcedureOrthoStrain,
          RheologyScalarIds.ProcedureEndOrthoStrain,
          RheologyScalarIds.ProcedureOrthoStrainIncrement);

        listId = RheologyScalarIds.ProcedureDiscreteOrthoStrains;
      }
      else
      {
        return 0;
      }

      if (type == 0)
      {
        int pointsPerDec = GetInt(p, RheologyScalarIds.ProcedurePointsPerDecade);
        double begin = data[0];
        double end = data[1];

        // A zero bound is replaced by 1e-08 so Log10 stays finite. For example, 0 to 0.01 at 5 per
        // decade becomes 6 decades and (int)(6*5)+1 = 31 points.
        if (begin == 0)
        {
          begin = 1e-08;
        }

        if (end == 0)
        {
          end = 1e-08;
        }

        double dec = Math.Abs(Math.Log10(begin) - Math.Log10(end));
        retVal = (int) (dec * pointsPerDec) + 1;
      }
      else if (type == 1)
      {
        int pointType = GetInt(p, RheologyScalarIds.ProcedureLinearPointCountType);

        if (pointType == 0)
        {
          double delta = Math.Abs(data[1] - data[0]);
          retVal = (int) Math.Ceiling(delta / data[2]) + 1;
        }
        else
        {
          retVal = GetInt(p, RheologyScalarIds.ProcedureNumberOfPoints);
        }
      }
      else if (type == 2)
      {
        int cnt = ((ValueList) p.ScalarPool[listId]).Count;
        retVal = 0;

        for (; retVal < cnt; retVal++)
        {
          double value = ((ValueList) p.ScalarPool[listId]).GetDouble(retVal);

          if (value.IsZeroish())
          {
            break;
          }
        }
      }
      return retVal;
    }

    /// <summary>
    /// Counts amplitude points of an oscillation amplitude sweep by AmplitudeRampType: 0 log, 1
    /// linear, 2 discrete. The oscAmp helpers pick the bounds, increment or list by geometry mode
    /// and controlled variable, and the count is then multiplied by oscCorrelationOrTransient.
    /// Unmatched ramp types give 0.
    /// </summary>
    internal static int strainPoints(IProcedure p)
    {
      int type = GetInt(p, RheologyScalarIds.ProcedureAmplitudeRampType);
      var retVal = 0;

      if (type == 0)
      {
        double[] data = oscAmpLogStartEnd(p);

        int pointsPerDec = GetInt(p, RheologyScalarIds.ProcedurePointsPerDecade);
        double dec = Math.Abs(Math.Log10(data[0]) - Math.Log10(data[1]));
        // This log count rounds the product up before adding one, where freqPoints truncates: 1.5
        // decades at 3 per decade gives ceil(4.5)+1 = 6.
        retVal = (int) Math.Ceiling(dec * pointsPerDec) + 1;
      }
      else if (type == 1)
      {
        int aType = GetInt(p, RheologyScalarIds.ProcedureLinearPointCountType);

        if (aType == 0)
        {
          // The helper sets the increment together with the bounds; for an unmatched controlled
          // variable, both bounds and the increment are 0.
          double[] data = oscAmpLinearStartEnd(p, out double increment);
          double delta = Math.Abs(data[1] - data[0]);
          retVal = (int) Math.Ceiling(delta / increment) + 1;
        }
        else
        {
          retVal = GetInt(p, RheologyScalarIds.ProcedureNumberOfPoints);
        }
      }
      else if (type == 2)
      {
        retVal = oscAmpDiscreteCount(p);
      }
      return retVal * oscCorrelationOrTransient(p);
    }

    /// <summary>
    /// Points of a temperature step sweep: the plateau count from calcNumTemps times the frequency
    /// points per plateau (also returned through ptsPerTemp) times oscCorrelationOrTransient.
    /// FrequencyRampType 0 and unmatched values count one frequency per plateau; 1 log, 2 linear
    /// and 3 discrete count as freqPoints does. E.g. 25 to 100 in steps of 10 gives 9 plateaus, and
    /// 11 log points each give 99 before the factor.
    /// </summary>
    internal static int tempStep(IProcedure p, out int ptsPerTemp)
    {
      int steps = calcNumTemps(p);
      int freqType = GetInt(p, RheologyScalarIds.ProcedureFrequencyRampType);

      switch (freqType)
      {
        case 0:
          ptsPerTemp = 1;
          break;
        case 1:
        {
          double[] data = GetDoubles(p, RheologyScalarIds.ProcedureAngularFrequency, RheologyScalarIds.ProcedureEndAngularFrequency);

          int pointsPerDec = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);
          double dec = Math.Abs(Math.Log10(data[0]) - Math.Log10(data[1]));

          ptsPerTemp = (int) (dec * pointsPerDec) + 1;
          break;
        }
        case 2:
        {
          int freqPointType = GetInt(p, RheologyScalarIds.ProcedureFrequencyLinearPointCountType);

          if (freqPointType == 0)
          {
            double[] data = GetDoubles(p,
              RheologyScalarIds.ProcedureAngularFrequency,
              RheologyScalarIds.ProcedureEndAngularFrequency,
              RheologyScalarIds.ProcedureAngularFrequencyIncrement);

            double delta = Math.Abs(data[1] - data[0]);
            ptsPerTemp = (int) Math.Ceiling(delta / data[2]) + 1;
          }
          else
          {
            ptsPerTemp = GetInt(p, RheologyScalarIds.ProcedureFrequencyNumberOfPoints);
          }
          break;
        }
        case 3:
        {
          int cnt = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).Count;
          // ptsPerTemp doubles as the loop index, so it ends as the number of leading non-zeroish
          // discrete frequencies.
          for (ptsPerTemp = 0; ptsPerTemp < cnt; ptsPerTemp++)
          {
            if (((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).GetDouble(ptsPerTemp).IsZeroish())
            {
              break;
            }
          }
          break;
        }
        default:
          ptsPerTemp = 1;
          break;
      }

      return steps * ptsPerTemp * oscCorrelationOrTransient(p);
    }

    /// <summary>
    /// Point count for a multiwave step by MultiwaveType: 0 gives one point, 1 and 2 give none, 3
    /// gives one point per temperature step, and any other value gives 0.
    /// </summary>
    internal static int multiWavePoints(IProcedure p)
    {
      int multiwave = GetInt(p, RheologyScalarIds.ProcedureMultiwaveType);

      if (multiwave == 0 /*PointIsMWCont*/)
      {
        return 1;
      }

      if (multiwave == 1 /*"PointIsMWSel" is in the description but since there is no point number in the test block, there should be none here*/ || multiwave == 2)
      {
        return 0;
      }

      if (multiwave == 3 /*PointIsMWSt*/)

      {
        double[] data = GetDoubles(p,
          RheologyScalarIds.ProcedureTemperature,
          RheologyScalarIds.ProcedureEndTemperature,
          RheologyScalarIds.ProcedureTemperatureSteps);

        // The temperature step count here truncates: 25 to 100 in steps of 10 gives (int)(7.5 + 1)
        // = 8, while calcNumTemps rounds up and gives 9.
        double delta = Math.Abs(data[1] - data[0]);
        int retVal = (int) (delta / data[2] + 1d);
        return retVal;
      }
      else
      {
        return 0;
      }
    }

    /// <summary>
    /// Arby repeats follow the same MultiwaveType rules as owch repeats.
    /// </summary>
    private static int arbyRepeats(IProcedure p) => owchRepeats(p);

    /// <summary>
    /// Samples in an arby signal: length times samples per second times the repeat count, truncated
    /// once at the end. E.g. 10 s at 100 per second with 5 repeats gives 5000.
    /// </summary>
    internal static int arbyPoints(IProcedure p)
    {
      double length = GetDouble(p, RheologyScalarIds.ProcedureTotalLengthOfSignal);
      double points = length * GetDouble(p, RheologyScalarIds.ProcedureSamplesPerSecond);
      int rep = arbyRepeats(p);
      return (int) (rep * points);
    }

    /// <summary>
    /// Like arbyPoints, but the waiting time is added to the signal length and the OWCh sample rate
    /// is used: (2 s + 10 s) × 50 per second × 1 repeat gives 600.
    /// </summary>
    internal static int owchPoints(IProcedure p)
    {
      double signalWithDelay =
        GetDouble(p, RheologyScalarIds.ProcedureWaitingTime) + GetDouble(p, RheologyScalarIds.ProcedureTotalLengthOfSignal);

      double points = signalWithDelay * GetDouble(p, RheologyScalarIds.ProcedureOWChSamplesPerSecond);
      int rep = owchRepeats(p);

      return (int) (rep * points);
    }

    /// <summary>
    /// How many times the owch signal plays. MultiwaveType 0 plays once. Types 1 and 2 divide a
    /// total time by the larger of the signal-plus-wait duration and the playback interval,
    /// rounding up. Type 2 takes that time from TotalTime when InheritTemperature is 1 and from
    /// EstimatedTime otherwise. Type 3 uses the truncated temperature step count, and other types
    /// give 0.
    /// </summary>
    private static int owchRepeats(IProcedure p)
    {
      int multiwave = GetInt(p, RheologyScalarIds.ProcedureMultiwaveType);

      if (multiwave == 0 /*PointIsMWCont*/)
      {
        return 1;
      }

      if (multiwave == 1 /*point*/)
      {
        double time = GetDouble(p, RheologyScalarIds.ProcedureTotalTime);
        double interval = GetDouble(p, RheologyScalarIds.ProcedurePlaybackInterval);
        double stp = timeStepOWCh(p);
        // The repeat period is never shorter than one full signal with its wait. TotalTime 60,
        // interval 5 and a 12 s signal give ceil(60/12) = 5 repeats.
        double step = Math.Max(stp, interval);
        return (int) Math.Ceiling(time / step);
      }

      if (multiwave == 2 /*"PointIsMWIsoT" in this case, there is no point number and the description starts normally*/)
      {
        int inherit = GetInt(p, RheologyScalarIds.ProcedureInheritTemperature);
        double time;

        if (inherit == 1)
        {
          time = GetDouble(p, RheologyScalarIds.ProcedureTotalTime);
        }
        else
        {
          time = GetDouble(p, RheologyScalarIds.ProcedureEstimatedTime);
        }

        double interval = GetDouble(p, RheologyScalarIds.ProcedurePlaybackInterval);
        double stp = timeStepOWCh(p);
        double step = Math.Max(stp, interval);
        return (int) Math.Ceiling(time / step);
      }

      if (multiwave == 3 /*PointIsMWSt*/)

      {
        double[] data = GetDoubles(p,
          RheologyScalarIds.ProcedureTemperature,
          RheologyScalarIds.ProcedureEndTemperature,
          RheologyScalarIds.ProcedureTemperatureSteps);

        double delta = Math.Abs(data[1] - data[0]);
        int retVal = (int) (delta / data[2] + 1d);
        return retVal;
      }
      else
      {
        return 0;
      }
    }

    /// <summary>
    /// Point count for an Osp temperature step by FrequencyRampType. Type 0 returns the count from
    /// ospTempFreqPoints, which is 1 for this type; types 1 and 2 return 0. Type 3 multiplies the
    /// truncated temperature step count by the discrete Osp frequency count, so 25 to 100 in steps
    /// of 10 with 4 frequencies gives 8 × 4 = 32.
    /// </summary>
    internal static int ospTemp(IProcedure p)
    {
      int pointsPerTemp = ospTempFreqPoints(p);
      int type = GetInt(p, RheologyScalarIds.ProcedureFrequencyRampType);

      if (type == 0)
      {
        return pointsPerTemp;
      }

      if (type == 1 /*point*/ || type == 2 /*linear*/)
      {
        return 0;
      }

      if (type == 3 /*PointIsMWSt*/)

      {
        double[] data = GetDoubles(p,
          RheologyScalarIds.ProcedureTemperature,
          RheologyScalarIds.ProcedureEndTemperature,
          RheologyScalarIds.ProcedureTemperatureSteps);

        double delta = Math.Abs(data[1] - data[0]);
        int retVal = (int) (delta / data[2] + 1d);
        return retVal * pointsPerTemp;
      }
      return 0;
    }

    /// <summary>
    /// Counts points of a steady rate sweep. FlowControlledVariable 0 selects the shear rate ids,
    /// and any other value selects the angular velocity ids. AmplitudeRampType then picks log,
    /// linear or discrete counting, and unmatched types give 0. No oscillation factor applies;
    /// calcStdyRateSweepTimeDouble multiplies this count by the time per point.
    /// </summary>
    internal static int rateSweepPts(IProcedure p)
    {
      int controlled = GetInt(p, RheologyScalarIds.ProcedureFlowControlledVariable);
      bool isStrain = controlled == 0;
      int type = GetInt(p, RheologyScalarIds.ProcedureAmplitudeRampType);
      var retVal = 0;

      if (type == 0)
      {
        double[] data = isStrain
          ? GetDoubles(p, RheologyScalarIds.ProcedureShearRate, RheologyScalarIds.ProcedureEndShearRate)
          : GetDoubles(p, RheologyScalarIds.ProcedureAngularVelocity, RheologyScalarIds.ProcedureEndAngularVelocity);

        // Zeroish bounds become 1e-06 and signs are dropped before Log10. So 0 to 100 at 5 per
        // decade spans 8 decades and gives (int)(8*5)+1 = 41 points.
        if (data[0].IsZeroish())
        {
          data[0] = 1e-06;
        }
        if (data[1].IsZeroish()) data[1] = 1e-06;

        int pointsPerDec = GetInt(p, RheologyScalarIds.ProcedurePointsPerDecade);
        double dec = Math.Abs(Math.Log10(Math.Abs(data[0])) - Math.Log10(Math.Abs(data[1])));
        retVal = (int) (dec * pointsPerDec) + 1;
      }
      else if (type == 1)
      {
        int pointType = GetInt(p, RheologyScalarIds.ProcedureRateLinearPointCountType);

        if (pointType == 0)
        {
          double[] data = isStrain
            ? GetDoubles(p, RheologyScalarIds.ProcedureShearRate, RheologyScalarIds.ProcedureEndShearRate, RheologyScalarIds.ProcedureShearRateIncrement)
            : GetDoubles(p,
              RheologyScalarIds.ProcedureAngularVelocity,
              RheologyScalarIds.ProcedureEndAngularVelocity,
              RheologyScalarIds.ProcedureAngularVelocityIncrement);

          double delta = Math.Abs(data[1] - data[0]);
          retVal = (int) Math.Ceiling(delta / data[2]) + 1;
        }
        else
        {
          retVal = GetInt(p, RheologyScalarIds.ProcedureNumberOfPoints);
        }
      }
      else if (type == 2)
      {
        Guid listId = isStrain ? RheologyScalarIds.ProcedureDiscreteShearRates : RheologyScalarIds.ProcedureDiscreteAngularVelocities;

        int cnt = ((ValueList) p.ScalarPool[listId]).Count;
        retVal = 0;

        for (; retVal < cnt; retVal++)
        {
          double value = ((ValueList) p.ScalarPool[listId]).GetDouble(retVal);

          if (value.IsZeroish())
          {
            break;
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Fatigue points are the fatigue cycles divided by the data rate, plus one and truncated, then
    /// multiplied by oscCorrelationOrTransient; e.g. 1000 cycles at a rate of 10 gives 101. A data
    /// rate of zero or less gives 0 without dividing.
    /// </summary>
    internal static int fatiguePts(IProcedure p)
    {
      double[] data = GetDoubles(p, TartScalarIds.ProcedureFatigueCycles, RheologyScalarIds.ProcedureFrequency, TartScalarIds.ProcedureFatigueDataRate);
      int retVal = data[2] > 0d ? (int) (data[0] / data[2] + 1d) : 0;
      return retVal * oscCorrelationOrTransient(p);
    }

    /// <summary>
    /// Points in a timed oscillation step, chosen by SamplingRateType. Type 0 divides TotalTime by
    /// the seconds per sample, 1 takes the sample point count, and 2 divides TotalTime by a
    /// whole-second minimum per point; other types give 0. The total is truncated before it is
    /// multiplied by oscCorrelationOrTransient.
    /// </summary>
    internal static int timePoints(IProcedure p)
    {
      double pointsTotalAcqTime = 0d;

      double totalTimeDouble = GetDouble(p, RheologyScalarIds.ProcedureTotalTime);

      int sampingRateTypeSelection = GetInt(p, RheologyScalarIds.ProcedureSamplingRateType);

      if (sampingRateTypeSelection == 0)
      {
        pointsTotalAcqTime = totalTimeDouble / GetDouble(p, RheologyScalarIds.ProcedureSecondsPerSample);
      }
      else if (sampingRateTypeSelection == 1)
      {
        pointsTotalAcqTime = GetInt(p, RheologyScalarIds.ProcedureSamplePoints);
      }
      else if (sampingRateTypeSelection == 2)
      {
        // Frequency > Number of Samples Per Cycle  & default Osc correlation mode
        double freq = GetDouble(p, RheologyScalarIds.ProcedureFrequency);
        // Per-point acquisition seconds at the step frequency plus 2, rounded half up. For
        // example, 3.2 s becomes (int)5.7 = 5, so a 600 s step gives 120 points. The added 2 keeps
        // this divisor at 2 or more for any non-negative acquisition time.
        int minimumAcqTimePoints =
          (int) (calcFreqAcqTime(p, freq) + 2d + RoundUpOrDownDouble);

        pointsTotalAcqTime = (int) (totalTimeDouble / minimumAcqTimePoints);
      }

      return (int) pointsTotalAcqTime * oscCorrelationOrTransient(p);
    }

    /// <summary>
    /// Points for a fast ramp step. The selector read from the pool is replaced by 1, so the result
    /// is TotalTime divided by SecondsPerSample, truncated; e.g. 300 s at 0.5 s per sample gives
    /// 600.
    /// </summary>
    internal static int timePointsFastRamp(IProcedure p)
    {
      double pointsTotalAcqTime = 0d;

      double totalTimeDouble = GetDouble(p, RheologyScalarIds.ProcedureTotalTime);
      int sampingRateTypeSelection = GetInt(p, RheologyScalarIds.ProcedureSamplingRateType);

      //explanation of TRIOS-1879
      sampingRateTypeSelection = 1;

      // In osc correlation, samplingRateTypeSelection isn't used.
      // Following logic applies to oscillation transient
      // Committee decided to not put time points here, at least for now.
      //              may revisit later if needed, but this function isn't well tested and
      //              the needed time points are not available in more generalized cases now.
      if (sampingRateTypeSelection == 0)
      {
        pointsTotalAcqTime = totalTimeDouble * GetDouble(p, RheologyScalarIds.ProcedureSamplesPerSecond);
      }
      else if (sampingRateTypeSelection == 1)
      {
        pointsTotalAcqTime = totalTimeDouble / GetDouble(p, RheologyScalarIds.ProcedureSecondsPerSample);
      }
      else if (sampingRateTypeSelection == 2)
      {
        pointsTotalAcqTime = GetInt(p, RheologyScalarIds.ProcedureSamplePoints);
      }
      else if (sampingRateTypeSelection == 3)
      {
        pointsTotalAcqTime = totalTimeDouble * 3.0;
      }

      return (int) pointsTotalAcqTime;
    }

    /// <summary>
    /// Points for a timed step. When the SamplingType scalar exists and reads true, the fixed
    /// SamplePoints count is used. Otherwise the whole-second length from timeStepDouble is
    /// converted by SamplingRateType: 0 multiplies by samples per second, 1 divides by seconds per
    /// sample, 2 takes SamplePoints, and 3 multiplies by 3. Other types give 0, and no oscillation
    /// factor applies.
    /// </summary>
    internal static int timePointsStep(IProcedure p)
    {
      double pointsTotalAcqTime = 0d;
      // The presence check comes first, so GetBool is only reached when the pool holds
      // SamplingType.
      bool fixedPoints = p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureSamplingType) && GetBool(p, RheologyScalarIds.ProcedureSamplingType);

      if (fixedPoints)
      {
        pointsTotalAcqTime = GetInt(p, RheologyScalarIds.ProcedureSamplePoints);
      }
      else
      {
        double totalTimeDouble = timeStepDouble(p);
        int sampingRateTypeSelection = GetInt(p, RheologyScalarIds.ProcedureSamplingRateType);

        if (sampingRateTypeSelection == 0)
        {
          pointsTotalAcqTime = totalTimeDouble * GetDouble(p, RheologyScalarIds.ProcedureSamplesPerSecond);
        }
        else if (sampingRateTypeSelection == 1)
        {
          pointsTotalAcqTime = totalTimeDouble / GetDouble(p, RheologyScalarIds.ProcedureSecondsPerSample);
        }
        else if (sampingRateTypeSelection == 2)
        {
          pointsTotalAcqTime = GetInt(p, RheologyScalarIds.ProcedureSamplePoints);
        }
        else if (sampingRateTypeSelection == 3)
        {
          pointsTotalAcqTime = totalTimeDouble * 3.0;
        }
      }

      return (int) pointsTotalAcqTime;
    }

    /// <summary>
    /// Rounds the whole-second length from timeStepDouble half up to an int; e.g. a TotalTime of
    /// 12.5 gives 13.
    /// </summary>
    internal static int timeStep(IProcedure p)
    {
      double d = timeStepDouble(p) + 0.5;
      int retVal = (int) d;
      return retVal;
    }

    /// <summary>
    /// Rounds TotalTime half up by adding 0.5 and truncating, e.g. 59.6 gives 60 and 59.4 gives 59.
    /// It returns an int, so timePointsStep multiplies its sampling rate by whole seconds.
    /// </summary>
    internal static int timeStepDouble(IProcedure p)
    {
      double d = GetDouble(p, RheologyScalarIds.ProcedureTotalTime) + 0.5;
      var retVal = (int) d;
      return retVal;
    }

    /// <summary>
    /// Uses the same SamplingRateType conversion as timePointsStep, but from MeasurementTime and
    /// without the fixed-points check; unmatched types give 0. E.g. 20 s at 50 samples per second
    /// gives 1000.
    /// </summary>
    internal static int timePointsStepSineStrain(IProcedure p)
    {
      double pointsTotalAcqTime = 0d;

      double totalTimeDouble = GetDouble(p, RheologyScalarIds.ProcedureMeasurementTime);
      int sampingRateTypeSelection = GetInt(p, RheologyScalarIds.ProcedureSamplingRateType);

      if (sampingRateTypeSelection == 0)
      {
        pointsTotalAcqTime = totalTimeDouble * GetDouble(p, RheologyScalarIds.ProcedureSamplesPerSecond);
      }
      else if (sampingRateTypeSelection == 1)
      {
        pointsTotalAcqTime = totalTimeDouble / GetDouble(p, RheologyScalarIds.ProcedureSecondsPerSample);
      }
      else if (sampingRateTypeSelection == 2)
      {
        pointsTotalAcqTime = GetInt(p, RheologyScalarIds.ProcedureSamplePoints);
      }
      else if (sampingRateTypeSelection == 3)
      {
        pointsTotalAcqTime = totalTimeDouble * 3.0;
      }

      return (int) pointsTotalAcqTime;
    }

    /// <summary>
    /// Step duration is the measurement time plus the measurement delay, e.g. 20 + 5 = 25.
    /// </summary>
    internal static double timeStepSineStrain(IProcedure p)
    {
      double delay = GetDouble(p, TartScalarIds.ProcedureMeasurementDelay);
      double measurementTime = GetDouble(p, RheologyScalarIds.ProcedureMeasurementTime);
      double measurementTimeWithDelay = measurementTime + delay;
      return measurementTimeWithDelay;
    }

    /// <summary>
    /// Points for a temperature ramp, using EstimatedTime with the same fixed-points check and
    /// SamplingRateType conversion as timePointsStep. The oscillation factor multiplies the double
    /// total before truncation, so 100.6 points with a factor of 2 gives 201.
    /// </summary>
    internal static int tempRampPoints(IProcedure p)
    {
      double pointsTotalAcqTime = 0d;
      bool fixedPoints = p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureSamplingType) && GetBool(p, RheologyScalarIds.ProcedureSamplingType);

      if (fixedPoints)
      {
        pointsTotalAcqTime = GetInt(p, RheologyScalarIds.ProcedureSamplePoints);
      }
      else
      {
        double totalTimeDouble = GetDouble(p, RheologyScalarIds.ProcedureEstimatedTime);
        int sampingRateTypeSelection = GetInt(p, RheologyScalarIds.ProcedureSamplingRateType);

        if (sampingRateTypeSelection == 0)
        {
          pointsTotalAcqTime = totalTimeDouble * GetDouble(p, RheologyScalarIds.ProcedureSamplesPerSecond);
        }
        else if (sampingRateTypeSelection == 1)
        {
          pointsTotalAcqTime = totalTimeDouble / GetDouble(p, RheologyScalarIds.ProcedureSecondsPerSample);
        }
        else if (sampingRateTypeSelection == 2)
        {
          pointsTotalAcqTime = GetInt(p, RheologyScalarIds.ProcedureSamplePoints);
        }
        else if (sampingRateTypeSelection == 3)
        {
          pointsTotalAcqTime = totalTimeDouble * 3.0;
        }
      }

      return (int) (pointsTotalAcqTime * oscCorrelationOrTransient(p));
    }

    /// <summary>
    /// An arby step lasts one signal length; the repeat count is not included.
    /// </summary>
    internal static double timeStepArby(IProcedure p) => GetDouble(p, RheologyScalarIds.ProcedureTotalLengthOfSignal);

    /// <summary>
    /// One owch period: waiting time plus signal length. owchRepeats uses it as the lower bound on
    /// the repeat period.
    /// </summary>
    internal static double timeStepOWCh(IProcedure p)
    {
      double waitingTime = GetDouble(p, RheologyScalarIds.ProcedureWaitingTime);
      double signalTime = GetDouble(p, RheologyScalarIds.ProcedureTotalLengthOfSignal);
      double signalWithDelay = waitingTime + signalTime;
      return signalWithDelay;
    }

    internal static bool CheckChirpStep(IProcedure proc)
    {
      //First: does this procedure have a disabled flag that is true? If so return true
      if (proc.Disabled) return true;

      //   Second: does this procedure control Chirp by setting freqSelect = 3?  if Yes, return true
      if (GetInt(proc, RheologyScalarIds.ProcedureFrequencyTypeSelect) == 3) return true;

      // is this procedure a continuous oscillation instead of a tranient?  if so return true
      if (GetInt(proc, RheologyScalarIds.ProcedureOscAcqMode) == 1) return true;

      // Passing true leaves out the oscCorrelationOrTransient factor, so only frequencies are
      // counted. 1 to 1000 rad/s at 300 per decade gives 901, which passes the limit.
      int freqRes = freqPoints(proc, true); // true for chirp 

      // A count over the limit is only logged, with no dialog; the caller learns of it through the
      // false return.
      if (freqRes > 1000)
        MainAppNotify.NotifyNoDialogDebug($"CheckChirpStep Frequency count: {freqRes} > limit: {1000}");

      return freqRes <= 1000;
    }

    /// <summary>
    /// Fast ramp duration in seconds: TotalTime for MultiwaveType 1, the rounded ramp time from
    /// calcRampTime for type 2, and 0 for any other type.
    /// </summary>
    internal static double fastRampTime(IProcedure p)
    {
      int multiwave = GetInt(p, RheologyScalarIds.ProcedureMultiwaveType);

      if (multiwave == 1 /*point*/)
        return GetDouble(p, RheologyScalarIds.ProcedureTotalTime);
      else if (multiwave == 2 /*"PointIsMWIsoT" in this case, there is no point number and the description starts normally*/) return calcRampTime(p);
      return 0.0;
    }

    /// <summary>
    /// Makes the same choice as fastRampTime but returns an int. Type 1 rounds TotalTime half up,
    /// type 2 uses calcRampTime, and every other type, 3 included, gives 0.
    /// </summary>
    internal static int multiWaveTime(IProcedure p)
    {
      int multiwave = GetInt(p, RheologyScalarIds.ProcedureMultiwaveType);

      if (multiwave == 0 /*PointIsMWCont*/)
        return 0;
      else if (multiwave == 1 /*point*/)
        return (int) (GetDouble(p, RheologyScalarIds.ProcedureTotalTime) + 0.5);

      else if (multiwave == 2 /*"PointIsMWIsoT" in this case, there is no point number and the description starts normally*/) return calcRampTime(p);

      if (multiwave == 3 /*PointIsMWSt*/)

        return 0;
      else return 0;
    }

    /// <summary>
    /// Subtracting 0.5 before the cast means 10.7 gives 10 and 10.2 gives 9; values below 0.5
    /// truncate toward zero and give 0.
    /// </summary>
    internal static int calcOspTime(IProcedure p)
    {
      double retVal = GetDouble(p, RheologyScalarIds.ProcedureTotalTime);
      return (int) (retVal - RoundUpOrDownDouble); //int conversion or rounding /TRUNC(filterStart),ROUND(filterEnd)/" is TRUNCATE
    }

    /// <summary>
    /// Seconds to acquire one oscillation point at the given angular frequency, or 0 when the pool
    /// has no FrequencyCorrelation scalar. The per-frequency time sums in this class come through
    /// here with the creep defaults off; only calcCreepPreTestAcqTest calls the worker directly.
    /// </summary>
    internal static double calcFreqAcqTime(IProcedure p, double frequency)
    {
      if (!p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureFrequencyCorrelation))
      {
        return 0;
      }

      return CalcOscCorrelationPointAcqSeconds(p, frequency, false);
    }

    /// <summary>
    /// Adds three parts, in seconds. First, the larger of the correlation delay (delay cycles
    /// divided by the frequency in Hz) and the fixed delay time. Second, the collection time:
    /// periods divided by twice the Hz. Third, two allowances of 0.25 divided by the Hz. With
    /// creepPretestSweepDefaults true, missing scalars default to 3 delay cycles, a 3 s delay time,
    /// correlation mode on and 3 periods. With it false, missing delay scalars count as 0 and the
    /// correlation flag must be read.
    /// </summary>
    private static double CalcOscCorrelationPointAcqSeconds(IProcedure p, double frequencyRadPerSec, bool creepPretestSweepDefaults)
    {
      if (!creepPretestSweepDefaults && !p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureFrequencyCorrelation))
      {
        return 0;
      }

      //Sampling Time per Frequency = Larger Of:
      //TestFrequency/2PI X CorrelationCalcCycleDelay
      double originalSamplingRateHz = frequencyRadPerSec / (2 * Math.PI);
      double correlationCalcCycleDelay;
      double factorForSamplingDelayTime;

      if (p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureCorrelationDelayCycles))
      {
        correlationCalcCycleDelay = GetDouble(p, TartScalarIds.ProcedureCorrelationDelayCycles);
      }
      else
      {
        correlationCalcCycleDelay = creepPretestSweepDefaults
          ? 3
          : 0;
      }

      // Delay cycles over Hz gives seconds. E.g. 2π rad/s is 1 Hz: 3 delay cycles take 3 s, and a
      // 3 s delay time keeps the larger at 3. Correlation mode counts 14 periods (2π exceeds
      // 6.28), giving 7 s, and the two 0.25 s allowances bring the total to 10.5 s.
      double testFrequencyCorrelationTimeDelay = correlationCalcCycleDelay / originalSamplingRateHz;

      if (p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureCorrelationDelayTime))
      {
        factorForSamplingDelayTime = GetDouble(p, TartScalarIds.ProcedureCorrelationDelayTime);
      }
      else
      {
        factorForSamplingDelayTime = creepPretestSweepDefaults
          ? 3
          : 0;
      }

      double acqTimeForCorrelationDelay = testFrequencyCorrelationTimeDelay >= factorForSamplingDelayTime
        ? testFrequencyCorrelationTimeDelay
        : factorForSamplingDelayTime;

      double FrequencyStabilizationTime = 0.25 / originalSamplingRateHz;
      double DigitalFilteringTime = 0.25 / originalSamplingRateHz;

      bool isCorrelationMode;

      if (creepPretestSweepDefaults)
      {
        isCorrelationMode = !p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureFrequencyCorrelation)
                            || GetBool(p, TartScalarIds.ProcedureFrequencyCorrelation);
      }
      else
      {
        isCorrelationMode = GetBool(p, TartScalarIds.ProcedureFrequencyCorrelation);
      }

      int DataCollectionNumberofPeriods;

      if (isCorrelationMode)
      {
        DataCollectionNumberofPeriods = sampleCyclPerfreqCorr(frequencyRadPerSec);
      }
      else if (creepPretestSweepDefaults && !p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureSamplingCycles))
      {
        DataCollectionNumberofPeriods = 3;
      }
      else
      {
        DataCollectionNumberofPeriods = GetInt(p, RheologyScalarIds.ProcedureSamplingCycles);
      }

      // Dividing by twice the Hz means each counted period adds half of one signal period.
      double dataCollectionTimeForDataSamplePeriods = DataCollectionNumberofPeriods / (2.0 * originalSamplingRateHz);

      return (acqTimeForCorrelationDelay + dataCollectionTimeForDataSamplePeriods + FrequencyStabilizationTime + DigitalFilteringTime);
    }

    /// <summary>
    /// Maps an angular frequency to a cycle count through ascending thresholds, each inclusive at
    /// its upper edge. For example, 5 gives 2, 10 gives 14, 50 gives 60, and 402.8 gives 500;
    /// anything above that gives 1000. Zero and negative inputs fall in the first band.
    /// </summary>
    internal static int sampleCyclPerfreqCorr(double freq)
    {
      if (freq <= 6.28)
      {
        return 2;
      }

      if (freq <= 12.63)
      {
        return 14;
      }

      if (freq <= 25.20)
      {
        return 30;
      }

      if (freq <= 50.33)
      {
        return 60;
      }

      if (freq <= 100.6)
      {
        return 120;
      }

      if (freq <= 201.2)
      {
        return 240;
      }

      if (freq <= 402.8)
      {
        return 500;
      }

      return 1000;
    }

    /// <summary>
    /// Puts the smaller value in startFreq, and equal inputs keep their order. The sweep loops step
    /// upward from startFreq while not past endFreq, so a descending pair would otherwise add no
    /// time.
    /// </summary>
    private static void orderFreq(double freq1, double freq2, out double startFreq, out double endFreq) //need to order frequencies from low to high, so we can run a loop of higher frequnecies
    {
      if (freq1 <= freq2)
      {
        startFreq = freq1;
        endFreq = freq2;
      }
      else
      {
        startFreq = freq2;
        endFreq = freq1;
      }
    }

    /// <summary>
    /// Start and end amplitude for a log sweep. LinearGeometryMode 0 reads the shear ids chosen by
    /// OscillationControlledVariable, which is read as a double and cast to int: 0 strain, 1 strain
    /// percent, 2 displacement. Any other geometry mode reads the axial ids chosen the same way. An
    /// unmatched controlled variable returns a two-element array of zeros.
    /// </summary>
    private static double[] oscAmpLogStartEnd(IProcedure p)
    {
      var retVal = new double[2];
      int type = GetInt(p, RheologyScalarIds.ProcedureLinearGeometryMode);

      if (type == 0)
      {
        int amType = (int) GetDouble(p, RheologyScalarIds.ProcedureOscillationControlledVariable);

        switch (amType)
        {
          case 0:
            return GetDoubles(p, RheologyScalarIds.ProcedureOscillatoryStrain, RheologyScalarIds.ProcedureEndOscillatoryStrain);

          case 1:
            return GetDoubles(p,
              RheologyScalarIds.ProcedureOscillatoryStrainPercent,
              RheologyScalarIds.ProcedureEndOscillatoryStrainPercent);

          case 2:
            return GetDoubles(p,
              RheologyScalarIds.ProcedureOscillatoryDisplacement,
              RheologyScalarIds.ProcedureEndOscillatoryDisplacement);
        }
      }
      else
      {
        int amType = GetInt(p, TartScalarIds.ProcedureOscillationAxialControlledVariable);

        switch (amType)
        {
          case 0:
            return GetDoubles(p,
              TartScalarIds.ProcedureOscillatoryAxialStrain,
              TartScalarIds.ProcedureEndOscillatoryAxialStrain);

          case 1:
            return GetDoubles(p,
              TartScalarIds.ProcedureOscillatoryAxialStrainPercent,
              TartScalarIds.ProcedureEndOscillatoryAxialStrainPercent);

          case 2:
            return GetDoubles(p,
              TartScalarIds.ProcedureOscillatoryAxialDisplacement,
              TartScalarIds.ProcedureEndOscillatoryAxialDisplacement);
        }
      }

      return retVal;
    }

    /// <summary>
    /// Uses the same id selection as oscAmpLogStartEnd and also returns the matching increment
    /// through the out parameter. Every return path assigns the increment, with 0 for an unmatched
    /// controlled variable.
    /// </summary>
    private static double[] oscAmpLinearStartEnd(IProcedure p, out double increment)
    {
      var retVal = new double[2];
      int type = GetInt(p, RheologyScalarIds.ProcedureLinearGeometryMode);

      if (type == 0)
      {
        int amType = (int) GetDouble(p, RheologyScalarIds.ProcedureOscillationControlledVariable);

        switch (amType)
        {
          case 0:
            increment = GetDouble(p, RheologyScalarIds.ProcedureOscillatoryStrainIncrement);
            return GetDoubles(p, RheologyScalarIds.ProcedureOscillatoryStrain, RheologyScalarIds.ProcedureEndOscillatoryStrain);

          case 1:
            increment = GetDouble(p, RheologyScalarIds.ProcedureOscillatoryStrainPercentIncrement);

            return GetDoubles(p,
              RheologyScalarIds.ProcedureOscillatoryStrainPercent,
              RheologyScalarIds.ProcedureEndOscillatoryStrainPercent);

          case 2:
            increment = GetDouble(p, RheologyScalarIds.ProcedureOscillatoryDisplacementIncrement);

            return GetDoubles(p,
              RheologyScalarIds.ProcedureOscillatoryDisplacement,
              RheologyScalarIds.ProcedureEndOscillatoryDisplacement);
        }
      }
      else
      {
        int amType = GetInt(p, TartScalarIds.ProcedureOscillationAxialControlledVariable);

        switch (amType)
        {
          case 0:
            increment = GetDouble(p, TartScalarIds.ProcedureOscillatoryAxialStrainIncrement);

            return GetDoubles(p,
              TartScalarIds.ProcedureOscillatoryAxialStrain,
              TartScalarIds.ProcedureEndOscillatoryAxialStrain);

          case 1:
            increment = GetDouble(p, TartScalarIds.ProcedureOscillatoryAxialStrainPercentIncrement);

            return GetDoubles(p,
              TartScalarIds.ProcedureOscillatoryAxialStrainPercent,
              TartScalarIds.ProcedureEndOscillatoryAxialStrainPercent);

          case 2:
            increment = GetDouble(p, TartScalarIds.ProcedureOscillatoryAxialDisplacementIncrement);

            return GetDoubles(p,
              TartScalarIds.ProcedureOscillatoryAxialDisplacement,
              TartScalarIds.ProcedureEndOscillatoryAxialDisplacement);
        }
      }

      increment = 0;
      return retVal;
    }

    /// <summary>
    /// Counts the leading non-zeroish entries of the discrete amplitude list, chosen by geometry
    /// mode and controlled variable as in oscAmpLogStartEnd. An unmatched variable returns 0, as
    /// does a list whose first entry is zeroish.
    /// </summary>
    private static int oscAmpDiscreteCount(IProcedure p)
    {
      var f = 0;
      int count;
      int type = GetInt(p, RheologyScalarIds.ProcedureLinearGeometryMode);

      if (type == 0)
      {
        int amType = (int) GetDouble(p, RheologyScalarIds.ProcedureOscillationControlledVariable);

        switch (amType)
        {
          case 0:
          {
            count = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteOscillatoryStrains]).Count;

            // f ends as the count whether the loop stops at a zeroish entry or at the end of the
            // list.
            for (f = 0; f < count; f++)
            {
              double val = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteOscillatoryStrains]).GetDouble(f);

              if (val.IsZeroish())
              {
                break;
              }
            }

            return f;
          }
          case 1:
          {
            count = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents]).Count;

            for (f = 0; f < count; f++)
            {
              double val = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents]).GetDouble(f);

              if (val.IsZeroish())
              {
                break;
              }
            }

            return f;
          }
          case 2:
          {
            count = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteOscillatoryDisplacements]).Count;

            for (f = 0; f < count; f++)
            {
              double val = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteOscillatoryDisplacements]).GetDouble(f);

              if (val.IsZeroish())
              {
                break;
              }
            }

            return f;
          }
        }
      }
      else
      {
        int amType = GetInt(p, TartScalarIds.ProcedureOscillationAxialControlledVariable);

        switch (amType)
        {
          case 0:
          {
            count = ((ValueList) p.ScalarPool[TartScalarIds.ProcedureDiscreteOscillatoryAxialStrains]).Count;

            for (f = 0; f < count; f++)
            {
              double val = ((ValueList) p.ScalarPool[TartScalarIds.ProcedureDiscreteOscillatoryAxialStrains]).GetDouble(f);

              if (val.IsZeroish())
              {
                break;
              }
            }

            return f;
          }
          case 1:
          {
            count = ((ValueList) p.ScalarPool[TartScalarIds.ProcedureDiscreteOscillatoryAxialStrainPercents]).Count;

            for (f = 0; f < count; f++)
            {
              double val = ((ValueList) p.ScalarPool[TartScalarIds.ProcedureDiscreteOscillatoryAxialStrainPercents]).GetDouble(f);

              if (val.IsZeroish())
              {
                break;
              }
            }

            return f;
          }
          case 2:
          {
            count = ((ValueList) p.ScalarPool[TartScalarIds.ProcedureDiscreteOscillatoryAxialDisplacements]).Count;

            for (f = 0; f < count; f++)
            {
              double val = ((ValueList) p.ScalarPool[TartScalarIds.ProcedureDiscreteOscillatoryAxialDisplacements]).GetDouble(f);

              if (val.IsZeroish())
              {
                break;
              }
            }

            return f;
          }
        }
      }

      return f;
    }

    /// <summary>
    /// Osp frequency acquisition time: the rounded sweep time from calcOscFreqAcqTime. When
    /// OSPShearMode is 1 and the steady delay scalar exists, that delay is added, rounded half up;
    /// e.g. 42 s plus a 7.6 s delay gives 42 + 8 = 50.
    /// </summary>
    internal static int calcOspFreqAcqTime(IProcedure p)
    {
      int retVal = calcOscFreqAcqTime(p);

      if (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureOSPShearMode))
      {
        int ospShearMode = GetInt(p, RheologyScalarIds.ProcedureOSPShearMode);

        if (ospShearMode == 1)
        {
          if (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureOSPStdyDelay))
          {
            double steadyOSPMeasureTime = GetDouble(p, RheologyScalarIds.ProcedureOSPStdyDelay);
            retVal += (int) (steadyOSPMeasureTime + RoundUpOrDownDouble); //matches description in prior arithmetic
          }
        }
      }

      return retVal;
    }

    /// <summary>
    /// Osp strain sweep time. Every strain point is acquired at the same angular frequency, so the
    /// count from ospStrnPoints multiplies a single per-point time; 11 points at 10.5 s give 115.5,
    /// rounded to 116.
    /// </summary>
    internal static int calcOspStrnAcqTime(IProcedure p)
    {
      double retVal = 0d;
      int strainPts = ospStrnPoints(p);

      double sweepFrequencyRadPerSec = GetDouble(p, RheologyScalarIds.ProcedureAngularFrequency);
      retVal += strainPts * calcFreqAcqTime(p, sweepFrequencyRadPerSec);

      return (int) (retVal + RoundUpOrDownDouble);
    }

    /// <summary>
    /// Fatigue time is the stored estimate rounded half up, e.g. 99.5 gives 100.
    /// </summary>
    internal static int calcFatigueAcqTime(IProcedure p)
    {
      double estimatedTime = GetDouble(p, RheologyScalarIds.ProcedureFatigueEstimatedTime);
      return (int) (estimatedTime + RoundUpOrDownDouble); //convert to int /ROUND/, Description has "DescriptionFatigueTestEstimatedTime" as four characters short.
    }

    /// <summary>
    /// Returns 0 seconds unless CreepPreTestMode is 1. Each frequency's time comes from
    /// CalcOscCorrelationPointAcqSeconds with creep defaults on, so missing delay or sampling
    /// scalars fall back to 3. The total is rounded half up.
    /// </summary>
    internal static int calcCreepPreTestAcqTest(IProcedure p)
    {
      double retVal = 0d;

      //this function performs an osc sweep from 2 to 200 rad/s with 10 points per decade. 
      //the sampling rate is adjusted by the frequency, 

      //if OscCorrelation mode is On, 
      //the minimum time for each frequency is selected from 
      //the Sampling Delay Time: 3 seconds, or the correlation delay time (3 cycles at test frequency)

      //the Sampling Time: 3 times the inverse of the frequency, increasing with lower freq
      // the addtional times are relatively constant
      //and Data Window: 0.25/F

      if (GetInt(p, TartScalarIds.ProcedureCreepPreTestMode) == 1)
      {
        // Each pass starts at 2 × 10^exponent, and each step grows by 10^0.1, about 1.26, so a
        // pass covers one decade in up to ten points. Any step above 200 ends the pass.
        double log10 = Math.Abs(Math.Log10(2) - Math.Log10(200));

        for (var exponent = 0; exponent <= log10; exponent++) //loop through the 1-10,10-100,100-1000 decade
        {
          double step = 2.0 * Math.Pow(10.0, exponent);

          for (var j = 1; j <= 10; j++) //loop through the 1,2,3,4...9,10 points in a decade
          {
            //condition from under the from function above to generate a 1-200 range
            if (step > 200.0)
            {
              break;
            }

            retVal += CalcOscCorrelationPointAcqSeconds(p, step, true);

            //log value for the next attempt
            step *= Math.Pow(10.0, 0.1);
          }
        }
        // Adds 0.35 s for each of the 21 points from creepPreTestPoints plus the 22 s constant,
        // 29.35 s on top of the per-frequency sum.
        retVal += creepPreTestPoints(p) * 0.35 + 22; //hard turn-around value (22) based on empirical test of additional overshoot.
      }

      return (int) (retVal + RoundUpOrDownDouble);
    }

    /// <summary>
    /// Sums acquisition seconds over the frequencies measured at one temperature plateau, chosen by
    /// FrequencyRampType. Type 0 and unmatched values time the start frequency alone; 1 walks
    /// log-spaced frequencies, 2 walks linear ones, and 3 sums the discrete list up to its first
    /// zeroish entry. The result is left unrounded so calcOscTempSweepStepTimeSeconds can scale it
    /// by the plateau count.
    /// </summary>
    private static double CalcOscFreqAcqTimeTempSweepOnePlateauDouble(IProcedure p)
    {
      double retVal = 0d;
      int type = GetInt(p, RheologyScalarIds.ProcedureFrequencyRampType);

      if (type == 0)
      {
        double frequency = GetDouble(p, RheologyScalarIds.ProcedureAngularFrequency);
        retVal = calcFreqAcqTime(p, frequency);
      }
      else if (type == 1 /*PointIsMWSt or PointIsLogSel*/)
      {
        double[] data = GetDoubles(p, RheologyScalarIds.ProcedureAngularFrequency, RheologyScalarIds.ProcedureEndAngularFrequency);

        int pointsPerDec = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);
        double dec = Math.Abs(Math.Log10(data[0]) - Math.Log10(data[1]));

        double begin, end;
        orderFreq(data[0], data[1], out begin,
          out end); //need to order frequencies from low to high, so we can run a loop of higher frequnecies

        // Each decade pass restarts at begin × 10^a and takes up to pointsPerDec steps of
        // 10^(1/pointsPerDec), stopping above end. 1 to 100 at 2 per decade visits 1, 3.16, 10,
        // 31.6 and 100, five frequencies, the count freqPoints gives.
        for (var a = 0; a <= dec; a++)
        {
          double step = begin * Math.Pow(10.0, a);

          for (var j = 1; j <= pointsPerDec; j++)
          {
            if (step > end)
            {
              break;
            }

            retVal += calcFreqAcqTime(p, step);
            step *= Math.Pow(10.0, 1.0 / pointsPerDec);
          }
        }
      }
      else if (type == 2 /*"PointIsMWIsoT"  or PointIsLinSel*/)
      {
        int freqPointType = GetInt(p, RheologyScalarIds.ProcedureFrequencyLinearPointCountType);

        if (freqPointType == 0)
        {
          double[] data = GetDoubles(p,
            RheologyScalarIds.ProcedureAngularFrequency,
            RheologyScalarIds.ProcedureEndAngularFrequency,
            RheologyScalarIds.ProcedureAngularFrequencyIncrement);

          double increment = data[2];

          double begin, end;
          orderFreq(data[0], data[1], out begin,
            out end); //need to order frequencies from low to high, so we can run a loop of higher frequnecies
          // Walks from the lower bound by the increment while not past the upper bound; 1 to 10 by
          // 3 visits 1, 4, 7 and 10.
          for (; begin <= end; begin += increment) retVal += calcFreqAcqTime(p, begin);
        }
        else
        {
          int points = GetInt(p, RheologyScalarIds.ProcedureFrequencyNumberOfPoints);

          double[] data = GetDoubles(p, RheologyScalarIds.ProcedureAngularFrequency, RheologyScalarIds.ProcedureEndAngularFrequency);

          double delta = Math.Abs(data[1] - data[0]);
          // The increment splits the range into the given number of equal intervals, so both ends
          // are timed. 1 to 10 with 3 points steps by 3 and times four frequencies.
          double increment = delta / points;

          double begin, end;
          orderFreq(data[0], data[1], out begin,
            out end); //need to order frequencies from low to high, so we can run a loop of higher frequnecies
          for (; begin <= end; begin += increment) retVal += calcFreqAcqTime(p, begin);
        }
      }
      else if (type == 3 /*"PointIsMWSel"  rename for discrete freq as Fx expects*/)
      {
        int cnt = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).Count;
        for (var i = 0; i < cnt; i++)
        {
          double value = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).GetDouble(i);

          if (value.IsZeroish())
          {
            break;
          }

          retVal += calcFreqAcqTime(p, value);
        }
      }
      else
      {
        double frequency = GetDouble(p, RheologyScalarIds.ProcedureAngularFrequency);
        retVal = calcFreqAcqTime(p, frequency);
      }

      return retVal;
    }

    /// <summary>
    /// Total seconds for a temperature step sweep: the plateaus from calcNumTemps times the
    /// per-plateau acquisition time plus the equilibration time, which counts as 0 when absent.
    /// E.g. 9 plateaus × (40 s + 60 s) gives 900 s. Returns 0 when the pool has no
    /// FrequencyCorrelation scalar.
    /// </summary>
    internal static double calcOscTempSweepStepTimeSeconds(IProcedure p)
    {
      if (!p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureFrequencyCorrelation))
      {
        return 0;
      }

      int steps = calcNumTemps(p);

      double aquisitionTimePerTestFrequency = CalcOscFreqAcqTimeTempSweepOnePlateauDouble(p);

      double equilibration = p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureEquilibrationTime)
        ? GetDouble(p, RheologyScalarIds.ProcedureEquilibrationTime)
        : 0;

      return steps * (aquisitionTimePerTestFrequency + equilibration);
    }

    /// <summary>
    /// Rounded seconds to acquire an oscillation sweep, or 0 without the FrequencyCorrelation
    /// scalar. A temperature ramp with RampType 3 uses the one-plateau sum. Otherwise, if
    /// FrequencyTypeSelect is present, per-frequency times are summed over log, linear or discrete
    /// frequencies. Failing that, AmplitudeRampType multiplies the per-point time at the fixed
    /// angular frequency by the amplitude point count. A pool with neither scalar gives 0.
    /// </summary>
    internal static int calcOscFreqAcqTime(IProcedure p)
    {
      double retVal = 0d;
      var tiemForTestFrequency = 0;

      if (!p.ScalarPool.ContainsScalar(TartScalarIds.ProcedureFrequencyCorrelation))
      {
        return 0;
      }

      // This check comes before FrequencyTypeSelect, so this kind of temperature ramp is timed per
      // plateau even when that scalar exists.
      if (p.ProcedureType == ProcedureType.TempRamp && p.RampType == 3) //procType value of 2 and ramType value of 3
      {
        return (int) (CalcOscFreqAcqTimeTempSweepOnePlateauDouble(p) + RoundUpOrDownDouble);
      }

      if (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureFrequencyTypeSelect))
      {
        int type = GetInt(p, RheologyScalarIds.ProcedureFrequencyTypeSelect);

        if (type == 0 /*PointIsMWSt or PointIsLogSel*/)
        {
          double[] data = GetDoubles(p, RheologyScalarIds.ProcedureAngularFrequency, RheologyScalarIds.ProcedureEndAngularFrequency);

          int pointsPerDec = GetInt(p, RheologyScalarIds.ProcedureFrequencyPointsPerDecade);
          double dec = Math.Abs(Math.Log10(data[0]) - Math.Log10(data[1]));

          double begin, end;
          orderFreq(data[0], data[1], out begin,
            out end); //need to order frequencies from low to high, so we can run a loop of higher frequencies

          for (var a = 0; a <= dec; a++)
          {
            double step = begin * Math.Pow(10.0, a);

            for (var j = 1; j <= pointsPerDec; j++)
            {
              if (step > end)
              {
                break;
              }

              retVal += calcFreqAcqTime(p, step);
              step *= Math.Pow(10.0, 1.0 / pointsPerDec);
            }
          }
        }
        else if (type == 1 /*"PointIsMWIsoT"  or PointIsLinSel*/)
        {
          int freqPointType = GetInt(p, RheologyScalarIds.ProcedureFrequencyLinearPointCountType);

          //need two methods because there are two Linear Settings
          if (freqPointType == 0)
          {
            double[] data = GetDoubles(p,
              RheologyScalarIds.ProcedureAngularFrequency,
              RheologyScalarIds.ProcedureEndAngularFrequency,
              RheologyScalarIds.ProcedureAngularFrequencyIncrement);

            double increment = data[2];

            double begin, end;
            orderFreq(data[0], data[1], out begin,
              out end); //need to order frequencies from low to high, so we can run a loop of higher frequencies

            for (; begin <= end; begin += increment)
            {
              retVal += calcFreqAcqTime(p, begin);
            }
          }
          else
          {
            tiemForTestFrequency = GetInt(p, RheologyScalarIds.ProcedureFrequencyNumberOfPoints);

            double[] data = GetDoubles(p, RheologyScalarIds.ProcedureAngularFrequency, RheologyScalarIds.ProcedureEndAngularFrequency);

            double delta = Math.Abs(data[1] - data[0]);
            double increment = delta / tiemForTestFrequency;

            double begin, end;
            orderFreq(data[0], data[1], out begin,
              out end); //need to order frequencies from low to high, so we can run a loop of higher frequnecies

            for (; begin <= end; begin += increment)
            {
              retVal += calcFreqAcqTime(p, begin);
            }
          }
        }
        else if (type == 2 /*"PointIsMWSel"  rename for discrete freq as Fx expects*/)
        {
          int cnt = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).Count;
          for (tiemForTestFrequency = 0; tiemForTestFrequency < cnt; tiemForTestFrequency++)
          {
            double value = ((ValueList) p.ScalarPool[RheologyScalarIds.ProcedureDiscreteAngularFrequencies]).GetDouble(tiemForTestFrequency);

            if (value.IsZeroish())
            {
              break;
            }

            retVal += calcFreqAcqTime(p, value);
          }
        }
      }
      else if (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureAmplitudeRampType))
      {
        int type = GetInt(p, RheologyScalarIds.ProcedureAmplitudeRampType);
        // Amplitude sweeps run at one angular frequency, so each branch below multiplies one
        // per-point time by a point count.
        double resFrequency = GetDouble(p, RheologyScalarIds.ProcedureAngularFrequency);

        if (type == 0 /*PointIsMWSt or PointIsLogSel*/)
        {
          int pointsPerDec = GetInt(p, RheologyScalarIds.ProcedurePointsPerDecade);
          double[] data = oscAmpLogStartEnd(p);

          double dec = Math.Abs(Math.Log10(data[0]) - Math.Log10(data[1]));
          // The log branch uses pointsPerDec × decades as it stands, with no truncation or added
          // point: 5 per decade over 2 decades at 10.5 s per point adds 105 s.
          retVal += pointsPerDec * dec * calcFreqAcqTime(p, resFrequency);
        }
        else if (type == 1 /*"PointIsMWIsoT"  or PointIsLinSel*/)
        {
          int pointType = GetInt(p, RheologyScalarIds.ProcedureLinearPointCountType);

          if (pointType == 0)
          {
            double[] data = oscAmpLinearStartEnd(p, out double increment);
            double delta = Math.Abs(data[1] - data[0]);
            tiemForTestFrequency = (int) Math.Ceiling(delta / increment) + 1;
            retVal += tiemForTestFrequency * calcFreqAcqTime(p, resFrequency);
          }
          else
          {
            tiemForTestFrequency = GetInt(p, RheologyScalarIds.ProcedureNumberOfPoints);
            retVal += tiemForTestFrequency * calcFreqAcqTime(p, resFrequency);
          }
        }
        else if (type == 2 /*"PointIsMWSel"  rename for discrete freq as Fx expects*/)
        {
          tiemForTestFrequency = oscAmpDiscreteCount(p);
          retVal += tiemForTestFrequency * calcFreqAcqTime(p, resFrequency);
        }
      }
      else
      {
        return 0;
      }

      // Rounded half up; a selector that matches no branch leaves 0 and returns 0.
      return (int) (retVal + RoundUpOrDownDouble);
    }

    /// <summary>
    /// Ramp seconds: the temperature range divided by the ramp rate over 60, plus the end
    /// equilibration time, rounded half up. E.g. 25 to 125 at a rate of 5 gives 100 / (5/60) =
    /// 1200, plus 60 gives 1260.
    /// </summary>
    internal static int calcRampTime(IProcedure p)
    {
      double[] data = GetDoubles(p,
        RheologyScalarIds.ProcedureTemperature,
        RheologyScalarIds.ProcedureEndTemperature,
        RheologyScalarIds.ProcedureTemperatureRampRate,
        RheologyScalarIds.ProcedureEquilibrationTimeAtEnd);

      double tempRange = Math.Abs(data[0] - data[1]);
      double tempRateSec = data[2] * (1.0 / 60.0);
      double procTime = tempRange / tempRateSec + data[3];

      return (int) (procTime + RoundUpOrDownDouble);
    }

    /// <summary>
    /// Steady rate sweep seconds: each point from rateSweepPts waits the delay and then measures,
    /// so 41 points at 5 + 10 s give 615 s. The result is not rounded.
    /// </summary>
    internal static double calcStdyRateSweepTimeDouble(IProcedure p)
    {
      int pts = rateSweepPts(p);
      double ratePointAcquisitionDelayAndMeasureTime =
        GetDouble(p, RheologyScalarIds.ProcedureDelayBeforeMeasure) + GetDouble(p, RheologyScalarIds.ProcedureMeasurementTime);

      return pts * ratePointAcquisitionDelayAndMeasureTime;
    }

    /// <summary>
    /// Sampling rate of a transient step. Fixed sampling (SamplingType 1) divides SamplePoints by a
    /// total time read through the list form of GetDouble. Otherwise a mode read through the list
    /// form of GetInt selects the rate: 0 gives the stored samples per second, 1 the reciprocal of
    /// seconds per sample, and anything else SamplePoints over total time. A non-positive time or
    /// spacing returns NaN instead of dividing.
    /// </summary>
    internal static double transientSamplingRate(IProcedure p)
    {
      if (p.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureSamplingType)
        && GetInt(p, RheologyScalarIds.ProcedureSamplingType) == 1)
      {
        // Fixed points, could have been edited manually
        double totalPoints = GetInt(p, RheologyScalarIds.ProcedureSamplePoints);
        // E.g. 600 points over a total time of 120 gives 5.
        double totalTime = GetDouble(p, new List<Guid> { RheologyScalarIds.ProcedureTotalTime, RheologyScalarIds.ProcedureTotalLengthOfSignal,
          RheologyScalarIds.ProcedureMeasurementTime });
        return totalTime > 0.0 ? totalPoints / totalTime : Double.NaN;
      }

      int mode;

      mode = GetInt(p, new List<Guid> { RheologyScalarIds.ProcedureSamplingRateType, RheologyScalarIds.ProcedureOscAcqMode });

      if (mode == 0)
        return GetDouble(p, new List<Guid> { RheologyScalarIds.ProcedureOWChSamplesPerSecond, RheologyScalarIds.ProcedureSamplesPerSecond });
      if (mode == 1)
      {
        double secondsPerSample = GetDouble(p, RheologyScalarIds.ProcedureSecondsPerSample);
        // 0.2 s per sample gives a rate of 5.
        return secondsPerSample > 0.0 ? 1.0 / secondsPerSample : Double.NaN;
      }
      else
      {
        int totalPoints = GetInt(p, RheologyScalarIds.ProcedureSamplePoints);
        double totalTime = GetDouble(p, new List<Guid> { RheologyScalarIds.ProcedureTotalTime, RheologyScalarIds.ProcedureTotalLengthOfSignal,
          RheologyScalarIds.ProcedureMeasurementTime });
        return totalTime > 0.0 ? totalPoints / totalTime : Double.NaN;
      }
    }

    /// <summary>
    /// Temperature plateaus: the range over the step, rounded up, plus one for the start. So 25 to
    /// 100 in steps of 10 gives ceil(7.5)+1 = 9, and an exact 25 to 95 gives 8.
    /// </summary>
    private static int calcNumTemps(IProcedure p)
    {
      double[] data = GetDoubles(p,
        RheologyScalarIds.ProcedureTemperature,
        RheologyScalarIds.ProcedureEndTemperature,
        RheologyScalarIds.ProcedureTemperatureSteps);

      double temperatureRange = Math.Abs(data[1] - data[0]);
      int numberOfTemperatureSteps = (int) Math.Ceiling(temperatureRange / data[2]) + 1;

      return numberOfTemperatureSteps;
    }
  }
}
