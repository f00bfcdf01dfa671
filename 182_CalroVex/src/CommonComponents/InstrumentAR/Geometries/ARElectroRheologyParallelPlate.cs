/*
 * Defines an electrorheology variant of the AR parallel plate geometry. Construction sets its
 * geometry type and a default name. The class adds friction adjustment calibration and lets the
 * plate diameter be edited after a run. Serialization nests the base parallel plate record inside
 * an outer record tagged with this class's private type id and version 1, in the same way as the
 * concentric cylinder variant. Cloning builds a new instance and copies the base state into it.
 */
using System;
using System.IO;

using Immutable2;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;


using RheologyGeneral = CalroVex.CommonComponents.RheologyGeneral;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
	public class ArElectroRheologyParallelPlate : ArParallelPlate
	{
		public ArElectroRheologyParallelPlate()
		{
			Type = GeometryType.ErParallelPlateInstrument;
			// SetDefaults runs after Type is set. It gives the instance the type resource string
			// as its name until the name is changed or overwritten by CopyFrom.
			SetDefaults();
		}

        #region RheologyGeometry Members

		public override string TypeString
		{
			get
			{
				lock (this.key)
				{
					return Resources.ElectroRheologyParallelPlateType;
				}
			}
		}

		public override Boolean AllowCalibrateFrictionAdjustment
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Geometry Creation
		/// <summary>
		/// Returns a new instance whatever GeometryType is passed in.
		/// </summary>
		public static IGeometry CreateElectroRheology(GeometryType type)
		{
			return new ArElectroRheologyParallelPlate();
		}

		#endregion

		#region Experiment Validation Helper Functions

		public override bool IsValueEditableAfterRun(Guid guid)
		{
			// A scalar is editable after a run when the shared AR helper allows it or when it is
			// the plate diameter. For example, the diameter id returns true even if the helper
			// rejects it.
			return GeometryArHelper.IsValueEditableAfterRun(guid) || guid == ParallelPlate.DiameterDimension.ScalarId;
		}

        #endregion

		#region Wizard Features

		public override string GetDefaultName(global::CalroVex.CommonComponents.Variables.IVariablesHandler variablesHandler, global::CalroVex.CommonComponents.Variables.IVariablePreferences preferences)
		{
			lock (key)
			{
				// Unlike the concentric cylinder variant, this passes the variables handler and
				// preferences on with the full name resource.
				return GetDefaultName(Resources.ElectroRheologyParallelPlateNameFull, variablesHandler, preferences);
			}
		}

        #endregion


		#region ICloneable Members

		public override object Clone()
		{
			ArElectroRheologyParallelPlate newObject = new ArElectroRheologyParallelPlate();
			// The new instance first gets its defaults from the constructor, then CopyFrom
			// replaces them with this object's state.
			newObject.CopyFrom(this);

			return newObject;
		}

        #endregion

        #region IFastSerializable Members
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
			ArElectroRheologyParallelPlate g = o as ArElectroRheologyParallelPlate;
            CheckParameter.ForAsFailure(g, null);

            // Only base state is copied, since this class declares no fields of its own.
            base.CopyFrom(g);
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
				// If the outer header is invalid, the base content is skipped and false is
				// returned.
				Boolean isObjectValid = readHelper2.PreRead(out memberCount, out byteCount);
				if (isObjectValid)
				{
					// The base reader's result becomes the return value, so an error in the nested
					// record also gives false.
					isObjectValid = FastReadContent(reader, log, o);
					readHelper2.PostRead();
				}
				return isObjectValid;
			}
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			lock (key)
			{
				// The outer record uses this class's id and version, and FastWriteContent writes
				// the base record under the entity id that WriteObject supplies.
				return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(
					writer,
					context,
					entityIdToUse,
					ObjectTypeId,
					Version,
					FastWriteContent);
			}
		}

		private void SetDefaults()
		{
			Name = Resources.ElectroRheologyParallelPlateType;
		}

		private Boolean FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
		{
			return base.Read(reader, log, o);
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId);
		}

		#endregion

		#region Data

		/// <summary>
		/// Private and non-virtual; it is the id written by Write and expected by PreRead in Read.
		/// </summary>
		private Int16 ObjectTypeId { get { return (Int16)FastSerializableTypeIds.RheologyElectroRheologyParallelPlate; } }
		private byte Version { get { return 1; } }
		#endregion
	}

}
