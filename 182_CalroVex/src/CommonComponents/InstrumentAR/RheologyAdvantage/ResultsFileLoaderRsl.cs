/*
 * Loads a results file stored as an OLE structured storage (compound) document into an
 * IResultsFile. LoadFile creates a ResultsFileAr, and Read opens the file through ole32.
 * ProcessStorage then walks every storage recursively and sends streams, by name, to loaders for
 * geometry, sample, options, the embedded procedure and per-zone result arrays. These loaders fill
 * instance state (zone definitions, step definitions and a class-name table) that is used only
 * after the walk ends: AddZones and UpdateZones turn zone definitions into zones with data points,
 * and ExpandProcedure turns step definitions into temporary procedure objects that produce the
 * procedure summary text. All binary reads use small helpers that decode little-endian values from
 * the COM IStream, with lengths bounded by the stream size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.Variables;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ApplicationSupport;
using System.Runtime.InteropServices.ComTypes;

namespace CalroVex.CommonComponents.InstrumentAR.RheologyAdvantage
{
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/aa380358%28v=vs.85%29.aspx
    /// </remarks>
    [SuppressMessage("ReSharper", "StringIndexOfIsCultureSpecific.1")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
    public class ResultsFileLoaderRsl
    {
        #region Structured storage interop

        /// <summary>
        /// Type of an element in a structured storage (STGTY).
        /// </summary>
        private enum STGTY
        {
            /// <summary>
            /// Standard STGTY values; ProcessStorage only tests for STGTY_STORAGE, to decide
            /// whether to open and recurse into an enumerated element before the name-based
            /// dispatch runs.
            /// </summary>
            STGTY_STORAGE = 1,
            STGTY_STREAM = 2,
            STGTY_LOCKBYTES = 3,
            STGTY_PROPERTY = 4,
        }

        /// <summary>
        /// The OLE structured storage calls (ole32) used to read Rheology Advantage files.
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// Storage access mode flags (STGM).
            /// </summary>
            [Flags]
            internal enum STGM : uint
            {
                /// <summary>
                /// READ, FAILIFTHERE and DIRECT are all zero, so they are implied in any
                /// combination; the loader passes SHARE_EXCLUSIVE alone, which therefore means
                /// read-only, direct mode, with other openers denied.
                /// </summary>
                READ = 0x00000000,
                WRITE = 0x00000001,
                READWRITE = 0x00000002,
                SHARE_DENY_NONE = 0x00000040,
                SHARE_DENY_READ = 0x00000030,
                SHARE_DENY_WRITE = 0x00000020,
                SHARE_EXCLUSIVE = 0x00000010,
                PRIORITY = 0x00040000,
                CREATE = 0x00001000,
                CONVERT = 0x00020000,
                FAILIFTHERE = 0x00000000,
                DIRECT = 0x00000000,
                TRANSACTED = 0x00010000,
                NOSCRATCH = 0x00100000,
                NOSNAPSHOT = 0x00200000,
                SIMPLE = 0x08000000,
                DIRECT_SWMR = 0x00400000,
                DELETEONRELEASE = 0x04000000,
            }

            /// <summary>
            /// Variant type codes (VARENUM) of values stored in the file.
            /// </summary>
            internal enum VARENUM
            {
                /// <summary>
                /// Standard VARENUM codes as they appear in stored parameter lists; ReadVariant
                /// decodes only VT_BOOL, VT_BSTR, VT_I2, VT_I4, VT_R4 and VT_R8, and for any other
                /// code it keeps just the type number.
                /// </summary>
                VT_EMPTY = 0,
                VT_NULL = 1,
                VT_I2 = 2,
                VT_I4 = 3,
                VT_R4 = 4,
                VT_R8 = 5,
                VT_CY = 6,
                VT_DATE = 7,
                VT_BSTR = 8,
                VT_DISPATCH = 9,
                VT_ERROR = 10,
                VT_BOOL = 11,
                VT_VARIANT = 12,
                VT_UNKNOWN = 13,
                VT_DECIMAL = 14,
                VT_I1 = 16,
                VT_UI1 = 17,
                VT_UI2 = 18,
                VT_UI4 = 19,
                VT_I8 = 20,
                VT_UI8 = 21,
                VT_INT = 22,
                VT_UINT = 23,
            }

            /// <summary>
            /// IStorage: a storage object, holding streams and nested storages.
            /// </summary>
            [ComImport]
            [Guid("0000000B-0000-0000-C000-000000000046")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            internal interface IStorage
            {
                /// <summary>
                /// The members of a ComImport interface bind to vtable slots by declaration order,
                /// so these methods must stay in the COM IStorage order even though only
                /// EnumElements, OpenStream and OpenStorage are called here. PreserveSig makes each
                /// method return its HRESULT instead of throwing, which is why callers compare
                /// results with 0.
                /// </summary>
                [PreserveSig]
                int CreateStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStream ppstm);

                [PreserveSig]
                int OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr reserved1, uint grfMode, uint reserved2, out IStream ppstm);

                [PreserveSig]
                int CreateStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, uint grfMode, uint reserved1, uint reserved2, out IStorage ppstg);

                [PreserveSig]
                int OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgPriority, uint grfMode, IntPtr snbExclude, uint reserved, out IStorage ppstg);

                [PreserveSig]
                int CopyTo(uint ciidExclude, [MarshalAs(UnmanagedType.LPArray)] Guid[] rgiidExclude, IntPtr snbExclude, IStorage pstgDest);

                [PreserveSig]
                int MoveElementTo([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgDest, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName, uint grfFlags);

                [PreserveSig]
                int Commit(uint grfCommitFlags);

                [PreserveSig]
                int Revert();

                [PreserveSig]
                int EnumElements(uint reserved1, IntPtr reserved2, uint reserved3, out IEnumSTATSTG ppenum);

                [PreserveSig]
                int DestroyElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsName);

                [PreserveSig]
                int RenameElement([MarshalAs(UnmanagedType.LPWStr)] string pwcsOldName, [MarshalAs(UnmanagedType.LPWStr)] string pwcsNewName);

                [PreserveSig]
                int SetElementTimes([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, System.Runtime.InteropServices.ComTypes.FILETIME pctime, System.Runtime.InteropServices.ComTypes.FILETIME patime, System.Runtime.InteropServices.ComTypes.FILETIME pmtime);

                [PreserveSig]
                int SetClass(ref Guid clsid);

                [PreserveSig]
                int SetStateBits(uint grfStateBits, uint grfMask);

                [PreserveSig]
                int Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, uint grfStatFlag);
            }

            /// <summary>
            /// IEnumSTATSTG: enumerates the elements of a storage.
            /// </summary>
            [ComImport]
            [Guid("0000000D-0000-0000-C000-000000000046")]
            [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
            internal interface IEnumSTATSTG
            {
                /// <summary>
                /// The same vtable-order rule applies as for IStorage; only Next is called, always
                /// asking for one element, and pceltFetched tells the caller whether the
                /// enumeration has ended.
                /// </summary>
                [PreserveSig]
                int Next(uint celt, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0), Out] System.Runtime.InteropServices.ComTypes.STATSTG[] rgelt, out uint pceltFetched);

                [PreserveSig]
                int Skip(uint celt);

                [PreserveSig]
                int Reset();

                [PreserveSig]
                int Clone(out IEnumSTATSTG ppenum);
            }

            /// <summary>
            /// Returns 0 (S_OK) when the file is a structured storage file.
            /// </summary>
            [DllImport("ole32.dll")]
            internal static extern int StgIsStorageFile([MarshalAs(UnmanagedType.LPWStr)] string pwcsName);

            /// <summary>
            /// Opens a structured storage file; returns an HRESULT.
            /// </summary>
            [DllImport("ole32.dll")]
            internal static extern int StgOpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IStorage pstgPriority, STGM grfMode, IntPtr snbExclude, uint reserved, out IStorage ppstgOpen);
        }

        #endregion Structured storage interop

        #region Rheology Advantage ids

        /// <summary>
        /// Rheology Advantage step parameter numbers and flags read by this loader. The values are
        /// the matching RheologyAdvantageDefinitions ids (a mapping of our own choosing); the
        /// one-side limit flag is numbered on from the STEPTERMINATION flags.
        /// </summary>
        private static class Definitions
        {
            /// <summary>
            /// Parameter numbers taken from RheologyAdvantageDefinitions; the enum is short-typed
            /// to match the Int16 numbers in stored parameter lists, and callers cast members to
            /// int before passing them to FindParameter.
            /// </summary>
            internal enum TaParameters : short
            {
                ptr_EQUILIBRIUM_VAR = RheologyAdvantageDefinitions.PROCSTEP_EQUILIBRIUMVAR,
                ptr_STEP_TERMINATION_VAR = RheologyAdvantageDefinitions.PROCSTEP_EXCEEDSBOUNDSVAR,
                ptr_STEP_TERMINATION_FLAGS = RheologyAdvantageDefinitions.PROCSTEP_TERMINATIONTYPE,
                ptr_SETTLING_TIME_ENABLE = RheologyAdvantageDefinitions.PREEXPSTEP_WAITFORTEMPERATURE,
                ptr_SAMPLE_CONTROL_OPTION = RheologyAdvantageDefinitions.ARPREEXPSTEP_NORMALFORCEVARSWITCH,
                ptr_NORMAL_VALUE = RheologyAdvantageDefinitions.PREEXPSTEP_NORMALFORCEVALUE,
                ptr_SAMPLE_PRE_SHEAR_ENABLE = RheologyAdvantageDefinitions.PREEXPSTEP_PRESHEARCONTROLLEDVARIABLE,
                ptr_SAMPLE_ROT_RATE_CONTROL_TYPE = RheologyAdvantageDefinitions.ARPREEXPSTEP_PRESHEARVARSWITCH1,
                ptr_SAMPLE_PRE_SHEAR_VALUE = RheologyAdvantageDefinitions.ARPREEXPSTEP_PRESHEARVALUE1,
                ptr_SAMPLE_RPM_OR_SHEAR_RATE = RheologyAdvantageDefinitions.ARPREEXPSTEP_PRESHEARVARSWITCH2,
            }

            /// <summary>
            /// Bit tested in the step-termination flags parameter by UpdateTerminationType; for
            /// example flags 18 (16 + 2) have it set and flags 2 do not.
            /// </summary>
            [Flags]
            internal enum TerminAxisCntrlEnum
            {
                onesidelimit = 16,
            }
        }

        /// <summary>
        /// Environmental systems of Rheology Advantage geometries, as instrument temperature
        /// systems (a mapping of our own choosing): ETC is the plate-mode oven, EHD the
        /// electrically heated plates.
        /// </summary>
        private static class InstrumentEnvironmentalSystems
        {
            /// <summary>
            /// Both are instrument temperature-system codes that GeometryArHelper converts into a
            /// plate geometry's environmental system; geometry types 9 and 11 use ETC, while the
            /// plain plate and cone types 4 and 0 use EHD.
            /// </summary>
            internal const int ETC = (int)TemperatureSystem.OvenPlateMode;
            internal const int EHD = (int)TemperatureSystem.Ehp;
        }

        #endregion Rheology Advantage ids

        #region Constants

        /// <summary>
        /// Tags in the class prefix that ReadClassInfo decodes before each serialized object in the
        /// procedure stream: NewClassTag introduces an inline class name, BigObjectTag announces a
        /// following 32-bit class index, and ClassTag is bit 15 of a 16-bit index, moved to bit 31
        /// when decoded.
        /// </summary>
        private const ushort BigObjectTag = 0x7FFF;
        private const ushort ClassTag = 0x8000;
        private const ushort NewClassTag = 0xFFFF;
        private const uint BigClassTag = 0x80000000;

        /// <summary>
        /// Positions in the block of eight doubles that LoadGeometry reads after the dimensions;
        /// the backoff distance is scaled by 1e-06, and any non-zero value at the disposable
        /// position makes the geometry disposable.
        /// </summary>
        private const int BackoffDistanceOffset = 0;
        private const int InertiaOffset = 1;
        private const int ComplianceOffset = 2;
        private const int IsDisposableOffset = 3;
        private const int GapTemperatureCompensationOffset = 4;

        #endregion Constants

        #region Nested Types

        /// <summary>
        /// Describes how to parse one serialized step class: the class name that LoadStep matches,
        /// the target procedure type, either a fixed ramp type or the parameter that holds it, and
        /// two blocks of trailing bytes to skip after the parameter list, whose sizes grow with a
        /// version word read before each block.
        /// </summary>
        private struct RaStepDefinition
        {
            #region Constructors

            /// <summary>
            /// A rampType of -1 means the ramp type comes from parameter rampTypeParameterNumber; a
            /// bytesToSkip value of 0 means the block, including its version word, is not present
            /// in the stream.
            /// </summary>
            public RaStepDefinition(string className, string debugText, ProcedureType procedureType, int rampType, int rampTypeParameterNumber,
                int bytesToSkip1, int[] additionalBytesToSkip1, int bytesToSkip2, int[] additionalBytesToSkip2, RampTypeLookup[] rampTypeLookups = null)
            {
                ClassName = className;
                _debugText = debugText;
                ProcedureType = procedureType;
                RampType = rampType;
                RampTypeParameterNumber = rampTypeParameterNumber;
                BytesToSkip1 = bytesToSkip1;
                _additionalBytesToSkip1 = additionalBytesToSkip1;
                BytesToSkip2 = bytesToSkip2;
                _additionalBytesToSkip2 = additionalBytesToSkip2;
                _rampTypeLookups = rampTypeLookups;
            }

            #endregion Constructors

            #region Properties

            public readonly string ClassName;

            private readonly string _debugText;

            public readonly ProcedureType ProcedureType;

            /// <summary>
            /// Used as the ramp type when zero or greater; -1 selects the lookup through
            /// RampTypeParameterNumber and ConvertRampType.
            /// </summary>
            public readonly int RampType;

            public readonly int RampTypeParameterNumber;

            /// <summary>
            /// Base skip sizes in bytes; the matching private arrays hold the extra bytes that each
            /// later block version adds, as summed by GetBytesToSkip.
            /// </summary>
            public readonly int BytesToSkip1;
            private readonly int[] _additionalBytesToSkip1;
            public readonly int BytesToSkip2;
            private readonly int[] _additionalBytesToSkip2;
            private readonly RampTypeLookup[] _rampTypeLookups;

            #endregion Properties

            #region Public Methods

            /// <summary>
            /// Byte count for the first trailing block, given the Int16 version that LoadStep reads
            /// just before the block.
            /// </summary>
            public int GetBytesToSkip1(int version)
            {
                return GetBytesToSkip(version, BytesToSkip1, _additionalBytesToSkip1);
            }

            public int GetBytesToSkip2(int version)
            {
                return GetBytesToSkip(version, BytesToSkip2, _additionalBytesToSkip2);
            }

            #endregion Public Methods

            #region Private Methods

            /// <summary>
            /// Adds the first version - 1 extra sizes to the base and stops at the end of the
            /// array, so version 1, 0 or a negative version gives the base alone. For the creep
            /// definition (base 40, extras {4, 6, 4, 4, 2}), version 3 gives 40 + 4 + 6 = 50 and
            /// version 9 gives 40 + 20 = 60.
            /// </summary>
            private static int GetBytesToSkip(int version, int bytesToSkip, int[] additionalBytesToSkip)
            {
                int result = bytesToSkip;
                if (version > 0 && additionalBytesToSkip != null)
                {
                    for (int i = 0; i < version - 1 && i < additionalBytesToSkip.Length; i++)
                    {
                        result += additionalBytesToSkip[i];
                    }
                }

                return result;
            }

            /// <summary>
            /// Maps a stored ramp number to a platform ramp type through the first matching lookup;
            /// a value with no entry, or any value when no table was given, passes through
            /// unchanged. With the flow table, 3 becomes LogarithmicIncrementalSteps and 9 stays 9.
            /// </summary>
            public int ConvertRampType(int raRampType)
            {
                int result = raRampType;
                if (_rampTypeLookups != null)
                {
                    foreach (var rampType in _rampTypeLookups)
                    {
                        if (rampType.RaRampType == raRampType)
                        {
                            result = rampType.TriosRampType;
                            break;
                        }
                    }
                }

                return result;
            }

            #endregion Private Methods
        }

        /// <summary>
        /// One pair of the ramp-type translation table used by RaStepDefinition.ConvertRampType.
        /// </summary>
        private struct RampTypeLookup
        {
            #region Fields

            private readonly int _raRampType;
            private readonly int _triosRampType;

            #endregion Fields

            #region Constructors

            public RampTypeLookup(int raRampType, int triosRampType)
            {
                _raRampType = raRampType;
                _triosRampType = triosRampType;
            }

            #endregion Constructors

            #region Properties

            public int RaRampType
            {
                get { return _raRampType; }
            }

            public int TriosRampType
            {
                get { return _triosRampType; }
            }

            #endregion Properties
        }

        /// <summary>
        /// With Pack = 2 the double follows the Int16 with no padding, so Marshal.SizeOf gives 10
        /// bytes, which is exactly the size ReadParameterMap reads for each entry.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private struct ParameterMapEntry
        {
            public Int16 ParameterNumber;
            public double Value;
        }


        /// <summary>
        /// Two Int32 fields, 8 bytes in all, read as the prefix of a parameter map.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private struct ParameterMapHeader
        {
            public Int32 Version;
            public Int32 Count;
        }

        private class ParameterMap
        {
            public ParameterMapHeader Header;
            public readonly List<ParameterMapEntry> Entries = new List<ParameterMapEntry>();
        }

        /// <summary>
        /// One numbered value from a stored parameter list; numbers may repeat, and FindParameter
        /// returns the first occurrence.
        /// </summary>
        private class Parameter
        {
            public Int16 ParameterNumber;
            public Variant Value;

            public override string ToString()
            {
                return ParameterNumber + "=" + Value + " (type " + Value.VariantType + ")";
            }
        }


        /// <summary>
        /// Pack = 2 gives 2 + 4 + 2 + 4 = 12 bytes with no padding; ReadResultsArrayHeader reads
        /// exactly Marshal.SizeOf of this struct and decodes the fields in declaration order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private struct ResultsArrayHeader
        {
            public Int16 Variable;
            public Int32 Version;
            public Int16 Flags;
            public Int32 Count;
        }

        /// <summary>
        /// ValueFlags and Values are filled one entry per point, so both hold Header.Count items,
        /// and AddZones indexes them together by point number.
        /// </summary>
        private class ResultsArray
        {
            public ResultsArrayHeader Header;
            public readonly List<short> ValueFlags = new List<short>();
            public readonly List<float> Values = new List<float>();
        }

        /// <summary>
        /// One zone stream from the Results storage; the fields after Name are read only for higher
        /// stream versions, as LoadResults shows, and otherwise keep their defaults.
        /// </summary>
        private class ResultsDefinition
        {
            #region Properties

            public int Version { get; set; }

            public short StepNumber { get; set; }

            public int ElapseTimeAtStart { get; set; }

            public short ProcedureType { get; set; }

            public short StepTerminationReason { get; set; }

            public string Name { get; set; }

            public ParameterMap ParameterMap { get; set; }

            public List<ResultsArray> Results { get; set; }

            #endregion Properties
        }

        /// <summary>
        /// Pairs a stored result variable number with the platform variable id that AddZones writes
        /// the values to.
        /// </summary>
        private struct VariableEntry
        {
            #region Fields

            private readonly Int32 _rAVariableId;
            private readonly Guid _triosVariableId;

            #endregion Fields

            #region Constructors

            public VariableEntry(Int32 raVariableId, Guid triosVariableId)
            {
                _rAVariableId = raVariableId;
                _triosVariableId = triosVariableId;
            }

            #endregion Constructors

            #region Properties

            public Int32 RaVariableId
            {
                get { return _rAVariableId; }
            }

            public Guid TriosVariableId
            {
                get { return _triosVariableId; }
            }

            #endregion Properties
        }

        /// <summary>
        /// A decoded VARIANT value. Bool, I2 and I4 also fill IntValue, BoolValue and DoubleValue,
        /// so callers may read DoubleValue from an integer parameter. R4 and R8 fill only
        /// DoubleValue, which leaves IntValue at 0, and strings fill only StringValue.
        /// </summary>
        private class Variant
        {
            #region Properties

            public Int32 VariantType { get; set; }

            public bool IsString
            {
                get { return VariantType == (int) NativeMethods.VARENUM.VT_BSTR; }
            }

            public bool IsDouble
            {
                get { return VariantType == (int) NativeMethods.VARENUM.VT_R8 || VariantType == (int) NativeMethods.VARENUM.VT_R4; }
            }

            public bool IsBool
            {
                get { return VariantType == (int) NativeMethods.VARENUM.VT_BOOL; }
            }

            public bool IsLong
            {
                get { return VariantType == (int) NativeMethods.VARENUM.VT_I4; }
            }

            public bool IsShort
            {
                get { return VariantType == (int) NativeMethods.VARENUM.VT_I2; }
            }

            public double DoubleValue { get; set; }

            public string StringValue { get; set; }

            public bool BoolValue { get; set; }

            public Int32 IntValue { get; set; }

            #endregion Properties

            #region Public Methods

            /// <summary>
            /// Formats the value according to the kind it holds; an unsupported type gives a
            /// resource message with the numeric type appended.
            /// </summary>
            public override string ToString()
            {
                if (IsString)
                {
                    return StringValue;
                }
                if (IsDouble)
                {
                    return DoubleValue.ToString(CultureInfo.CurrentCulture);
                }
                if (IsBool)
                {
                    return BoolValue.ToString();
                }
                if (IsShort || IsLong)
                {
                    return IntValue.ToString(CultureInfo.CurrentCulture);
                }

                return ExceptionResources.Variant_ToString_Unknown_variant_type_ + VariantType;
            }

            #endregion Public Methods
        }

        /// <summary>
        /// A step read from the procedure stream: its raw parameters plus the procedure and ramp
        /// types that LoadStep chose from the class table.
        /// </summary>
        private class StepDefinition
        {
            #region Properties

            /// <summary>
            /// Read from parameter 320; gives Unknown when that parameter is absent, and otherwise
            /// that parameter's StringValue, which is null when it does not hold a string.
            /// </summary>
            public string Name
            {
                get { return FindStringParameter(320, Parameters); }
            }

            #endregion Properties

            #region Fields

            public List<Parameter> Parameters;
            public ProcedureType ProcedureType;
            public int RampType;

            #endregion Fields

            #region Public Methods

            public override string ToString()
            {
                return Name + " proc=" + ProcedureType + " ramp=" + RampType;
            }

            #endregion Public Methods

            #region Private Methods

            /// <summary>
            /// Linear search that stops at the first parameter with the given number.
            /// </summary>
            private static string FindStringParameter(int parameterNumber, IEnumerable<Parameter> parameters)
            {
                Parameter parameter = null;
                foreach (Parameter p in parameters)
                {
                    if (p.ParameterNumber == parameterNumber)
                    {
                        parameter = p;
                        break;
                    }
                }

                if (parameter != null)
                {
                    return parameter.Value.StringValue;
                }

                return "Unknown";
            }

            #endregion Private Methods
        }

        #endregion Nested Types

        #region Events

        /// <summary>
        /// Raised through OnUpdateProgress with a 0 to 100 range.
        /// </summary>
        public event EventHandler<ProgressChangeEventArgs> ProgressChanged;

        #endregion Events

        #region Fields

        /// <summary>
        /// _resultsFile is replaced on each LoadFile call, but the zone, step and class-name lists
        /// below are filled during a load and are not cleared by LoadFile.
        /// </summary>
        private IResultsFile _resultsFile;
        private readonly List<ResultsDefinition> _zoneDefinitions = new List<ResultsDefinition>();
        private readonly List<StepDefinition> _steps = new List<StepDefinition>();
        /// <summary>
        /// Class names in the order ReadClassInfo registers them; a tagged object refers to an
        /// earlier class by its position here, so entries must be added in stream order.
        /// </summary>
        private readonly List<string> _classNames = new List<string>();

        /// <summary>
        /// Used only to name the file in the step-summary failure notification.
        /// </summary>
        private string _fileName = string.Empty;
        /// <summary>
        /// Collects the procedure summary text; ExpandProcedure clears it, and MakeStepSummary
        /// appends one block per step.
        /// </summary>
        private readonly StringBuilder _summaryBuilder = new StringBuilder();

        /// <summary>
        /// Parse table for the known step classes. Each entry gives the class name, a label, the
        /// procedure type, a fixed ramp type or -1, the ramp parameter number or -1, the first skip
        /// size and its per-version extras, the second skip size and its extras, and an optional
        /// ramp lookup. Flow, Creep and Osc read their ramp type from a parameter; the others have
        /// a fixed one.
        /// </summary>
        private readonly RaStepDefinition[] _stepDefinitions = new[]
        {
            new RaStepDefinition("CArPreExperimentStep", "PreExp", ProcedureType.Conditioning, (int)ConditioningCntrlType.Sample, -1, 12, null, 0x64, null),
            new RaStepDefinition("CArPostExperimentStep", "PostExp", ProcedureType.Conditioning, (int)ConditioningCntrlType.EndOfTest, -1, 0x14, null, 0x02, null),
            new RaStepDefinition("CArFlowStep", "Flow", ProcedureType.Flow, -1, 2301, 112, new[] {4, 4}, 0, null, new[] 
                                            {
                                                new RampTypeLookup(0, (int)FlowRampType.Steady),
                                                new RampTypeLookup(1, (int)FlowRampType.Ramp),
                                                new RampTypeLookup(2, (int)FlowRampType.LinearIncrementalSteps),
                                                new RampTypeLookup(3, (int)FlowRampType.LogarithmicIncrementalSteps),
                                                new RampTypeLookup(4, (int)FlowRampType.Ramp)
                                            }),
            new RaStepDefinition("CArCreepStep", "Creep", ProcedureType.Step, -1, 609, 0x28, new[] {4, 6, 4, 4, 2}, 0, null, new[] 
                                            {
                                                new RampTypeLookup(0, (int)StepRampType.Creep),
                                                new RampTypeLookup(1, (int)StepRampType.RepeatedCreep)
                                            }),
            new RaStepDefinition("CArOscStep", "Osc", ProcedureType.Oscillation, -1, 329, 0x8A, new[] {4, 24, 8, 8}, 0x0A, new[] {0x0A} , new[] 
                                            {
                                                new RampTypeLookup(0, 1),
                                                new RampTypeLookup(1, 2),
                                                new RampTypeLookup(2, 4),
                                                new RampTypeLookup(3, 4),
                                                new RampTypeLookup(4, 5),
                                                new RampTypeLookup(5, 12),
                                                new RampTypeLookup(7, 3)
                                            }),
            new RaStepDefinition("CArStressRelaxationStep", "StressRelaxation", ProcedureType.Step, (int)StepRampType.StressRelaxation, -1, 0x28, new[] {4, 6, 4, 4, 2}, 0, null),
            new RaStepDefinition("CArEventStep", "Event", ProcedureType.TriggerEvent, 0x05, -1, 0x00, null, 0x00, null)
        };

        /// <summary>
        /// Stored result variable numbers mapped to platform variable ids; GetVariableId returns
        /// the first match, and numbers not listed give Guid.Empty, so their arrays are traced and
        /// skipped in AddZones.
        /// </summary>
        private static readonly VariableEntry[] VariableDefinitions = new[]
        {
            new VariableEntry(23, VariableConstants.ZoneTimeSeconds),
            new VariableEntry(26, VariableConstants.Temperature),
            new VariableEntry(27, VariableConstants.Torque),
            new VariableEntry(29, VariableConstants.Velocity),
            new VariableEntry(6, VariableConstants.Gap),
            new VariableEntry(34, VariableConstants.Displacement),
            new VariableEntry(50, VariableConstants.NormalForce),
            new VariableEntry(0x118, ARVariableConstants.PointTermination),
            new VariableEntry(39, VariableConstants.AngularFrequency),
            new VariableEntry(32, VariableConstants.OscillatoryTorque),
            new VariableEntry(41, VariableConstants.RawPhase),
            new VariableEntry(35, VariableConstants.OscillatoryDisplacement),
            new VariableEntry(32, VariableConstants.OscillatoryTorque),
        };

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Entry point: creates an empty ResultsFileAr, fills it through Read and returns it; any
        /// failure in Read surfaces as an exception, so no partially loaded file is returned.
        /// </summary>
        public IResultsFile LoadFile(string fileName, IFastSerializationLog log)
        {
            Stopwatch w = new Stopwatch();
            w.Start();
            _fileName = fileName;
            _resultsFile = new ResultsFileAr(false, "");
            Read(fileName);
            Trace.WriteLine("Total time to load = " + w.ElapsedMilliseconds) ;
            return _resultsFile;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Throws InvalidOperationException when the file is not a structured storage file or
        /// cannot be opened. Otherwise the storage walk first fills the loader state, and zones and
        /// the summary are built afterwards, because zone ramp types need the step list and zones
        /// need the geometry, which may come from different streams.
        /// </summary>
        private void Read(string fileName)
        {

            // StgIsStorageFile returns S_OK (0) for a compound file; any other HRESULT is treated
            // as not being a results file.
            int result = NativeMethods.StgIsStorageFile(fileName);
            if (result == 0)
            {                
                NativeMethods.IStorage open;
                // SHARE_EXCLUSIVE together with the zero-valued READ and DIRECT flags opens the
                // file read-only and denies other openers while the load runs.
                result = NativeMethods.StgOpenStorage(fileName, null, NativeMethods.STGM.SHARE_EXCLUSIVE, IntPtr.Zero, 0, out open);
                if (result == 0)
                {
                    OnUpdateProgress(0);
                    try
                    {
                        ProcessStorage(open, string.Empty);
                    }
                    finally
                    {
                        // The root storage is released as soon as the walk ends, even when a
                        // loader throws; the later steps use only the data already copied into
                        // managed objects.
                        Marshal.ReleaseComObject(open);
                    }
                    // Zones are built only when a Geometry stream produced a geometry, so a file
                    // without one yields no zones even if result streams were read.
                    if (_resultsFile.Geometry != null)
                    {
                        AddZones();

                        UpdateZones();
                    }
                    // _steps is filled only by LoadProcedure, which also creates the default
                    // procedure, so Procedure exists whenever this branch runs.
                    if(_steps.Count >0)
                    {
                        ExpandProcedure();
                        _resultsFile.Procedure.Summary = _summaryBuilder.ToString();
                    }

                }
                else
                {
                    // The HRESULT -2147287008 gets the sharing-violation message; any other
                    // failure code is shown in hexadecimal two's complement, for example
                    // -2147287038 as 80030002.
                    string msg = result == -2147287008 ? Resources.FileSharingViolation : string.Format(CultureInfo.CurrentCulture, Resources.FileLoadError, result.ToString("X"));
                    Trace.WriteLine(msg);
                    throw new InvalidOperationException(msg);
                }
            }
            else
            {
                string msg = Resources.FileNotRAResults;
                Trace.WriteLine(msg);
                throw new InvalidOperationException(msg);
            }
        }

        /// <summary>
        /// Walks one storage level depth first, recursing into child storages, and dispatches each
        /// element by name. Inside a storage named Results, every element except Contents is a zone
        /// stream; elsewhere, Geometry, Sample and Options are loaded, and Contents counts as the
        /// procedure only inside Embedding 1. The name tests also run for child storages, after
        /// their recursion.
        /// </summary>
        private void ProcessStorage(NativeMethods.IStorage storage, [Localizable(false)] string storageName)
        {
            NativeMethods.IEnumSTATSTG storageInfo;
            // The enumerator returned here is released in the finally block below.
            storage.EnumElements(0, IntPtr.Zero, 0, out storageInfo);
            System.Runtime.InteropServices.ComTypes.STATSTG[] statstg = new System.Runtime.InteropServices.ComTypes.STATSTG[1];
            uint num;
            // Local to this storage level: once Sample has been enumerated, a later Options
            // element in the same storage is read as sample options instead of instrument options,
            // so the outcome depends on enumeration order.
            bool skipOptionsLoad=false;
            try
            {
            do
            {
                // Fetches one element per call; num becomes 0 when the enumeration is exhausted,
                // which also ends the loop.
                storageInfo.Next(1, statstg, out num);
                if (num != 0)
                {
                    if (statstg[0].type == (int) STGTY.STGTY_STORAGE) // a storage?
                    {
                        NativeMethods.IStorage childStorage;
                        // A child storage that cannot be opened aborts the whole load, whereas a
                        // stream that fails to open is skipped without error by its loader.
                        int hr = storage.OpenStorage(statstg[0].pwcsName, null, (uint) (NativeMethods.STGM.SHARE_EXCLUSIVE), IntPtr.Zero, 0, out childStorage);
                        if (hr == 0)
                        {
                            try
                            {
                                // The child's name is passed on so that its own elements are
                                // dispatched by the parent-specific rules for Results and
                                // Embedding 1.
                                ProcessStorage(childStorage, statstg[0].pwcsName);
                            }
                            finally
                            {
                                Marshal.ReleaseComObject(childStorage);
                            }
                        }
                        else
                        {
                            string msg = string.Format(CultureInfo.CurrentCulture, Resources.FileFailOpenStorage, statstg[0].pwcsName);
                            Trace.WriteLine(msg);
                            throw new InvalidOperationException(msg);
                        }

                    }

                    // Inside Results, each element other than Contents is handed to LoadResults as
                    // one zone.
                    if (storageName == "Results") 
                    {
                        if(statstg[0].pwcsName != "Contents")
                        {
                            LoadResults(storage, statstg[0].pwcsName);
                        }
                    }
                    else
                    {
                        if (statstg[0].pwcsName == "Geometry") // found geometry!
                        {
                            LoadGeometry(storage);
                        }
                        else
                        {
                            if (statstg[0].pwcsName == "Sample") // found sample!
                            {
                                LoadSample(storage);
                                skipOptionsLoad = true;
                            }
                            else
                            {
                                if (statstg[0].pwcsName == "Options") // found options!
                                {
                                    if (skipOptionsLoad)
                                    {
                                        LoadSampleOptions(storage);
                                    }
                                    else
                                    {
                                        LoadOptions(storage);
                                    }
                                }
                                else
                                {
                                    // The procedure Contents stream is recognised only when its
                                    // parent storage is named Embedding 1.
                                    if (storageName == "Embedding 1" && statstg[0].pwcsName == "Contents") // found procedure!
                                    {
                                        LoadProcedure(storage);
                                    }
                                }
                            }
                        }

                    }
                }
            } while (num != 0);
            }
            finally
            {
                Marshal.ReleaseComObject(storageInfo);
            }
        }

        /// <summary>
        /// Reads one zone stream: an Int32 version, an Int16 step number and a BSTR name, then the
        /// fields added by later versions, then the result arrays. For example, version 3 reads the
        /// start time and procedure type but neither the termination reason nor the parameter map.
        /// Versions 1 and 2 leave ProcedureType at 0, which ConvertRaProcedureType maps to Flow.
        /// </summary>
        private void LoadResults(NativeMethods.IStorage storage, string streamName)
        {
            IStream pstm;
            int hr = storage.OpenStream(streamName, IntPtr.Zero, (uint) (NativeMethods.STGM.SHARE_EXCLUSIVE), 0, out pstm);
            // A stream that cannot be opened is skipped without an error, and no zone definition
            // is queued for it.
            if (hr == 0 && pstm != null)
            {
                try
                {
                ResultsDefinition zone = new ResultsDefinition();
                zone.Version = ReadInt32(pstm);
                Trace.WriteLine("Definition version " + zone.Version);
                zone.StepNumber = ReadInt16(pstm);
                zone.Name = ReadBstr(pstm);
                if (zone.Version > 1)
                {
                    zone.ElapseTimeAtStart = ReadInt32(pstm);
                    if (zone.Version > 2)
                    {
                        zone.ProcedureType = ReadInt16(pstm);
                        if(zone.Version > 3)
                        {
                            zone.StepTerminationReason = ReadInt16(pstm);

                            if(zone.Version > 4)
                            {
                                zone.ParameterMap = ReadParameterMap(pstm);
                            }                            
                        }
                    }
                }
                zone.Results = ReadResultsArrays(pstm);
                Trace.WriteLine("ResultsCount " + zone.Results.Count);
                // Zone definitions are queued in enumeration order and turned into file zones
                // later, by AddZones.
                _zoneDefinitions.Add(zone);
                }
                finally
                {
                    Marshal.ReleaseComObject(pstm);
                }
            }
        }

        /// <summary>
        /// Creates one file zone per queued definition. Procedure and ramp type come from
        /// ConvertRaProcedureType, which needs the step list from the procedure stream. Variables
        /// are added from the arrays only for zones of unknown type; for other types, an array is
        /// stored only if the zone's matrix already has that variable. The matrix gets as many
        /// points as the longest array, and shorter arrays leave the remaining points unwritten.
        /// </summary>
        private void AddZones()
        {
            foreach (var zoneDefinition in _zoneDefinitions)
            {
                int rampType;
                // The zone is created with time and temperature variables by default, and its ramp
                // type comes back through the out parameter.
                var zone = _resultsFile.AddZone(ConvertRaProcedureType(zoneDefinition.ProcedureType, zoneDefinition.StepNumber, out rampType), AddDefaultVariables.TimeAndTemperature, false, false, false, false);
                zone.Name = zoneDefinition.Name;

                // ElapseTimeAtStart is stored as the run time at start; it stays 0 for stream
                // versions below 2, as the termination reason does below version 4.
                zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].SetValue(zoneDefinition.ElapseTimeAtStart);
                zone.RampType = rampType;
                zone.ScalarPool[ARScalarIds.StepTermination].SetValue(zoneDefinition.StepTerminationReason);

                // add variables
                if (zone.ProcedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Unknown)
                {
                    
                    foreach (var resultsArray in zoneDefinition.Results)
                    {
                        var variableId = GetVariableId(resultsArray.Header.Variable);
                        if (variableId != Guid.Empty)
                        {
                            if (!zone.Matrix.ContainsVariable(variableId))
                            {
                                zone.Matrix.AddVariable(variableId);
                            }
                        }
                    }
                }

                // For arrays of 5, 12 and 8 values, maxCount becomes 12, so the matrix receives 12
                // points.
                var maxCount = 0;
                foreach (var resultsArray in zoneDefinition.Results)
                {
                    if (resultsArray.Header.Count > maxCount)
                    {
                        maxCount = resultsArray.Header.Count;
                    }
                }

                if (maxCount > 0)
                {
                    zone.Matrix.AddPoint(maxCount);
                    foreach (var resultsArray in zoneDefinition.Results)
                    {
                        var variableId = GetVariableId(resultsArray.Header.Variable);
                        if (variableId != Guid.Empty)
                        {
                            if (zone.Matrix.ContainsVariable(variableId))
                            {
                                // Gap values are scaled by 1e-06, like the geometry gaps, and
                                // angular frequency by 2π, so a stored 1.5 becomes about 9.42;
                                // other variables are copied as stored.
                                var scale = 1d;
                                if (variableId == VariableConstants.Gap)
                                {
                                    scale = 1e-06;
                                }
                                else if (variableId == VariableConstants.AngularFrequency)
                                {
                                    scale = 2.0d * Math.PI;
                                }

                                var positionAtVariable = zone.Matrix.GetVariableIndex(variableId);
                                for (var i = 0; i < resultsArray.Header.Count; i++)
                                {
                                    // These two states are compared for equality, not as bits. A
                                    // flag of exactly CalculateFailed stores NaN, and exactly
                                    // InvalidPoint marks the whole point invalid. A flag that
                                    // combines CalculateFailed with another bit falls to the last
                                    // branch, which stores the value and carries CalculateFailed
                                    // in its converted flags.
                                    if (resultsArray.ValueFlags[i] == (int)RheologyAdvantageDefinitions.RaResultValueState.CalculateFailed)
                                    {
                                        zone.Matrix.SetValue(positionAtVariable, i, double.NaN, FromExperiment.Yes);
                                    }
                                    else if (resultsArray.ValueFlags[i] == (int)RheologyAdvantageDefinitions.RaResultValueState.InvalidPoint)
                                    {
                                        zone.Matrix.SetPointInvalid(i);
                                    }
                                    else
                                    {
                                        zone.Matrix.SetValue(positionAtVariable, i, resultsArray.Values[i] * scale, FromExperiment.Yes);
                                        zone.Matrix.SetValueFlag(positionAtVariable, i, ConvertRaValueFlagToTrios((RheologyAdvantageDefinitions.RaResultValueState)resultsArray.ValueFlags[i]));
                                    }
                                }
                            }
                            else
                            {
                                Trace.WriteLine("Variable not present " + variableId);
                            }
                        }
                        else
                        {
                            // Arrays whose variable number is not in VariableDefinitions are only
                            // traced, and their values are dropped.
                            Trace.WriteLine("Variable id not found " + resultsArray.Header.Variable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creep start and recovery scalars are set before each zone's matrix adds its available
        /// calculated variables.
        /// </summary>
        private void UpdateZones()
        {
            UpdateCreepZones();

            for (int i = 0; i < _resultsFile.Count; i++)
            {
                _resultsFile[i].Matrix.AddAvailableCalculatedVariables();
            }
        }

        /// <summary>
        /// Fills start and recovery scalars for creep zones. Each creep zone with points takes its
        /// first displacement as DisplacementAtStart. When its first torque is zero, the nearest
        /// earlier creep zone with points and a non-zero first torque supplies the recovery torque
        /// from its last point, and this zone's first gap and displacement become the recovery gap
        /// and displacement. Zones of other types are never searched.
        /// </summary>
        private void UpdateCreepZones()
        {
            List<Int32> creepZones = new List<int>();
            for (int i = 0; i < _resultsFile.Count; i++)
            {
                if (_resultsFile[i].ProcedureType == ProcedureType.Step && _resultsFile[i].RampType == (int)StepRampType.Creep)
                {
                    creepZones.Add(i);
                }
            }

            if (creepZones.Count > 0)
            {
                for (int i = 0; i < creepZones.Count; i++)
                {
                    var zone = _resultsFile[creepZones[i]];
                    if (zone.Matrix.PointCount > 0)
                    {
                        zone.ScalarPool[ScalarIds.DisplacementAtStart].SetValue(zone.Matrix.GetDouble(VariableConstants.Displacement, 0));
                        var torque = zone.Matrix.GetDouble(VariableConstants.Torque, 0);
                        if (DoubleRange.IsValueZero(torque))
                        {
                            // Example: creep zones A then B, where A's torque starts at 10 and
                            // ends at 9.8 and B's starts at 0; B gets recovery torque 9.8. If no
                            // earlier creep zone qualifies, no recovery scalars are set.
                            for (int j = i - 1; j >= 0; j--)
                            {
                                var prevZone = _resultsFile[creepZones[j]];
                                if (prevZone.Matrix.PointCount > 0)
                                {
                                    var prevTorque = prevZone.Matrix.GetDouble(VariableConstants.Torque, 0);
                                    if (!DoubleRange.IsValueZero(prevTorque))
                                    {
                                        zone.ScalarPool[ScalarIds.RecoveryTorque].SetValue(prevZone.Matrix.GetDouble(VariableConstants.Torque,
                                            prevZone.Matrix.PointCount - 1));
                                        zone.ScalarPool[ScalarIds.RecoveryGap].SetValue(zone.Matrix.GetDouble(VariableConstants.Gap, 0));
                                        zone.ScalarPool[ScalarIds.RecoveryDisplacement]
                                            .SetValue(zone.Matrix.GetDouble(VariableConstants.Displacement, 0));
                                        Trace.WriteLine(string.Format("Recovery torque {0}, gap {1}, displ {2}", zone.ScalarPool[ScalarIds.RecoveryTorque], zone.ScalarPool[ScalarIds.RecoveryGap], zone.ScalarPool[ScalarIds.RecoveryDisplacement]));
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Translates the state bits one by one; BelowThreshold also maps to CloseToLimits, so
        /// BelowThreshold plus NotMatchStep gives CloseToLimits | NotMatchStep, and a state with
        /// none of these bits gives None.
        /// </summary>
        private static ResultsValueStoredFlags ConvertRaValueFlagToTrios(RheologyAdvantageDefinitions.RaResultValueState flag)
        {
            ResultsValueStoredFlags stored = ResultsValueStoredFlags.None;
            if ((flag & RheologyAdvantageDefinitions.RaResultValueState.CloseToLimits) != 0)
            {
                stored |= ResultsValueStoredFlags.CloseToLimits;
            }
            if ((flag & RheologyAdvantageDefinitions.RaResultValueState.NotMatchStep) != 0)
            {
                stored |= ResultsValueStoredFlags.NotMatchStep;
            }
            if ((flag & RheologyAdvantageDefinitions.RaResultValueState.CalculateFailed) != 0)
            {
                stored |= ResultsValueStoredFlags.CalculateFailed;
            }
            if ((flag & RheologyAdvantageDefinitions.RaResultValueState.InvalidCalculation) != 0)
            {
                stored |= ResultsValueStoredFlags.InvalidCalculation;
            }
            if ((flag & RheologyAdvantageDefinitions.RaResultValueState.BelowThreshold) != 0)
            {
                stored |= ResultsValueStoredFlags.CloseToLimits;
            }

            return stored;
        }

        /// <summary>
        /// Maps the stored zone procedure code: -1 and 0 mean flow and 2 means oscillation, both
        /// taking the ramp type of the matching step; 1 is creep and 51 is stress relaxation, both
        /// as Step with a fixed ramp. Any other code gives Unknown with ramp type 0, which makes
        /// AddZones add variables from the arrays.
        /// </summary>
        private ProcedureType ConvertRaProcedureType(int raProcedureType, int stepNumber, out int rampType)
        {
            ProcedureType result = ProcedureType.Unknown ;
            rampType = 0;
            switch (raProcedureType)
            {
                case -1:
                case 0:
                    result = ProcedureType.Flow;
                    rampType = GetRampTypeFromStep(stepNumber, result);
                    break;
                case 1:
                    rampType = (int)StepRampType.Creep;
                    result = ProcedureType.Step;
                    break;
                case 2:
                    result = ProcedureType.Oscillation;
                    rampType = GetRampTypeFromStep(stepNumber, result);
                    break;
                case 51:
                    rampType = (int)StepRampType.StressRelaxation;
                    result = ProcedureType.Step;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Uses the zone's step number as a zero-based index into the loaded steps; returns 0 when
        /// the index is past the end or the step there has a different procedure type. Example: for
        /// a flow zone with step number 2, and three loaded steps whose third is a flow step, the
        /// result is that step's ramp type.
        /// </summary>
        private int GetRampTypeFromStep(int stepNumber, ProcedureType procedureType)
        {
            int rampType = 0;
            if (stepNumber < _steps.Count)
            {
                if (_steps[stepNumber].ProcedureType == procedureType)
                {
                    rampType = _steps[stepNumber].RampType;
                }
            }

            return rampType;
        }

        /// <summary>
        /// Linear scan of VariableDefinitions; the first entry with the number wins, and Guid.Empty
        /// means unmapped.
        /// </summary>
        private static Guid GetVariableId(int variableNumber)
        {
            var triosId = Guid.Empty;
            foreach (var variableDefinition in VariableDefinitions)
            {
                if(variableNumber == variableDefinition.RaVariableId)
                {
                    triosId = variableDefinition.TriosVariableId;
                    break;
                }
            }

            return triosId;
        }

        /// <summary>
        /// Reads an 8-byte header (version, count) and then count entries of 10 bytes each (Int16
        /// number, double value), reusing one 20-byte buffer. The count is first bounded by the
        /// stream size, so a negative or oversized count throws EndOfStreamException before any
        /// entry is read.
        /// </summary>
        private static ParameterMap ReadParameterMap(IStream stream)
        {
            var map = new ParameterMap();
            ParameterMapHeader header = new ParameterMapHeader();
            byte[] dataBuffer = new byte[20];
            stream.Read(dataBuffer, Marshal.SizeOf(header), IntPtr.Zero);
            using (var memStream = new MemoryStream(dataBuffer))
            {
                using (var reader = new BinaryReader(memStream))
                {
                    header.Version = reader.ReadInt32();
                    header.Count = reader.ReadInt32();
                    CheckedLength(stream, header.Count);
                    map.Header = header;
                    Trace.WriteLine("Parameter count " + header.Count + " version " + header.Version);
                    for (Int32 i = 0; i < header.Count; i++)
                    {
                        ParameterMapEntry entry = new ParameterMapEntry();
                        stream.Read(dataBuffer, Marshal.SizeOf(entry), IntPtr.Zero);
                        // Each entry overwrites the start of the shared buffer, so the reader is
                        // rewound to offset 0 before decoding it.
                        memStream.Seek(0, SeekOrigin.Begin);
                        entry.ParameterNumber = reader.ReadInt16();
                        entry.Value = reader.ReadDouble();
                        Trace.WriteLine("Param "  + entry.ParameterNumber + " value " + entry.Value);

                        map.Entries.Add(entry);
                    }
                }
            }

            return map;
        }

        /// <summary>
        /// Reads the 4 bytes of an Int32 into a scratch buffer and decodes them little-endian from
        /// offset 0. The other scalar readers below follow the same pattern with their own sizes,
        /// and the buffer is larger than any of them needs.
        /// </summary>
        private static int ReadInt32(IStream stream)
        {
            Int32 readData = 0;
            byte[] dataBuffer = new byte[20];
            stream.Read(dataBuffer, Marshal.SizeOf(readData), IntPtr.Zero);
            using (MemoryStream memStm = new MemoryStream(dataBuffer))
            {
                using (BinaryReader reader = new BinaryReader(memStm))
                {
                    readData = reader.ReadInt32();
                }
            }

            return readData;
        }

        /// <summary>
        /// Same pattern as ReadInt32 with 2 bytes; used for step numbers, dimension counts, variant
        /// types and version words.
        /// </summary>
        private static Int16 ReadInt16(IStream stream)
        {
            Int16 readData = 0;
            byte[] dataBuffer = new byte[20];
            stream.Read(dataBuffer, Marshal.SizeOf(readData), IntPtr.Zero);
            using (MemoryStream memStm = new MemoryStream(dataBuffer))
            {
                using (BinaryReader reader = new BinaryReader(memStm))
                {
                    readData = reader.ReadInt16();
                }
            }

            return readData;
        }

        /// <summary>
        /// Reads 2 bytes unsigned, so the class tags and the procedure marker compare against their
        /// 0x8000-range constants without sign extension.
        /// </summary>
        private static UInt16 ReadUInt16(IStream stream)
        {
            UInt16 readData = 0;
            byte[] dataBuffer = new byte[20];
            stream.Read(dataBuffer, Marshal.SizeOf(readData), IntPtr.Zero);
            using (MemoryStream memStm = new MemoryStream(dataBuffer))
            {
                using (BinaryReader reader = new BinaryReader(memStm))
                {
                    readData = reader.ReadUInt16();
                }
            }

            return readData;
        }

        /// <summary>
        /// Reads 4 bytes unsigned; used for the class index that follows BigObjectTag.
        /// </summary>
        private static UInt32 ReadUInt32(IStream stream)
        {
            UInt32 readData = 0;
            byte[] dataBuffer = new byte[20];
            stream.Read(dataBuffer, Marshal.SizeOf(readData), IntPtr.Zero);
            using (MemoryStream memStm = new MemoryStream(dataBuffer))
            {
                using (BinaryReader reader = new BinaryReader(memStm))
                {
                    readData = reader.ReadUInt32();
                }
            }

            return readData;
        }

        /// <summary>
        /// Reads a length-prefixed UTF-16LE string: an Int32 byte count, bounded by CheckedLength,
        /// then that many bytes, assembled two at a time with the low byte first. NUL characters
        /// are dropped wherever they occur, and an odd trailing byte is ignored. Example: count 6
        /// with bytes 41 00 42 00 00 00 gives "AB"; count 0 gives an empty string.
        /// </summary>
        private static string ReadBstr(IStream stream)
        {
            StringBuilder sb = new StringBuilder();

            Int32 readData = 0;
            byte[] dataBuffer = new byte[20];
            stream.Read(dataBuffer, Marshal.SizeOf(readData), IntPtr.Zero);
            using (MemoryStream memStm = new MemoryStream(dataBuffer))
            {
                using (BinaryReader reader = new BinaryReader(memStm))
                {
                    readData = reader.ReadInt32();
                    dataBuffer = new byte[CheckedLength(stream, readData)];
                    stream.Read(dataBuffer, readData, IntPtr.Zero);
                    for (int i = 0; i < readData / 2; i++) // note readData is byte count so for unicode string half the bytes
                    {
                        // assemble into 16 bit
                        var lsb = dataBuffer[i * 2];
                        var msb = dataBuffer[i * 2 + 1];

                        if (lsb != 0 || msb != 0) // is it not a null?
                        {
                            var value = lsb | (msb << 8);

                            var c = (char) value;
                            sb.Append(c);
                        }
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Validates a count before it sizes a buffer or drives a loop: values below 0, above the
        /// stream's total size (taken from Stat with flag 1, so no name is returned) or above
        /// int.MaxValue throw EndOfStreamException. The bound is the whole stream size, not the
        /// bytes remaining. Example: 100 in a 64-byte stream throws, and 40 returns 40.
        /// </summary>
        private static int CheckedLength(IStream stream, long byteCount)
        {
            System.Runtime.InteropServices.ComTypes.STATSTG stat;
            stream.Stat(out stat, 1);
            if (byteCount < 0 || byteCount > stat.cbSize || byteCount > int.MaxValue)
            {
                throw new EndOfStreamException();
            }

            return (int) byteCount;
        }

        /// <summary>
        /// Decodes the class prefix of a serialized object and returns its class name. A new-class
        /// tag is followed by an Int16 that is skipped, an Int16 length and that many single-byte
        /// characters, and the name is registered in _classNames. Any other tag is an index into
        /// _classNames with bit 31 cleared. An index past the end reuses the last known name and
        /// pads the list up to it; with an empty list the result is the empty string.
        /// </summary>
        private string ReadClassInfo(IStream stream)
        {

            var className = string.Empty;
            UInt16 schema = ReadUInt16(stream);

            UInt32 classIndex;
            if (schema == BigObjectTag)
            {
                classIndex = ReadUInt32(stream);
            }
            else
            {
                // Moves bit 15 of the 16-bit tag to bit 31 and keeps the low 15 bits; for example
                // 0x8003 gives 0x80000003, and the mask below turns that back into index 3.
                classIndex = (UInt32) (schema & ClassTag) << 16 | (UInt32) (schema & ~ClassTag);
            }


            if (schema == NewClassTag)
            {
                ReadInt16(stream);
                var len = ReadInt16(stream);
                // The name length is bounded by the stream size before the buffer is allocated.
                byte[] dataBuffer = new byte[CheckedLength(stream, len)];
                stream.Read(dataBuffer, len, IntPtr.Zero);
                StringBuilder sb = new StringBuilder();
                for (var i = 0; i < len; i++)
                {
                    sb.Append((char) dataBuffer[i]);
                }

                className = sb.ToString();
                // The name is appended twice, so each new class occupies two consecutive positions
                // in the list.
                _classNames.Add(className);
                _classNames.Add(className);
            }
            else
            {
                // object is tagged
                var index = classIndex & (UInt32) 0x7FFFFFFF; // strip bit 31 and signal next time required no read!
                if (index < _classNames.Count)
                {
                    className = _classNames[(int) index];
                }
                else if (index >= _classNames.Count && _classNames.Count > 0)
                {
                    className = _classNames[_classNames.Count - 1];
                    // Example: with names at positions 0 to 3 and index 6, the name at position 3
                    // is returned and also stored at positions 4, 5 and 6.
                    while (_classNames.Count < index + 1)
                    {
                        _classNames.Add(className);
                    }
                }
            }
            return className;
        }

        /// <summary>
        /// Reads 8 bytes as a little-endian IEEE double; used for sample density and VT_R8 values.
        /// </summary>
        private static double ReadDouble(IStream stream)
        {
            double readData = 0;
            byte[] dataBuffer = new byte[20];
            stream.Read(dataBuffer, Marshal.SizeOf(readData), IntPtr.Zero);
            using (MemoryStream memStm = new MemoryStream(dataBuffer))
            {
                using (BinaryReader reader = new BinaryReader(memStm))
                {

                    readData = reader.ReadDouble();
                }
            }

            return readData;
        }

        /// <summary>
        /// Reads 4 bytes as a little-endian float; used for VT_R4 values, which callers then see as
        /// DoubleValue.
        /// </summary>
        private static Single ReadSingle(IStream stream)
        {
            Single readData = 0f;
            byte[] dataBuffer = new byte[20];
            stream.Read(dataBuffer, Marshal.SizeOf(readData), IntPtr.Zero);
            using (MemoryStream memStm = new MemoryStream(dataBuffer))
            {
                using (BinaryReader reader = new BinaryReader(memStm))
                {

                    readData = reader.ReadSingle();
                }
            }

            return readData;
        }

        /// <summary>
        /// Reads valueCount doubles as one block of valueCount × 8 bytes; the product is formed as
        /// a long before the bound check, so a negative or very large count throws instead of
        /// overflowing. Example: 3 values read 24 bytes.
        /// </summary>
        private static List<double> ReadValues(IStream stream, int valueCount)
        {
            List<double> values = new List<double>();
            byte[] dataBuffer = new byte[CheckedLength(stream, (long) valueCount * 8)];
            stream.Read(dataBuffer, valueCount * 8, IntPtr.Zero);
            using (MemoryStream memStm = new MemoryStream(dataBuffer))
            {
                using (BinaryReader reader = new BinaryReader(memStm))
                {
                    for (Int32 i = 0; i < valueCount; i++)
                    {
                        double value = reader.ReadDouble();
                        values.Add(value);
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Moves the stream position forward relative to its current position, to pass over step
        /// data that this loader does not decode.
        /// </summary>
        private static void SkipBytes(IStream stream, int countToSkip)
        {
            stream.Seek(countToSkip, (int) System.IO.SeekOrigin.Current, IntPtr.Zero);
        }

        /// <summary>
        /// Reads an Int32 array count, then for each array a 12-byte header, Count one-byte value
        /// states and Count four-byte floats. Example: Count 3 consumes 12 + 3 + 12 = 27 bytes. The
        /// array count and each point count are bounded by CheckedLength before any buffer is
        /// allocated.
        /// </summary>
        private List<ResultsArray> ReadResultsArrays(IStream stream)
        {
            List<ResultsArray> results = new List<ResultsArray>();
            int resultsCount = ReadInt32(stream);
            CheckedLength(stream, resultsCount);
            for(int i=0; i<resultsCount; i++)
            {
                ResultsArrayHeader header = ReadResultsArrayHeader(stream);
                ResultsArray result = new ResultsArray();
                result.Header = header;
                byte[] dataBuffer = new byte[CheckedLength(stream, header.Count)];
                stream.Read(dataBuffer, header.Count, IntPtr.Zero);
                using (MemoryStream memStm = new MemoryStream(dataBuffer))
                {
                    using (BinaryReader reader = new BinaryReader(memStm))
                    {
                        for (Int32 j = 0; j < header.Count; j++)
                        {
                            byte value = reader.ReadByte();
                            // Each state is a single byte widened to short, so only the low eight
                            // state bits can appear.
                            result.ValueFlags.Add(value);
                        }
                    }
                }
                
                // now the floats
                dataBuffer = new byte[CheckedLength(stream, (long) header.Count * 4)];
                stream.Read(dataBuffer, header.Count * 4, IntPtr.Zero);
                using (MemoryStream memStm = new MemoryStream(dataBuffer))
                {
                    using (BinaryReader reader = new BinaryReader(memStm))
                    {
                        for (Int32 j = 0; j < header.Count; j++)
                        {
                            float value = reader.ReadSingle();
                            result.Values.Add(value);
                        }
                    }
                }

                results.Add(result);
            }

            return results;
        }

        /// <summary>
        /// Reads the 12-byte packed header into a scratch buffer and decodes the four fields in
        /// declaration order.
        /// </summary>
        private static ResultsArrayHeader ReadResultsArrayHeader(IStream stream)
        {
            ResultsArrayHeader header = new ResultsArrayHeader();
            byte[] dataBuffer = new byte[200];
            stream.Read(dataBuffer, Marshal.SizeOf(header), IntPtr.Zero);
            using (MemoryStream memStm = new MemoryStream(dataBuffer))
            {
                using (BinaryReader reader = new BinaryReader(memStm))
                {
                    header.Variable = reader.ReadInt16();
                    header.Version = reader.ReadInt32();
                    header.Flags = reader.ReadInt16();
                    header.Count = reader.ReadInt32();
                }
            }

            return header;
        }

        /// <summary>
        /// Reads the Geometry stream: version, Int16 geometry type, name, notes, model number,
        /// model subtype, an Int16 dimension count with that many doubles, then a fixed block of
        /// eight doubles. The type chooses a factory method, and the trailing block fills backoff,
        /// inertia, compliance, disposability and gap temperature compensation. An unknown type
        /// throws; a stream that cannot be opened leaves the file without geometry, so no zones are
        /// built.
        /// </summary>
        private void LoadGeometry(NativeMethods.IStorage storage)
        {
            IStream pstm;
            int hr = storage.OpenStream("Geometry", IntPtr.Zero, (uint) (NativeMethods.STGM.SHARE_EXCLUSIVE), 0, out pstm);
            if (hr == 0)
            {
                try
                {
                Int32 version = ReadInt32(pstm);

                Int16 geometryType = ReadInt16(pstm);

                string name = ReadBstr(pstm);

                string notes = ReadBstr(pstm);

                Int16 modelNumber = ReadInt16(pstm);

                Int16 modelSubtype = ReadInt16(pstm);

                Int16 dimensionCount = ReadInt16(pstm);

                List<double> dimensions = ReadValues(pstm, dimensionCount);

                List<double> values = ReadValues(pstm, 8);
                
                RheologyGeometry geometry = CreateGeometry(geometryType, dimensions) as RheologyGeometry;
                if (geometry != null)
                {
                    geometry.Name = name;
                    geometry.Notes = notes;

                    GeometryWithMaterial geometryWithMaterial = geometry as GeometryWithMaterial;
                    if (geometryWithMaterial != null)
                    {
                        // For geometries that carry a material, the model subtype is stored in the
                        // material's scalar.
                        geometry.SetMiscellaneous(geometryWithMaterial.MaterialDefinition.ScalarId, modelSubtype);
                    }
                    // Backoff distance is scaled by 1e-06, like the gaps, so a stored 1000 becomes
                    // 0.001.
                    geometry.BackoffDistance = values[BackoffDistanceOffset] * 1e-06;
                    geometry.Inertia = values[InertiaOffset];
                    geometry.Compliance = values[ComplianceOffset];
                    geometry.GapTemperatureCompensation = values[GapTemperatureCompensationOffset];
                    geometry.Disposable = !DoubleRange.IsValueZero(values[IsDisposableOffset]);
                    geometry.StressConstantFactor = 1;

                    _resultsFile.SetGeometry(geometry);
                }
                else
                {
                    string msg = Resources.FileHasUnknownGeometry;
                    Trace.WriteLine(msg);
                    throw new InvalidOperationException(msg);
                }
                }
                finally
                {
                    Marshal.ReleaseComObject(pstm);
                }
            }


        }



        /// <summary>
        /// Maps the stored geometry type code to a factory method; codes not listed, such as 2,
        /// leave the result null, which LoadGeometry turns into an InvalidOperationException. The
        /// dimensions list must hold every index that the chosen method reads, or the list indexer
        /// throws.
        /// </summary>
        private IGeometry CreateGeometry(Int32 type, List<double> dimensions)
        {
            RheologyGeometry geometry = null;
            switch (type)
            {
                case 0: // cone and plate
                    geometry = CreateConeAndPlate(dimensions, false);
                    break;
                case 1: // din cup and bob
                    geometry = CreateConcentricCylinders(dimensions, ArConcentricCylinders.ArBobType.Din);
                    break;
                case 3: // double wall
                    geometry = CreateDoubleConcentricCylinders(dimensions);
                    break;
                case 4: // parallel plate
                    geometry = CreateParallelPlate(dimensions, false);
                    break;
                case 5: // manual
                    geometry = CreateManualGeometry(dimensions);
                    break;
                case 6: // vane
                    geometry = CreateConcentricCylinders(dimensions, ArConcentricCylinders.ArBobType.Vane);
                    break;
                case 7: // cylindrical sample
                    geometry = CreateSolidSampleCylindrical(dimensions);
                    break;
                case 8: // linear sample
                    geometry = CreateSolidSampleRectangular(dimensions);
                    break;
                case 9: // etc parallel plate
                    geometry = CreateParallelPlate(dimensions, true);
                    break;
                case 10: // recessed cylinders
                    geometry = CreateConcentricCylinders(dimensions, ArConcentricCylinders.ArBobType.Recessed);
                    break;
                case 11: // etc cone and plate
                    geometry = CreateConeAndPlate(dimensions, true);
                    break;
                case 12: // SubmersionClamps geometry
                   geometry = CreateSolidSampleSubmersionClamps(dimensions);
                    break;
                case 13: // etc Starch cell
                    geometry = CreateStarchCell(dimensions);
                    break;
                case 14: // etc Pressure cell
                    geometry = CreatePressureCell(dimensions);
                    break;
                case 15: // Extension fixture
                    geometry = CreateExtensional(dimensions);
                    break;
            }

            return geometry;
        }

        /// <summary>
        /// Dimensions: [0] angle, [1] diameter, [2] gap scaled by 1e-06, so a stored 52 becomes
        /// 5.2e-05; isEtc selects the ETC environmental system, otherwise EHD.
        /// </summary>
        private static RheologyGeometry CreateConeAndPlate(List<double> dimensions, bool isEtc)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArConeAndPlate geometry = factory.Create(GeometryType.ConeAndPlate) as ArConeAndPlate;
            CheckParameter.ForAsFailure(geometry, null);
            if (geometry != null)
            {
                geometry.Angle = dimensions[0];
                geometry.Diameter = dimensions[1];
                geometry.Gap = dimensions[2] * 1e-06;

                if (isEtc)
                {
                    geometry.InstrumentEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToPlateGeometryEnvironmentalSystem(InstrumentEnvironmentalSystems.ETC);
                }
                else
                {
                    geometry.InstrumentEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToPlateGeometryEnvironmentalSystem(InstrumentEnvironmentalSystems.EHD);
                }
            }

            return geometry;
        }

        /// <summary>
        /// Dimensions: [0] diameter and [1] gap scaled by 1e-06; the environmental system is chosen
        /// as for the cone.
        /// </summary>
        private static RheologyGeometry CreateParallelPlate(List<double> dimensions, bool isEtc)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArParallelPlate geometry = factory.Create(GeometryType.ParallelPlate) as ArParallelPlate;
            CheckParameter.ForAsFailure(geometry, null);

            if (geometry != null)
            {
                geometry.Diameter = dimensions[0];
                geometry.Gap = dimensions[1] * 1e-06;
                if (isEtc)
                {
                    geometry.InstrumentEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToPlateGeometryEnvironmentalSystem(InstrumentEnvironmentalSystems.ETC);
                }
                else
                {
                    geometry.InstrumentEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToPlateGeometryEnvironmentalSystem(InstrumentEnvironmentalSystems.EHD);
                }
            }

            return geometry;
        }

        /// <summary>
        /// The first two dimensions are doubled to give diameters, so stored 15 and 14 become cup
        /// 30 and bob 28; [2] is the bob length and [3] the gap, scaled by 1e-06. Shared by the
        /// DIN, vane and recessed types, which differ only in bob type.
        /// </summary>
        private static RheologyGeometry CreateConcentricCylinders(List<double> dimensions, ArConcentricCylinders.ArBobType bobType)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArConcentricCylinders geometry = factory.Create(GeometryType.Couette) as ArConcentricCylinders;
            CheckParameter.ForAsFailure(geometry, null);
            if (geometry != null)
            {
                geometry.CupDiameter = dimensions[0] * 2;
                geometry.BobDiameter = dimensions[1] * 2;
                geometry.BobLength = dimensions[2];
                geometry.Gap = dimensions[3] * 1e-06;
                geometry.LocalBobType = bobType;
            }

            return geometry;
        }

        /// <summary>
        /// The inside cup comes from [2], the inside bob from [1] and the outside bob from [0],
        /// each doubled; the outside cup is the outside bob plus the inside bob minus the inside
        /// cup. Example: [0]=20, [1]=15, [2]=14 gives 28, 30, 40 and 40 + (30 - 28) = 42. [3] is
        /// the bob length and [4] the gap, scaled by 1e-06.
        /// </summary>
        private static RheologyGeometry CreateDoubleConcentricCylinders(List<double> dimensions)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArDoubleConcentricCylinders geometry = factory.Create(GeometryType.DoubleWallCouette) as ArDoubleConcentricCylinders;
            CheckParameter.ForAsFailure(geometry, null);
            if(geometry != null)
            {
                geometry.InsideCupDiameter = dimensions[2] * 2;
                geometry.InsideBobDiameter = dimensions[1] * 2;
                // Diameter of outer
                geometry.OutsideBobDiameter = dimensions[0] * 2;
                geometry.OutsideCupDiameter = geometry.OutsideBobDiameter + (geometry.InsideBobDiameter - geometry.InsideCupDiameter);
                geometry.Gap = dimensions[4] * 1e-06;
                geometry.BobLength = dimensions[3];
            }

            return geometry;
        }

        /// <summary>
        /// Strain and stress constants come from [0] and [1]; [2] is skipped, and [3] and [4] give
        /// the fluid density and normal force factors, so at least five dimensions are needed.
        /// </summary>
        private static RheologyGeometry CreateManualGeometry(List<double> dimensions)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArManualGeometry geometry = factory.Create(GeometryType.Manual) as ArManualGeometry;
            CheckParameter.ForAsFailure(geometry, null);

            if (geometry != null)
            {
                geometry.StrainConstant = dimensions[0];
                geometry.StressConstant = dimensions[1];
                geometry.FluidDensityFactor = dimensions[3];
                geometry.NormalForceFactor = dimensions[4];
            }

            return geometry;
        }

        /// <summary>
        /// Thickness, width and length come from the first three dimensions, unscaled.
        /// </summary>
        private static RheologyGeometry CreateSolidSampleRectangular(List<double> dimensions)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArSolidSampleRectangular geometry = factory.Create(GeometryType.SolidSampleRectangular) as ArSolidSampleRectangular;
            CheckParameter.ForAsFailure(geometry, null);

            if (geometry != null)
            {
                geometry.Thickness = dimensions[0];
                geometry.Width = dimensions[1];
                geometry.Length = dimensions[2];
            }

            return geometry;
        }

        /// <summary>
        /// Same layout as the rectangular sample: thickness, width and length from the first three
        /// dimensions.
        /// </summary>
        private static RheologyGeometry CreateSolidSampleSubmersionClamps(List<double> dimensions)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArSubmersionClamps geometry = factory.Create(GeometryType.SubmersionClampsBathRegistration) as ArSubmersionClamps;
            CheckParameter.ForAsFailure(geometry, null);

            if (geometry != null)
            {
                geometry.Thickness = dimensions[0];
                geometry.Width = dimensions[1];
                geometry.Length = dimensions[2];
            }

            return geometry;
        }

        /// <summary>
        /// Diameter and length come from the first two dimensions, unscaled.
        /// </summary>
        private static RheologyGeometry CreateSolidSampleCylindrical(List<double> dimensions)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArSolidSampleCylindrical geometry = factory.Create(GeometryType.SolidSampleCylindrical) as ArSolidSampleCylindrical;
            CheckParameter.ForAsFailure(geometry, null);

            if (geometry != null)
            {
                geometry.Diameter = dimensions[0];
                geometry.Length = dimensions[1];
            }

            return geometry;
        }

        /// <summary>
        /// Here [0] is the gap, scaled by 1e-06, and [1] the calibration factor.
        /// </summary>
        private static RheologyGeometry CreateStarchCell(List<double> dimensions)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArStarchCell geometry = factory.Create(GeometryType.StarchCell) as ArStarchCell;
            CheckParameter.ForAsFailure(geometry, null);

            if (geometry != null)
            {
                geometry.CalibrationFactor = dimensions[1];
                geometry.Gap = dimensions[0] * 1e-06;
            }

            return geometry;
        }

        /// <summary>
        /// Same layout as the concentric cylinders: doubled radii, bob length and a gap scaled by
        /// 1e-06, with no bob type set.
        /// </summary>
        private static RheologyGeometry CreatePressureCell(List<double> dimensions)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArPressureCell geometry = factory.Create(GeometryType.PressureCell) as ArPressureCell;
            CheckParameter.ForAsFailure(geometry, null);

            if (geometry != null)
            {
                geometry.CupDiameter = dimensions[0] * 2;
                geometry.BobDiameter = dimensions[1] * 2;
                geometry.BobLength = dimensions[2];
                geometry.Gap = dimensions[3] * 1e-06;
            }

            return geometry;
        }

        /// <summary>
        /// Thickness, width and drum diameter come from [0] to [2]; the gap comes from [5], scaled
        /// by 1e-06, so six dimensions are needed.
        /// </summary>
        private static RheologyGeometry CreateExtensional(List<double> dimensions)
        {
            GeometryArFactory factory = new GeometryArFactory(false);
            ArExtensionalFixture geometry = factory.Create(GeometryType.Extensional) as ArExtensionalFixture;
            CheckParameter.ForAsFailure(geometry, null);

            if (geometry != null)
            {
                geometry.Thickness = dimensions[0];
                geometry.Width = dimensions[1];
                geometry.DrumDiameter = dimensions[2];
                geometry.Gap = dimensions[5] * 1e-06;
            }

            return geometry;
        }

        /// <summary>
        /// Creates the default sample and fills its name, notes and density from the Sample stream
        /// (version, two strings, a double); density is set only when the sample is a SampleAr.
        /// </summary>
        private void LoadSample(NativeMethods.IStorage storage)
        {
            IStream pstm;
            int hr = storage.OpenStream("Sample", IntPtr.Zero, (uint)(NativeMethods.STGM.SHARE_EXCLUSIVE), 0, out pstm);
            if (hr == 0)
            {
                try
                {
                _resultsFile.CreateDefaultSample();
                Int32 version = ReadInt32(pstm);

                string name = ReadBstr(pstm);

                string notes = ReadBstr(pstm);

                double density = ReadDouble(pstm);

                _resultsFile.Sample.Name = name;
                _resultsFile.Sample.Notes = notes;

                SampleAr sample = _resultsFile.Sample as SampleAr;
                CheckParameter.ForAsFailure(sample, null);
                if (sample != null)
                {
                    sample.SampleDensity = density;
                }
                }
                finally
                {
                    Marshal.ReleaseComObject(pstm);
                }
            }
        }

        /// <summary>
        /// Reads a version and a parameter list from an Options stream that follows Sample in the
        /// same storage; parameter 4302 becomes the operator, and a non-empty 4303 replaces the
        /// notes set by LoadSample. Other numbers are ignored.
        /// </summary>
        private void LoadSampleOptions(NativeMethods.IStorage storage)
        {
            IStream pstm;
            int hr = storage.OpenStream("Options", IntPtr.Zero, (uint)(NativeMethods.STGM.SHARE_EXCLUSIVE), 0, out pstm);
            if (hr == 0)
            {
                try
                {
                Int32 version = ReadInt32(pstm);

                List<Parameter> parameters = LoadParameters(pstm);

                foreach (Parameter parameter in parameters)
                {
                    switch (parameter.ParameterNumber)
                    {
                        case 4302: // operator
                            _resultsFile.Sample.Operator = parameter.Value.StringValue;
                            break;
                        case 4303: // notes
                            if (parameter.Value.StringValue.Length > 0)
                            {
                                _resultsFile.Sample.Notes = parameter.Value.StringValue;
                            }
                            break;
                    }
                }
                }
                finally
                {
                    Marshal.ReleaseComObject(pstm);
                }
            }
        }

        /// <summary>
        /// Reads an Int32 count, bounded by the stream size, then that many pairs of an Int16
        /// number and a variant, keeping the stored order and any duplicates.
        /// </summary>
        private List<Parameter> LoadParameters(IStream stream)
        {
            List<Parameter> parameters = new List<Parameter>();
            Int32 parameterCount = ReadInt32(stream);
            CheckedLength(stream, parameterCount);
            for (int i = 0; i < parameterCount; i++)
            {
                Int16 paramNumber = ReadInt16(stream);
                Variant value = ReadVariant(stream);
                Parameter parameter = new Parameter() { ParameterNumber = paramNumber, Value = value };
                parameters.Add(parameter);
            }

            return parameters;
        }

        /// <summary>
        /// Creates the default options, reads a version and a parameter list, and sets the
        /// instrument type from it; it then copies inertia, temperature tolerance and three
        /// firmware strings into the options scalars. Other parameter numbers are ignored.
        /// </summary>
        private void LoadOptions(NativeMethods.IStorage storage)
        {
            IStream pstm;
            int hr = storage.OpenStream("Options", IntPtr.Zero, (uint)(NativeMethods.STGM.SHARE_EXCLUSIVE), 0, out pstm);
            if (hr == 0)
            {
                try
                {
                _resultsFile.CreateDefaultOptions();
                Int32 version = ReadInt32(pstm);
                List<Parameter> parameters = LoadParameters(pstm);
                ExtractInstrumentType(parameters);
                foreach (Parameter parameter in parameters)
                {
                    switch (parameter.ParameterNumber)
                    {
                        case 3999: // Inertia Constant
                            _resultsFile.Options.ScalarPool[RheologyScalarIds.InstrumentInertia].SetValue(parameter.Value.DoubleValue );
                            break;
                        case 4072: // Temperature tolerance Constant
                            _resultsFile.Options.ScalarPool[ExperimentAllStepsOptions.TemperatureToleranceScalarId].SetValue(parameter.Value.DoubleValue);
                            break;
                        case 4008: // Instrument configuration file
                            _resultsFile.Options.ScalarPool[ARScalarIds.FirmwareConfigurationVersion].SetValue(parameter.Value.StringValue);
                            break;
                        case 4009: // Instrument parameter file
                            _resultsFile.Options.ScalarPool[ARScalarIds.FirmwareParameterVersion].SetValue(parameter.Value.StringValue);
                            break;
                        case 4007: // Instrument firmware revision
                            _resultsFile.Options.ScalarPool[ArRequiredControl.FirmwareVersionId].SetValue(parameter.Value.StringValue);
                            break;
                    }
                }
                }
                finally
                {
                    Marshal.ReleaseComObject(pstm);
                }
            }
        }

        /// <summary>
        /// Prefers numeric parameter 4032: 3 gives ARG2, 2 or 4 gives ArV3, anything else
        /// ARGeneric. Without it, string parameter 4005 is tried: after a leading AR and trimming,
        /// G2 gives ARG2, and a number gives ArV3 for 2000 and ARGeneric otherwise, so "AR 2000"
        /// yields ArV3 and "AR1500" ARGeneric. The raw 4005 string is then stored as the firmware
        /// instrument type. With neither parameter, the type stays ARGeneric.
        /// </summary>
        private void ExtractInstrumentType(List<Parameter> parameters)
        {
            var instrumentType = InstrumentType.ARGeneric;
            var parameter = FindParameter(4032, parameters); // new parameter which describes the instrument type
            if (parameter != null)
            {
                // DoubleValue is filled for integer variants too, so this works whether 4032 is
                // stored as an integer or as a real.
                switch ((int)parameter.Value.DoubleValue)
                {
                    case 3: // ARG2
                        instrumentType = InstrumentType.ARG2;
                        break;
                    case 2:
                    case 4:
                        instrumentType = InstrumentType.ArV3;
                        break;
                    default:
                        instrumentType = InstrumentType.ARGeneric;
                        break;
                }
            }
            else
            {
                // try the instrument version number
                parameter = FindParameter(4005, parameters);
                if (parameter != null)
                {
                    string instrument = parameter.Value.StringValue;
                    if (instrument.StartsWith("AR") && instrument.Length > 2)
                    {
                        instrument = instrument.Substring(2);
                        instrument = instrument.Trim();
                        if (instrument == "G2")
                        {
                            instrumentType = InstrumentType.ARG2;
                        }
                        else
                        {
                            int id;
                            if (int.TryParse(instrument, out id))
                            {
                                instrumentType = id == 2000 ? InstrumentType.ArV3 : InstrumentType.ARGeneric;
                            }
                        }
                    }

                    _resultsFile.Options.ScalarPool[ArRequiredControl.FirmwareInstrumentTypeId].SetValue(parameter.Value.StringValue);
                }

            }

            // The instrument type set here is later copied to the procedure and used to create the
            // step objects in ExpandProcedure.
            _resultsFile.InstrumentType = instrumentType;
        }

        /// <summary>
        /// Reads an Int16 variant type and then the value in that type's layout: an Int16 for
        /// VT_BOOL (any non-zero value is true) and VT_I2, an Int32 for VT_I4, a BSTR, an 8-byte
        /// double or a 4-byte float. For any other type nothing further is read, and only the type
        /// number is kept.
        /// </summary>
        private Variant ReadVariant(IStream stream)
        {
            Variant result = new Variant();
            result.VariantType = ReadInt16(stream);

            switch ((NativeMethods.VARENUM)result.VariantType)
            {
                case NativeMethods.VARENUM.VT_BOOL:
                    result.BoolValue = ReadInt16(stream) != 0;
                    result.IntValue = result.BoolValue  ? 1: 0 ;
                    result.DoubleValue = result.IntValue;
                    break;
                case NativeMethods.VARENUM.VT_BSTR:
                    result.StringValue = ReadBstr(stream);
                    break;
                case NativeMethods.VARENUM.VT_I2:
                    result.IntValue = ReadInt16(stream);
                    result.BoolValue = result.IntValue == 1;
                    result.DoubleValue = result.IntValue;
                    break;
                case NativeMethods.VARENUM.VT_I4:
                    result.IntValue = ReadInt32(stream);
                    result.BoolValue = result.IntValue == 1;
                    result.DoubleValue = result.IntValue;
                    break;
                case NativeMethods.VARENUM.VT_R8:
                    result.DoubleValue = ReadDouble(stream);
                    break;
                case NativeMethods.VARENUM.VT_R4:
                    result.DoubleValue = ReadSingle(stream);
                    break;
                default:
                    Trace.WriteLine("Unknown " + result.VariantType);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reads the procedure Contents stream: an Int16, a UInt16 marker that must equal 0x9042,
        /// two Int32 values, the procedure's class prefix, and an Int16 schema number that must
        /// exceed 3. Then come the procedure parameters, an Int32 step count and the steps. Loading
        /// stops at the first step whose class has no entry in _stepDefinitions, and the default
        /// procedure is created only after the step loop.
        /// </summary>
        private void LoadProcedure(NativeMethods.IStorage storage)
        {
            IStream pstm;
            int hr = storage.OpenStream("Contents", IntPtr.Zero, (uint)(NativeMethods.STGM.SHARE_EXCLUSIVE), 0, out pstm);
            if (hr == 0)
            {
                try
                {
                ReadInt16(pstm);
                UInt16 marker = ReadUInt16(pstm);
                if (marker != 0x9042)
                {
                    throw new InvalidOperationException(Resources.CannotLoadRSLInvalidProcedure);
                }

                ReadInt32(pstm);
                ReadInt32(pstm);
                // When this prefix is a new-class tag, the procedure's class name is registered in
                // _classNames before any step's, so the class indexes used by later steps count
                // it.
                ReadClassInfo(pstm);
                Int16 schemaNumber = ReadInt16(pstm);
                // version < 3 came about before RAS version 4 or was a mistake
                string name=string.Empty;
                if (schemaNumber > 3)
                {
                    List<Parameter> parameters = LoadParameters(pstm);
                    // The procedure name comes from parameter 0x12C and is used only in the trace
                    // below.
                    Parameter nameParameter = FindParameter(0x12C, parameters);
                    if (nameParameter != null)
                    {
                        name = nameParameter.Value.StringValue;
                    }
                }
                else
                {
                    throw new InvalidOperationException(Resources.CannotLoadRSLTooOld);
                }
                int stepCount = ReadInt32(pstm);
                // The step count is bounded by the stream size before the loop.
                CheckedLength(pstm, stepCount);
                Trace.WriteLine("Procedure " + name + " step count " + stepCount);
                for(int i=0; i<stepCount; i++)
                {
                    StepDefinition stepDefinition = LoadStep(pstm);
                    if (stepDefinition != null)
                    {
                        _steps.Add(stepDefinition);
                    }
                    else
                    {
                        break;
                    }
                }

                _resultsFile.CreateDefaultProcedure();
                }
                finally
                {
                    Marshal.ReleaseComObject(pstm);
                }
            }
        }

        /// <summary>
        /// Appends one summary block for a step: a blank line with "index: procedure type subtype",
        /// an optional name line, an enabled line when the Disabled scalar exists, and the lines
        /// written by each scalar of the step's display definition. Any exception is caught and
        /// reported as a non-dialog error notification naming the file, and text already appended
        /// stays.
        /// </summary>
        private void MakeStepSummary(IProcedure proc, int index)
        {
            try
            {
                var procedureTypeName = ProcedureFactoryGeneral.GetProcedureTypeNameStatic(proc.ProcedureType);
                var stepTypeString = ProcedureFactoryGeneral.GetSubTypeNameStatic(proc.ProcedureType, proc.RampType, false);
                // {3} is Environment.NewLine, so AppendLine produces an empty line followed by a
                // header such as "2: <type> <subtype>".
                _summaryBuilder.AppendLine(string.Format("{3}{0}: {1} {2}", index, procedureTypeName, stepTypeString, Environment.NewLine));

                IVariablePreferences variablePrefs = ApplicationHelper.VariablePreferences;

                if (proc.ScalarPool.ContainsScalar(ScalarIds.Name))
                {
                    string name = proc.ScalarPool[ScalarIds.Name].GetString();
                    if (!string.IsNullOrEmpty(name))
                    {
                        IVariableDisplay nameVar = ApplicationHelper.VariablesHandler.GetVariable(VariableConstants.Name);
                        string nameString = nameVar != null ? nameVar.GetCurrentName(variablePrefs, "{0}", null) : string.Empty;
                        _summaryBuilder.AppendLine(string.Format("{0} : {1}", nameString, name));
                    }
                }

                if (proc.ScalarPool.ContainsScalar(ScalarIds.Disabled))
                {
                    bool disabled = proc.ScalarPool[ScalarIds.Disabled].GetBool();

                    IVariableDisplay yesNoVar = ApplicationHelper.VariablesHandler.GetVariable(VariableConstants.YesNo);

                    // The YesNo variable formats 1 for an enabled step and 0 for a disabled one.
                    _summaryBuilder.AppendLine(string.Format("{0} : {1}", Resources.StepEnabled, yesNoVar.Format((disabled ? 0 : 1), variablePrefs, null, true, 0, false)));
                }

                var stepDisplayDefinition = AdvantageStepDisplay.GetDisplayDefinition(proc.ProcedureType, proc.RampType);

                if (stepDisplayDefinition != null)
                {
                    foreach (var scalarDisplayDefinition in stepDisplayDefinition)
                    {
                        scalarDisplayDefinition.Format(proc.ScalarPool, variablePrefs, _summaryBuilder);
                    }
                }
            }
            catch (Exception )
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 0x81B5, string.Format(Resources.FailedMakeRslStepSummary, (!string.IsNullOrEmpty(_fileName) ? _fileName : string.Empty)), null, false);
            }
        }

        /// <summary>
        /// Rebuilds the summary from _steps using the offline instrument for the detected type; if
        /// that instrument is not an IInstrumentProcedure, nothing is written. Numbering starts at
        /// 1. A sample-conditioning step whose parameter 0x861 holds 0 yields a second block built
        /// with the Options control type, which shifts later numbers. Example: steps PreExp (0x861
        /// = 0), Flow and PostExp are numbered 1, 2, 3 and 4.
        /// </summary>
        private void ExpandProcedure()
        {
            _summaryBuilder.Clear();
            var factory = ApplicationHelper.AppInstruments;
            _resultsFile.Procedure.InstrumentType = _resultsFile.InstrumentType;
            var instrument = factory.GetOfflineInstrument(_resultsFile.InstrumentType) as IInstrumentProcedure;
            if (instrument != null)
            {
                int index = 1;
                var procedureFactory = instrument.ProcedureFactory;

                foreach (var stepDefinition in _steps)
                {
                    if (stepDefinition.ProcedureType == ProcedureType.Conditioning && stepDefinition.RampType == (int)ConditioningCntrlType.Sample)
                    {
                        var step = CreateTriosStep(stepDefinition.ProcedureType, stepDefinition.RampType, stepDefinition, procedureFactory);
                        AddStep(step, index);
                        var allowMls = FindParameter(0x861, stepDefinition.Parameters);
                        // IntValue is 0 both for an integer 0 and for any real-valued variant.
                        if (allowMls != null && allowMls.Value.IntValue == 0) // need to make second procedure
                        {
                            index++;
                            step = CreateTriosStep(stepDefinition.ProcedureType, (int) ConditioningCntrlType.Options, stepDefinition, procedureFactory);
                            AddStep(step, index);
                        }
                        
                    }
                    else
                    {
                        var procType = stepDefinition.ProcedureType;
                        int rampType = stepDefinition.RampType;

                        // For oscillation and flow, the ramp type passed to the factory is
                        // recomputed from the step's control parameter; the step's stored
                        // RampType, from the table lookup, is still what CreateTriosStep's own
                        // dispatch reads.
                        switch (stepDefinition.ProcedureType)
                        {
                            case ProcedureType.Oscillation:
                                // some extra fudging to map back to specific procedure
                                rampType = GetOscillationRampType(stepDefinition, rampType);
                                break;
                            case ProcedureType.Flow:
                                // some extra fudging to map back to specific procedure
                                rampType = GetFlowRampType(stepDefinition, rampType, ref procType);
                                break;
                        }

                        var step = CreateTriosStep(procType, rampType, stepDefinition, procedureFactory);
                        AddStep(step, index);
                    }

                    index++;
                }
            }
        }

        /// <summary>
        /// Chooses the ramp type from parameter 0x149: 0→1, 1→2, 2→4, 4→5, 5→12 and 7→3; any other
        /// value, or a missing parameter, keeps the value passed in.
        /// </summary>
        private static int GetOscillationRampType(StepDefinition step, int rampType)
        {
            var controlType = FindParameter(0x149, step.Parameters);
            if (controlType != null) // should be found
            {
                switch (controlType.Value.IntValue)
                {
                    case 0: // amplitude
                        rampType = 1;
                        break;
                    case 1: // frequency
                        rampType = 2;
                        break;
                    case 2: // temperatire at peak
                        rampType = 4;
                        break;
                    case 4: // temperature at peak and valley
                        rampType = 5;
                        break;
                    case 5: // soaking
                        rampType = 12;
                        break;
                    case 7: // time
                        rampType = 3;
                        break;
                }
            }

            return rampType;
        }

        /// <summary>
        /// Chooses the ramp type from parameter 0x8FD: 0→3, 1→1, 2→2 and 3→7; 4 switches the
        /// procedure type to TriggerEvent with ramp 1. Other values, or a missing parameter, leave
        /// both inputs as they are.
        /// </summary>
        private static int GetFlowRampType(StepDefinition step, int rampType, ref ProcedureType procedureType)
        {
            var controlType = FindParameter(0x8FD, step.Parameters); //Ramp Type
            if (controlType != null) // should be found
            {
                switch (controlType.Value.IntValue)
                {
                    case 0: // steady state steps
                        rampType = 3;
                        break;
                    case 1: // ramp
                        rampType = 1;
                        break;
                    case 2: // incremental linear steps
                        rampType = 2;
                        break;
                    case 3: // incremental log steps
                        rampType = 7;
                        break;
                    case 4: // interval
                        procedureType = ProcedureType.TriggerEvent;
                        rampType = 1;
                        break;
                }
            }

            return rampType;
        }

        /// <summary>
        /// Step objects serve only to produce summary text: each is summarised and then disposed,
        /// and a null step, returned when the factory creates nothing, adds no block.
        /// </summary>
        private void AddStep(IProcedure triosStep, int index)
        {
            if (triosStep != null)
            {
                MakeStepSummary(triosStep, index);

                triosStep.Dispose();
            }
        }

        /// <summary>
        /// Creates an empty step of the requested type and fills its scalars: standard parameters
        /// first, then type-specific updates chosen from the procedure type and from the ramp type
        /// stored in the step definition, not the rampType argument. Returns null when the factory
        /// returns null.
        /// </summary>
        private IProcedure CreateTriosStep(ProcedureType procedureType, int rampType, StepDefinition step, IProcedureFactory procedureFactory)
        {
            var triosStep = procedureFactory.CreateProcedure(_resultsFile.InstrumentType, procedureType, rampType, true);
            if (triosStep != null)
            {
                UpdateStepParameters(step, triosStep, AdvantageCrossReference.StandardStepParameters);
                
                switch (procedureType)
                {
                    case ProcedureType.Conditioning:
                        var controlMode = (ConditioningCntrlType) step.RampType;
                        switch (controlMode)
                        {
                            case ConditioningCntrlType.Sample:
                                UpdateSampleStep(step, triosStep);
                                break;
                            case ConditioningCntrlType.Options:
                                UpdateOptionsStep(step, triosStep);
                                break;
                            case ConditioningCntrlType.EndOfTest:
                                UpdateEndOfTestStep(step, triosStep);
                                break;
                        }
                        break;
                    case ProcedureType.Step:
                        var rampMode = (StepRampType) step.RampType;
                        switch (rampMode)
                        {
                            case StepRampType.Creep:
                                UpdateCreepStep(step, triosStep);
                                break;
                            case StepRampType.RepeatedCreep:
                                UpdateRepeatedCreepStep(step, triosStep);
                                break;
                            case StepRampType.StressRelaxation:
                                UpdateStressRelaxationStep(step, triosStep);
                                break;
                        }
                        break;
                    case ProcedureType.Flow:
                        UpdateFlowStep(step, triosStep, (FlowRampType)step.RampType);
                        break;
                    case ProcedureType.Oscillation:
                        UpdateOscillationStep(step, triosStep, (OscillationRampType)step.RampType);
                        break;
                    case ProcedureType.TriggerEvent:
                        var otherRampType = (OtherRampType)step.RampType;
                        switch (otherRampType)
                        {
                            case OtherRampType.AxialForce:
                                UpdateAxialStep(step, triosStep);
                                break;
                        }
                        break;
                }
            }

            return triosStep;
        }

        /// <summary>
        /// Copies each stored parameter into every scalar that a cross-reference record with the
        /// same number points to, skipping empty ids and scalars the step lacks (except Disabled).
        /// The variant type decides the conversion: strings as they are, doubles and I4 times the
        /// record's Multiplier, bools optionally inverted, and I2 either inverted to 0 or 1 or
        /// multiplied. Example: R8 5 with Multiplier 0.001 stores 0.005, and I2 0 with DoInvert
        /// stores 1.
        /// </summary>
        private static void UpdateStepParameters(StepDefinition step, IProcedure triosStep, RheologyParameterCrossReference[] parameterDefinitions)
        {
            foreach (Parameter p in step.Parameters)
            {
                IEnumerable<RheologyParameterCrossReference> matchingParameter = FindMatchingParameter(p.ParameterNumber, parameterDefinitions);
                foreach (RheologyParameterCrossReference steParameter in matchingParameter)
                {
                    var targetGuid = steParameter.ScalarId;
                    if (targetGuid != Guid.Empty)
                    {
                        if (triosStep.ScalarPool.ContainsScalar(targetGuid) || targetGuid == ScalarIds.Disabled)
                        {

                            // hack for type conversion - probably not enough type data exists in cross reference to do the conversion directly
                            if (p.Value.IsString)
                            {
                                triosStep.ScalarPool[targetGuid].SetValue(p.Value.StringValue);
                            }
                            else
                            {
                                if (p.Value.IsDouble)
                                {
                                    var sourceDouble = (p.Value.DoubleValue) * steParameter.Multiplier;
                                    triosStep.ScalarPool[targetGuid].SetValue(sourceDouble);
                                }
                                else
                                {
                                    if (p.Value.IsBool)
                                    {
                                        triosStep.ScalarPool[targetGuid].SetValue((steParameter.DoInvert ? !p.Value.BoolValue : p.Value.BoolValue));
                                    }
                                    else
                                    {
                                        if (p.Value.IsLong)
                                        {
                                            // N.B! Long and int are different types in RA!
                                            var sourceLong = (p.Value.IntValue) * steParameter.Multiplier;
                                            triosStep.ScalarPool[targetGuid].SetValue(sourceLong);
                                        }
                                        else
                                        {
                                            if (p.Value.IsShort)
                                            {
                                                if (steParameter.DoInvert)
                                                {
                                                    triosStep.ScalarPool[targetGuid].SetValue((p.Value.IntValue != 0 ? 0 : 1));
                                                }
                                                else
                                                {
                                                    double sourceShort = Convert.ToDouble((p.Value.IntValue) * steParameter.Multiplier);
                                                    triosStep.ScalarPool[targetGuid].SetValue(sourceShort);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies base creep parameters, then termination settings, then creep-specific
        /// parameters, then the controlled stress or torque; where two tables target the same
        /// scalar, the later write is the last one made.
        /// </summary>
        private void UpdateCreepStep(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.CreepBaseStepParameters);
            UpdateStepStepTermination(step, triosStep);
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.CreepStepParameters);
            UpdateControlledStressOrTorque(step, triosStep);
        }

        /// <summary>
        /// Copies the termination parameters, sets the equilibrium and step-termination variables
        /// with their enabled flags, then sets the comparison type. Only the step-termination call
        /// rescales the comparison value, and it scales whatever value the earlier parameter tables
        /// left there.
        /// </summary>
        private void UpdateStepStepTermination(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.StepTerminationParameters);
            var isEnabled = UpdateTerminationVariable(step, (int) Definitions.TaParameters.ptr_EQUILIBRIUM_VAR,
                triosStep, ARScalarIds.ARProcedureStepEquilibriumVariables, ARScalarIds.ARProcedureStepEquilibriumVariable, Guid.Empty);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureTerminationEquilibriumEnabled].SetValue(isEnabled);
            isEnabled = UpdateTerminationVariable(step, (int)Definitions.TaParameters.ptr_STEP_TERMINATION_VAR,
                triosStep, ARScalarIds.ARProcedureStepTerminationVariables, ARScalarIds.ARProcedureStepTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureTerminationComparisonEnabled].SetValue(isEnabled);
            UpdateTerminationType(step, triosStep);
        }

        /// <summary>
        /// A missing parameter, or the value 119, leaves the step unchanged and returns false. A
        /// number found in StepTerminationVariables returns true, and if the platform variable list
        /// holds the mapped id, its position and id are stored and variableToModify is multiplied
        /// by the record's Multiplier, e.g. 50 × 0.01 = 0.5; because it multiplies the current
        /// value, it must run once per step. An unknown number selects position 0 and NoneVariable
        /// and returns false.
        /// </summary>
        private bool UpdateTerminationVariable(StepDefinition step, Int16 raTerminationVariable, IProcedure triosStep, Guid triosTerminationVariables, Guid triosTerminationVariable, Guid variableToModify)
        {
            bool isEnabled = false;
            var terminationVariable = FindParameter(raTerminationVariable, step.Parameters);
            if (terminationVariable != null)
            {
                var stepQuilibriumVariable = terminationVariable.Value.IntValue;
                if (stepQuilibriumVariable != 119)
                {
                    var matchingRecords =
                        AdvantageCrossReference.StepTerminationVariables.Where(
                            record => record.AdvantageVariable == stepQuilibriumVariable).Select(record => record).ToList();

                    if (matchingRecords.Count > 0)
                    {
                        var targetGuid = matchingRecords.First().TriosVariableId;
                        isEnabled = true;
                        var variable = ApplicationHelper.VariablesHandler.GetVariable(triosTerminationVariables);
                        if (variable != null && variable.IsVariableList)
                        {
                            var ids = variable.GetVariableIds();
                            for (int i = 0; i < ids.Count; i++)
                            {
                                if (targetGuid == ids[i])
                                {
                                    triosStep.ScalarPool[triosTerminationVariables].SetValue(i);
                                    triosStep.ScalarPool[triosTerminationVariable].SetValue(targetGuid);
                                    if (variableToModify != Guid.Empty)
                                    {
                                        triosStep.ScalarPool[variableToModify].SetValue(triosStep.ScalarPool[variableToModify].GetDouble() * matchingRecords.First().Multiplier);
                                    }

                                    break;
                                }
                            }

                        }
                    }
                    else
                    {
                        triosStep.ScalarPool[triosTerminationVariables].SetValue(0);
                        triosStep.ScalarPool[triosTerminationVariable].SetValue(RheologyVariableConstants.NoneVariable);
                    }
                }

            }

            return isEnabled;
        }

        /// <summary>
        /// Like the creep update, but with the repeated-creep table; temperature wait and
        /// inheritance are turned off, the equilibration time is cleared, and value multiplication
        /// is enabled only when the repeat-multiplier count is above 0.
        /// </summary>
        private void UpdateRepeatedCreepStep(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.RepeatedCreepStepParameters);
            UpdateStepStepTermination(step, triosStep);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureWaitForTemperature].SetValue(false);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureEquilibrationTime].SetValue(Double.NaN);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureInheritTemperature].SetValue(false);
            triosStep.ScalarPool[ARScalarIds.ARProcedureValueMultiplication].SetValue((triosStep.ScalarPool[ARScalarIds.ARProcedureMultiplyNumberOfRepeats].GetInt() > 0));

            UpdateControlledStressOrTorque(step, triosStep);
        }

        /// <summary>
        /// Clears both torque and stress to NaN, then fills one of them from parameter 0x961 as
        /// selected by 0x963: 0 means torque (controlled variable 0), 1 means stress (variable 1).
        /// Any other selection, or a missing value, leaves both NaN.
        /// </summary>
        private void UpdateControlledStressOrTorque(StepDefinition step, IProcedure triosStep)
        {
            ClearTriosStepValues(triosStep, new List<Guid>()
                        {
                            RheologyScalarIds.ProcedureTorque,
                            RheologyScalarIds.ProcedureStress,
                        });


            var controlledType = FindParameter(0x963, step.Parameters);
            if (controlledType != null)
            {
                var stressOrTorque = FindParameter(0x961, step.Parameters);
                if (stressOrTorque != null)
                {
                    if (controlledType.Value.IntValue == 0) // controlling torque
                    {
                        triosStep.ScalarPool[ARScalarIds.ARProcedureControlledStressVariable].SetValue(0);
                        triosStep.ScalarPool[RheologyScalarIds.ProcedureTorque].SetValue(stressOrTorque.Value.DoubleValue);
                    }
                    else
                    {
                        if (controlledType.Value.IntValue == 1) // controlling stress
                        {
                            triosStep.ScalarPool[ARScalarIds.ARProcedureControlledStressVariable].SetValue(1);
                            triosStep.ScalarPool[RheologyScalarIds.ProcedureStress].SetValue(stressOrTorque.Value.DoubleValue);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same order as creep, with the stress-relaxation table; the controlled value from 0x961
        /// goes where 0x963 selects: 0 displacement, 2 strain, 1 strain percent. Note the crossing:
        /// stored 2 gives controlled variable 1, and stored 1 gives 2.
        /// </summary>
        private void UpdateStressRelaxationStep(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.CreepBaseStepParameters);
            UpdateStepStepTermination(step, triosStep);
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.StressRelaxationStepParameters);

            ClearTriosStepValues(triosStep, new List<Guid>()
                        {
                            RheologyScalarIds.ProcedureDisplacement,
                            RheologyScalarIds.ProcedureStrain,
                            RheologyScalarIds.ProcedureStrainPercent 
                        });

            var controlledType = FindParameter(0x963, step.Parameters);
            if (controlledType != null)
            {
                var displacementOrStrain = FindParameter(0x961, step.Parameters);
                if (displacementOrStrain != null)
                {
                    if (controlledType.Value.IntValue == 0) // controlling displacement
                    {
                        triosStep.ScalarPool[ARScalarIds.ARProcedureControlledStrainVariable].SetValue(0);
                        triosStep.ScalarPool[RheologyScalarIds.ProcedureDisplacement].SetValue(displacementOrStrain.Value.DoubleValue);
                    }
                    else
                    {
                        if (controlledType.Value.IntValue == 2) // controlling strain
                        {
                            triosStep.ScalarPool[ARScalarIds.ARProcedureControlledStrainVariable].SetValue(1);
                            triosStep.ScalarPool[RheologyScalarIds.ProcedureStrain].SetValue(displacementOrStrain.Value.DoubleValue);
                        }
                        else
                        {
                            if (controlledType.Value.IntValue == 1) // controlling strain %
                            {
                                triosStep.ScalarPool[ARScalarIds.ARProcedureControlledStrainVariable].SetValue(2);
                                triosStep.ScalarPool[RheologyScalarIds.ProcedureStrainPercent].SetValue(displacementOrStrain.Value.DoubleValue);
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// The sampling-rate type is parameter 0x90E inverted (0 gives 1, any non-zero value gives
        /// 0), and it is set only when the step has that scalar.
        /// </summary>
        private void UpdateFlowStep(StepDefinition step, IProcedure triosStep, FlowRampType rampType)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.FlowStepParameters);
            UpdateFlowStepTermination(step, triosStep);
            UpdateFlowControlledVariable(step, triosStep, rampType);

            if (triosStep.ScalarPool.ContainsScalar(ARScalarIds.ARProcedureSamplingRateType))
            {
                var linearLogType = FindParameter(0x90E, step.Parameters);
                if (linearLogType != null)
                {
                    triosStep.ScalarPool[ARScalarIds.ARProcedureSamplingRateType].SetValue((linearLogType.Value.IntValue != 0 ? 0 : 1));
                }
            }
        }

        /// <summary>
        /// Clears the ten torque, stress, velocity and shear-rate scalars, then fills a start value
        /// and, for Ramp and Steady only, an end value. Control type 0x900 = 0 uses 0x907: 0 means
        /// torque (controlled variable 3), else stress (2), with values 0x901 and 0x902. Otherwise
        /// 0x908 chooses angular velocity (0, variable 1) or shear rate (variable 0), with values
        /// 0x903 and 0x904. A true 0x944 negates each value, so a start of 10 becomes -10.
        /// </summary>
        private static void UpdateFlowControlledVariable(StepDefinition step, IProcedure triosStep, FlowRampType rampType)
        {
            ClearTriosStepValues(triosStep,
                            new List<Guid>()
                        {
                            RheologyScalarIds.ProcedureTorque,
                            RheologyScalarIds.ProcedureTorqueIncrement,
                            RheologyScalarIds.ProcedureEndTorque,
                            RheologyScalarIds.ProcedureStress,
                            RheologyScalarIds.ProcedureStressIncrement,
                            RheologyScalarIds.ProcedureEndStress,
                            RheologyScalarIds.ProcedureAngularVelocity,    
                            RheologyScalarIds.ProcedureEndAngularVelocity,
                            RheologyScalarIds.ProcedureShearRate,
                            RheologyScalarIds.ProcedureEndShearRate,
                        });
            var counterclockwiseParam = FindParameter(0x944, step.Parameters);
            bool dCounter = false;
            if (counterclockwiseParam != null)
            {
                dCounter = counterclockwiseParam.Value.BoolValue;
            }

            var controlType = FindParameter(0x900, step.Parameters);
            if (controlType != null)
            {
                if (controlType.Value.IntValue == 0) // controlling torque or stress
                {
                    var torqueOrStress = FindParameter(0x907, step.Parameters);
                    if (torqueOrStress != null)
                    {
                        triosStep.ScalarPool[ARScalarIds.ARProcedureFlowControlledVariable].SetValue((torqueOrStress.Value.IntValue == 0 ? 3 : 2));

                        // start
                        var value = FindParameter(0x901, step.Parameters);
                        if (value != null)
                        {
                            double sourceDouble = value.Value.DoubleValue;
                            if (dCounter)
                            {
                                sourceDouble = -sourceDouble;
                            }

                            triosStep.ScalarPool[(torqueOrStress.Value.IntValue == 0 ? RheologyScalarIds.ProcedureTorque : RheologyScalarIds.ProcedureStress)].
                            SetValue(sourceDouble);
                        }

                        // end
                        if (rampType == FlowRampType.Ramp || rampType == FlowRampType.Steady)
                        {
                            value = FindParameter(0x902, step.Parameters);
                            if (value != null)
                            {
                                double sourceDouble = value.Value.DoubleValue;
                                if (dCounter)
                                {
                                    sourceDouble = -sourceDouble;
                                }

                                triosStep.ScalarPool[(torqueOrStress.Value.IntValue == 0 ? RheologyScalarIds.ProcedureEndTorque : RheologyScalarIds.ProcedureEndStress)].
                                    SetValue(sourceDouble);
                            }
                        }
                    }

                }
                else
                {
                    var rpmOrShearRate = FindParameter(0x908, step.Parameters);
                    if (rpmOrShearRate != null)
                    {
                        triosStep.ScalarPool[ARScalarIds.ARProcedureFlowControlledVariable].SetValue((rpmOrShearRate.Value.IntValue != 0 ? 0 : 1));

                        // start
                        var value = FindParameter(0x903, step.Parameters);
                        if (value != null)
                        {
                            double sourceDouble = value.Value.DoubleValue;
                            if (dCounter)
                            {
                                sourceDouble = -sourceDouble;
                            }

                            triosStep.ScalarPool[rpmOrShearRate.Value.IntValue == 0 ? RheologyScalarIds.ProcedureAngularVelocity : RheologyScalarIds.ProcedureShearRate].
                                SetValue(sourceDouble);
                        }

                        // end
                        if (rampType == FlowRampType.Ramp || rampType == FlowRampType.Steady)
                        {
                            value = FindParameter(0x904, step.Parameters);
                            if (value != null)
                            {
                                double sourceDouble = value.Value.DoubleValue;
                                if (dCounter)
                                {
                                    sourceDouble = -sourceDouble;
                                }

                                triosStep.ScalarPool[rpmOrShearRate.Value.IntValue == 0 ? RheologyScalarIds.ProcedureEndAngularVelocity : RheologyScalarIds.ProcedureEndShearRate].
                                    SetValue(sourceDouble);
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Sets each listed scalar to NaN, so values that the stored step does not supply end up
        /// empty instead of keeping what the step held before.
        /// </summary>
        private static void ClearTriosStepValues(IProcedure triosStep, IEnumerable<Guid> guids)
        {
            foreach (var guid in guids)
            {
                triosStep.ScalarPool[guid].SetValue(double.NaN);
            }
        }

        /// <summary>
        /// Same sequence as the step termination update, written to the flow equilibrium and
        /// termination scalars.
        /// </summary>
        private void UpdateFlowStepTermination(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.StepTerminationParameters);
            var isEnabled = UpdateTerminationVariable(step, (int)Definitions.TaParameters.ptr_EQUILIBRIUM_VAR,
                triosStep, ARScalarIds.ARProcedureFlowEquilibriumVariables, ARScalarIds.ARProcedureFlowEquilibriumVariable, Guid.Empty);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureTerminationEquilibriumEnabled].SetValue(isEnabled);
            isEnabled = UpdateTerminationVariable(step, (int)Definitions.TaParameters.ptr_STEP_TERMINATION_VAR,
                triosStep, ARScalarIds.ARProcedureFlowTerminationVariables, ARScalarIds.ARProcedureFlowTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureTerminationComparisonEnabled].SetValue(isEnabled);
            UpdateTerminationType(step, triosStep);
        }

        /// <summary>
        /// Runs in this order: table parameters, termination, controlled variable, controlled flow,
        /// initial stress, frequency, then settle and sample times. The points-per-decade scalars
        /// then copy the number-of-points values. Parameter 0x2CC, inverted (non-zero gives 0, zero
        /// gives 1), sets the amplitude ramp type on amplitude ramps or the frequency type select
        /// on frequency ramps.
        /// </summary>
        private void UpdateOscillationStep(StepDefinition step, IProcedure triosStep, OscillationRampType rampType)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.OscillationStepParameters);
            UpdateOscillationStepTermination(step, triosStep);
            UpdateOscillationControlledVariable(step, triosStep, rampType);
            UpdateOscillationControlledFlowVariables(step, triosStep);
            UpdateOscillationInitialStressVariables(step, triosStep);
            UpdateOscillationFrequencyVariables(step, triosStep, rampType);
            UpdateOscillationSettleAndSampleTimes(step, triosStep);

            // add number of points per decade as default for step so procedure returns something sensible!
            triosStep.ScalarPool[RheologyScalarIds.ProcedurePointsPerDecade].SetValue(triosStep.ScalarPool[RheologyScalarIds.ProcedureNumberOfPoints].GetInt());
            triosStep.ScalarPool[RheologyScalarIds.ProcedureFrequencyPointsPerDecade].
                SetValue(triosStep.ScalarPool[RheologyScalarIds.ProcedureFrequencyNumberOfPoints].GetInt());

            var frequencyOrRadians = FindParameter(0x2CC, step.Parameters);
            if (frequencyOrRadians != null)
            {
                if (rampType == OscillationRampType.Amplitude)
                {
                    triosStep.ScalarPool[RheologyScalarIds.ProcedureAmplitudeRampType].SetValue((frequencyOrRadians.Value.IntValue != 0 ? 0 : 1));
                }
                else if (rampType == OscillationRampType.Frequency)
                {
                    triosStep.ScalarPool[RheologyScalarIds.ProcedureFrequencyTypeSelect].SetValue((frequencyOrRadians.Value.IntValue != 0 ? 0 : 1));
                }
            }

            // The sampling-rate type is inverted from parameter 0x9E5, as for flow, and is set
            // only when the step has the scalar.
            if (triosStep.ScalarPool.ContainsScalar(ARScalarIds.ARProcedureOscillationSamplingRateType))
            {
                var linearLogType = FindParameter(0x9E5, step.Parameters);
                if (linearLogType != null)
                {
                    triosStep.ScalarPool[ARScalarIds.ARProcedureOscillationSamplingRateType].SetValue((linearLogType.Value.IntValue != 0 ? 0 : 1));
                }
            }

        }

        /// <summary>
        /// Clears the 25 oscillatory torque, stress, displacement, strain and axial scalars, then
        /// fills the one chosen by 0x9CF; frequency ramps store the choice in the
        /// controlled-variable scalar that includes strain rate. For 0x9CF = 0, 0x9CB picks torque
        /// (0) or stress (1), with start 0x9D0 and, on amplitude ramps, end 0x9D1. Otherwise 0x9CC
        /// picks displacement (stored 0, variable 2), strain (2, variable 3) or strain percent (1,
        /// variable 4), with start 0x9D5 and end 0x9D6.
        /// </summary>
        private static void UpdateOscillationControlledVariable(StepDefinition step, IProcedure triosStep, OscillationRampType rampType)
        {
            ClearTriosStepValues(triosStep,
                             new List<Guid>()
                        {
                            RheologyScalarIds.ProcedureOscillatoryTorque,
                            RheologyScalarIds.ProcedureOscillatoryTorqueIncrement,
                            RheologyScalarIds.ProcedureEndOscillatoryTorque,
                            RheologyScalarIds.ProcedureOscillatoryStress,
                            RheologyScalarIds.ProcedureOscillatoryStressIncrement,
                            RheologyScalarIds.ProcedureEndOscillatoryStress,
                            RheologyScalarIds.ProcedureOscillatoryDisplacement,
                            RheologyScalarIds.ProcedureOscillatoryDisplacementIncrement,
                            RheologyScalarIds.ProcedureEndOscillatoryDisplacement,
                            RheologyScalarIds.ProcedureOscillatoryStrain,
                            RheologyScalarIds.ProcedureOscillatoryStrainIncrement,
                            RheologyScalarIds.ProcedureEndOscillatoryStrain,
                            RheologyScalarIds.ProcedureOscillatoryStrainPercent,
                            RheologyScalarIds.ProcedureOscillatoryStrainPercentIncrement,
                            RheologyScalarIds.ProcedureEndOscillatoryStrainPercent,
                            ARScalarIds.ArProcedureOscillatoryAxialDisplacement,
                            ARScalarIds.ArProcedureOscillatoryAxialDisplacementIncrement,
                            ARScalarIds.ArProcedureEndOscillatoryAxialDisplacement,
                            ARScalarIds.ArProcedureOscillatoryAxialStrain,
                            ARScalarIds.ArProcedureOscillatoryAxialStrainIncrement,
                            ARScalarIds.ArProcedureEndOscillatoryAxialStrain,
                            ARScalarIds.ArProcedureOscillatoryAxialStrainPercent,
                            ARScalarIds.ArProcedureOscillatoryAxialStrainPercentIncrement,
                            ARScalarIds.ArProcedureEndOscillatoryAxialStrainPercent,
                            RheologyScalarIds.ProcedureOscillatoryStrainRate
                        });

            var controlledType = FindParameter(0x9CF, step.Parameters);
            if (controlledType != null)
            {
                Guid target = (rampType == OscillationRampType.Frequency)
                    ? ARScalarIds.ARProcedureOscillationControlledVariableWithStrainRate
                    : ARScalarIds.ARProcedureOscillationControlledVariable;

                if (controlledType.Value.IntValue == 0) // controlling stress or torque
                {
                    var stressOrTorque = FindParameter(0x9CB, step.Parameters);
                    if (stressOrTorque != null)
                    {
                        triosStep.ScalarPool[target].SetValue((stressOrTorque.Value.IntValue == 0 ? 0 : 1));

                        // start
                        var value = FindParameter(0x9D0, step.Parameters);
                        if (value != null)
                        {
                            var sourceDouble = value.Value.DoubleValue;
                            triosStep.ScalarPool[(stressOrTorque.Value.IntValue == 0 ? RheologyScalarIds.ProcedureOscillatoryTorque : RheologyScalarIds.ProcedureOscillatoryStress)].SetValue(sourceDouble);
                        }

                        // end
                        if (rampType == OscillationRampType.Amplitude)
                        {
                            value = FindParameter(0x9D1, step.Parameters);
                            if (value != null)
                            {
                                var sourceDouble = value.Value.DoubleValue;
                                triosStep.ScalarPool[(stressOrTorque.Value.IntValue == 0 ? RheologyScalarIds.ProcedureEndOscillatoryTorque : RheologyScalarIds.ProcedureEndOscillatoryStress)].SetValue(sourceDouble);
                            }
                        }
                    }

                }
                else
                {
                    var straining = FindParameter(0x9CC, step.Parameters);
                    if (straining != null)
                    {
                        var strainingValue = FindParameter(0x9D5, step.Parameters);
                        if (strainingValue != null)
                        {
                            double value = strainingValue.Value.DoubleValue;

                            // preset the param value 
                            switch (straining.Value.IntValue)
                            {
                                case 0:
                                    triosStep.ScalarPool[target].SetValue(2);
                                    triosStep.ScalarPool[RheologyScalarIds.ProcedureOscillatoryDisplacement].SetValue(value);
                                    break;
                                case 2:
                                    triosStep.ScalarPool[target].SetValue(3);
                                    triosStep.ScalarPool[RheologyScalarIds.ProcedureOscillatoryStrain].SetValue(value);
                                    break;
                                case 1:
                                    triosStep.ScalarPool[target].SetValue(4);
                                    triosStep.ScalarPool[RheologyScalarIds.ProcedureOscillatoryStrainPercent].SetValue(value); 
                                    break;
                            }
                        }

                        // end
                        if (rampType == OscillationRampType.Amplitude)
                        {
                            strainingValue = FindParameter(0x9D6, step.Parameters);
                            if (strainingValue != null)
                            {
                                double value = strainingValue.Value.DoubleValue;
                                switch (straining.Value.IntValue)
                                {
                                    case 0:
                                        triosStep.ScalarPool[RheologyScalarIds.ProcedureEndOscillatoryDisplacement].SetValue(value);
                                        break;
                                    case 2:
                                        triosStep.ScalarPool[RheologyScalarIds.ProcedureEndOscillatoryStrain].SetValue(value);
                                        break;
                                    case 1:
                                        triosStep.ScalarPool[RheologyScalarIds.ProcedureEndOscillatoryStrainPercent].SetValue(value);
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears torque, stress, angular velocity and shear rate, then works by 0x9C5. For 0 it
        /// copies 0x9C8 straight into the controlled flow variable and writes 0x9C6 to torque (when
        /// 0x9C8 is 0) or to stress. Otherwise 0x9C9 gives variable 2 with angular velocity or 3
        /// with shear rate, using value 0x9C7.
        /// </summary>
        private static void UpdateOscillationControlledFlowVariables(StepDefinition step, IProcedure triosStep)
        {
            ClearTriosStepValues(triosStep,
                            new List<Guid>()
                        {
                            RheologyScalarIds.ProcedureTorque,
                            RheologyScalarIds.ProcedureStress,
                            RheologyScalarIds.ProcedureAngularVelocity,    
                            RheologyScalarIds.ProcedureShearRate
                        });

            var controlledType = FindParameter(0x9C5, step.Parameters);
            if (controlledType != null)
            {
                if (controlledType.Value.IntValue == 0) // controlling stress or torque
                {
                    var stressOrTorque = FindParameter(0x9C8, step.Parameters);
                    if (stressOrTorque != null)
                    {
                        triosStep.ScalarPool[ARScalarIds.ARProcedureOscillationControlledFlowVariable].SetValue(stressOrTorque.Value.IntValue);

                        var value = FindParameter(0x9C6, step.Parameters);
                        if (value != null)
                        {
                            var sourceDouble = value.Value.DoubleValue;
                            triosStep.ScalarPool[(stressOrTorque.Value.IntValue == 0 ? RheologyScalarIds.ProcedureTorque : RheologyScalarIds.ProcedureStress)].SetValue(sourceDouble);
                        }
                    }
                }
                else
                {
                    var rpmOrRate = FindParameter(0x9C9, step.Parameters);
                    if (rpmOrRate != null)
                    {
                        triosStep.ScalarPool[ARScalarIds.ARProcedureOscillationControlledFlowVariable].SetValue((rpmOrRate.Value.IntValue == 0 ? 2 : 3));

                        var value = FindParameter(0x9C7, step.Parameters);
                        if (value != null)
                        {
                            var sourceDouble = value.Value.DoubleValue;
                            triosStep.ScalarPool[(rpmOrRate.Value.IntValue == 0 ? RheologyScalarIds.ProcedureAngularVelocity : RheologyScalarIds.ProcedureShearRate)].SetValue(sourceDouble);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Both the type 0x9F9 and the value 0x9F6 are required; type 0 writes the torque and any
        /// other type the stress, and the type number is copied as it is.
        /// </summary>
        private static void UpdateOscillationInitialStressVariables(StepDefinition step, IProcedure triosStep)
        {
            ClearTriosStepValues(triosStep,
                new List<Guid>()
                        {
                            ARScalarIds.ARProcedureInitialOscillatoryTorque,
                            ARScalarIds.ARProcedureInitialOscillatoryStress
                        });

            var stressType = FindParameter(0x9F9, step.Parameters);
            if (stressType != null)
            {
                var stressValue = FindParameter(0x9F6, step.Parameters);
                if (stressValue != null)
                {
                    triosStep.ScalarPool[ARScalarIds.ARProcedureInitialStressType].SetValue(stressType.Value.IntValue);
                    triosStep.ScalarPool[(stressType.Value.IntValue == 0 ? ARScalarIds.ARProcedureInitialOscillatoryTorque : ARScalarIds.ARProcedureInitialOscillatoryStress)].SetValue(stressValue.Value.DoubleValue);
                }
            }
        }

        /// <summary>
        /// Clears the six frequency scalars. 0x9CA picks hertz (0) or angular (1) for the start
        /// value 0x2C3 and, on frequency ramps only, for the end value 708; any other type value
        /// sets nothing.
        /// </summary>
        private static void UpdateOscillationFrequencyVariables(StepDefinition step, IProcedure triosStep, OscillationRampType rampType)
        {
            ClearTriosStepValues(triosStep,
                            new List<Guid>()
                        {
                            RheologyScalarIds.ProcedureFrequency,
                            RheologyScalarIds.ProcedureFrequencyIncrement,
                            RheologyScalarIds.ProcedureEndFrequency,    
                            RheologyScalarIds.ProcedureAngularFrequency,
                            RheologyScalarIds.ProcedureAngularFrequencyIncrement,
                            RheologyScalarIds.ProcedureEndAngularFrequency,
                        });

            var frequencyType = FindParameter(0x9CA, step.Parameters);
            if (frequencyType != null)
            {
                var frequencyValue = FindParameter(0x02c3, step.Parameters);
                if (frequencyValue != null)
                {
                    if (frequencyType.Value.IntValue == 0) // frequency
                    {
                        triosStep.ScalarPool[RheologyScalarIds.ProcedureFrequencyType].SetValue(0);
                        triosStep.ScalarPool[RheologyScalarIds.ProcedureFrequency].SetValue(frequencyValue.Value.DoubleValue);
                    }
                    else
                    {
                        if (frequencyType.Value.IntValue == 1) // angular
                        {
                            triosStep.ScalarPool[RheologyScalarIds.ProcedureFrequencyType].SetValue(1);
                            triosStep.ScalarPool[RheologyScalarIds.ProcedureAngularFrequency].SetValue(frequencyValue.Value.DoubleValue);
                        }
                    }


                }

                if (rampType == OscillationRampType.Frequency)
                {

                    frequencyValue = FindParameter(708, step.Parameters);
                    if (frequencyValue != null)
                    {
                        if (frequencyType.Value.IntValue == 0) // frequency
                        {
                            triosStep.ScalarPool[RheologyScalarIds.ProcedureEndFrequency].SetValue(frequencyValue.Value.DoubleValue);
                        }
                        else
                        {
                            if (frequencyType.Value.IntValue == 1) // angular
                            {
                                triosStep.ScalarPool[RheologyScalarIds.ProcedureEndAngularFrequency].SetValue(frequencyValue.Value.DoubleValue);
                            }
                        }

                    }
                }

            }
        }


        /// <summary>
        /// Each flag keeps one scalar of its pair: 0x9DD = 0 clears the conditioning cycle count so
        /// the time applies, and any other value clears the time; 0x9DE does the same for the
        /// sampling cycles and time.
        /// </summary>
        private static void UpdateOscillationSettleAndSampleTimes(StepDefinition step, IProcedure triosStep)
        {
            var settleTimeIsCycles = FindParameter(0x9DD, step.Parameters);
            if (settleTimeIsCycles != null)
            {
                // only one state flags in platform
                if (settleTimeIsCycles.Value.IntValue == 0)
                {
                    triosStep.ScalarPool[ARScalarIds.ARProcedureConditioningCycles].SetValue(double.NaN);
                }
                else
                {
                    triosStep.ScalarPool[ARScalarIds.ARProcedureConditioningTime].SetValue(double.NaN);
                }
            }

            var sampleTimeIsCycles = FindParameter(0x9DE, step.Parameters);
            if (sampleTimeIsCycles != null)
            {
                if (sampleTimeIsCycles.Value.IntValue == 0)
                {
                    triosStep.ScalarPool[ARScalarIds.ARProcedureSamplingCycles].SetValue(double.NaN);
                }
                else
                {
                    triosStep.ScalarPool[ARScalarIds.ARProcedureSamplingTime].SetValue(double.NaN);
                }
            }
        }

        /// <summary>
        /// Same sequence as the step termination update, written to the oscillation equilibrium and
        /// termination scalars.
        /// </summary>
        private void UpdateOscillationStepTermination(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.StepTerminationParameters);
            var isEnabled = UpdateTerminationVariable(step, (int)Definitions.TaParameters.ptr_EQUILIBRIUM_VAR,
                triosStep, ARScalarIds.ARProcedureOscEquilibriumVariables, ARScalarIds.ARProcedureOscEquilibriumVariable, Guid.Empty);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureTerminationEquilibriumEnabled].SetValue(isEnabled);
            isEnabled = UpdateTerminationVariable(step, (int)Definitions.TaParameters.ptr_STEP_TERMINATION_VAR,
                triosStep, ARScalarIds.ARProcedureOscTerminationVariables, ARScalarIds.ARProcedureOscTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureTerminationComparisonEnabled].SetValue(isEnabled);
            UpdateTerminationType(step, triosStep);
        }

        /// <summary>
        /// Besides the axial table and termination, this always turns off adjust-sample-time and
        /// fast sampling.
        /// </summary>
        private void UpdateAxialStep(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.AxialStepParameters);
            UpdateAxialStepTermination(step, triosStep);
            triosStep.ScalarPool[ARScalarIds.ARProcedureAdjustSampleTime].SetValue(false);
            triosStep.ScalarPool[ARScalarIds.ARProcedureFastSampling].SetValue(false);
        }

        /// <summary>
        /// Same sequence as the step termination update, written to the axial equilibrium and
        /// termination scalars.
        /// </summary>
        private void UpdateAxialStepTermination(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.StepTerminationParameters);
            var isEnabled = UpdateTerminationVariable(step, (int)Definitions.TaParameters.ptr_EQUILIBRIUM_VAR,
                triosStep, ARScalarIds.ARProcedureAxialEquilibriumVariables, ARScalarIds.ARProcedureAxialEquilibriumVariable, Guid.Empty);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureTerminationEquilibriumEnabled].SetValue(isEnabled);
            isEnabled = UpdateTerminationVariable(step, (int)Definitions.TaParameters.ptr_STEP_TERMINATION_VAR,
                triosStep, ARScalarIds.ARProcedureAxialTerminationVariables, ARScalarIds.ARProcedureAxialTerminationVariable, RheologyScalarIds.ProcedureTerminationComparisonValue);
            triosStep.ScalarPool[RheologyScalarIds.ProcedureTerminationComparisonEnabled].SetValue(isEnabled);
            UpdateTerminationType(step, triosStep);
        }

        /// <summary>
        /// Sets comparison type 1 when the termination flags have the one-side-limit bit (16), else
        /// 0; flags 18 give 1 and flags 2 give 0. Without a flags parameter the scalar is left
        /// unchanged.
        /// </summary>
        private static void UpdateTerminationType(StepDefinition step, IProcedure triosStep)
        {
            var terminationType = FindParameter((int)Definitions.TaParameters.ptr_STEP_TERMINATION_FLAGS, step.Parameters);
            if (terminationType != null)
            {
                var isOneSideLimitEnable = (terminationType.Value.IntValue & (int)Definitions.TerminAxisCntrlEnum.onesidelimit) != 0;
                triosStep.ScalarPool[RheologyScalarIds.ProcedureTerminationComparisonType].SetValue(isOneSideLimitEnable ? 1 : 0);
            }
        }

        /// <summary>
        /// Pre-experiment update. The settling flag is inverted into the inherit-temperature scalar
        /// (0 gives 1). Normal control 0 writes the force and clears the stress, and 1 writes the
        /// stress and clears the force. When the pre-shear parameter exists, its four values are
        /// cleared first: stored 0 picks torque (variable 2) or stress (3) from the rotation-rate
        /// switch, and anything else picks velocity (0) or rate (1) with value 0x866.
        /// </summary>
        private void UpdateSampleStep(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.PreExperimentStepParameters);

            var settling = FindParameter((int)Definitions.TaParameters.ptr_SETTLING_TIME_ENABLE, step.Parameters);
            if (settling != null)
            {
                triosStep.ScalarPool[RheologyScalarIds.ProcedureInheritTemperature].SetValue((settling.Value.IntValue != 0 ? 0 : 1));
            }

            var controlledValue = FindParameter((int)Definitions.TaParameters.ptr_SAMPLE_CONTROL_OPTION, step.Parameters);
            if (controlledValue != null)
            {
                var torqueOrLimit = FindParameter((int)Definitions.TaParameters.ptr_NORMAL_VALUE, step.Parameters);
                if (torqueOrLimit != null)
                {
                    if (controlledValue.Value.IntValue == 0)
                    {
                        triosStep.ScalarPool[ARScalarIds.ARProcedureNormalForceVariable].SetValue(0);
                        triosStep.ScalarPool[ARScalarIds.ARProcedureNormalForce].SetValue(torqueOrLimit.Value.DoubleValue);
                        triosStep.ScalarPool[ARScalarIds.ARProcedureNormalStress].SetValue(double.NaN);
                    }
                    else
                    {
                        if (controlledValue.Value.IntValue == 1)
                        {
                            triosStep.ScalarPool[ARScalarIds.ARProcedureNormalForceVariable].SetValue(1);
                            triosStep.ScalarPool[ARScalarIds.ARProcedureNormalStress].SetValue(torqueOrLimit.Value.DoubleValue);
                            triosStep.ScalarPool[ARScalarIds.ARProcedureNormalForce].SetValue(double.NaN);

                        }
                    }


                }
            }

            var preShearIsEnabled = FindParameter((int)Definitions.TaParameters.ptr_SAMPLE_PRE_SHEAR_ENABLE, step.Parameters);
            if (preShearIsEnabled != null)
            {
                ClearTriosStepValues(triosStep,
                    new List<Guid>()
                        {
                            RheologyScalarIds.ProcedurePreshearTorque,
                            RheologyScalarIds.ProcedurePreshearStress,
                            RheologyScalarIds.ProcedurePreshearVelocity,
                            RheologyScalarIds.ProcedurePreshearRate
                        });

                if (preShearIsEnabled.Value.IntValue == 0)
                {
                    var rotRateControlType = FindParameter((int)Definitions.TaParameters.ptr_SAMPLE_ROT_RATE_CONTROL_TYPE, step.Parameters);
                    if (rotRateControlType != null)
                    {
                        var stressOrTorque = FindParameter((int)Definitions.TaParameters.ptr_SAMPLE_PRE_SHEAR_VALUE, step.Parameters);
                        if (stressOrTorque != null)
                        {
                            if (rotRateControlType.Value.IntValue == 0) // controlling torque
                            {
                                triosStep.ScalarPool[ARScalarIds.ARProcedurePreshearVariable].SetValue(2);
                                triosStep.ScalarPool[RheologyScalarIds.ProcedurePreshearTorque].SetValue(stressOrTorque.Value.DoubleValue);
                            }
                            else
                            {
                                if (rotRateControlType.Value.IntValue == 1) // controlling stress
                                {
                                    triosStep.ScalarPool[ARScalarIds.ARProcedurePreshearVariable].SetValue(3);
                                    triosStep.ScalarPool[RheologyScalarIds.ProcedurePreshearStress].SetValue(stressOrTorque.Value.DoubleValue);

                                }
                            }
                        }
                    }
                }
                else
                {
                    var rpmOrShearRate = FindParameter((int)Definitions.TaParameters.ptr_SAMPLE_RPM_OR_SHEAR_RATE, step.Parameters);
                    if (rpmOrShearRate != null)
                    {
                        var valueToSet = FindParameter(0x866, step.Parameters);
                        if (valueToSet != null)
                        {
                            if (rpmOrShearRate.Value.IntValue == 0)
                            {
                                triosStep.ScalarPool[ARScalarIds.ARProcedurePreshearVariable].SetValue(0);
                                triosStep.ScalarPool[RheologyScalarIds.ProcedurePreshearVelocity].SetValue(valueToSet.Value.DoubleValue);
                            }
                            else
                            {
                                if (rpmOrShearRate.Value.IntValue == 1)
                                {
                                    triosStep.ScalarPool[ARScalarIds.ARProcedurePreshearVariable].SetValue(1);
                                    triosStep.ScalarPool[RheologyScalarIds.ProcedurePreshearRate].SetValue(valueToSet.Value.DoubleValue);

                                }
                            }
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Uses two bits of parameter 0x85F: bit 0 sets the initial-value flag and bit 1 the
        /// return-type flag, so 3 sets both and 2 sets only the second.
        /// </summary>
        private void UpdateOptionsStep(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.PreExperimentStepParameters);

            var terminationMode = FindParameter(0x85F, step.Parameters);
            if (terminationMode != null)
            {
                var mode = terminationMode.Value.IntValue;
                triosStep.ScalarPool[RheologyScalarIds.ProcedureAutoTensionCommandedForceSetInitialValue].
                    SetValue((mode & 0x01) != 0 ? true : false);
                triosStep.ScalarPool[RheologyScalarIds.ProcedureAutoTensionCommandedForceReturnType].
                    SetValue((mode & 0x02) != 0 ? true : false);
            }
        }

        /// <summary>
        /// End-of-test steps take only the table-driven post-experiment parameters.
        /// </summary>
        private void UpdateEndOfTestStep(StepDefinition step, IProcedure triosStep)
        {
            UpdateStepParameters(step, triosStep, AdvantageCrossReference.PostExperimentStepParameters);
        }

        /// <summary>
        /// Returns every matching record as a list, which is empty when none match, so one stored
        /// parameter may feed several scalars.
        /// </summary>
        private static IEnumerable<RheologyParameterCrossReference> FindMatchingParameter(Int16 parameterNumber, IEnumerable<RheologyParameterCrossReference> stepParameters)
        {
            return stepParameters.Where(record => record.AdvantageParameter == parameterNumber).ToList();
        }

        /// <summary>
        /// Reads the class prefix and parses the step with the first definition whose class name
        /// matches, ignoring case; an unmatched name returns null, which ends step loading in
        /// LoadProcedure.
        /// </summary>
        private StepDefinition LoadStep(IStream stream)
        {
            StepDefinition result = null;
            string className = ReadClassInfo(stream);
            Trace.WriteLine("LoadStep ClassName " + className);
            foreach (var stepDefinition in _stepDefinitions)
            {
                if (string.Compare(className, stepDefinition.ClassName, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    result = LoadStep(stream, stepDefinition );
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Skips an Int16 count and reads the parameter list, then for each skip block present
        /// reads its Int16 version and skips the computed byte count. Example: an Osc step with
        /// first-block version 2 skips 138 + 4 = 142 bytes, and with second-block version 2 skips
        /// 10 + 10 = 20. The ramp type is fixed, or read from the ramp parameter and converted; if
        /// that parameter is missing, it stays 0.
        /// </summary>
        private StepDefinition LoadStep(IStream stream, RaStepDefinition stepDefinition)
        {
            ReadInt16(stream); // parameter count
            // read parameters
            var parameters = LoadParameters(stream);
            if (stepDefinition.BytesToSkip1 > 0)
            {
                var version = ReadInt16(stream);
                SkipBytes(stream, stepDefinition.GetBytesToSkip1(version));
            }

            if (stepDefinition.BytesToSkip2 > 0)
            {
                var version = ReadInt16(stream);
                SkipBytes(stream, stepDefinition.GetBytesToSkip2(version));
            }

            var stepDef = new StepDefinition
                          {
                              Parameters = parameters,
                              ProcedureType = stepDefinition.ProcedureType
                          };
            if(stepDefinition.RampType >= 0)
            {
                stepDef.RampType = stepDefinition.RampType;
            }
            else
            {
                var rampTypeParameter = FindParameter(stepDefinition.RampTypeParameterNumber, parameters);
                if(rampTypeParameter != null)
                {
                    stepDef.RampType = stepDefinition.ConvertRampType(rampTypeParameter.Value.IntValue);
                }
            }

            return stepDef;
        }

        /// <summary>
        /// Returns the first parameter with the number, or null when there is none.
        /// </summary>
        private static Parameter FindParameter(int parameterNumber, IEnumerable<Parameter> parameters)
        {
            Parameter result = null;
            foreach (Parameter parameter in parameters)
            {
                if (parameter.ParameterNumber == parameterNumber)
                {
                    result = parameter;
                    break;
                }
            }

            return result;
        }

        #endregion Private Methods


        #region Events

        /// <summary>
        /// Raises ProgressChanged, when anyone has subscribed, with the given value on a 0 to 100
        /// scale.
        /// </summary>
        private void OnUpdateProgress(int value)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressChangeEventArgs(0, 100, value));
            }
        }

        #endregion Events
    }
}
