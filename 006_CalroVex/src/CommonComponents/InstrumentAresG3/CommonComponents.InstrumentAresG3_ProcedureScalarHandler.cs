/*
 * Keeps the derived scalars of an instrument procedure consistent as they are edited and when a
 * procedure is created or its geometry changes. ProcedureScalarChanged looks the edited id up in
 * fixed id groups held in the fields. It routes the id to a handler that rewrites the paired value
 * (strain and percent strain, frequency and angular frequency), rebuilds a wave preview, or
 * recomputes an estimated time, gap or length. ProcedureScalarListChanged keeps paired list
 * scalars the same length. ProcedureCreated and ProcedureGeometryChanged rerun these calculations
 * on the top procedure's main bucket, and two recursive passes at creation also visit every step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using ScalarIds = CalroVex.CommonComponents.General.ScalarIds;

namespace CalroVex.CommonComponents.InstrumentAresG3;

/// <summary>
/// Each handler reads its inputs from the bucket passed in and writes its results back into that
/// bucket. The instance keeps no per-procedure state, only the instrument, the variables
/// application and the read-only id groups.
/// </summary>
internal class AresG3ProcedureScalarHandler : RheologyProcedureScalarHandler
{
	/// <summary>
	/// FixStrainControlledVariable casts the units index returned for the Strain variable to this
	/// enum, so a units index of 1 is read as PercentStrain.
	/// </summary>
	private enum StrainIndex
	{
		Strain,
		PercentStrain
	}

	/// <summary>
	/// Source of the current geometry (through CurrentAresGeom), of the general scalars read for
	/// the DETA meter, and of the instrument type stamped on procedures.
	/// </summary>
	private readonly AresG3Instrument instrument;

	/// <summary>
	/// Its VariablesHandler supplies unit preferences; ProcedureCreated does nothing at all when
	/// that handler is null.
	/// </summary>
	private readonly IVariablesApp variablesApp;

	/// <summary>
	/// Pairs of an absolute strain id (index 0) and its percent twin (index 1). StrainValueChanged
	/// converts in the direction given by which member was edited, so each pair must keep the
	/// absolute id first.
	/// </summary>
	private readonly List<GuidPair> strainScalars = new List<GuidPair>
	{
		new GuidPair(RheologyScalarIds.ProcedureOscillatoryStrain, RheologyScalarIds.ProcedureOscillatoryStrainPercent),
		new GuidPair(RheologyScalarIds.ProcedureOscStrainZero, RheologyScalarIds.ProcedureOscStrainZeroPercent),
		new GuidPair(RheologyScalarIds.ProcedureEndOscillatoryStrain, RheologyScalarIds.ProcedureEndOscillatoryStrainPercent),
		new GuidPair(RheologyScalarIds.ProcedureOscillatoryStrainIncrement, RheologyScalarIds.ProcedureOscillatoryStrainPercentIncrement),
		new GuidPair(RheologyScalarIds.ProcedureStrain, RheologyScalarIds.ProcedureStrainPercent),
		new GuidPair(RheologyScalarIds.ProcedureAxialStrain, RheologyScalarIds.ProcedureAxialStrainPercent),
		new GuidPair(RheologyScalarIds.ProcedureOrthoStrain, RheologyScalarIds.ProcedureOrthoStrainPercent),
		new GuidPair(RheologyScalarIds.ProcedureResultantStrain, RheologyScalarIds.ProcedureResultantStrainPercent),
		new GuidPair(RheologyScalarIds.ProcedureOrthoStrainRatioIncr, RheologyScalarIds.ProcedureOrthoStrainRatioPercentIncr),
		new GuidPair(RheologyScalarIds.ProcedureEndOrthoStrain, RheologyScalarIds.ProcedureEndOrthoStrainPercent),
		new GuidPair(RheologyScalarIds.ProcedureOrthoStrainIncrement, RheologyScalarIds.ProcedureOrthoStrainPercentIncrement),
		new GuidPair(RheologyScalarIds.ProcedureOrthoStrainRatio, RheologyScalarIds.ProcedureOrthoStrainRatioPercent),
		new GuidPair(TartScalarIds.ProcedureOscillatoryAxialStrain, TartScalarIds.ProcedureOscillatoryAxialStrainPercent),
		new GuidPair(TartScalarIds.ProcedureEndOscillatoryAxialStrain, TartScalarIds.ProcedureEndOscillatoryAxialStrainPercent),
		new GuidPair(TartScalarIds.ProcedureOscillatoryAxialStrainIncrement, TartScalarIds.ProcedureOscillatoryAxialStrainPercentIncrement),
		new GuidPair(RheologyScalarIds.ProcedureMaxStrain, RheologyScalarIds.ProcedureMaxStrainPercent),
		new GuidPair(RheologyScalarIds.ProcedureMinStrain, RheologyScalarIds.ProcedureMinStrainPercent),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain1, TartScalarIds.ProcedureHarmonicStrainPercent1),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain2, TartScalarIds.ProcedureHarmonicStrainPercent2),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain3, TartScalarIds.ProcedureHarmonicStrainPercent3),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain4, TartScalarIds.ProcedureHarmonicStrainPercent4),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain5, TartScalarIds.ProcedureHarmonicStrainPercent5),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain6, TartScalarIds.ProcedureHarmonicStrainPercent6),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain7, TartScalarIds.ProcedureHarmonicStrainPercent7),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain8, TartScalarIds.ProcedureHarmonicStrainPercent8),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain9, TartScalarIds.ProcedureHarmonicStrainPercent9),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain10, TartScalarIds.ProcedureHarmonicStrainPercent10),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain11, TartScalarIds.ProcedureHarmonicStrainPercent11),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain12, TartScalarIds.ProcedureHarmonicStrainPercent12),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain13, TartScalarIds.ProcedureHarmonicStrainPercent13),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain14, TartScalarIds.ProcedureHarmonicStrainPercent14),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain15, TartScalarIds.ProcedureHarmonicStrainPercent15),
		new GuidPair(TartScalarIds.ProcedureHarmonicStrain16, TartScalarIds.ProcedureHarmonicStrainPercent16)
	};

	/// <summary>
	/// Each harmonic id paired with its offset id. A change to either member only redraws the
	/// multiwave strain preview; the pair itself is never converted.
	/// </summary>
	private readonly List<GuidPair> harmonicScalars = new List<GuidPair>
	{
		new GuidPair(TartScalarIds.ProcedureHarmonic1, TartScalarIds.ProcedureHarmonicOffset1),
		new GuidPair(TartScalarIds.ProcedureHarmonic2, TartScalarIds.ProcedureHarmonicOffset2),
		new GuidPair(TartScalarIds.ProcedureHarmonic3, TartScalarIds.ProcedureHarmonicOffset3),
		new GuidPair(TartScalarIds.ProcedureHarmonic4, TartScalarIds.ProcedureHarmonicOffset4),
		new GuidPair(TartScalarIds.ProcedureHarmonic5, TartScalarIds.ProcedureHarmonicOffset5),
		new GuidPair(TartScalarIds.ProcedureHarmonic6, TartScalarIds.ProcedureHarmonicOffset6),
		new GuidPair(TartScalarIds.ProcedureHarmonic7, TartScalarIds.ProcedureHarmonicOffset7),
		new GuidPair(TartScalarIds.ProcedureHarmonic8, TartScalarIds.ProcedureHarmonicOffset8),
		new GuidPair(TartScalarIds.ProcedureHarmonic9, TartScalarIds.ProcedureHarmonicOffset9),
		new GuidPair(TartScalarIds.ProcedureHarmonic10, TartScalarIds.ProcedureHarmonicOffset10),
		new GuidPair(TartScalarIds.ProcedureHarmonic11, TartScalarIds.ProcedureHarmonicOffset11),
		new GuidPair(TartScalarIds.ProcedureHarmonic12, TartScalarIds.ProcedureHarmonicOffset12),
		new GuidPair(TartScalarIds.ProcedureHarmonic13, TartScalarIds.ProcedureHarmonicOffset13),
		new GuidPair(TartScalarIds.ProcedureHarmonic14, TartScalarIds.ProcedureHarmonicOffset14),
		new GuidPair(TartScalarIds.ProcedureHarmonic15, TartScalarIds.ProcedureHarmonicOffset15),
		new GuidPair(TartScalarIds.ProcedureHarmonic16, TartScalarIds.ProcedureHarmonicOffset16)
	};

	/// <summary>
	/// Per-wave triples of wave, equation and time ids; a change to any of them rebuilds the
	/// arbitrary waveform preview.
	/// </summary>
	private readonly List<GuidPair> waveScalars = new List<GuidPair>
	{
		new GuidTriple(RheologyScalarIds.ProcedureWave1, RheologyScalarIds.ProcedureWave1Equation, RheologyScalarIds.ProcedureWave1Time),
		new GuidTriple(RheologyScalarIds.ProcedureWave2, RheologyScalarIds.ProcedureWave2Equation, RheologyScalarIds.ProcedureWave2Time),
		new GuidTriple(RheologyScalarIds.ProcedureWave3, RheologyScalarIds.ProcedureWave3Equation, RheologyScalarIds.ProcedureWave3Time),
		new GuidTriple(RheologyScalarIds.ProcedureWave4, RheologyScalarIds.ProcedureWave4Equation, RheologyScalarIds.ProcedureWave4Time),
		new GuidTriple(RheologyScalarIds.ProcedureWave5, RheologyScalarIds.ProcedureWave5Equation, RheologyScalarIds.ProcedureWave5Time),
		new GuidTriple(RheologyScalarIds.ProcedureWave6, RheologyScalarIds.ProcedureWave6Equation, RheologyScalarIds.ProcedureWave6Time)
	};

	/// <summary>
	/// Error text ids for waves 1 to 6. They are matched by position to the error texts
	/// BuildArbyWave returns, so entry i belongs to wave i+1.
	/// </summary>
	private readonly List<Guid> waveErrorTextGuids = new List<Guid>
	{
		RheologyScalarIds.ProcedureWave1EquationErrorText,
		RheologyScalarIds.ProcedureWave2EquationErrorText,
		RheologyScalarIds.ProcedureWave3EquationErrorText,
		RheologyScalarIds.ProcedureWave4EquationErrorText,
		RheologyScalarIds.ProcedureWave5EquationErrorText,
		RheologyScalarIds.ProcedureWave6EquationErrorText
	};

	/// <summary>
	/// Constants A to D are shared by the wave equations, so a change to any of them rebuilds the
	/// whole arbitrary waveform preview.
	/// </summary>
	private readonly List<Guid> waveEquationConstantsGuids = new List<Guid>
	{
		RheologyScalarIds.ProcedureWaveConstantA,
		RheologyScalarIds.ProcedureWaveConstantB,
		RheologyScalarIds.ProcedureWaveConstantC,
		RheologyScalarIds.ProcedureWaveConstantD
	};

	/// <summary>
	/// List-valued strain pairs, with the absolute list first and the percent list second. An
	/// element edit converts one entry, and a count change resizes the partner list.
	/// </summary>
	private readonly List<GuidPair> strainListScalars = new List<GuidPair>
	{
		new GuidPair(RheologyScalarIds.ProcedureDiscreteOscillatoryStrains, RheologyScalarIds.ProcedureDiscreteOscillatoryStrainPercents),
		new GuidPair(RheologyScalarIds.ProcedureDiscreteOrthoStrains, RheologyScalarIds.ProcedureDiscreteOrthoStrainPercents)
	};

	/// <summary>
	/// Frequency (index 0) and angular frequency (index 1) pairs. FixFrequencyValues uses
	/// frequencyType as the pair index to pick the source member, so this order is required.
	/// </summary>
	private readonly List<GuidPair> frequencyScalars = new List<GuidPair>
	{
		new GuidPair(RheologyScalarIds.ProcedureFrequency, RheologyScalarIds.ProcedureAngularFrequency),
		new GuidPair(RheologyScalarIds.ProcedureEndFrequency, RheologyScalarIds.ProcedureEndAngularFrequency),
		new GuidPair(RheologyScalarIds.ProcedureFrequencyIncrement, RheologyScalarIds.ProcedureAngularFrequencyIncrement)
	};

	/// <summary>
	/// Kept apart from frequencyScalars so that a change here converts the pair without touching
	/// the strain preview or the sampling rate.
	/// </summary>
	private readonly List<GuidPair> owchControlFrequencyScalars = new List<GuidPair>
	{
		new GuidPair(RheologyScalarIds.ProcedureOwchControlFrequency, RheologyScalarIds.ProcedureOwchControlAngularFrequency)
	};

	/// <summary>
	/// Discrete frequency lists. Element edits go through the index-aware overload, and count
	/// changes go through FrequencyListChanged.
	/// </summary>
	private readonly List<GuidPair> frequencyListScalars = new List<GuidPair>
	{
		new GuidPair(RheologyScalarIds.ProcedureDiscreteFrequencies, RheologyScalarIds.ProcedureDiscreteAngularFrequencies)
	};

	/// <summary>
	/// The Osp frequency pairs are converted like frequencyScalars, but without preview or
	/// sampling-rate updates.
	/// </summary>
	private readonly List<GuidPair> frequencyOspScalars = new List<GuidPair>
	{
		new GuidPair(RheologyScalarIds.ProcedureOspFreq, RheologyScalarIds.ProcedureAngularOspFreq),
		new GuidPair(RheologyScalarIds.ProcedureEndOspFreq, RheologyScalarIds.ProcedureEndAngularOspFreq),
		new GuidPair(RheologyScalarIds.ProcedureOspFreqIncrement, RheologyScalarIds.ProcedureAngularOspFreqIncrement)
	};

	private readonly List<GuidPair> frequencyOspListScalars = new List<GuidPair>
	{
		new GuidPair(RheologyScalarIds.ProcedureDiscreteOspFreqs, RheologyScalarIds.ProcedureDiscreteAngularOspFreqs)
	};

	/// <summary>
	/// These ids act both as the trigger set for recalculating the estimated ramp time and as the
	/// set CalculateTemperatureRampTimeIfPresent needs in a bucket. ProcedureEstimatedTime is
	/// included, so editing the estimate directly also runs TemperatureRampScalarChanged.
	/// </summary>
	private readonly List<Guid> temperatureRampScalars = new List<Guid>
	{
		RheologyScalarIds.ProcedureTemperature,
		RheologyScalarIds.ProcedureEndTemperature,
		RheologyScalarIds.ProcedureTemperatureRampRate,
		RheologyScalarIds.ProcedureEquilibrationTimeAtEnd,
		RheologyScalarIds.ProcedureInheritTemperature,
		RheologyScalarIds.ProcedureEstimatedTime
	};

	/// <summary>
	/// Trigger set for CalculateFatigueTime. It includes the output ProcedureFatigueEstimatedTime,
	/// so a direct edit of the estimate is replaced by the computed value whenever all three ids
	/// are in the bucket.
	/// </summary>
	private readonly List<Guid> fatigueScalars = new List<Guid>
	{
		RheologyScalarIds.ProcedureFrequency,
		TartScalarIds.ProcedureFatigueCycles,
		RheologyScalarIds.ProcedureFatigueEstimatedTime
	};

	/// <summary>
	/// Inputs only: at creation, a bucket needs just frequency and cycles for the fatigue estimate
	/// to be computed.
	/// </summary>
	private readonly List<Guid> fatigueInputScalars = new List<Guid>
	{
		RheologyScalarIds.ProcedureFrequency,
		TartScalarIds.ProcedureFatigueCycles
	};

	/// <summary>
	/// Rate and the two densities. A change to any of them can recompute prestretch length and
	/// time, and ProcedureCreated and ProcedureGeometryChanged require all three before doing so.
	/// </summary>
	private readonly List<Guid> extensionalPrestretchScalars = new List<Guid>
	{
		RheologyScalarIds.ProcedurePrestretchRate,
		RheologyScalarIds.ProcedureSolidDensity,
		RheologyScalarIds.ProcedureMeltDensity
	};

	/// <summary>
	/// Checked only inside the strain branch of ProcedureScalarChanged: a strain id listed here is
	/// sent on to OSPScalarChanged after its percent twin has been updated.
	/// </summary>
	private readonly List<Guid> ospScalars = new List<Guid>
	{
		RheologyScalarIds.ProcedureOscStrainZero,
		RheologyScalarIds.ProcedureOrthoStrain,
		RheologyScalarIds.ProcedureResultantStrain,
		RheologyScalarIds.ProcedureOrthoStrainRatio,
		RheologyScalarIds.ProcedureDisplacementZero,
		RheologyScalarIds.ProcedureOrthoDisplacement,
		RheologyScalarIds.ProcedureResultantDisplacement
	};

	/// <summary>
	/// A change to any of these ids recomputes ProcedureERTotalTime through ERTimeScalarChanged.
	/// </summary>
	private readonly List<Guid> erScalars = new List<Guid>
	{
		RheologyScalarIds.ProcedureERAltMode,
		RheologyScalarIds.ProcedureERRampType,
		RheologyScalarIds.ProcedureHVDelayTime,
		RheologyScalarIds.ProcedureHVDelayTime,
		RheologyScalarIds.ProcedureHVOnTime,
		RheologyScalarIds.ProcedureERRampTime,
		RheologyScalarIds.ProcedureERHoldTime
	};

	/// <summary>
	/// The two auto-trim mode ids; each one fills only its own gap scalar from the current
	/// geometry.
	/// </summary>
	private readonly List<Guid> autoTrimScalars = new List<Guid>
	{
		RheologyScalarIds.ProcedureAutoTrimGapMode1,
		RheologyScalarIds.ProcedureAutoTrimGapMode2
	};

	/// <summary>
	/// A change to the express mode recomputes the temperature ramp time, and dispatch then
	/// continues.
	/// </summary>
	private readonly List<Guid> expressUnlimitedScalars = new List<Guid> { ScalarIds.ProcedureExpressMode };

	/// <summary>
	/// A multiwave type change re-runs the ramp time calculation, because
	/// TemperatureRampScalarChanged recomputes multiwave and arbitrary waveform ramps only when
	/// this type is 2.
	/// </summary>
	private readonly List<Guid> multiwaveScalars = new List<Guid> { RheologyScalarIds.ProcedureMultiwaveType };

	public AresG3ProcedureScalarHandler(AresG3Instrument instrument, IVariablesApp variablesApp)
	{
		this.instrument = instrument;
		this.variablesApp = variablesApp;
	}

	/// <summary>
	/// Dispatch for one edited scalar; scalarIndex is the edited element of a list scalar and is
	/// passed only to the list handlers. The first checks (express, multiwave, fatigue) never
	/// return. Each group lookup from the wave ids down to the Osp frequency lists returns after
	/// handling, so the temperature ramp, creep, ER, prestretch and auto-trim checks run only for
	/// ids outside those groups.
	/// </summary>
	public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
	{
		// Called for every id before any grouped dispatch, including ids that no group below
		// handles.
		ProcedureWaveEquationPersistence.TryPersistCanonicalEquationString(scalarBucket, scalarId);
		if (expressUnlimitedScalars.Contains(scalarId))
		{
			TemperatureRampScalarChanged(scalarBucket);
		}
		if (multiwaveScalars.Contains(scalarId))
		{
			TemperatureRampScalarChanged(scalarBucket);
		}
		// ProcedureFrequency belongs to both this set and frequencyScalars. Because this check
		// comes first and does not return, a frequency edit updates the fatigue estimate and is
		// then also converted to angular frequency below. For example, frequency 2 with 1000
		// cycles writes 500.
		if (fatigueScalars.Contains(scalarId) && ProcedureScalarHandlerGeneral.ContainsScalars(fatigueScalars, scalarBucket))
		{
			CalculateFatigueTime(scalarBucket);
		}
		// The return keeps wave edits from falling through to the strain and frequency groups.
		int index = ProcedureScalarHandlerGeneral.ListIndexOf(waveScalars, scalarId);
		if (index >= 0)
		{
			UpdateArbyMiniPlot(scalarBucket);
			return;
		}
		index = ProcedureScalarHandlerGeneral.ListIndexOf(harmonicScalars, scalarId);
		if (index >= 0)
		{
			UpdateStrainMiniPlot(scalarBucket);
			return;
		}
		if (waveEquationConstantsGuids.Contains(scalarId))
		{
			UpdateArbyMiniPlot(scalarBucket);
			return;
		}
		// Strain ids refresh the multiwave preview and then write the paired percent or absolute
		// value. For ids in ospScalars, the orthogonal components are then rebalanced, after the
		// percent conversion has run.
		index = ProcedureScalarHandlerGeneral.ListIndexOf(strainScalars, scalarId);
		if (index >= 0)
		{
			UpdateStrainMiniPlot(scalarBucket);
			StrainValueChanged(scalarId, strainScalars[index], scalarBucket);
			if (ospScalars.Contains(scalarId))
			{
				OSPScalarChanged(scalarId, scalarBucket);
			}
			return;
		}
		// List strains convert only the element given by scalarIndex.
		index = ProcedureScalarHandlerGeneral.ListIndexOf(strainListScalars, scalarId);
		if (index >= 0)
		{
			StrainValueChanged(scalarId, strainListScalars[index], scalarBucket, scalarIndex);
			return;
		}
		// Base frequency ids may raise the sampling rate before the paired angular value is
		// rewritten.
		index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyScalars, scalarId);
		if (index >= 0)
		{
			UpdateStrainMiniPlot(scalarBucket);
			UpdateSamplingRate(scalarId, scalarBucket);
			FrequencyValueChanged(scalarId, frequencyScalars[index], scalarBucket);
			return;
		}
		index = ProcedureScalarHandlerGeneral.ListIndexOf(owchControlFrequencyScalars, scalarId);
		if (index >= 0)
		{
			FrequencyValueChanged(scalarId, owchControlFrequencyScalars[index], scalarBucket);
			return;
		}
		// For list frequencies, a negative scalarIndex makes the conversion a no-op.
		index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyListScalars, scalarId);
		if (index >= 0)
		{
			FrequencyValueChanged(scalarId, frequencyListScalars[index], scalarBucket, scalarIndex);
			return;
		}
		index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyOspScalars, scalarId);
		if (index >= 0)
		{
			FrequencyValueChanged(scalarId, frequencyOspScalars[index], scalarBucket);
			return;
		}
		index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyOspListScalars, scalarId);
		if (index >= 0)
		{
			FrequencyValueChanged(scalarId, frequencyOspListScalars[index], scalarBucket, scalarIndex);
			return;
		}
		// Reached only by ids that belong to none of the groups above. More than one of these
		// checks may match, so none of them returns.
		if (temperatureRampScalars.Contains(scalarId))
		{
			TemperatureRampScalarChanged(scalarBucket);
		}
		if (scalarId == TartScalarIds.ProcedureCreepFilePath)
		{
			CreepPreTest.HandleFormLoad(scalarId, scalarBucket);
		}
		if (erScalars.Contains(scalarId))
		{
			ERTimeScalarChanged(scalarId, scalarBucket);
		}
		if (extensionalPrestretchScalars.Contains(scalarId))
		{
			ExtensionalPrestretchScalarChanged(scalarBucket);
		}
		if (autoTrimScalars.Contains(scalarId))
		{
			AutoTrimScalarChanged(scalarId, scalarBucket);
		}
	}

	/// <summary>
	/// Called when a list scalar's element count changes. The partner list of its pair is resized
	/// to match, and the first group that contains the id wins.
	/// </summary>
	public override void ProcedureScalarListChanged(ScalarBucket scalarBucket, Guid scalarId)
	{
		int index = ProcedureScalarHandlerGeneral.ListIndexOf(strainListScalars, scalarId);
		if (index >= 0)
		{
			StrainListChanged(scalarId, strainListScalars[index], scalarBucket);
			return;
		}
		index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyListScalars, scalarId);
		if (index >= 0)
		{
			FrequencyListChanged(scalarId, frequencyListScalars[index], scalarBucket);
			return;
		}
		index = ProcedureScalarHandlerGeneral.ListIndexOf(frequencyOspListScalars, scalarId);
		if (index >= 0)
		{
			FrequencyListChanged(scalarId, frequencyOspListScalars[index], scalarBucket);
		}
	}

	/// <summary>
	/// A geometry change updates only the values derived from the geometry: prestretch details,
	/// linear geometry mode and the instrument type stamp. Only the main bucket of the top
	/// procedure is touched.
	/// </summary>
	public override void ProcedureGeometryChanged(IProcedure procedure)
	{
		CalculateExtensionalPrestretchDetailsIfPresent(((IHasScalars)procedure).ScalarPool.MainBucket);
		FixShearLinearConditioningOptions(procedure);
		setProcedureInstrumentType(procedure);
	}

	/// <summary>
	/// Normalises a new procedure. Without a variables handler nothing is done at all, including
	/// the geometry-based steps. The first group of calls works only on the top procedure's main
	/// bucket, while the last two calls walk every step recursively.
	/// </summary>
	public override void ProcedureCreated(IProcedure procedure)
	{
		IVariablesHandler variablesHandler = variablesApp.VariablesHandler;
		if (variablesHandler == null)
		{
			return;
		}
		CalculateTemperatureRampTimeIfPresent(((IHasScalars)procedure).ScalarPool.MainBucket);
		FixStrainControlledVariable(variablesHandler, ((IHasScalars)procedure).ScalarPool.MainBucket);
		FixFrequencyValues(variablesHandler, ((IHasScalars)procedure).ScalarPool.MainBucket);
		CalculateFatigueTimeIfPresent(((IHasScalars)procedure).ScalarPool.MainBucket);
		CalculateExtensionalPrestretchDetailsIfPresent(((IHasScalars)procedure).ScalarPool.MainBucket);
		FixShearLinearConditioningOptions(procedure);
		setProcedureInstrumentType(procedure);
		SyncDetaMeterScalarsRecursive(procedure);
		EnsureOtherDetaDmaCorrelationAcqModeRecursive(procedure);
	}

	/// <summary>
	/// For Other procedures with the DetaDmaCorrelation ramp, adds ProcedureOscAcqMode if it is
	/// missing and forces it to 0, overwriting any stored value. Buckets of other types, null
	/// buckets, and buckets lacking the type ids are left unchanged.
	/// </summary>
	internal static void EnsureOtherDetaDmaCorrelationAcqMode(ScalarBucket bucket)
	{
		if (!(bucket == null) && bucket.Contains(ScalarIds.ProcedureType) && bucket.Contains(ScalarIds.RampType) && (ProcedureType)bucket[ScalarIds.ProcedureType].GetInt() == ProcedureType.Other && (OtherRampType)bucket[ScalarIds.RampType].GetInt() == OtherRampType.DetaDmaCorrelation)
		{
			if (!bucket.Contains(RheologyScalarIds.ProcedureOscAcqMode))
			{
				bucket.Add(RheologyScalarIds.ProcedureOscAcqMode);
			}
			bucket[RheologyScalarIds.ProcedureOscAcqMode].SetValue(0);
		}
	}

	/// <summary>
	/// Depth-first walk over a procedure and its steps. Steps are themselves procedures, so nested
	/// steps are reached, and a null procedure or step ends that branch.
	/// </summary>
	internal static void EnsureOtherDetaDmaCorrelationAcqModeRecursive(IProcedure procedure)
	{
		if (procedure != null)
		{
			EnsureOtherDetaDmaCorrelationAcqMode(((IHasScalars)procedure).ScalarPool.MainBucket);
			for (int i = 0; i < procedure.StepCount; i++)
			{
				EnsureOtherDetaDmaCorrelationAcqModeRecursive(procedure.GetStep(i));
			}
		}
	}

	/// <summary>
	/// Depth-first walk over the procedure and its nested steps. The procedure and each step
	/// returned by GetStep are dereferenced directly, so they must be non-null.
	/// </summary>
	private void SyncDetaMeterScalarsRecursive(IProcedure procedure)
	{
		SyncDetaMeterScalars(((IHasScalars)procedure).ScalarPool.MainBucket);
		for (int i = 0; i < procedure.StepCount; i++)
		{
			SyncDetaMeterScalarsRecursive(procedure.GetStep(i));
		}
	}

	/// <summary>
	/// Only buckets that already hold ProcedureDETAAvgMode are touched. The two meter scalars are
	/// added if missing, and ProcedureDETAMeter is then set from the instrument's device id.
	/// </summary>
	private void SyncDetaMeterScalars(ScalarBucket bucket)
	{
		if (bucket == null || !bucket.Contains(RheologyScalarIds.ProcedureDETAAvgMode))
		{
			return;
		}
		if (!bucket.Contains(RheologyScalarIds.ProcedureDETAMeter))
		{
			bucket.Add(RheologyScalarIds.ProcedureDETAMeter);
		}
		if (!bucket.Contains(RheologyScalarIds.ProcedureDETAAvgModeHiokiMeter))
		{
			bucket.Add(RheologyScalarIds.ProcedureDETAAvgModeHiokiMeter);
		}
		// Falls back to 0 when the instrument's general scalars or the device id scalar are
		// missing. Device id 3 maps to meter 1, and every other id, including the fallback, maps
		// to 0; the second added meter scalar is only created, never set.
		int deviceId = 0;
		if (instrument.GeneralScalars?.Bucket != null && instrument.GeneralScalars.Bucket.Contains(RheologyScalarIds.ProcedureDETADeviceID))
		{
			deviceId = instrument.GeneralScalars.Bucket[RheologyScalarIds.ProcedureDETADeviceID].GetInt();
		}
		int meter = ((deviceId == 3) ? 1 : 0);
		bucket[RheologyScalarIds.ProcedureDETAMeter].SetValue(meter);
	}

	/// <summary>
	/// Linear geometry mode is true only when both the stress and strain constants are NaN; for
	/// example, NaN and 0.5 give false. When the current geometry is not a RheologyGeometry, the
	/// scalar is neither added nor written.
	/// </summary>
	private void FixShearLinearConditioningOptions(IProcedure p)
	{
		if (CurrentAresGeom is RheologyGeometry rheologyGeometry)
		{
			bool linearGeometryMode = (double.IsNaN(rheologyGeometry.StressConstant) && double.IsNaN(rheologyGeometry.StrainConstant)) ? true : false;
			if (!((IHasScalars)p).ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureLinearGeometryMode))
			{
				((IHasScalars)p).ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureLinearGeometryMode);
			}
			((IHasScalars)p).ScalarPool.MainBucket[RheologyScalarIds.ProcedureLinearGeometryMode].SetValue(linearGeometryMode);
		}
	}

	/// <summary>
	/// Adds the instrument type scalar if it is missing and stamps the enum value as an int, or 0
	/// when there is no instrument.
	/// </summary>
	private void setProcedureInstrumentType(IProcedure p)
	{
		int instrumentType = ((instrument != null) ? ((int)instrument.InstrumentType) : 0);
		if (!((IHasScalars)p).ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureInstrumentType))
		{
			((IHasScalars)p).ScalarPool.MainBucket.Add(RheologyScalarIds.ProcedureInstrumentType);
		}
		((IHasScalars)p).ScalarPool.MainBucket[RheologyScalarIds.ProcedureInstrumentType].SetValue(instrumentType);
	}

	/// <summary>
	/// When the user's Strain units index is 1 (PercentStrain), each controlled-variable scalar
	/// present in the bucket is adjusted. With index 0, or without Strain variable settings,
	/// nothing changes.
	/// </summary>
	private static void FixStrainControlledVariable(IVariablesHandler variablesHandler, ScalarBucket scalarBucket)
	{
		if (scalarBucket.Contains(RheologyScalarIds.ProcedureStrainControlledVariable) || scalarBucket.Contains(RheologyScalarIds.ProcedureOscillationControlledVariable))
		{
			IVariableSettings variableSettings = variablesHandler.GetVariable(VariableConstants.Strain) as IVariableSettings;
			if (!(variableSettings == null))
			{
				StrainIndex strainIndex = (StrainIndex)variableSettings.GetUnitsIndex(variablesHandler.VariablePreferences, null);
				if (strainIndex == StrainIndex.PercentStrain)
				{
					FixStrainControlledVariable(strainIndex, RheologyScalarIds.ProcedureStrainControlledVariable, scalarBucket);
					FixStrainControlledVariable(strainIndex, RheologyScalarIds.ProcedureOscillationControlledVariable, scalarBucket);
				}
			}
		}
	}

	/// <summary>
	/// Only values of 1 or below are raised to 1, so 0 becomes 1 while 2 and above are kept.
	/// </summary>
	private static void FixStrainControlledVariable(StrainIndex indexToSet, Guid controlledVariableId, ScalarBucket scalarBucket)
	{
		if (scalarBucket.Contains(controlledVariableId))
		{
			int controlledVariable = scalarBucket[controlledVariableId].GetInt();
			if (controlledVariable <= 1)
			{
				scalarBucket[controlledVariableId].SetValue(1);
			}
		}
	}

	/// <summary>
	/// Rebuilds the arbitrary waveform preview for Other procedures with an arbitrary or arbitrary
	/// macro waveform ramp, and for Oscillation procedures with the arby ramp; other cases return
	/// without writing. The image text is cleared first, so after a failed build it stays empty and
	/// the maximum is set to 0.
	/// </summary>
	private void UpdateArbyMiniPlot(ScalarBucket scalarBucket)
	{
		ProcedureType procedureType = (ProcedureType)scalarBucket[ScalarIds.ProcedureType].GetInt();
		if (procedureType != ProcedureType.Other && procedureType != ProcedureType.Oscillation)
		{
			return;
		}
		// Each ramp type is read only for its matching procedure type, because the RampType value
		// belongs to a different enum for each procedure type.
		OtherRampType otherRampType = default(OtherRampType);
		OscillationRampType oscillationRampType = default(OscillationRampType);
		if (procedureType == ProcedureType.Other)
		{
			otherRampType = (OtherRampType)scalarBucket[ScalarIds.RampType].GetInt();
		}
		if (procedureType == ProcedureType.Oscillation)
		{
			oscillationRampType = (OscillationRampType)scalarBucket[ScalarIds.RampType].GetInt();
		}
		if ((procedureType == ProcedureType.Other && (otherRampType.Equals(OtherRampType.ArbitraryWaveform) || otherRampType.Equals(OtherRampType.ArbitraryMacroWaveform))) || (procedureType == ProcedureType.Oscillation && oscillationRampType.Equals(OscillationRampType.ArbyWaveform)))
		{
			// Raw variable values are used for the macro waveform and for the oscillation arby
			// ramp; only the plain ArbitraryWaveform builds with the flag false.
			bool useRawVariableValues = false;
			if ((procedureType == ProcedureType.Other && otherRampType.Equals(OtherRampType.ArbitraryMacroWaveform)) || (procedureType == ProcedureType.Oscillation && oscillationRampType.Equals(OscillationRampType.ArbyWaveform)))
			{
				useRawVariableValues = true;
			}
			scalarBucket[RheologyScalarIds.ProcedureArbyWaveImageText].SetValue("");
			scalarBucket[RheologyScalarIds.ProcedureWaveMax].SetValue(1E+35f);
			if (ArbyWaveHdlr.BuildArbyWave(scalarBucket, out var arbyTypes, out var max, out var equationErrorTexts, useRawVariableValues))
			{
				// Error texts map by position onto the six waveErrorTextGuids, so index i must
				// stay below six. A text is written only when its scalar exists and its stored
				// value differs.
				for (int i = 0; i < equationErrorTexts.Length; i++)
				{
					if (scalarBucket.Contains(waveErrorTextGuids[i]) && scalarBucket[waveErrorTextGuids[i]].GetString() != equationErrorTexts[i])
					{
						scalarBucket[waveErrorTextGuids[i]].SetValue(equationErrorTexts[i]);
					}
				}
				// Wave type codes are joined with commas; for example, {1, 3, 2} gives "1,3,2",
				// and an empty array leaves an empty string.
				string value = "";
				ushort[] array = arbyTypes;
				foreach (ushort waveType in array)
				{
					if (!string.IsNullOrEmpty(value))
					{
						value += ",";
					}
					value += waveType;
				}
				scalarBucket[RheologyScalarIds.ProcedureArbyWaveImageText].SetValue(value);
				scalarBucket[RheologyScalarIds.ProcedureWaveMax].SetValue(max);
			}
			else
			{
				scalarBucket[RheologyScalarIds.ProcedureWaveMax].SetValue(0.0);
			}
		}
	}

	/// <summary>
	/// Only an Oscillation procedure with the Multiwave ramp is redrawn, and the build uses the
	/// current geometry. As with the arbitrary preview, the text is cleared first and the maximum
	/// is written as 0 on failure.
	/// </summary>
	private void UpdateStrainMiniPlot(ScalarBucket scalarBucket)
	{
		if ((ProcedureType)scalarBucket[ScalarIds.ProcedureType].GetInt() != ProcedureType.Oscillation)
		{
			return;
		}
		OscillationRampType oscillationRampType = (OscillationRampType)scalarBucket[ScalarIds.RampType].GetInt();
		if (oscillationRampType.Equals(OscillationRampType.Multiwave))
		{
			scalarBucket[TartScalarIds.ProcedureHarmonicStrainImageText].SetValue("");
			scalarBucket[TartScalarIds.ProcedureHarmonicStrainMax].SetValue(1E+35f);
			if (MultiWaveHdlr.BuildMultiWave(scalarBucket, CurrentAresGeom, out var waveTypes, out var max))
			{
				string value = "";
				ushort[] array = waveTypes;
				foreach (ushort waveType in array)
				{
					if (!string.IsNullOrEmpty(value))
					{
						value += ",";
					}
					value += waveType;
				}
				scalarBucket[TartScalarIds.ProcedureHarmonicStrainImageText].SetValue(value);
				scalarBucket[TartScalarIds.ProcedureHarmonicStrainMax].SetValue(max);
			}
			else
			{
				scalarBucket[TartScalarIds.ProcedureHarmonicStrainMax].SetValue(0.0);
			}
		}
	}

	/// <summary>
	/// For the arbitrary macro waveform, a start or end frequency edit raises samples per second to
	/// at least twice the larger frequency plus 0.1; the rate is never lowered. For example,
	/// frequencies 10 and 50 give 100.1, which replaces a rate of 80 but leaves a rate of 200
	/// unchanged.
	/// </summary>
	private void UpdateSamplingRate(Guid scalarId, ScalarBucket scalarBucket)
	{
		if ((ProcedureType)scalarBucket[ScalarIds.ProcedureType].GetInt() == ProcedureType.Other && (OtherRampType)scalarBucket[ScalarIds.RampType].GetInt() == OtherRampType.ArbitraryMacroWaveform && (scalarId == RheologyScalarIds.ProcedureFrequency || scalarId == RheologyScalarIds.ProcedureEndFrequency))
		{
			double frequency = scalarBucket[RheologyScalarIds.ProcedureFrequency].GetDouble();
			double endFrequency = scalarBucket[RheologyScalarIds.ProcedureEndFrequency].GetDouble();
			double maxFrequency = ((frequency > endFrequency) ? frequency : endFrequency);
			double requiredRate = 2.0 * maxFrequency + 0.1;
			double currentRate = scalarBucket[RheologyScalarIds.ProcedureSamplesPerSecond].GetDouble();
			if (requiredRate > currentRate)
			{
				scalarBucket[RheologyScalarIds.ProcedureSamplesPerSecond].SetValue(requiredRate);
			}
		}
	}

	/// <summary>
	/// MatchingIndex tells which member of the pair was edited: 0 writes the percent value from the
	/// strain, and 1 writes the strain from the percent value. Any other result writes nothing.
	/// </summary>
	private void StrainValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
	{
		switch (relatedScalars.MatchingIndex(scalarId))
		{
		case 0:
		{
			double strain = scalarBucket[relatedScalars[0]].GetDouble();
			scalarBucket[relatedScalars[1]].SetNumericValue(RheologyProcedureScalarHandler.StrainToPercentStrain(strain));
			break;
		}
		case 1:
		{
			double percentStrain = scalarBucket[relatedScalars[1]].GetDouble();
			scalarBucket[relatedScalars[0]].SetNumericValue(RheologyProcedureScalarHandler.PercentStrainToStrain(percentStrain));
			break;
		}
		}
	}

	/// <summary>
	/// List version: only element scalarIndex is converted, through ScalarValueChanged, using the
	/// conversion that matches the edited side.
	/// </summary>
	private void StrainValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket, int scalarIndex)
	{
		switch (relatedScalars.MatchingIndex(scalarId))
		{
		case 0:
			ScalarValueChanged(relatedScalars[0], relatedScalars[1], RheologyProcedureScalarHandler.StrainToPercentStrain, scalarBucket, scalarIndex);
			break;
		case 1:
			ScalarValueChanged(relatedScalars[1], relatedScalars[0], RheologyProcedureScalarHandler.PercentStrainToStrain, scalarBucket, scalarIndex);
			break;
		}
	}

	/// <summary>
	/// Resizes the partner list to the edited list's count; the source and target follow whichever
	/// member was edited.
	/// </summary>
	private void StrainListChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
	{
		switch (relatedScalars.MatchingIndex(scalarId))
		{
		case 0:
			MatchScalarListCount(relatedScalars[0], relatedScalars[1], scalarBucket);
			break;
		case 1:
			MatchScalarListCount(relatedScalars[1], relatedScalars[0], scalarBucket);
			break;
		}
	}

	/// <summary>
	/// Sets ProcedureFrequencyType from the unit preference of the motor frequency variable: units
	/// index 0 gives 1, and any other index gives 0. The type is then used as the pair index of the
	/// source, so with 1 the angular values drive the frequencies and with 0 the frequencies drive
	/// the angular values. Nothing happens without the type scalar or the variable settings.
	/// </summary>
	private void FixFrequencyValues(IVariablesHandler variablesHandler, ScalarBucket scalarBucket)
	{
		if (scalarBucket.Contains(RheologyScalarIds.ProcedureFrequencyType) && variablesHandler.GetVariable(TartVariableConstants.CntrlMotorCurrFreqG) is IVariableSettings variableSettings)
		{
			int frequencyType = ((variableSettings.GetUnitsIndex(variablesHandler.VariablePreferences, null) != 0) ? 0 : 1);
			scalarBucket[RheologyScalarIds.ProcedureFrequencyType].SetValue(frequencyType);
			for (int i = 0; i < frequencyScalars.Count; i++)
			{
				FrequencyValueChanged(frequencyScalars[i][frequencyType], frequencyScalars[i], scalarBucket);
			}
			// The Owch pair is converted only when both of its ids are in the bucket.
			if (scalarBucket.Contains(RheologyScalarIds.ProcedureOwchControlFrequency) && scalarBucket.Contains(RheologyScalarIds.ProcedureOwchControlAngularFrequency))
			{
				for (int j = 0; j < owchControlFrequencyScalars.Count; j++)
				{
					FrequencyValueChanged(owchControlFrequencyScalars[j][frequencyType], owchControlFrequencyScalars[j], scalarBucket);
				}
			}
			for (int k = 0; k < frequencyListScalars.Count; k++)
			{
				FrequencyValueChanged(frequencyListScalars[k][frequencyType], frequencyListScalars[k], scalarBucket);
			}
			for (int l = 0; l < frequencyOspListScalars.Count; l++)
			{
				FrequencyValueChanged(frequencyOspListScalars[l][frequencyType], frequencyOspListScalars[l], scalarBucket);
			}
		}
	}

	/// <summary>
	/// Converts element by element for as many elements as the edited scalar holds, so the same
	/// method serves single values and whole lists alike.
	/// </summary>
	private void FrequencyValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
	{
		switch (relatedScalars.MatchingIndex(scalarId))
		{
		case 0:
			for (int i = 0; i < scalarBucket[scalarId].Count; i++)
			{
				double frequency = scalarBucket[relatedScalars[0]].GetDouble(i);
				scalarBucket[relatedScalars[1]].SetValue(i, RheologyProcedureScalarHandler.FrequencyToAngularFrequency(frequency));
			}
			break;
		case 1:
			for (int j = 0; j < scalarBucket[scalarId].Count; j++)
			{
				double angularFrequency = scalarBucket[relatedScalars[1]].GetDouble(j);
				scalarBucket[relatedScalars[0]].SetValue(j, RheologyProcedureScalarHandler.AngularFrequencyToFrequency(angularFrequency));
			}
			break;
		}
	}

	/// <summary>
	/// A negative scalarIndex returns before any conversion. Otherwise, only element scalarIndex is
	/// converted toward the other member.
	/// </summary>
	private void FrequencyValueChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket, int scalarIndex)
	{
		if (scalarIndex < 0)
		{
			return;
		}
		switch (relatedScalars.MatchingIndex(scalarId))
		{
		case 0:
			ScalarValueChanged(relatedScalars[0], relatedScalars[1], RheologyProcedureScalarHandler.FrequencyToAngularFrequency, scalarBucket, scalarIndex);
			break;
		case 1:
			ScalarValueChanged(relatedScalars[1], relatedScalars[0], RheologyProcedureScalarHandler.AngularFrequencyToFrequency, scalarBucket, scalarIndex);
			break;
		}
	}

	/// <summary>
	/// Resizes the partner frequency list to the edited list's count, in the direction of the
	/// edited member.
	/// </summary>
	private void FrequencyListChanged(Guid scalarId, GuidPair relatedScalars, ScalarBucket scalarBucket)
	{
		switch (relatedScalars.MatchingIndex(scalarId))
		{
		case 0:
			MatchScalarListCount(relatedScalars[0], relatedScalars[1], scalarBucket);
			break;
		case 1:
			MatchScalarListCount(relatedScalars[1], relatedScalars[0], scalarBucket);
			break;
		}
	}

	/// <summary>
	/// Computes the ramp time only when ContainsScalars reports that the bucket holds the
	/// temperature ramp ids. It is used at creation, where no ramp type filter applies.
	/// </summary>
	private void CalculateTemperatureRampTimeIfPresent(ScalarBucket scalarBucket)
	{
		if (ProcedureScalarHandlerGeneral.ContainsScalars(temperatureRampScalars, scalarBucket))
		{
			CalculateTemperatureRampTime(scalarBucket);
		}
	}

	/// <summary>
	/// Recomputes the estimated temperature ramp time only for the ramp types listed under each
	/// procedure type. Multiwave and arbitrary waveform ramps also need ProcedureMultiwaveType 2,
	/// and any other procedure or ramp type leaves the estimate unchanged.
	/// </summary>
	private void TemperatureRampScalarChanged(ScalarBucket scalarBucket)
	{
		switch ((ProcedureType)scalarBucket[ScalarIds.ProcedureType].GetInt())
		{
		case ProcedureType.Oscillation:
		{
			OscillationRampType oscillationRampType = (OscillationRampType)scalarBucket[ScalarIds.RampType].GetInt();
			if (oscillationRampType.Equals(OscillationRampType.LogFrequencySweep))
			{
				CalculateTemperatureRampTime(scalarBucket);
			}
			else if (oscillationRampType.Equals(OscillationRampType.Multiwave) || oscillationRampType.Equals(OscillationRampType.ArbyWaveform))
			{
				int multiwaveType = scalarBucket[RheologyScalarIds.ProcedureMultiwaveType].GetInt();
				if (multiwaveType == 2)
				{
					CalculateTemperatureRampTime(scalarBucket);
				}
			}
			break;
		}
		case ProcedureType.Other:
		{
			OtherRampType otherRampType = (OtherRampType)scalarBucket[ScalarIds.RampType].GetInt();
			if (otherRampType.Equals(OtherRampType.HighRateStep) || otherRampType.Equals(OtherRampType.SerialSteady))
			{
				CalculateTemperatureRampTime(scalarBucket);
			}
			else if (otherRampType.Equals(OtherRampType.ArbitraryWaveform) || otherRampType.Equals(OtherRampType.ArbitraryMacroWaveform))
			{
				int multiwaveType = scalarBucket[RheologyScalarIds.ProcedureMultiwaveType].GetInt();
				if (multiwaveType == 2)
				{
					CalculateTemperatureRampTime(scalarBucket);
				}
			}
			else if (otherRampType.Equals(OtherRampType.Conditioning) || otherRampType.Equals(OtherRampType.DetaDmaCorrelation))
			{
				CalculateTemperatureRampTime(scalarBucket);
			}
			break;
		}
		case ProcedureType.Flow:
		{
			FlowRampType flowRampType = (FlowRampType)scalarBucket[ScalarIds.RampType].GetInt();
			if (flowRampType.Equals(FlowRampType.LogShearRate))
			{
				CalculateTemperatureRampTime(scalarBucket);
			}
			break;
		}
		case ProcedureType.OrthogonalOscillation:
		{
			OrthogonalOscRampType orthogonalOscRampType = (OrthogonalOscRampType)scalarBucket[ScalarIds.RampType].GetInt();
			if (orthogonalOscRampType.Equals(OrthogonalOscRampType.ContinuousWave))
			{
				CalculateTemperatureRampTime(scalarBucket);
			}
			break;
		}
		}
	}

	private void CalculateFatigueTimeIfPresent(ScalarBucket scalarBucket)
	{
		if (ProcedureScalarHandlerGeneral.ContainsScalars(fatigueInputScalars, scalarBucket))
		{
			CalculateFatigueTime(scalarBucket);
		}
	}

	/// <summary>
	/// Estimated time is cycles divided by frequency, rounded with Math.Round, which rounds halves
	/// to even. For example, 1000 cycles at 3 give 333.33 and so 333, and 5 cycles at 2 give 2.5
	/// and so 2. A frequency that NotZeroish rejects yields NaN, which is written without rounding.
	/// </summary>
	protected void CalculateFatigueTime(ScalarBucket scalarBucket)
	{
		double frequency = scalarBucket[RheologyScalarIds.ProcedureFrequency].GetDouble();
		int cycles = scalarBucket[TartScalarIds.ProcedureFatigueCycles].GetInt();
		double estimatedTime = (frequency.NotZeroish() ? ((double)cycles / frequency) : double.NaN);
		if (!double.IsNaN(estimatedTime))
		{
			estimatedTime = Math.Round(estimatedTime);
		}
		scalarBucket[RheologyScalarIds.ProcedureFatigueEstimatedTime].SetValue(estimatedTime);
	}

	private void CalculateExtensionalPrestretchDetailsIfPresent(ScalarBucket scalarBucket)
	{
		if (ProcedureScalarHandlerGeneral.ContainsScalars(extensionalPrestretchScalars, scalarBucket))
		{
			CalculateExtensionalPrestretchDetails(scalarBucket);
		}
	}

	/// <summary>
	/// The solid-over-melt density ratio is used only when both densities are numbers of at least
	/// 1; otherwise the ratio is 1.0. For example, 950 and 780 give about 1.218, while 0.95 and
	/// 0.78 give 1.0. Length and time stay NaN unless the current geometry is an
	/// AresG3ExtensionalFixture, and both are written either way.
	/// </summary>
	protected void CalculateExtensionalPrestretchDetails(ScalarBucket scalarBucket)
	{
		double solidDensity = scalarBucket[RheologyScalarIds.ProcedureSolidDensity].GetDouble();
		double meltDensity = scalarBucket[RheologyScalarIds.ProcedureMeltDensity].GetDouble();
		double densityRatio = 1.0;
		if (!double.IsNaN(solidDensity) && solidDensity >= 1.0 && !double.IsNaN(meltDensity) && meltDensity >= 1.0)
		{
			densityRatio = solidDensity / meltDensity;
		}
		double prestretchRate = scalarBucket[RheologyScalarIds.ProcedurePrestretchRate].GetDouble();
		double prestretchTime = double.NaN;
		double prestretchLength = double.NaN;
		if (CurrentAresGeom is AresG3ExtensionalFixture aresG3ExtensionalFixture)
		{
			prestretchLength = aresG3ExtensionalFixture.CalculatePrestretchDetails(prestretchRate, densityRatio, out prestretchTime);
		}
		scalarBucket[RheologyScalarIds.ProcedurePrestretchLength].SetValue(prestretchLength);
		scalarBucket[RheologyScalarIds.ProcedurePrestretchTime].SetValue(prestretchTime);
	}

	/// <summary>
	/// Requires instrument.Limits to implement ITartLimits; otherwise the as-cast gives null and
	/// reading CurrentGeometry throws. The geometry is read afresh on each use, so handlers see the
	/// one current at call time.
	/// </summary>
	private IGeometry CurrentAresGeom => (instrument.Limits as ITartLimits).CurrentGeometry;

	/// <summary>
	/// Edits of the rate or densities recompute only for Other procedures with the
	/// ExtensionalSteadyPrestretch ramp.
	/// </summary>
	private void ExtensionalPrestretchScalarChanged(ScalarBucket scalarBucket)
	{
		if ((ProcedureType)scalarBucket[ScalarIds.ProcedureType].GetInt() == ProcedureType.Other && (OtherRampType)scalarBucket[ScalarIds.RampType].GetInt() == OtherRampType.ExtensionalSteadyPrestretch)
		{
			CalculateExtensionalPrestretchDetails(scalarBucket);
		}
	}

	/// <summary>
	/// Rebalances orthogonal oscillation strains for the ContinuousWave, SimultaneousShear,
	/// FlexWave and AxialWave ramps. ProcedureOSPStrainMode selects the direction: with 1, shear
	/// and normal drive resultant and ratio; with 0, resultant and ratio drive shear and normal.
	/// </summary>
	private void OSPScalarChanged(Guid scalarId, ScalarBucket scalarBucket)
	{
		if ((ProcedureType)scalarBucket[ScalarIds.ProcedureType].GetInt() != ProcedureType.OrthogonalOscillation)
		{
			return;
		}
		OrthogonalOscRampType orthogonalOscRampType = (OrthogonalOscRampType)scalarBucket[ScalarIds.RampType].GetInt();
		bool displacementControlled = scalarBucket[RheologyScalarIds.ProcedureOscillationControlledVariable].GetInt() == 2;
		if (orthogonalOscRampType.Equals(OrthogonalOscRampType.ContinuousWave) || orthogonalOscRampType.Equals(OrthogonalOscRampType.SimultaneousShear) || orthogonalOscRampType.Equals(OrthogonalOscRampType.FlexWave) || orthogonalOscRampType.Equals(OrthogonalOscRampType.AxialWave))
		{
			int strainMode = scalarBucket[RheologyScalarIds.ProcedureOSPStrainMode].GetInt();
			// For example, shear 0.03 and normal 0.04 give resultant 0.05 and ratio 0.04 / 0.07,
			// about 0.571. If the components cancel, such as 0.02 and -0.02, the ratio is set to 0
			// instead of dividing by zero.
			if ((scalarId == RheologyScalarIds.ProcedureOscStrainZero || scalarId == RheologyScalarIds.ProcedureOrthoStrain) && strainMode == 1)
			{
				double shearStrain = scalarBucket[RheologyScalarIds.ProcedureOscStrainZero].GetDouble();
				double normalStrain = scalarBucket[RheologyScalarIds.ProcedureOrthoStrain].GetDouble();
				Trace.WriteLine("Shear: " + shearStrain + " Normal: " + normalStrain);
				double resultantStrain = Math.Sqrt(shearStrain * shearStrain + normalStrain * normalStrain);
				scalarBucket[RheologyScalarIds.ProcedureResultantStrain].SetValue(resultantStrain);
				double strainSum = shearStrain + normalStrain;
				double factor = ((strainSum != 0.0) ? (normalStrain / strainSum) : 0.0);
				Trace.WriteLine(" Resultant: " + resultantStrain + " Factor: " + factor);
				scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatio].SetValue(factor);
			}
			else if ((scalarId == RheologyScalarIds.ProcedureResultantStrain || scalarId == RheologyScalarIds.ProcedureOrthoStrainRatio) && strainMode == 0)
			{
				double resultantStrain = scalarBucket[RheologyScalarIds.ProcedureResultantStrain].GetDouble();
				double factor = scalarBucket[RheologyScalarIds.ProcedureOrthoStrainRatio].GetDouble();
				// Clamping keeps the ratio f within 0 to 1, where the denominator (1-f)^2 + f^2
				// never falls below 0.5, so the square root is always defined.
				if (factor > 1.0)
				{
					factor = 1.0;
				}
				else if (factor < 0.0)
				{
					factor = 0.0;
				}
				Trace.WriteLine(" Resultant: " + resultantStrain + " Factor: " + factor);
				// Inverse of the branch above: shear and normal split their sum in the ratio f and
				// have the given resultant length. For example, resultant 0.05 and ratio 0.5 give
				// denominator 0.5, scale about 0.0707, and about 0.0354 for both components;
				// recomputing gives back 0.05 and 0.5. The sign of a negative resultant is lost
				// when it is squared.
				double scale = Math.Sqrt(resultantStrain * resultantStrain / (2.0 * factor * factor - 2.0 * factor + 1.0));
				double shearStrain = (1.0 - factor) * scale;
				double normalStrain = factor * scale;
				Trace.WriteLine("Shear: " + shearStrain + " Normal: " + normalStrain);
				scalarBucket[RheologyScalarIds.ProcedureOscStrainZero].SetValue(shearStrain);
				scalarBucket[RheologyScalarIds.ProcedureOrthoStrain].SetValue(normalStrain);
			}
			else if ((scalarId == RheologyScalarIds.ProcedureDisplacementZero || scalarId == RheologyScalarIds.ProcedureOrthoDisplacement) && strainMode == 1)
			{
				double shearDisplacement = scalarBucket[RheologyScalarIds.ProcedureDisplacementZero].GetDouble();
				double normalDisplacement = scalarBucket[RheologyScalarIds.ProcedureOrthoDisplacement].GetDouble();
				Trace.WriteLine("ShearDispl: " + shearDisplacement + " NormalDispl: " + normalDisplacement);
				double resultantDisplacement = Math.Sqrt(shearDisplacement * shearDisplacement + normalDisplacement * normalDisplacement);
				scalarBucket[RheologyScalarIds.ProcedureResultantDisplacement].SetValue(resultantDisplacement);
				double displacementSum = shearDisplacement + normalDisplacement;
				double factor = ((displacementSum != 0.0) ? (normalDisplacement / displacementSum) : 0.0);
				Trace.WriteLine(" Resultant: " + displacementSum + " Factor: " + factor);
				scalarBucket[RheologyScalarIds.ProcedureResultantDisplacement].SetValue(factor);
			}
		}
	}

	/// <summary>
	/// Total time starts from the HV delay. In alt mode (ProcedureERAltMode 1) it adds the ramp
	/// time for type 0, ramp plus hold for type 1, or twice the ramp plus hold for type 2; any
	/// other ramp type adds nothing. Outside alt mode, the HV on time is added instead. For
	/// example, delay 5, ramp 10 and hold 20 give 15, 35 or 45.
	/// </summary>
	private void ERTimeScalarChanged(Guid scalarId, ScalarBucket scalarBucket)
	{
		bool altMode = scalarBucket[RheologyScalarIds.ProcedureERAltMode].GetInt() == 1;
		int rampType = scalarBucket[RheologyScalarIds.ProcedureERRampType].GetInt();
		double totalTime = scalarBucket[RheologyScalarIds.ProcedureHVDelayTime].GetDouble();
		if (altMode)
		{
			double rampTime = scalarBucket[RheologyScalarIds.ProcedureERRampTime].GetDouble();
			double holdTime = scalarBucket[RheologyScalarIds.ProcedureERHoldTime].GetDouble();
			if (rampType == 0)
			{
				totalTime += rampTime;
			}
			else if (rampType == 1)
			{
				totalTime += rampTime + holdTime;
			}
			else if (rampType == 2)
			{
				totalTime += 2.0 * rampTime + holdTime;
			}
		}
		else
		{
			double onTime = scalarBucket[RheologyScalarIds.ProcedureHVOnTime].GetDouble();
			totalTime += onTime;
		}
		scalarBucket[RheologyScalarIds.ProcedureERTotalTime].SetValue(totalTime);
	}

	private void AutoTrimScalarChanged(Guid scalarId, ScalarBucket scalarBucket)
	{
		if (scalarId == RheologyScalarIds.ProcedureAutoTrimGapMode1)
		{
			HandleChangeToProcedureAutoTrimGapMode1(scalarBucket);
		}
		else if (scalarId == RheologyScalarIds.ProcedureAutoTrimGapMode2)
		{
			HandleChangeToProcedureAutoTrimGapMode2(scalarBucket);
		}
	}

	/// <summary>
	/// When mode 1 is set to 1, the gap is the geometry gap plus its trim gap; for example, 0.05 +
	/// 0.005 = 0.055. Other geometries, and any other mode value, leave the gap untouched.
	/// </summary>
	private void HandleChangeToProcedureAutoTrimGapMode1(ScalarBucket scalarBucket)
	{
		if (scalarBucket[RheologyScalarIds.ProcedureAutoTrimGapMode1].GetInt() != 1)
		{
			return;
		}
		if (CurrentAresGeom is ConeAndPlate { TrimGap: var trimGap } coneAndPlate)
		{
			scalarBucket[RheologyScalarIds.ProcedureAutoTrimGap1].SetValue((double)coneAndPlate.Gap + trimGap);
		}
		else if (CurrentAresGeom is ParallelPlate { TrimGap: var trimGap2 } parallelPlate)
		{
			scalarBucket[RheologyScalarIds.ProcedureAutoTrimGap1].SetValue((double)parallelPlate.Gap + trimGap2);
		}
	}

	/// <summary>
	/// With mode 2 set to 1, the gap is the plain geometry gap without trim. The direct cast
	/// requires the current geometry to be a RheologyGeometry; otherwise it throws
	/// InvalidCastException.
	/// </summary>
	private void HandleChangeToProcedureAutoTrimGapMode2(ScalarBucket scalarBucket)
	{
		if (scalarBucket[RheologyScalarIds.ProcedureAutoTrimGapMode2].GetInt() == 1)
		{
			scalarBucket[RheologyScalarIds.ProcedureAutoTrimGap2].SetValue(((RheologyGeometry)CurrentAresGeom).Gap);
		}
	}
}
