namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
   #region Using directives

   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.ComponentModel;
   using System.Drawing;
   using System.IO;
   using Common.General.EAVDataFormat;
   using Common.PublicInterfaces.CommonComponents.General.FastSerialization;
   using Immutable2;
   using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
   using ResultsHandler.InstrumentGeneral;
   using RheologyGeneral;
   using RheologyGeneral.Geometries;
   using CalroVex.Utils;
   using CalroVex.CommonComponents.General;
   using CalroVex.CommonComponents.General.FastSerialization;
   using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
   using CalroVex.CommonComponents.InstrumentAR.Properties;
   using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
   using CalroVex.CommonComponents.RheologyGeneral;
   using CalroVex.CommonComponents.RheologyGeneral.Geometries;
   using CalroVex.CommonComponents.Variables;
   using DataExportSchema = CalroVex.Common.DataExportSchema;

   #endregion Using directives

   /// <summary>
   /// The geometry for annular ring and plate.
   /// </summary>
   public class ArAnnularRingAndPlateGeometry : RheologyGeometry, IArGeometryCalibration, IDhrGeometry, IRequiresTrimGap
   {
      #region Public members

      #region Constants

      /// <summary>
      /// Dimensions are in metres: a 40 mm outer and 36 mm inner ring diameter, giving a 2 mm wide
      /// ring.
      /// </summary>
      private const double DefaultOutsideBobDiameter = 0.04;
      private const double DefaultInsideBobDiameter = 0.036;
      /// <summary>
      /// A default gap of 2 mm between the ring and the plate.
      /// </summary>
      private const double DefaultGap = 0.002;
      private const double DefaultInertia = 1.1e-06;
      protected const double DefaultAnnularRingAndPlateBackoffDistance = 0.02;
      /// <summary>
      /// A trim gap of 20 µm, stored as a miscellaneous scalar rather than as a dimension.
      /// </summary>
      protected const double DefaultAnnularRingAndPlateTrimGap = 2e-05;

      /// <summary>
      /// Limits run from 1 mm to 100 mm, with a 40 mm default. The range alone does not make the
      /// outer diameter larger than the inner one; ValidateDimensions checks that.
      /// </summary>
      public static GeometryParameterDefinition OutsideBobDiameterDimension
         = new GeometryParameterDefinition (RheologyScalarIds.GeometryBobOutsideDiameter, 0.001, 0.100, DefaultOutsideBobDiameter);

      public static GeometryParameterDefinition InsideBobDiameterDimension
         = new GeometryParameterDefinition(RheologyScalarIds.GeometryBobInsideDiameter, 0.001, 0.100, DefaultInsideBobDiameter);

      /// <summary>
      /// The lower limit is negative (-20 mm), so a gap of zero lies within range. CalculateFactors
      /// then reports the geometry as invalid instead of dividing by zero.
      /// </summary>
      public static GeometryParameterDefinition GapDimension
         = new GeometryParameterDefinition (RheologyScalarIds.Gap, -0.020, 0.050, DefaultGap);

      /// <summary>
      /// The dimension definitions of the geometry.
      /// </summary>
      protected static GeometryParameterDefinition[] Dimensions
         = new GeometryParameterDefinition[] { OutsideBobDiameterDimension, InsideBobDiameterDimension, GapDimension };

      #endregion Constants

      #region IGeometry implementation

      /// <summary>
      /// Gets or sets the gap.
      /// </summary>
      /// <value>The gap.</value>
      public override double Gap
      {
         get
         {
            lock (key)
            {
               return GetDimension (GapDimension.ScalarId);
            }
         }

         // The setter goes through SetDimension, so the value is kept under the gap dimension's
         // scalar id and is not held in a field of its own.
         set
         {
            lock (key)
            {
               SetDimension (GapDimension.ScalarId, value);
            }
         }
      }

      /// <summary>
      /// Controls whether the gap is shown.
      /// </summary>
      /// <value>
      /// <c>true</c> if [show gap]; otherwise, <c>false</c>.
      /// </value>
      public bool ShowGap
      {
         get
         {
            lock (key)
            {
               // The flag is stored as a number, and any value ValueZero treats as nonzero counts
               // as shown.
               return !ValueZero (GetMiscellaneous (RheologyScalarIds.ShowGap));
            }
         }

         protected set
         {
            lock (key)
            {
               SetMiscellaneous (RheologyScalarIds.ShowGap, value);
            }
         }
      }

      /// <summary>
      /// Gets or sets the outside bob diameter.
      /// </summary>
      /// <value>The bob diameter.</value>
      public double OutsideBobDiameter
      {
         get
         {
            lock (key)
            {
               return GetDimension (OutsideBobDiameterDimension.ScalarId);
            }
         }
         set
         {
            lock (key)
            {
               SetDimension (OutsideBobDiameterDimension.ScalarId, value);
            }
         }
      }

      /// <summary>
      /// Gets or sets the inside bob diameter.
      /// </summary>
      /// <value>The bob diameter.</value>
      public double InsideBobDiameter
      {
         get
         {
            lock (key)
            {
               return GetDimension (InsideBobDiameterDimension.ScalarId);
            }
         }

         set
         {
            lock (key)
            {
               SetDimension (InsideBobDiameterDimension.ScalarId, value);
            }
         }
      }

      /// <summary>
      /// Controls whether the outside cup diameter is shown.
      /// </summary>
      /// <value>
      /// <c>true</c> if [show outside cup diameter]; otherwise, <c>false</c>.
      /// </value>
      public bool ShowOutsideCupDiameter
      {
         get
         {
            lock (key)
            {
               return !ValueZero (GetMiscellaneous (RheologyScalarIds.ShowOutsideCupDiameter));
            }
         }

         protected set
         {
            lock (key)
            {
               SetMiscellaneous (RheologyScalarIds.ShowOutsideCupDiameter, value);
            }
         }
      }

      /// <summary>
      /// Surrogate for <see cref="Gap"/>
      /// </summary>
      /// <value>The id of the gap dimension.</value>
      public override Guid GapDimensionId
      {
         get
         {
            return GapDimension.ScalarId;
         }
      }

      /// <summary>
      /// Type names.
      /// </summary>
      /// <value>The type string.</value>
      public override string TypeString
      {
         get
         {
            lock (key)
            {
               return Resources.AnnularRingAndPlateGeometryType;
            }
         }
      }

      /// <summary>
      /// The id for the environmental system.
      /// </summary>
      public override int GeometryEnvironmentalSystem
      {
         get
         {
            lock (key)
            {
               // The stored scalar is cast straight to int, so any fraction in the stored value is
               // dropped.
               return (int) GetMiscellaneous (GeometryEnvironmentalSystemDefinition.ScalarId);
            }
         }
         set
         {
            lock (key)
            {
               // UpdateEnvironmentalSystemName runs after the new id is stored, so the cached name
               // follows the id that was just set.
               SetMiscellaneous (GeometryEnvironmentalSystemDefinition.ScalarId, value);
               UpdateEnvironmentalSystemName ();
            }
         }
      }

      /// <summary>
      /// Gets the geometry wizard environmental system definition.
      /// </summary>
      public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition
      {
         get
         {
            return GeometryArHelper.AnnularRingAndPlateEnvironmentalSystemDefinition;
         }
      }

      /// <summary>
      /// The current environmental system setting.
      /// </summary>
      public override int InstrumentEnvironmentalSystem
      {
         get
         {
            lock (key)
            {
               // Environmental system ids are numbered differently for the geometry and the
               // instrument. This property converts between the two, and the setter converts back
               // before storing.
               return (int)GeometryArHelper.ConvertAnnularRingAndPlateGeometryToInstrumentEnvironmentalSystem (GeometryEnvironmentalSystem);
            }
         }
         set
         {
            lock (key)
            {
               GeometryEnvironmentalSystem = (int)GeometryArHelper.ConvertInstrumentToAnnularRingAndPlateGeometryEnvironmentalSystem (value);
            }
         }
      }

      [Localizable (false)]
      public override string XAMLFileNameExperiment { get { return "ARGeometry-AnnularRingAndPlate"; } }

      [Localizable (false)]
      public override string XAMLFileNameGeometry { get { return "ARGeometry-AnnularRingAndPlate"; } }
      #endregion

      /// <summary>
      /// When non-null, the geometry is a DHR geometry with the given data.
      /// </summary>
      public DhrGeometryData DhrData
      {
         get
         {
            return _dhrData;
         }

         // DhrData has no lock, unlike the other properties. A change raises the geometry-changed
         // event, including when the value is set to null.
         set
         {
            _dhrData = value;
            OnGeometryChanged();
         }
      }

      /// <summary>
      /// True when the geometry is a DHR geometry.
      /// </summary>
      public bool HasDhrData
      {
         get
         {
            return DhrData != null;
         }
      }

      /// <summary>
      /// Bitmap associated with the class.
      /// </summary>
      public static Icon Icon
      {
         get { return Resources.AnnularRingAndPlate; }
      }

      public override Icon TypeImage
      {
         get { return Icon; }
      }

      #endregion Public members

      #region protected members

      #region Constructors

      /// <summary>
      /// See <see cref="ArAnnularRingAndPlateGeometry.Create"/>
      /// </summary>
      protected ArAnnularRingAndPlateGeometry ()
      {
         // AddLimits must come before SetDefaults, so the dimension setters have limits to apply
         // when the defaults are written.
         InstrumentType = InstrumentType.AR;
         Type = GeometryType.AnnularRingAndPlate;
         AddLimits (Dimensions);
         SetDefaults ();
      }

      /// <summary>
      ///   Creates an annular ring and plate geometry.
      /// </summary>
      /// <param name = "type">The geometry type to create.</param>
      /// <returns></returns>
      public static IGeometry Create (GeometryType type)
      {
         // The type argument is ignored, so this always creates an annular ring and plate
         // geometry.
         return new ArAnnularRingAndPlateGeometry ();
      }

      #endregion Constructors

      #region Utility members

      private void SetDefaults ()
      {
         Notes = String.Empty;

         // This is complicated because the geometry change event should get raised only once, after
         // everything is properly set up
         using (Transaction.On (this))
         {
            OutsideBobDiameter = DefaultOutsideBobDiameter;
            InsideBobDiameter = DefaultInsideBobDiameter;
            Gap = DefaultGap;
            // TrimGap and BackoffDistance are set inside the transaction along with the
            // dimensions.
            TrimGap = DefaultAnnularRingAndPlateTrimGap;
            Inertia = DefaultInertia;
            BackoffDistance = DefaultAnnularRingAndPlateBackoffDistance;
         }

         // This runs after the transaction and replaces the 20 mm backoff set above with 10 mm, so
         // 10 mm is the default a new geometry ends up with.
         SetBackoffDistance ();

         // The AR-specific scalars are added after the dimensions are set. The same call runs
         // again when the geometry is read from a file.
         GeometryArHelper.AddArGeometryScalars (this);

         GeometryEnvironmentalSystem = 0;

         SetShowDefaults ();
      }

      private void SetShowDefaults ()
      {
         ShowFluidDensityConstant = true;
         ShowGapTemperatureCompensation = true;
         ShowGeometryThermalCompMode = false;
         ShowGap = true;
         ShowEnvironmentalSystem = true;
         ShowCompliance = true;
         // Bearing friction is shown by default. ArGeometryPrintHelper reads this flag to decide
         // whether the bearing friction values are printed.
         SetMiscellaneous (ARScalarIds.ARShowBearingFriction, true);
      }

      /// <summary>
      /// Update "show" values and defaults.
      /// </summary>
      protected override void UpdateShowDefaults ()
      {
         // The base defaults are applied first, so the settings below override them.
         base.UpdateShowDefaults ();
         SetShowDefaults ();
      }

      private void SetBackoffDistance ()
      {
         BackoffDistance = 0.01;
      }

      /// <summary>
      /// Calculate the factors.
      /// </summary>
      /// <param name = "dimensionsToUse">The dimensions to use.</param>
      /// <returns>The calculated factors.</returns>
      protected override ScalarBucket CalculateFactors (ScalarBucket dimensionsToUse)
      {
         double innerR = ((SuperValue) dimensionsToUse [InsideBobDiameterDimension.ScalarId]).GetDouble () / 2;
         double outerR = ((SuperValue) dimensionsToUse [OutsideBobDiameterDimension.ScalarId]).GetDouble () / 2;
         double gap = ((SuperValue) dimensionsToUse [GapDimension.ScalarId]).GetDouble ();

         ScalarBucket factors = new ScalarBucket (ScalarBucketIdsInstrument.GeometryFactors);
         int invalidGeometryReason = 0;
         double stressConstant = double.NaN;

         // A zero radius, or a ring of zero width, would make the stress constant divide by zero.
         // The constant stays NaN and reason 7940 is recorded.
         if (ValueZero (innerR) || ValueZero (outerR) || ValueZero (outerR - innerR))
         {
            invalidGeometryReason = 7940;
         }
         else
         {
            // This formula only tests for equal radii. It does not stop the inner radius from
            // being larger than the outer one, in which case the constant comes out negative.
            // ValidateDimensions rejects that case before this point.
            stressConstant = 2 * outerR / (Math.PI * (Math.Pow (outerR, 4) - Math.Pow (innerR, 4)));
         }

         ((SuperValue) factors [RheologyScalarIds.StressConstant]).SetValue (stressConstant);

         double strainConstant;
         // A zero gap leaves the strain constant as NaN and records reason 7936. If the radii are
         // also invalid, 7936 overwrites 7940, because this check runs second.
         if (ValueZero (gap))
         {
            strainConstant = double.NaN;
            invalidGeometryReason = 7936;
         }
         else
         {
            strainConstant = outerR / gap;
         }

         ((SuperValue) factors [RheologyScalarIds.StrainConstant]).SetValue (strainConstant);

         ((SuperValue) factors [RheologyScalarIds.FluidDensityFactor]).SetValue (1e-18);

         ((SuperValue) factors [RheologyScalarIds.NormalForceFactor]).SetValue (1);

         // Zero means the geometry is valid. Only the last failing check is kept.
         InvalidGeometryReason = invalidGeometryReason;

         return factors;
      }

      /// <summary>
      /// Gets the names and pages of the geometry wizard
      /// </summary>
      /// <returns>A collection of wizard page information.</returns>
      public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages ()
      {
         lock (key)
         {
            List<GeometryPageDefinition> list = new List<GeometryPageDefinition> ();

            // Pages appear in the wizard in this order: dimensions, constants, then name and
            // notes.
            list.Add (new GeometryPageDefinition (GetDimensionsPage (), Resources.WizardDimensionsTitle, Resources.WizardDimensionsDescription));
            list.Add (GetConstantsPageDefinition ());
            list.Add (GetNameAndNotesPage ());

            return new ReadOnlyCollection<GeometryPageDefinition> (list);
         }
      }

      /// <summary>
      /// Gets the constants page of the geometry wizard
      /// </summary>
      /// <returns>The geometry wizard page.</returns>
      protected override IGeometryPage GetConstantsPage ()
      {
         return GeometryArHelper.GetConstantsPage ();
      }

      /// <summary>
      /// Gets the dimensions page of the geometry wizard
      /// </summary>
      /// <returns>The geometry wizard page.</returns>
      protected IGeometryPage GetDimensionsPage ()
      {
         return GeometryArHelper.GetDimensionsPage (this);
      }

      #endregion Utility members

      #region Required methods

      /// <summary>
      /// Gets the default name for the geometry.
      /// </summary>
      /// <param name = "variablesHandler">The variables handler.</param>
      /// <param name = "preferences">The preferences.</param>
      /// <returns>The geometry name.</returns>
      public override string GetDefaultName (IVariablesHandler variablesHandler, IVariablePreferences preferences)
      {
         lock (key)
         {
            return Resources.AnnularRingAndPlateGeometryNameFull;
         }
      }

      /// <summary>
      /// Gets if the value identified by the key is editable.
      /// </summary>
      /// <param name = "guid">The id of the key.</param>
      /// <returns><c>True</c> if the value is editable.</returns>
      public override bool IsValueEditable (Guid guid)
      {
         // A value is editable if either the base class or the AR helper allows it.
         bool editable = base.IsValueEditable (guid);
         if (!editable)
         {
            editable = GeometryArHelper.IsValueEditable (guid);
         }

         return editable;
      }

      /// <summary>
      /// Test the parameters to see if the inner diameter is smaller than the outer diameter.
      /// </summary>
      /// <param name="localDimensions">The dimensions to test.</param>
      /// <param name="errorMessage">Output.  If the constraint is not met, the error message to display to the user.</param>
      /// <returns>Returns true if the constraint is met</returns>
      public override bool ValidateDimensions(ScalarBucket localDimensions, out string errorMessage)
      {
         lock (key)
         {
            CheckParameter.ForNull(localDimensions, null);

            double outerDiameter = ((SuperValue)localDimensions[OutsideBobDiameterDimension.ScalarId]).GetDouble();
            double innerDiameter = ((SuperValue)localDimensions[InsideBobDiameterDimension.ScalarId]).GetDouble();
            bool result = true;
            errorMessage = string.Empty;

            // Equal diameters are rejected too, because a ring of zero width cannot be used. The
            // gap is not checked here.
            if( innerDiameter >= outerDiameter)
            {
               result = false;
               errorMessage = Resources.OuterDiameterWrong;
            }

            return result;
         }
      }

        /// <summary>
        /// Gets if the value identified by the key is editable after a test has finished.
        /// </summary>
        /// <param name="guid">The id of the key.</param>
        /// <returns><c>True</c> if the value is editable.</returns>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            return GeometryArHelper.IsValueEditableAfterRun(guid);
        }

      /// <summary>
      /// Returns the dimensions properties.
      /// </summary>
      /// <returns>The dimension properties</returns>
      public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions ()
      {
         return new ReadOnlyCollection<GeometryParameterDefinition> (Dimensions);
      }

      /// <summary>
      /// Gets or sets the trim gap.
      /// </summary>
      /// <value>The trim gap.</value>
      public double TrimGap
      {
         // TrimGap has no lock, unlike the dimension properties.
         get
         {
            return GetMiscellaneous (RheologyScalarIds.TrimGap);
         }

         set
         {
            SetMiscellaneous (RheologyScalarIds.TrimGap, value);
         }
      }

      #endregion Required methods

      #region IWriteReadImpl overridden methods

      public override bool Read (BinaryReader reader, IFastSerializationLog log, object o)
      {
         lock (key)
         {
            FastSerializationReadHelper2 h =
               new FastSerializationReadHelper2 (ObjectTypeId,
                                                 Version,
                                                 reader,
                                                 log,
                                                 this);

            byte version;
            int length;

            // The content is read only if the header is accepted. PostRead runs only in that case.
            bool result = h.PreRead (out version, out length);
            if (result)
            {
               // The version read from the stream, not the Version property, is what
               // FastReadContent uses.
               result = FastReadContent (reader, log, version, o);
               h.PostRead ();
            }
            return result;
         }
      }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (key)
            {
                // Object type id and Version are written into the header that Read checks.
                // Changing either affects whether existing files can still be read.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

      private bool FastReadContent (BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
      {
         // The base data is read first. The AR scalars and cached names are rebuilt before the DHR
         // data, which is read only for stream version 2 or later.
         bool result = base.Read (reader, log, o);
         if (result)
         {
            GeometryArHelper.AddArGeometryScalars (this);
            UpdateCachedNames ();
            result = GeometryArHelper.FastReadDhrData (this, thisVersion, 2, reader, log, o);
         }
         return result;
      }

      private void FastWriteContent (IWriter writer, EntityId entityId, object context)
      {
         // The write order (base, then DHR data) must match the read order in FastReadContent.
         base.Write (writer, context, entityId, null);
         GeometryArHelper.FastWriteDhrData (this, writer, entityId, context);
      }
      #endregion IWriteReadImpl overridden methods

      #region protected abstract methods
      /// <summary>
      /// Object type id
      /// </summary>
      protected virtual short ObjectTypeId
      {
         // This is the id stored in saved files. Subclasses may override it, but the same value
         // must be used for both reading and writing.
         get { return 10807; }
      }

      /// <summary>
      /// Version of the Read/Write
      /// </summary>
      private byte Version
      {
         // This version must go up whenever FastWriteContent writes something new, so
         // FastReadContent can branch on it.
         get { return 0x2; }
      }
      #endregion protected abstract methods

      #endregion protected members

      #region IGeometryCalibration Members

      /// <summary>
      /// Gets if the geometry allows the zero point to be invalidated.
      /// </summary>
      /// <value>
      /// <c>true</c> if the geometry allows the zero point to be invalidated, otherwise, <c>false</c>.
      /// </value>
      public bool AllowInvalidateZeroPoint
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Gets if the geometry allows zero gap calibration.
      /// </summary>
      /// <value>
      /// The style of zero gap calibration.
      /// </value>
      public ZeroGapStyle AllowZeroGap
      {
         get
         {
            return ZeroGapStyle.Normal;
         }
      }

      /// <summary>
      /// Gets if the geometry allows inertia calibration.
      /// </summary>
      /// <value>
      /// <c>true</c> if the geometry allows inertia calibration, otherwise, <c>false</c>.
      /// </value>
      public bool AllowCalibrateInertia
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Gets if the geometry allows bearing friction calibration.
      /// </summary>
      /// <value>
      /// <c>true</c> if the geometry allows bearing friction calibration, otherwise, <c>false</c>.
      /// </value>
      public bool AllowCalibrateBearingFriction
      {
         get
         {
            return true;
         }
      }

      public bool AllowCalibrateFrictionAdjustment
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Gets if the geometry allows gap/temperature compensation calibration.
      /// </summary>
      /// <value>
      /// <c>true</c> if the geometry allows gap/temperature compensation calibration, otherwise, <c>false</c>.
      /// </value>
      public virtual bool AllowCalibrateGapTemperatureCompensation
      {
         get
         {
            return true;
         }
      }

      /// <summary>
      /// Gets if the geometry allows geometry compliance calibration.
      /// </summary>
      /// <value>
      /// <c>true</c> if the geometry allows geometry compliance  calibration, otherwise, <c>false</c>.
      /// </value>
      public bool AllowCalibrateCompliance
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Gets if the geometry allows rotational mapping calibration.
      /// </summary>
      /// <value>
      /// <c>true</c> if the geometry allows rotational mapping calibration, otherwise, <c>false</c>.
      /// </value>
      public bool AllowRotationalMapping
      {
         get { return true; }
      }

      /// <summary>
      /// Gets if rotational mapping is shown in geometry for manual user entry
      /// </summary>
      /// <value>
      /// <c>true</c> if rotational mapping is shown by the geometry, otherwise, <c>false</c>.
      /// </value>
      public bool ShowRotationalMappingInGeometry
      {
         get { return GeometryArHelper.ShowRotationalMappingInGeometry; }
      }

      /// <summary>
      /// Gets if the geometry supports control normal force
      /// </summary>
      /// <value>
      /// The default is <c>true</c> to allow control normal force.
      /// </value>
      public virtual bool AllowControlNormalForce
      {
         get { return true; }
      }

      #region IArGeometryCalibration Members

      /// <summary>
      /// Gets if the geometry allows linear compliance adjustment
      /// </summary>
      /// <value>
      /// The default is false to disallow linear compliance adjustment
      /// </value>
      public bool AllowCalibrateLinearCompliance
      {
         get { return false; }
      }

      #endregion

      #endregion

      #region ICloneable Members

      /// <summary>
      /// Creates a deep copy of this object.
      /// </summary>
      /// <returns> A deep copy of this object.</returns>
      public override object Clone ()
      {
         lock (key)
         {
            // The constructor sets the defaults, and CopyFrom then overwrites them with this
            // geometry's values.
            ArAnnularRingAndPlateGeometry geom = new ArAnnularRingAndPlateGeometry ();
            geom.CopyFrom (this);
            return geom;
         }
      }

      /// <summary>
      /// Copy the incoming object into this object.
      /// </summary>
      /// <param name = "o">The object to copy.</param>
      public override void CopyFrom (object o)
      {
         lock (key)
         {
            CheckParameter.ForNull (o, null);

            // If o is not this geometry type, rhs is null and ForAsFailure rejects it. Nothing is
            // copied in that case.
            ArAnnularRingAndPlateGeometry rhs = o as ArAnnularRingAndPlateGeometry;

            CheckParameter.ForAsFailure (rhs, null);
            base.CopyFrom (rhs);

            // DHR data is not part of the base copy, so it is copied separately.
            GeometryArHelper.CopyDhrDataFrom (rhs, this);
         }
      }

      #endregion

      /// <summary>
      /// A list of scalars that do not print
      /// </summary>
      public override List<Guid> ScalarsMustNotPrint
      {
         get
         {
            // The base list is extended in place before it is returned.
            List<Guid> mustNotPrint = base.ScalarsMustNotPrint;
            mustNotPrint.AddRange (new ArGeometryPrintHelper ().GetScalarsMustNotPrint (this, Type));
            return mustNotPrint;
         }
      }

      /// <summary>
      /// A list of scalar names to replace when retrieving the scalar from the test results (tri file).
      /// </summary>
      public override List<ScalarNameReplacement> ScalarNameReplacements
      {
         get
         {
            List<ScalarNameReplacement> replacements = base.ScalarNameReplacements;
            replacements.AddRange (new ArGeometryPrintHelper ().ScalarNameReplacements);
            return replacements;
         }
      }

      protected override List<GeometryDimensionInformation> DimensionScalars
      {
         get
         {
            // The order of this list sets the order of the exported geometry fields. The trim gap
            // is exported as an offset and the backoff distance as the loading gap.
            List<GeometryDimensionInformation> dimensions
               = new List<GeometryDimensionInformation>
                 {
                    GeometryDimensionInformation.CreateDouble (RheologyScalarIds.GeometryBobInsideDiameter,
                                                                Resources.InnerDiameter,
                                                                DataExportSchema.Geometry.BobInsideDiameter),
                    GeometryDimensionInformation.CreateDouble (RheologyScalarIds.GeometryBobOutsideDiameter,
                                                                Resources.OuterDiameter,
                                                                DataExportSchema.Geometry.BobOutsideDiameter),
                    GeometryDimensionInformation.CreateDouble (RheologyScalarIds.Gap,
                                                                DataExportSchema.Geometry.Gap),
                    GeometryDimensionInformation.CreateDouble (RheologyScalarIds.TrimGap,
                                                                DataExportSchema.Geometry.TrimGapOffset),
                    GeometryDimensionInformation.CreateDouble (RheologyScalarIds.BackoffDistance,
                                                                DataExportSchema.Geometry.LoadingGap),
                    GeometryDimensionInformation.CreateString (ARScalarIds.ARAnnularRingAndPlateEnvironmentalSystem,
                                                                Resources.EnvironmentalSystem,
                                                                DataExportSchema.Geometry.AnnularRingAndPlateEnvironmentalSystem),
                    GeometryDimensionInformation.CreateString (RheologyScalarIds.SerialNumber,
                                                                DataExportSchema.Geometry.SerialNumber)
                 };
            return dimensions;
         }
      }

      #region Private members

      private DhrGeometryData _dhrData;

      #endregion Private members
   }
}
