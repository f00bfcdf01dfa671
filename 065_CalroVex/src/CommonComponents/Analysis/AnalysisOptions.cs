/*
 * Holds the application-wide analysis settings as one shared instance. These cover smoothing and
 * derivative techniques, window sizes in points or percent, reduction technique, desmearing
 * values, display precision and the nested automatic-analysis option objects. The private
 * constructor applies factory values and sets AdjustBeforeAnalyze for instruments whose type name
 * contains DSC, TGA or SDT. It then overlays any per-user defaults file. SaveDefaults and
 * LoadDefaults store the settings through Write and Read, which hand FastWriteContent and
 * FastReadContent to the fast-serialization helpers together with the type id and format version.
 * FastReadContent resets to factory values first and reads only the field groups that the stored
 * version holds, so older files leave newer settings at their factory values.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.Rheology;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.GeneralUI;
using static CalroVex.CommonComponents.General.DoubleFormatter;
using CalroVex.Utils;
using DoubleFormat = CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat;

namespace CalroVex.CommonComponents.Analysis
{
    public sealed class AnalysisOptions : IWritable, ILegacyFormatReadable
    {
        public const int MaxWindowFixed = 10000;
        public const int MinWindowFixed = 5;
        /// <summary>
        /// Format version written with every save. FastReadContent gates each group of fields on
        /// the stored version, so adding a field means raising this value and reading the new field
        /// only when the stored version exceeds the previous one.
        /// </summary>
        private const byte Version = 16;
        /// <summary>
        /// Only one instance exists, because the constructor is private and Instance always returns
        /// this field.
        /// </summary>
        private static readonly AnalysisOptions _instance = new AnalysisOptions();
        /// <summary>
        /// Chooses which backing values SmoothingWindow, DerivativeWindow and
        /// SecondDerivativeWindow use: Fixed selects the point counts, and any other value selects
        /// the percentages.
        /// </summary>
        public DerivativeAndSmoothingWindowType DerivativeAndSmoothingWindowType { get; set; }

        public RheologyTgAutoOptions RheologyTemperatureTransitionsAuto { get; set; } = new RheologyTgAutoOptions();

        #region Basic Methods

        private AnalysisOptions()
        {
            ResetToFactory();
            // This check runs after ResetToFactory, which clears AdjustBeforeAnalyze. When
            // LoadDefaults then reads a stored file, FastReadContent resets again, so the stored
            // value replaces the one set here, or false does for data older than version 9.
            if (MainApp.App is IHasInstrument)
            {
                var instrumentName = (MainApp.App as IHasInstrument).Instrument.InstrumentTypeName;
                // String.Contains is an ordinal, case-sensitive match, so any type name containing
                // one of these three codes turns the adjustment on by default.
                if (instrumentName.Contains("DSC") || instrumentName.Contains("TGA") || instrumentName.Contains("SDT"))
                {
                    AdjustBeforeAnalyze = true;
                }
            }

            LoadDefaults();
        }

        public static AnalysisOptions Instance
        {
            get
            {
                return _instance;
            }
        }

        public SmoothingType SmoothingTechnique { get; set; }

        public DerivativeTechnique DerivativeTechnique { get; set; }

        /// <summary>
        /// Example: with the Fixed type, setting 7 stores SmoothingWindowPoints = 7 and leaves
        /// SmoothingWindowPercent as it was. After the type is switched, reading returns the
        /// percentage instead. Both values are kept and saved, so switching back restores the
        /// earlier point count.
        /// </summary>
        public double SmoothingWindow
        {
            get
            {
                if (DerivativeAndSmoothingWindowType == DerivativeAndSmoothingWindowType.Fixed)
                    return SmoothingWindowPoints;

                return SmoothingWindowPercent;
            }
            set
            {
                if (DerivativeAndSmoothingWindowType == DerivativeAndSmoothingWindowType.Fixed)
                    SmoothingWindowPoints = value;
                else
                {
                    SmoothingWindowPercent = value;
                }
            }
        }

        public double SmoothingWindowPoints { get; set; }

        public double SmoothingWindowPercent { get; set; }

        public bool AdjustDerivative { get; set; }

        public bool AdjustBeforeAnalyze { get; set; }

        /// <summary>
        /// Routes to the points or percent value in the same way as SmoothingWindow, keyed on
        /// DerivativeAndSmoothingWindowType.
        /// </summary>
        public double DerivativeWindow
        {
            get
            {
                if (DerivativeAndSmoothingWindowType == DerivativeAndSmoothingWindowType.Fixed)
                    return DerivativeWindowPoints;

                return DerivativeWindowPercent;
            }
            set
            {
                if (DerivativeAndSmoothingWindowType == DerivativeAndSmoothingWindowType.Fixed)
                    DerivativeWindowPoints = value;
                else
                    DerivativeWindowPercent = value;
            }
        }

        public double DerivativeWindowPoints { get; set; }

        public double DerivativeWindowPercent { get; set; }

        /// <summary>
        /// Same routing as DerivativeWindow, applied to the second-derivative window values.
        /// </summary>
        public double SecondDerivativeWindow
        {
            get
            {
                if (DerivativeAndSmoothingWindowType == DerivativeAndSmoothingWindowType.Fixed)
                    return SecondDerivativeWindowPoints;

                return SecondDerivativeWindowPercent;
            }
            set
            {
                if (DerivativeAndSmoothingWindowType == DerivativeAndSmoothingWindowType.Fixed)
                    SecondDerivativeWindowPoints = value;
                else
                    SecondDerivativeWindowPercent = value;
            }
        }

        public double SecondDerivativeWindowPoints { get; set; }

        public double SecondDerivativeWindowPercent { get; set; }

        public AnalysisReduceForm.Technique ReductionTechnique { get; set; }

        public bool AppendOnlyDefaultForView
        {
            get;
            set;
        }

        public bool MirrorModeDefaultForView
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Per-user path under the application data Analysis folder. LoadDefaults and SaveDefaults
        /// both build it here, so the two always use the same file.
        /// </summary>
        private string DefaultsFileName => MainApp.App.Prefs.GetApplicationDataPath( ApplicationDataScope.CurrentUser, "Analysis" ) + "\\AnalysisOptions.QuariRex";

        public bool DontAcceptAndAdjustAfterAnalysingWithPointsSelectedFromContextMenu { get; set; }

        public double DesmearingWindow { get; set; }

        public double DesmearingTimeConstant { get; set; }

        public TGAAutoOptions TGAAuto { get; set; }

        public DSCAutoOptions DSCAuto { get; set; }

        public bool ApplyOtherPrecision { get; set; }

        public int AnalysisVariablePrecision { get; set; }

        public DoubleFormat AnalysisVariableFormat { get; set; }

        /// <summary>
        /// Does nothing when the file is absent, which leaves the constructor's values in place.
        /// The result of Read is not checked: when the header check fails, no content is read and
        /// the current values stay. FileShare.None makes a concurrent open of the same file fail
        /// with an IOException.
        /// </summary>
        public void LoadDefaults()
        {
            var fileName = DefaultsFileName;

            if (File.Exists( fileName ))
            {
                using (Stream stream = new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.None ))
                {
                    using (var reader = new BinaryReader( stream ))
                    {
                        Read(reader , null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the current values through Write with a null context into the same per-user file
        /// that LoadDefaults reads back with Read.
        /// </summary>
        public void SaveDefaults()
        {
            var fileName = DefaultsFileName;

            // Create truncates an existing file, so no bytes from the previous file remain
            // after the new content.
            using (Stream stream = new FileStream( fileName, FileMode.Create, FileAccess.Write, FileShare.None ))
            {
                using (var writer = new BinaryWriter( stream ))
                {
                    using (var format = new LegacyTriFileFormatWriter( writer, true ))
                    {
                        Write( format, null );
                    }
                }
            }
        }

        /// <summary>
        /// Assigns factory values, including fresh nested option objects. AdjustBeforeAnalyze
        /// starts false here and is raised only by the constructor's instrument check.
        /// ReductionTechnique, AppendOnlyDefaultForView and MirrorModeDefaultForView are not
        /// assigned here and keep whatever value they already had.
        /// </summary>
        private void ResetToFactory()
        {
            DerivativeAndSmoothingWindowType = DerivativeAndSmoothingWindowType.Fixed;
            SmoothingTechnique = SmoothingType.LeastSquaresWindow;
            DerivativeTechnique = DerivativeTechnique.LeastSquaresWindow;
            SmoothingWindowPercent = 1;
            AdjustDerivative = false;
            DerivativeWindowPercent = 1;
            SecondDerivativeWindowPercent = 1;
            SmoothingWindowPoints = 5;
            DerivativeWindowPoints = 5;
            SecondDerivativeWindowPoints = 5;
            DontAcceptAndAdjustAfterAnalysingWithPointsSelectedFromContextMenu = true;
            AdjustBeforeAnalyze = false;
            DesmearingWindow = 0.5;
            DesmearingTimeConstant = 1.3;
            TGAAuto = new TGAAutoOptions();
            DSCAuto = new DSCAutoOptions();
            RheologyTemperatureTransitionsAuto = new RheologyTgAutoOptions();
            ApplyOtherPrecision = false;
            AnalysisVariablePrecision = 2;
            AnalysisVariableFormat = DoubleFormat.General;
            MonotonicAuto = new MonotonicAutoOptions();
        }

        #region File IO

        /// <summary>
        /// Takes the next entity id from the writer, or the one passed in. The helper then writes
        /// the header with ObjectTypeId and Version and calls back into FastWriteContent. The id is
        /// returned so a parent can reference this entity.
        /// </summary>
        public EntityId? Write( IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null )
        {
            var entityId = writer.GetNextEntityId( entityIdToUse );

            FastSerializationWriteHelperV2.Write( writer, entityId, ObjectTypeId, Version, FastWriteContent, context );

            return entityId;
        }

        /// <summary>
        /// PreRead reads the stored header and yields the stored data version. Only when it
        /// succeeds are the content fields read and PostRead called, and the returned flag reports
        /// that outcome to the caller.
        /// </summary>
        public bool Read( BinaryReader reader, IFastSerializationLog log, object o )
        {
            var h = new FastSerializationReadHelper2( ObjectTypeId, Version, reader, log, this );

            bool ok = h.PreRead( out byte dataVersion, out int _ );
            if (ok)
            {
                FastReadContent( reader, log, o, dataVersion );
                h.PostRead();
            }
            return ok;
        }

        /// <summary>
        /// Fields are written in exactly the order FastReadContent reads them back. Enums go out as
        /// short values to match ReadInt16. The exception is AnalysisVariableFormat, which goes out
        /// as int to match its ReadInt32.
        /// </summary>
        private void FastWriteContent( IWriter writer, EntityId entityId, object context )
        {
            writer.WriteEnumField( entityId, Fields.SmoothingType, typeof( SmoothingType ), typeof( AnalysisSmoothingType ), (short)SmoothingTechnique );
            writer.WriteEnumField( entityId, Fields.DerivativeTechnique, typeof( DerivativeTechnique ), typeof( AnalysisDerivativeTechnique ), (short)DerivativeTechnique );
            writer.WriteField( entityId, Fields.SmoothingWindowPercentage, SmoothingWindowPercent );
            writer.WriteField( entityId, Fields.AdjustDerivative, AdjustDerivative );
            writer.WriteField( entityId, Fields.DerivativeWindowPercentage, DerivativeWindowPercent );
            writer.WriteField( entityId, Fields.SecondDerivativeWindowPercentage, SecondDerivativeWindowPercent );
            writer.WriteEnumField( entityId, Fields.ReductionTechnique, typeof( AnalysisReduceForm.Technique ), typeof( AnalysisReductionTechnique ), (short)ReductionTechnique );
            writer.WriteField( entityId, Fields.AppendOnlyDefaultForView, AppendOnlyDefaultForView );
            writer.WriteField( entityId, Fields.MirrorModeDefaultForView, MirrorModeDefaultForView );
            writer.WriteEnumField( entityId, Fields.DerivativeAndSmoothingWindowType, typeof( DerivativeAndSmoothingWindowType ), typeof( AnalysisDerivativeAndSmoothingWindowType ), (short)DerivativeAndSmoothingWindowType );
            writer.WriteField( entityId, Fields.SmoothingWindowPoints, SmoothingWindowPoints );
            writer.WriteField( entityId, Fields.DerivativeWindowPoints, DerivativeWindowPoints );
            writer.WriteField( entityId, Fields.SecondDerivativeWindowPoints, SecondDerivativeWindowPoints );
            writer.WriteField( entityId, Fields.DontAcceptAndAdjustAfterAnalysingWithPointsSelectedFromContextMenu, DontAcceptAndAdjustAfterAnalysingWithPointsSelectedFromContextMenu );
            writer.WriteField( entityId, Fields.AdjustBeforeAnalyze, AdjustBeforeAnalyze );
            writer.WriteField( entityId, Fields.DesmearingWindow, DesmearingWindow );
            writer.WriteField( entityId, Fields.DesmearingTimeConstant, DesmearingTimeConstant );

            // Each nested option object writes itself as a separate entity, and only its returned
            // id is stored as a field of this entity.
            var e = TGAAuto.Write( writer, null );
            writer.WriteField( entityId, Fields.TGAAutoOptions, e );

            var e2 = DSCAuto.Write( writer, null );
            writer.WriteField( entityId, Fields.DSCAutoOptions, e2 );

            writer.WriteField( entityId, Fields.ApplyOtherPrecision, ApplyOtherPrecision );
            writer.WriteEnumField( entityId, Fields.AnalysisVariableFormat, typeof( DoubleFormat ), typeof( CalroVex.Common.LegacyTriFileFormat.DoubleFormat ), (int)AnalysisVariableFormat );
            writer.WriteField( entityId, Fields.AnalysisVariablePrecision, AnalysisVariablePrecision );

            var t = RheologyTemperatureTransitionsAuto.Write(writer, null);
            writer.WriteField(entityId, Fields.RheologyTGAutoOptions, t);

            var ls = MonotonicAuto.Write(writer, null);
            writer.WriteField(entityId, Fields.MonotonicAutoOptions, ls);
        }

        private void FastReadContent( BinaryReader reader, IFastSerializationLog log, object o, byte thisVersion )
        {
            // Resetting first gives every field assigned by ResetToFactory a factory value. Fields
            // absent from older data therefore stay defined instead of keeping values from before
            // the read.
            ResetToFactory();

            // The first two values are present in every version, and each later block is read only
            // when the stored version exceeds its threshold. Example: data of version 7 reads up
            // to the window-points block. It leaves the context-menu flag, AdjustBeforeAnalyze,
            // desmearing, nested options and precision settings at factory values.
            SmoothingTechnique = (SmoothingType)reader.ReadInt16();
            DerivativeTechnique = (DerivativeTechnique)reader.ReadInt16();
            if (thisVersion > 1)
            {
                SmoothingWindowPercent = reader.ReadDouble();
            }

            if (thisVersion > 2)
            {
                AdjustDerivative = reader.ReadBoolean();
                DerivativeWindowPercent = reader.ReadDouble();
            }

            if (thisVersion > 3)
            {
                SecondDerivativeWindowPercent = reader.ReadDouble();
            }

            if (thisVersion > 4)
            {
                ReductionTechnique = (AnalysisReduceForm.Technique)reader.ReadInt16();
            }

            if (thisVersion > 5)
            {
                AppendOnlyDefaultForView = reader.ReadBoolean();
                MirrorModeDefaultForView = reader.ReadBoolean();
            }

            if (thisVersion > 6)
            {
                DerivativeAndSmoothingWindowType = (DerivativeAndSmoothingWindowType)reader.ReadInt16();
                SmoothingWindowPoints = reader.ReadDouble();
                DerivativeWindowPoints = reader.ReadDouble();
                SecondDerivativeWindowPoints = reader.ReadDouble();
            }

            if (thisVersion > 7)
            {
                DontAcceptAndAdjustAfterAnalysingWithPointsSelectedFromContextMenu = reader.ReadBoolean();
            }

            if (thisVersion > 8)
            {
                AdjustBeforeAnalyze = reader.ReadBoolean();
            }

            if (thisVersion > 9)
            {
                DesmearingWindow = reader.ReadDouble();
                DesmearingTimeConstant = reader.ReadDouble();
            }

            // New TGA and DSC option objects are created before the version checks. Data without
            // them therefore ends with factory option objects rather than the ones held before the
            // read.
            TGAAuto = new TGAAutoOptions();
            if (thisVersion > 10)
            {
                TGAAuto.Read(reader, log, o);
            }

            DSCAuto = new DSCAutoOptions();
            if (thisVersion > 11)
            {
                DSCAuto.Read( reader, log, o );
            }

            if (thisVersion > 12)
            {
                ApplyOtherPrecision = reader.ReadBoolean();
                AnalysisVariableFormat = (DoubleFormat)reader.ReadInt32();
                AnalysisVariablePrecision = reader.ReadInt32();
            }

            if (thisVersion > 13)
            {
                // Reads into the object that ResetToFactory created at the start of this method.
                RheologyTemperatureTransitionsAuto.Read(reader, log, o);
            }

            // Data of version 14 or 15 reads the rheology options but not these, so MonotonicAuto
            // keeps its factory object for such data.
            if (thisVersion > 15)
            {
                MonotonicAuto.Read(reader, log, o);
            }
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Type id passed with Version to both the read and write helpers to tag this entity in the
        /// stream.
        /// </summary>
        private short ObjectTypeId => 12073;

        #endregion

        /// <summary>
        /// Created by ResetToFactory and filled from stored data only when the stored version is 16
        /// or above.
        /// </summary>
        public MonotonicAutoOptions MonotonicAuto { get; set; }
    }
}
