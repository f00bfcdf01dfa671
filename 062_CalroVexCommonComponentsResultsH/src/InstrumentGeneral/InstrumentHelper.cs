/*
 * Answers questions about the kind of instrument the application is attached to. Each property
 * casts MainApp.App to IHasInstrument and reads its Instrument again on every call, so the answer
 * follows whatever instrument is current, and the cast throws if the application object does not
 * implement that interface. The static methods that take an InstrumentType only compare the value
 * they are given and never touch the application.
 */
using System;

using System.Windows.Forms;

using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public class InstrumentHelper
    {
        #region QSeries Range

        /// <summary>
        /// Known rheology types return true and known thermal types return false. Any other type is
        /// logged as a warning and treated as non-rheology.
        /// </summary>
        public static bool IsRheology
        {
            get
            {
                InstrumentType type = ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument.InstrumentType;
                
                switch (type)
                {
                    case InstrumentType.AresG2:
                    case InstrumentType.AR2000EX:
                    case InstrumentType.RSAG2:
                    case InstrumentType.NGDMA:
                    case InstrumentType.DHR1:
                    case InstrumentType.DHR2:
                    case InstrumentType.DHR3:
                    case InstrumentType.HR10:
                    case InstrumentType.HR20:
                    case InstrumentType.HR30:
                    case InstrumentType.AresG3:
                    case InstrumentType.AresRDA:
                    case InstrumentType.DCR:
                        return true;
                    case InstrumentType.NGDSC:
                    case InstrumentType.NGTGA:
                    case InstrumentType.MercuryDSC:
                    case InstrumentType.MercuryTGA:
                    case InstrumentType.MercurySDT:
                    case InstrumentType.HPTGA:
                    case InstrumentType.MercuryDSCMultiSample:
                    case InstrumentType.MercuryTMA:
                    case InstrumentType.HPTGA750:
                    case InstrumentType.HPTGA75:
                    case InstrumentType.SA:
                    case InstrumentType.MercurySA:
                    case InstrumentType.TMARH:
                    case InstrumentType.HPTGA7500:
                    case InstrumentType.COINCELLDSC:
                        return false;
                    default:
                        // X3DSC, for example, appears in neither list, so it reaches this branch:
                        // a warning is logged, false is returned, and IsThermal reports it as
                        // thermal.
                        System.Diagnostics.Trace.TraceWarning("InstrumentHelper.IsRheology(): unknown instrument type '{0}', defaulting to non-rheology.", type);
                        return false;

                }

            }
        }

        public static bool IsThermal
        {
            get
            {
                // A strict negation, so every type that is not in the rheology list counts as
                // thermal, unknown types included.
                return !IsRheology;
            }
        }

        public static bool CheckIfIsQSeries( InstrumentType instrumentType)
        {
            // Both bounds are exclusive: values 1001 through 1043 return true, while 1000 and 1044
            // return false.
            return (int)instrumentType > 1000 && (int)instrumentType < 1044;
        }

        public static bool IsDSC
        {
            get
            {
                InstrumentType type = ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument.InstrumentType;
                return type == InstrumentType.MercuryDSC;
            }
        }

        public static bool IsDSC25P
        {
            get
            {
                // The instrument is read once into a local variable so that both checks look at
                // the same object.
                IInstrument instrument = ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument;
                // The type must be MercuryDSC and the type name must match "DSC25P" exactly; the
                // string == comparison is case-sensitive.
                return instrument.InstrumentType == InstrumentType.MercuryDSC &&
                    instrument.InstrumentTypeName == "DSC25P";
            }
        }

        /// <summary>
        /// Is x3 dsc.
        /// </summary>
        public static bool IsX3
        {
            get
            {
                InstrumentType type = ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument.InstrumentType;
                // True for two types: X3DSC and MercuryDSCMultiSample.
                return type == InstrumentType.X3DSC || type == InstrumentType.MercuryDSCMultiSample;
            }
        }

        public static bool IsTGA
        {
            get
            {
                InstrumentType type = ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument.InstrumentType;
                return type == InstrumentType.MercuryTGA;
            }
        }

        public static bool IsAres
        {
            get
            {
                InstrumentType type = ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument.InstrumentType;
                // Covers AresG3 and AresG2 but not AresRDA, whereas IsAresInstrument below also
                // includes AresRDA.
                return type == InstrumentType.AresG3 || type == InstrumentType.AresG2;
            }
        }

        public static bool IsAresG2
        {
            get
            {
                InstrumentType type = ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument.InstrumentType;
                return type == InstrumentType.AresG2;
            }
        }

        public static bool IsAresRDA
        {
            get
            {
                InstrumentType type = ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument.InstrumentType;
                return type == InstrumentType.AresRDA;
            }
        }
        public static string InstrumentTypName
        {
            // Passes the current instrument's type name straight through, so anything that call
            // throws reaches the caller.
            get { return ((IHasInstrument)CalroVex.Utils.MainApp.App).Instrument.InstrumentTypeName; }
        }

        public static bool IsAresInstrument(InstrumentType instrumentType)
        {
            return instrumentType == InstrumentType.AresG2 || instrumentType == InstrumentType.AresG3 || instrumentType == InstrumentType.AresRDA;
        }
        public static bool IsTartInstrument(InstrumentType instrumentType)
        {
            // Builds on IsAresInstrument, so it returns true for the three Ares types plus NGDMA
            // and RSAG2.
            return IsAresInstrument(instrumentType) || instrumentType == InstrumentType.NGDMA || instrumentType == InstrumentType.RSAG2;
        }
        #endregion

    }
}
