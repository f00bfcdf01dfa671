using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml.Serialization;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Immutable2;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Common.ApplicationSupport;
using CalroVex.Utils;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using Properties = CalroVex.Rheology.ARES.InstrumentAresG3.Properties;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// The base class for ARES G3 solid sample geometries.
    /// </summary>
    public abstract class AresG3SolidSample : SolidSample, ITartGeometry
    {
        /// <summary>
        /// The gap start mode is held on the geometry but is not written by the binary Write shown
        /// here.
        /// </summary>
        public GapStartModeDef GapStartMode { get; set; }

        #region Init

        /// <summary>Manages initialization for Serialization so the object is apt for Serialization without using an empty constructor</summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "CalroVex.CommonComponents.InstrumentAres.Geometries.AresSolidSample.OnApplyDefaultValue", Justification = "Cast is safe, always the class itself.")]
        protected AresG3SolidSample()
            : this(true)
        { }

        /// <summary>Manages initialization for Serialization so the object is apt for Serialization without using an empty constructor</summary>
        /// <param name="isRectangular">true for a rectangular geometry; false for cylindrical</param>
        protected AresG3SolidSample(bool isRectangular)
        {
            InstrumentType = InstrumentType.AresG3SelectQuick;

            // Limits must be registered before the defaults are applied, so default values are
            // checked against them.
            AddLimits(dims);
            // Set before the defaults, so the default dimensions match a rectangular or a
            // cylindrical sample.
            IsRectangular = isRectangular;

            SetDefaults();
        }

        /// <summary>
        /// Sets the dimension defaults for display.
        /// </summary>
        private void SetDefaults()
        {
            // The default dimension set is temporary: its values are copied in and then it is
            // disposed.
            var defaultDimensions = CreateDefaultDimensions(dims);
            SetDimensions(defaultDimensions);
            defaultDimensions.Dispose();
            // G3-specific defaults are applied after the generic dimensions, so they take
            // precedence.
            GeometryAresG3Helper.SetTartDefaults(this);
            SetShowDefaults();
        }

        /// <summary>Sets the display properties to their default values.</summary>
        private void SetShowDefaults()
        {
            ShowGeometryThermalCompMode = true;
        }

        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            // Reapplied after the base reset, so the thermal compensation option stays visible.
            SetShowDefaults();
        }

        /// <summary>
        /// Returns Page that enters constants directly.
        /// </summary>
        /// <returns>The page.</returns>
        protected override IGeometryPage GetConstantsPage()
        {
            return new AresG3ConstantsPage();
        }

        /// <summary>Required for Validation</summary>
        public override bool IsValid
        {
            get
            {

                // Constants entered directly must both be positive numbers; NaN or a value at or
                // below zero makes the geometry invalid.
                if (CalcType == GeometryCalcType.EnterDirectly)
                {
                    if ((Double.IsNaN(LinearStrainConstant) || LinearStrainConstant <= 0))
                        return false;

                    if ((Double.IsNaN(LinearStressConstant) || LinearStressConstant <= 0))
                        return false;
                }
                else
                    return base.IsValid;

                return true;
            }
        }

        #endregion Init

        #region Wizard methods

        /// <summary>
        /// Gets a collection of Pages that represent the wizard.
        /// </summary>
        /// <returns>A collection of Pages.</returns>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                var pages = new List<GeometryPageDefinition>
                {
                    GetDimensionsPage(),
                    GetConstantsPageDefinition(),
                    GetNameAndNotesPage()
                };
                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        /// <summary>
        /// Gets the page that prompts the user for dimensions info.
        /// </summary>
        /// <returns>A Dimension Page if it is required.</returns>
        protected virtual GeometryPageDefinition GetDimensionsPage()
        {
            return new GeometryPageDefinition(new RectangleOrCylinderFixtureDimensionsPage(),
                Properties.Resources.SolidSampleDimensionsTitle,
                Properties.Resources.SolidSampleDimensionsDescription);
        }

        /// <summary>
        /// Gets a collection of objects describing the Dimensions of this Geometry.
        /// </summary>
        /// <returns>A collection of GeometryParameterDefinition objects.</returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(dims);
            }
        }

        #endregion Wizard Methods


        #region Persistence

        /// <summary>Deserializes the given raw data and injects it into this instance</summary>
        /// <param name="reader">the data</param>
        /// <param name="log">the log for Reporting any issues to.</param>
        /// <param name="o">The context.</param>
        /// <returns>Whether it was able to read the the dataset.</returns>
        /// <remarks>If the Guid is absent, the EntityId serves as the Id of the object.</remarks>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                // The helper checks the object type code and version against the stream before any
                // content is read.
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

                byte thisVersion;
                int thisByteCount;
                bool read = readHelper.PreRead(out thisVersion, out thisByteCount);
                // If the header does not match, the content is left unread and false is returned.
                if (read)
                {
                    read = FastReadContent(reader, log, thisVersion, thisByteCount, o);
                    // PostRead runs only after a successful header, so the stream position stays
                    // consistent with the stated byte count.
                    readHelper.PostRead();
                }

                return read;
            }
        }

        /// <summary>Write the details of this object to the given writer, capturing the context in the given objectContext</summary>
        /// <param name="writer">the writer to use</param>
        /// <param name="context">what is being written</param>
        /// <param name="entityIdToUse">optional EntityId to use. The one for this instance will be used. If not given, one will be assigned by this method.</param>
        /// <param name="elementKeyword">The keyword for this element instance</param>
        /// <returns>the EntityId of the object that was created. If entityIdToUse is null, the return value will be equal to entityIdToUse.</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                // The write uses this class's type code and version and wraps the base content,
                // mirroring the read.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        /// <summary>Contents read, plus other stuff</summary>
        /// <param name="reader">the data</param>
        /// <param name="log">the log to use to report issues.</param>
        /// <param name="thisVersion">the version of the object being read</param>
        /// <param name="thisByteCount">the number of bytes in this object</param>
        /// <param name="o">The context.</param>
        /// <returns>true if the reading was successful otherwise false</returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool readSuccessful = base.Read(reader, log, o);

            if (readSuccessful)
            {
                // The subclass hook runs only after the base content has loaded, so it can
                // override fields that were just read.
                OnFastReadComplete(thisVersion);
            }

            return readSuccessful;
        }

        /// <summary>
        /// Call after TartReadHelper
        /// </summary>
        protected virtual void OnFastReadComplete(byte thisVersion)
        {
        }

        /// <summary>Actually write out the content of the EavDataSet to the given writer</summary>
        /// <param name="writer">the writer to write to</param>
        /// <param name="entityId">the EntityId to write this object with</param>
        /// <param name="context">Any contextual data to include.</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }
        #endregion Persistence

        #region Tart methods


        /// <summary>Gets the File version.</summary>
        /// <value>File version.</value>
        private byte Version { get { return 1; } }


        public virtual void FromArray(float[] fg)
        {
            throw new NotImplementedException();
        }

        public virtual void ToArray(float[] fg)
        {
            throw new NotImplementedException();
        }

        public virtual bool UpdateFromInstrument(ITartInstrument instr)
        {
            // There is nothing to sync from the instrument here, so this always reports success.
            return true;
        }

        public void SetInstrument(InstrumentType instrType)
        {
            InstrumentType = instrType;
        }
        #endregion Tart methods

        #region Instrument Type

        public override List<Guid> ScalarsMustNotPrint
        {
            get
            {
                var list = base.ScalarsMustNotPrint;
                // A new print helper is built on each access, and its entries are appended to the
                // list the base returned.
                list.AddRange(new AresG3GeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
                return list;
            }
        }

        public override List<ScalarNameReplacement> ScalarNameReplacements
        {
            get
            {
                var list = base.ScalarNameReplacements;
                list.AddRange(new AresG3GeometryPrintHelper().ScalarNameReplacements);
                return list;
            }
        }


        /// <summary>
        /// Both length/width/thickness and diameter are listed; the rectangular-or-cylindrical flag
        /// decides which ones apply.
        /// </summary>
        private static readonly GeometryParameterDefinition[] dims =
            new[]
            {
                SolidSample.LengthDimension,
                SolidSample.WidthDimension,
                SolidSample.ThicknessDimension,
                SolidSample.DiameterDimension,
                SolidSample.RectangularOrCylindricalDimension
            };

        #endregion

        /// <summary>Gets the TART code that identifies this object for persistence.</summary>
        protected abstract short ObjectTypeId { get; }

        /// <summary>Gets a value representing the .xaml file that provides the description for the experiment page in User Mode.</summary>
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-SolidSample";
                }
            }
        }

        /// <summary>Gets a value representing the .xaml file that provides the description for the geometry page in User Mode.</summary>
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-SolidSample";
                }
            }
        }

        /// <summary>Gets whether the Dimension with a given Id is Editable in ExperimentEditor's User Mode.</summary>
        /// <param name="guid">The Guid of the Dimension.</param>
        /// <returns>true, if it is Editable, otherwise false.</returns>
        public override bool IsValueEditableUserModeExperiment(Guid guid)
        {
            // No dimension can be edited in the user-mode experiment editor for these geometries.
            return false;
        }

        /// <summary>
        /// The orientation angle is in radians from 0 to 2π, one full turn, with a baseline of 0.
        /// </summary>
        public static readonly GeometryParameterDefinition OrientationAngleDefinition = new GeometryParameterDefinition(RheologyScalarIds.GeometryOrientationAngle,
                                                                                                                       0,       /*lower limit*/
                                                                                                                       2 * Math.PI, /*upperlimit*/
                                                                                                                       0,                                         /*baseline*/
                                                                                                                       LimitsRecord.LimitsFlags.None);
    }
}
