/*
 * Models the TMARH instrument on top of the Mercury TMA base. It maps signal names and ids through
 * the TmaRHSignalIds enum and sets its own temperature limits. It builds its node set with an HA
 * node alongside the cortex and FEP nodes, and hands out RH procedures and its segment factory.
 * Segments of the listed humidity types can run only while that HA node is online. Each procedure
 * it returns first gets the cortex basic signals added.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercuryTma;
using CalroVex.InstrumentMercuryTma.Nodes;
using CalroVex.InstrumentMercuryTmaRH.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTmaRH.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.InstrumentSupportComms;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.Tma.TmaRH.Model.InstrumentService.InstrumentMercuryTmaRH;

namespace CalroVex.InstrumentMercuryTmaRH
{
    class Module : CalroVex.Common.PrismUtility.Module
    {
        public override void Initialize()
        {
        }
    }

    /// <summary>
    /// Temperature limits for TMARH: a fixed range of 5 to 120, with the service maximum pinned to
    /// the user maximum rather than worked out from the instrument.
    /// </summary>
    public class MercuryTmaRHInstrumentLimits : MercuryInstrumentLimits
    {
        public MercuryTmaRHInstrumentLimits(IMercuryInstrument instrument) : base(instrument)
        {
            MinTemperature = 5f;
            MaxTemperature = 120f;

            // Runs after Min and Max are set, so MaxServiceTemperature takes 120 rather than
            // whatever value it held before.
            UpdateLimits();
        }
        
        protected override void UpdateLimits()
        {
            MaxServiceTemperature = GetMaxServiceUserTemperature();
            // With a null property name, by the INotifyPropertyChanged convention, listeners treat
            // every property as changed, so all limits refresh at once.
            RaisePropertyChanged(null);
        }

        protected override float GetMaxServiceUserTemperature()
        {
            return MaxTemperature;
        }
    }

    public class MercuryTmaRHInstrument : MercuryTmaInstrument
    {
        public MercuryTmaRHInstrument(IMercuryCommsEx comms) : base(comms)
        {
            Initialize();
        }

        public MercuryTmaRHInstrument()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Both constructors end here, so Limits is replaced by the RH limits whichever
            // constructor runs.
            Limits = new MercuryTmaRHInstrumentLimits(this);
        }

        public override string InstrumentTypeName => "TMARH";

        public override List<string> GetSupportedSignalNames()
        {
            // Lists every enum name, including IdTimingTimePointDataTime and IdLastTMARHSignal,
            // which the real-time list below leaves out.
            return System.Enum.GetNames(typeof(TmaRHSignalIds)).ToList();
        }

        public override MercuryInstrumentTypes GetInstrumentType => MercuryInstrumentTypes.MercuryTMARH;

        public override string GetInstrumentTypeUserString => "TMARH";

        public override int SignalNameToId(string name)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
            // not a TmaRHSignalIds member; SignalIdToName does the reverse mapping.
            return (int)System.Enum.Parse(typeof(TmaRHSignalIds), name);
        }

        public override int GetControlHumidityEnum()
        {
            return (int)TmaRHSignalIds.IdTMARHControlHumidity;
        }

        public override int GetControlStressEnum()
        {
            return (int)TmaRHSignalIds.IdControlstress;
        }

        public override int GetControlStrainEnum()
        {
            return (int)TmaRHSignalIds.IdControlStrain;
        }

        public override int GetControlForceEnum()
        {
            return GetForceEnum();
        }

        public override float GetIdleHumidity()
        {
            // HA is cast with as, so if it is not a TmaHANode the property access throws
            // NullReferenceException; GetIdleTemperature reads StandbyTemperature the same way.
            return (HA as TmaHANode).StandbyHumidity;
        }

        public override float GetIdleStress()
        {
            return GetControlStressEnum();
        }

        public override float GetIdleStrain()
        {
            return GetControlStrainEnum();
        }

        public override float GetIdleForce()
        {
            return TmaFEP.PreLoadForceUI;
        }

        public override string SignalIdToName(int id)
        {
            // An id with no enum member still casts, and ToString then yields the number itself as
            // text.
            return ((TmaRHSignalIds)id).ToString();
        }

        protected override void InitializeNodes(out TmaCortexNode cortex, out TMAFEPNode fep)
        {
            // The FEP node is built with the cortex it belongs to, so the cortex must exist first;
            // the HA node is the third entry in Nodes, after cortex and FEP.
            cortex = new TmaRHCortexNode(this);
            fep = new TMAFEPNode(this, cortex);
            TmaHANode ha = new TmaHANode(this);
            Nodes = new List<IMercuryNode>() { cortex, fep, ha };
        }

        public override List<int> GetRealTimeSignalList(ApplicationUserLevel userLevel)
        {
            List<int> signalList = new List<int>();
            switch (userLevel)
            {
                case ApplicationUserLevel.UserLevelInvalid:
                case ApplicationUserLevel.UserLevelOperatorService:
                case ApplicationUserLevel.UserLevelTechAdmin:
                    // Invalid, operator-service and tech-admin levels get every TmaRHSignalIds
                    // value except the timing time-point and last-signal entries, in enum order.
                    signalList.AddRange(System.Enum.GetValues(typeof(TmaRHSignalIds)).Cast<object>().Where((object value) => ((TmaRHSignalIds)value != TmaRHSignalIds.IdTimingTimePointDataTime && (TmaRHSignalIds)value != TmaRHSignalIds.IdLastTMARHSignal)).Cast<int>());
                    return signalList;
                case ApplicationUserLevel.UserLevelCustomerAdmin:
                case ApplicationUserLevel.UserLevelOperator:
                case ApplicationUserLevel.UserLevelSuperAdmin:
                    // Copies the standard list so the additions below leave
                    // TmaRHStandardSignalList unchanged.
                    List<int> standardSignalList = new List<int>(TmaRHSignalLists.TmaRHStandardSignalList);
                    // Where is lazy, so each Contains check runs against the list as it grows. An
                    // extended id that is already standard, or that repeats, is added only once.
                    // For example, standard {1,2} and extended {2,3,3} give {1,2,3}.
                    IEnumerable<int> filteredExtendedSignalList = TmaRHSignalLists.TmaRHExtendedSignalList.Where(signal => !standardSignalList.Contains(signal));
                    foreach (int signal in filteredExtendedSignalList)
                    {
                        standardSignalList.Add(signal);
                    }
                    return standardSignalList;
            }
            // Any user level not named in the switch gets the standard list alone.
            return TmaRHSignalLists.TmaRHStandardSignalList;
        }

        public override int GetTemperatureEnum()
        {
            return (int)TmaRHSignalIds.IdSampleTempUnfiltered;
        }

        public int GetForceEnum()
        {
            return (int)TmaRHSignalIds.IdForceUnfiltered;
        }

        public int GetDimensionEnum()
        {
            return (int)TmaRHSignalIds.IdTMADimension;
        }

        public override int GetControlTemperatureEnum()
        {
            return (int)TmaRHSignalIds.IdSampleTemp;
        }

        public override int GetWeightEnum()
        {
            return (int)TmaRHSignalIds.IdSampleMass;
        }

        public override string GetSignalEnumToString(int signalEnum)
        {
            return ((TmaRHSignalIds)signalEnum).ToString();
        }

        public override List<int> GetAccessoryBasedSignals()
        {
            // No signals depend on accessories for this instrument.
            return new List<int>(); 
        }

        public override float GetIdleTemperature()
        {
            return (HA as TmaHANode).StandbyTemperature;
        }

        public override bool CanRunSegment(IMercurySegment segment, out string localizedReason)
        {
            localizedReason = "";
            // Each humidity-related segment type needs the HA node to be online. Other segments
            // pass with an empty reason.
            if (segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaRampRH ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaStepRH ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaGasSwitch ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaIsoRH ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaHumidityPID ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaResetRH ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaOscHumidityRelative ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaModOscHumidityRelative ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaRampHumidity ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaStepHumidity ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaHumidityAbort ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaHumidityPumpOff ||
                segment.Id == (int)InstrumentMercuryTypesTma.Segments.TmaElementTypes.IdTmaHumidityPurge)
            {
                if (!(HA as TmaHANode).IsOnline)
                {
                    // The reason comes from the localized resources, so callers can show it to the
                    // user as it is.
                    localizedReason = Resources.CanRunSegmentsHA;
                    return false;
                }
            }
            return true;
        }

        public override IInstrumentItemSegmentFactory SegmentFactory
        {
            get
            {
                // Shared singleton, so every caller gets the same factory, whose list adds the two
                // RH abort segments to the TMA ones.
                return TMARHInstrumentItemSegmentFactory.Instance;
            }
        }

        public override IMercuryProcedure GetProcedureOfType(MercuryProcedureType type, float upperLimitC, float lowerLimitC)
        {
            //Non-shared procedures
            IMercuryProcedure proc = null;
            // For these types the RH procedure classes are used; any other type falls through to
            // the base TMA procedure with the same limits.
            switch (type)
            {
                case MercuryProcedureType.TempRamp:
                    proc = new TmaRHTempRampProcedure();
                    break;
                case MercuryProcedureType.ForceRamp:
                    proc = new TmaRHForceRampProcedure();
                    break;
                case MercuryProcedureType.IsoStrainTempRamp:
                    proc = new TmaRHIsoStrainTempRampProcedure();
                    break;
                case MercuryProcedureType.StressRamp:
                    proc = new TmaRHStressRampProcedure();
                    break;
                case MercuryProcedureType.StrainRamp:
                    proc = new TmaRHStrainRampProcedure();
                    break;
                case MercuryProcedureType.StressCreep:
                    proc = new TmaRHStressCreepProcedure();
                    break;
                case MercuryProcedureType.ForceCreep:
                    proc = new TmaRHForceCreepProcedure();
                    break;
                case MercuryProcedureType.StressRelaxation:
                    proc = new TmaRHStressRelaxationProcedure();
                    break;
                case MercuryProcedureType.DynamicTempRamp:
                    proc = new TmaRHDynamicTempRampProcedure();
                    break;
                case MercuryProcedureType.HumidityRamp:
                    proc = new TmaRHHumidityRampProcedure();
                    break;
                case MercuryProcedureType.SorptionIsothermTmaRH:
                    proc = new TmaRHSorptionIsothermProcedure();
                    break;
                case MercuryProcedureType.Isohume:
                    proc = new TmaRHIsohumeProcedure();
                    break;
                case MercuryProcedureType.AdsorptionDesorptionTmaRH:
                    proc = new TmaRHAdsorptionDesorptionProcedure();
                    break;
                case MercuryProcedureType.CalibrationCTE:
                    proc = new TmaRHCTECalibrationProcedure();
                    break;
                case MercuryProcedureType.TempStep:
                    proc = new TmaRHTempStepProcedure();
                    break;
                case MercuryProcedureType.DynamicStep:
                    proc = new TmaRHDynamicStepProcedure();
                    break;
                case MercuryProcedureType.IsoStrainStep:
                    proc = new TmaRHIsoStrainStepProcedure();
                    break;
                case MercuryProcedureType.DynamicIso:
                    proc = new TmaRHDynamicIsoProcedure();
                    break;
                case MercuryProcedureType.IsoStrainIso:
                    proc = new TmaRHIsoStrainIsoProcedure();
                    break;
                default:
                    proc = base.GetProcedureOfType(type, upperLimitC, lowerLimitC);
                    break;
            }
            // Every procedure, RH or base, gets the cortex basic signals. A procedure that
            // contains a stress-ramp element also gets the modulated basic signals.
            proc.SignalSection.AddList(Cortex.GetBasicSignals());
            if (proc.Any(x => x.Id == (uint)TmaElementTypes.IdStressRamp))
            {
                proc.SignalSection.AddList(Cortex.GetModulatedBasicSignals());
            }
            return proc;
         }
    }
}
