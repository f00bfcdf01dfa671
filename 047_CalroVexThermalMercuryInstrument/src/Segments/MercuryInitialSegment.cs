/*
 * Models the initial temperature step, holding one float temperature in degrees C. Three
 * constructors set the same name and user name: the default one leaves the temperature at 0, and
 * the others take a float or an int. The value then flows through the indexer, binary read, writer
 * output and CopyFrom like the other segments, and Clone copies it into a default instance.
 */
namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
	using System.Collections.Generic;
	using System.IO;
	using CalroVex;
	using LegacyTriFileFormat = CalroVex.Common.LegacyTriFileFormat;
	using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
	using CalroVex.CommonComponents.General;
	using CalroVex.MercuryDeviceSupport;
	using CalroVex.Thermal.Mercury.InstrumentSupport;

	public class MercuryInitialSegment : InstrumentItemSegment
	{
		private const int _length = 4; // 1 float

		public override int Length { get => base.Length + _length; }

		#region Instrument Parameters
		public float InitialTemperature { get; set; }
		#endregion

		public MercuryInitialSegment()
			: base(196615u)
		{
			this.Name = "MercuryInitialSegment";
			this.UserName = ThermalResources.Properties.Resources.InitialTemperature;
		}
		/// <summary>
		/// Sets the temperature directly from a float given in degrees C.
		/// </summary>
		public MercuryInitialSegment(float initialTemperatureInC)
			: base(196615u)
		{
			this.Name = "MercuryInitialSegment";
			this.UserName = ThermalResources.Properties.Resources.InitialTemperature;

			this.InitialTemperature = initialTemperatureInC;
		}
		/// <summary>
		/// The int is widened to float, so 25 becomes 25.0.
		/// </summary>
		public MercuryInitialSegment(int initialTemperatureInC)
			: base(196615u)
		{
			this.Name = "MercuryInitialSegment";
			this.UserName = ThermalResources.Properties.Resources.InitialTemperature;
			this.InitialTemperature = initialTemperatureInC;
		}

		public override List<string> Parms => new List<string>()
		{
			"InitialTemperature",
		};

		public override float this[string index]
		{
			get
			{
				// Only the exact name "InitialTemperature" is accepted; other names throw
				// ArgumentException.
				if (index == "InitialTemperature")
				{
					return this.InitialTemperature;
				}
				else
				{
					throw new System.ArgumentException(string.Format("MercuryInitialSegment unknown parm:{0}", index));
				}
			}
			set
			{
				if (index == "InitialTemperature")
				{
					this.InitialTemperature = value;
				}
				else
				{
					throw new System.ArgumentException(string.Format("MercuryInitialSegment unknown parm:{0}", index));
				}
			}
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);

			// The temperature float directly follows the base data, matching its position in
			// Write.
			this.InitialTemperature = reader.ReadSingle();
		}

		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);

			base.Write(writer, context, entityId);
			writer.WriteField(entityId, LegacyTriFileFormat.Fields.InitialTemperature, this.InitialTemperature, TargetFormatFlags.All);

			return entityId;
		}

		public override string ToString()
		{
			// A temperature of 30 gives the user name, "30" and the localized degrees label,
			// separated by spaces.
			return string.Format("{0} {1} {2}", this.UserName, this.InitialTemperature, ThermalResources.Properties.Resources.DegreesC);
		}

		/// <summary>
		/// Copies data from the given object so that this object is the same type with the same values.
		/// </summary>
		/// <param name="o">object to copy data from</param>
		/// <remarks>May use deep or shallow copy</remarks>
		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);

			CheckParameter.ForNull(o, null);

			// A source of another type yields null here, and the next check catches it.
			MercuryInitialSegment mercurySegment = o as MercuryInitialSegment;
			CheckParameter.ForAsFailure(mercurySegment, null);

			this.InitialTemperature = mercurySegment.InitialTemperature;
		}

		public override object Clone()
		{
			// Clone starts from the default constructor's 0 temperature, which CopyFrom replaces
			// with this instance's value.
			MercuryInitialSegment to = new MercuryInitialSegment();
			to.CopyFrom(this);
			return to;
		}
	}
}
