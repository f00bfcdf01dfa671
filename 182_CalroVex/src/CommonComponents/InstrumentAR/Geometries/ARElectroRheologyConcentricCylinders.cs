/*
 * Defines an electrorheology variant of the AR concentric cylinder geometry. It sets its own
 * geometry type, display strings and a SupportsOnlyDin flag, and otherwise relies on the base
 * class. Serialization wraps the base class's record inside an outer record tagged with this
 * class's type id and version 1. Read checks that outer header before handing the stream to the
 * base reader, and Write passes the base writer to WriteObject as a callback. Clone and CopyFrom
 * copy the base state and then the DHR data through GeometryArHelper. Most members take the key
 * lock before touching state.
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
	public class ArElectroRheologyConcentricCylinders : ArConcentricCylinders
	{
		public ArElectroRheologyConcentricCylinders()
		{
			Type = GeometryType.ErConcentricCylinderInstrument;
			// Stored as true here, and the SupportsOnlyDin property reads and writes the same
			// sense.
			this.MiscellaneousBucket[ARScalarIds.SupportsOnlyDin].SetValue(true);
		}

        #region RheologyGeometry Members

		public override string TypeString
		{
			get
			{
				lock (this.key)
				{
					return Resources.ElectroRheologyConcentricCylindersType;
				}
			}
		}

		/// <summary>
		/// Friction adjustment calibration is always allowed for this geometry, whatever its state.
		/// </summary>
		public override Boolean AllowCalibrateFrictionAdjustment
		{
			get
			{
				return true;
			}
		}

		protected Boolean SupportsOnlyDin
		{
			get
			{
				lock (key)
				{
					// Returns true when the stored value is non-zero. The setter stores value to
					// match, so the stored flag is the same as the property.
					return !ValueZero(GetMiscellaneous(ARScalarIds.SupportsOnlyDin));
				}
			}
			set
			{
				lock (key)
				{
					SetMiscellaneous(ARScalarIds.SupportsOnlyDin, value);
				}
			}
		}
		#endregion
		#region Fast Serialization
		/// <summary>
		/// Protected and virtual so a derived class can tag its records with its own id. Read and
		/// Write both use this value, so the id written is the one PreRead later checks.
		/// </summary>
		protected virtual Int16 ThisObjectTypeId { get { return (Int16)FastSerializableTypeIds.ArElectroRheologyConcentricCylinders; } }
		private byte Version { get { return 1; } }

		#endregion

		#region Geometry Creation
		/// <summary>
		/// Returns a new instance whatever GeometryType is passed in.
		/// </summary>
		public static IGeometry CreateElectroRheology(GeometryType type)
		{
			return new ArElectroRheologyConcentricCylinders();
		}

		#endregion

		#region Wizard Features

		/// <summary>
		/// Builds the name from the full resource string alone; the variables handler and
		/// preferences are not passed on.
		/// </summary>
		public override String GetDefaultName(global::CalroVex.CommonComponents.Variables.IVariablesHandler variablesHandler, global::CalroVex.CommonComponents.Variables.IVariablePreferences preferences)
		{
			lock (key)
			{
				return GetDefaultName(Resources.ElectroRheologyConcentricCylindersFull);
			}
		}

        #endregion

		#region Fast Serialization

		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (key)
			{
				FastSerializationReadHelper2 readHelper2 =
					new FastSerializationReadHelper2(
							ThisObjectTypeId,
							Version,
							reader,
							log,
							this);
				Byte memberCount;
				Int32 byteCount;
				// PreRead reads the outer header that Write produced. When it reports the object
				// invalid, the base content is not read and false is returned.
				Boolean isObjectValid = readHelper2.PreRead(out memberCount, out byteCount);
				if (isObjectValid)
				{
					// The base reader's result replaces the header result, so a failure inside the
					// nested base record also makes Read return false.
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
				// WriteObject writes the outer record with this type id and version. It then calls
				// FastWriteContent with the entity id, so the base record is written under that
				// entity.
				return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(
					writer,
					context,
					entityIdToUse,
					ThisObjectTypeId,
					Version,
					FastWriteContent);
			}
		}



        #endregion

		#region ICloneable Members

		public override object Clone()
		{
			lock (key)
			{
				// The constructor sets the type and the DIN flag, then CopyFrom overwrites the new
				// instance's state with this object's.
				ArElectroRheologyConcentricCylinders clone = new ArElectroRheologyConcentricCylinders();
				clone.CopyFrom(this);

				return clone;
			}
		}

		#endregion

		#region IFastSerializable Members

		public override void CopyFrom(Object o)
		{
			lock (key)
			{
				CheckParameter.ForNull(o, null);
				ArElectroRheologyConcentricCylinders g = o as ArElectroRheologyConcentricCylinders;
				// The as-cast gives null for any object that is not this class, and CheckParameter
				// deals with that before anything is copied.
				CheckParameter.ForAsFailure(g, null);

				base.CopyFrom(g);

				// DHR data is copied from g into this only after the base state has been copied.
				GeometryArHelper.CopyDhrDataFrom(g, this);
			}
		}

		#endregion

		private Boolean FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
		{
			return base.Read(reader, log, o);
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			base.Write(writer, context, entityId);
		}
	}
}
