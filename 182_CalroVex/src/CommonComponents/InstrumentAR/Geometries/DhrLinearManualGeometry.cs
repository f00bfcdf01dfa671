/*
 * Defines a manually specified linear geometry for DHR instruments. Its dimensions are a linear
 * stress constant, a linear strain constant and a gap, all held in the dimension bucket. The
 * static Dimensions array drives the limits added in the constructor, the default dimensions built
 * by SetDefaults, the dimension definitions and the wizard's dimensions page. CalculateFactors
 * copies the two constants straight into the geometry factors, and IsValid requires both to be
 * positive numbers. The class also answers the AR calibration questions with fixed flags, carries
 * optional DHR data, and serializes by nesting the base record inside one tagged with its own type
 * id and version 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Collections.ObjectModel;

using Immutable2;
using CalroVex.Rheology.AR.ArTransientExtended;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

using RheologyGeneral = CalroVex.CommonComponents.RheologyGeneral;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

using Utils = CalroVex.Utils;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	public class DhrLinearManualGeometry : GeometryWithMaterialFinish, IDhrGeometry, IArGeometryCalibration
	{
		public DhrLinearManualGeometry()
		{
			InstrumentType = CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.DHR;
			// Dimensions is a static field, so it is already initialized when AddLimits runs here,
			// before SetDefaults builds default values from the same definitions.
			AddLimits(Dimensions);
			Type = GeometryType.LinearManual;
			SetDefaults();
		}

		/// <summary>
		/// Gap is stored as a dimension under the same scalar id as GapDimension, so reads and
		/// writes go through the dimension bucket.
		/// </summary>
		public override double Gap
		{
			get
			{
				lock (key)
				{
					return GetDimension(RheologyScalarIds.Gap);
				}
			}
			set
			{
				lock (key)
				{
					SetDimension(RheologyScalarIds.Gap, value);
				}
			}
		}

		/// <summary>
		/// One static icon serves every instance; TypeImage returns it.
		/// </summary>
		public static System.Drawing.Icon Icon
		{
			get
			{
				return Resources.manualFactor1;
			}
		}

		public override System.Drawing.Icon TypeImage
		{
			get
			{
				lock (key)
				{
					return Icon;
				}
			}
		}

		/// <summary>
		/// The experiment view and the geometry view both use the same XAML name.
		/// </summary>
		public override string XAMLFileNameExperiment
		{
			get
			{
				lock (key)
				{
					return "DhrGeometry-LinearManual";
				}
			}
		}

		public override string XAMLFileNameGeometry
		{
			get
			{
				lock (key)
				{
					return "DhrGeometry-LinearManual";
				}
			}
		}

		/// <summary>
		/// Replaces the DHR instrument type that the constructor assigns.
		/// </summary>
		public void SetInstrument(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType instrType)
		{
			InstrumentType = instrType;
		}
		#region DhrRotationGeometryParameterDefinitions
		public static GeometryParameterDefinition LinearStressConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.LinearStressConstant, 0.0, Double.MaxValue, 1);
		public static GeometryParameterDefinition LinearStrainConstantDimension = new GeometryParameterDefinition(RheologyScalarIds.LinearStrainConstant, 0.0, Double.MaxValue, 10);
		public static GeometryParameterDefinition GapDimension = new GeometryParameterDefinition(RheologyScalarIds.Gap, global::CalroVex.CommonComponents.Variables.VariableConstants.Gap, 0, 0.05, 0.001);
		/// <summary>
		/// This order fixes the order of the limits, the default dimensions and the definitions
		/// returned by GetDimensionDefinitions.
		/// </summary>
		private static readonly GeometryParameterDefinition[] Dimensions =
		{
			LinearStressConstantDimension,
			LinearStrainConstantDimension,
			GapDimension
		};
		#endregion

		public override Guid GapDimensionId
		{
			get
			{
				return GapDimension.ScalarId;
			}
		}

		public override GapCheckType GapCheckType
		{
			get
			{
				return GapCheckType.Compression;
			}
		}

		public override string TypeString
		{
			get
			{
				lock (key)
				{
					return Resources.LinearManualGeometryType;
				}
			}
		}

		public static IGeometry Create(GeometryType type)
		{
			return new DhrLinearManualGeometry();
		}
		/// <summary>
		/// Returns false for every scalar, so nothing is editable in a user-mode experiment.
		/// </summary>
		public override bool IsValueEditableUserModeExperiment(Guid guid)
		{
			return false;
		}

		public override bool IsValueEditableAfterRun(Guid guid)
		{
			// After a run only the two constants can change; the gap and all other scalars cannot.
			return (LinearStressConstantDimension.ScalarId == guid) || (LinearStrainConstantDimension.ScalarId == guid);
		}

		#region IDhrGeometry Members


		public DhrGeometryData DhrData
		{
			get
			{
				return _dhrData;
			}
			// Any assignment, including null, raises OnGeometryChanged. HasDhrData then reports
			// whether the value is null.
			set
			{
				_dhrData = value;
				OnGeometryChanged();
			}
		}

		public Boolean HasDhrData
		{
			get
			{
				return DhrData != null;
			}
		}

		#endregion


	
		#region IArGeometryCalibration Members

		/// <summary>
		/// These are fixed answers. Zero point invalidation, gap temperature compensation and
		/// normal force control are allowed. Inertia, bearing friction, friction adjustment,
		/// compliance, linear compliance and rotational mapping are not.
		/// </summary>
		public Boolean AllowInvalidateZeroPoint
		{
			get
			{
				return true;
			}
		}
		public ZeroGapStyle AllowZeroGap
		{
			get
			{
				return ZeroGapStyle.Normal;
			}
		}
		public Boolean AllowCalibrateInertia
		{
			get
			{
				return false;
			}
		}
		public Boolean AllowCalibrateBearingFriction
		{
			get
			{
				return false;
			}
		}
		public Boolean AllowCalibrateFrictionAdjustment
		{
			get
			{
				return false;
			}
		}
		public Boolean AllowCalibrateGapTemperatureCompensation
		{
			get
			{
				return true;
			}
		}
		public Boolean AllowCalibrateCompliance
		{
			get
			{
				return false;
			}
		}
		public Boolean AllowRotationalMapping {  get { return false; } }

		/// <summary>
		/// Delegated to the shared helper rather than fixed here.
		/// </summary>
		public Boolean ShowRotationalMappingInGeometry { get { return  GeometryArHelper.ShowRotationalMappingInGeometry;} }

		public Boolean AllowControlNormalForce
		{
			get
			{
				return true;
			}
		}

        public bool AllowCalibrateLinearCompliance => false;

        #endregion

		#region ICloneable Members

		public override object Clone()
		{
			lock (key)
			{
				DhrLinearManualGeometry clone = new DhrLinearManualGeometry();
				clone.CopyFrom(this);

				return clone;
			}
		}

		#endregion

		#region IFastSerializable Members

		public override void CopyFrom(object o)
		{
			lock (key)
			{
				// A null argument, or one that is not this class, goes to CheckParameter before
				// anything is copied. Base state is copied first, then the DHR data.
				CheckParameter.ForNull(o, null);
				DhrLinearManualGeometry g = o as DhrLinearManualGeometry;
				CheckParameter.ForAsFailure(g, null);

				base.CopyFrom(g);

				GeometryArHelper.CopyDhrDataFrom(g, this);
			}
		}

        #endregion

		#region Wizard Features
		public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
		{
			lock (key)
			{
				// Three pages in this order: dimensions from GeometryArHelper, constants, then
				// name and notes.
				List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>
				{   
					new GeometryPageDefinition(GeometryArHelper.GetDimensionsPage(this), Resources.WizardDimensionsTitle, Resources.WizardManualDimensionsDescription),
					GetConstantsPageDefinition(),
					GetNameAndNotesPage()
				};

				return new ReadOnlyCollection<GeometryPageDefinition>(pages);
			}
		}

		public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
		{
			lock (key)
			{
				return new ReadOnlyCollection<GeometryParameterDefinition>(Dimensions);
			}
		}

		public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
		{
			lock (key)
			{
				// Returns the fixed full resource name; the handler and preferences are not used.
				return Resources.LinearManualGeometryNameFull;
			}
		}
		#endregion

		#region Validity

		public override bool IsValid
		{
			get
			{
				// NaN is tested separately because NaN <= 0 is false. For example, strain 10 and
				// stress 0 fails the second test, while strain 10 and stress 1 returns true.
				if (Double.IsNaN(LinearStrainConstant) || LinearStrainConstant <= 0)
					return false;
				else if (Double.IsNaN(LinearStressConstant) || LinearStressConstant <= 0)
					return false;
				else
					return true;
			}
		}

		#endregion

		#region Fast Serialization

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (key)
			{
				FastSerializationReadHelper2 readHelper2 = new FastSerializationReadHelper2(ObjectTypeId, Version,
																reader, log, this);
				Byte memberCount;
				Int32 byteCount;
				Boolean isObjectValid = readHelper2.PreRead(out memberCount, out byteCount);
				if (isObjectValid)
				{
					// The content reader's result is not kept, so Read's return value reflects
					// only PreRead's header check.
					FastReadContent(reader, log, o);
					readHelper2.PostRead();
				}
				return isObjectValid;
			}
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock (key)
			{
				// WriteObject tags the outer record and calls FastWriteContent, which writes the
				// base record under the supplied entity id.
				return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(
					writer,
					context,
					entityIdToUse,
					ObjectTypeId,
					Version,
					FastWriteContent);
			}
		}

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
			base.Read(reader, log, o);
        }

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
			base.Write(writer, context, entityId);
        }

        #endregion

		#region Data
		private short ObjectTypeId { get { return (short)FastSerializableTypeIds.DhrLinearManualGeometry; } }
		private byte Version { get { return 1; } }

		#endregion

		/// <summary>
		/// The factors are the two constants unchanged; for example, a stress constant of 1 in the
		/// dimensions gives a stress factor of 1. No factor is derived from the gap, and
		/// DielectricConstant is set to NaN.
		/// </summary>
		protected override ScalarBucket CalculateFactors(ScalarBucket dimensions)
		{
			ScalarBucket sb = new ScalarBucket(ScalarBucketIdsInstrument.GeometryFactors);
			sb[LinearStressConstantDimension.ScalarId].SetValue(dimensions[LinearStressConstantDimension.ScalarId].GetDouble());
			sb[LinearStrainConstantDimension.ScalarId].SetValue(dimensions[LinearStrainConstantDimension.ScalarId].GetDouble());
			sb[RheologyScalarIds.DielectricConstant].SetValue(Double.NaN);
			return sb;
		}

		private void SetDefaults()
		{
			Name = Resources.LinearManualGeometryType;
			Notes = String.Empty;

			ScalarBucket dims = CreateDefaultDimensions(Dimensions);
			SetDimensions(dims);
			// The temporary bucket is disposed only after SetDimensions has used it.
			dims.Dispose();
			// The AR scalars and show flags are added after the dimensions, as the last steps of
			// setup.
			GeometryArHelper.AddArGeometryScalars(this);
			SetShowDefaults();
		}

		private void SetShowDefaults()
		{
			GeometryArHelper.SetShowDefaultsLinearGeometry(this, true);
			ShowMaterial = true;
			ShowSurfaceFinish = true;
			ShowDisposable = true;
		}

		/// <summary>
		/// Base defaults are applied first so that SetShowDefaults can override them with this
		/// geometry's choices.
		/// </summary>
		protected override void UpdateShowDefaults()
		{
			base.UpdateShowDefaults();
			SetShowDefaults();
		}
	
		protected override IGeometryPage GetConstantsPage()
		{
			return GeometryArHelper.GetConstantsPage();
		}


		public override bool IsValueEditable(Guid guid)
		{
			// The disposable flag is editable in addition to whatever the base allows.
			return guid == RheologyGeometry.DisposableDefinition.ScalarId || base.IsValueEditable(guid);
		}

		public override List<Guid> ScalarsMustNotPrint
		{
			get
			{
				// Appends the AR print helper's exclusions to the list from the base property,
				// then returns that list.
				List<Guid> guids = base.ScalarsMustNotPrint;

				guids.AddRange(new ArGeometryPrintHelper().GetScalarsMustNotPrint(this, Type));
				return guids;
			}
		}

		public override List<Utils.ScalarNameReplacement> ScalarNameReplacements
		{
			get
			{
				List<Utils.ScalarNameReplacement> replacements = base.ScalarNameReplacements;

				replacements.AddRange(new ArGeometryPrintHelper().ScalarNameReplacements);

                return replacements;
			}
		}

		protected override List<GeometryDimensionInformation> DimensionScalars
		{
			get
			{
				// BackoffDistance is reported from the geometry's LoadingGap; the other three come
				// from the values of the same name.
				List<GeometryDimensionInformation> sl = new List<GeometryDimensionInformation> 
														{GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant, Geometry.LinearStressConstant),
														GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, Geometry.LinearStrainConstant),
														GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Gap, Geometry.Gap),
														GeometryDimensionInformation.CreateDouble(RheologyScalarIds.BackoffDistance,Geometry.LoadingGap)
														};
				return sl;
			}
		}

		private DhrGeometryData _dhrData;

	}
}
