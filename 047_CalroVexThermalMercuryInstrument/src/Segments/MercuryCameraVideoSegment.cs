using System;
using System.Collections.Generic;
using System.IO;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
	/// <summary>
	/// Camera step that turns the camera on or off.
	/// </summary>
	public class MercuryCameraVideoSegment : InstrumentItemSegment
	{
		/// <summary>
		/// One Int32 holds the on/off flag in the binary record.
		/// </summary>
		private const int _length = 4;
		public override int Length
		{
			get { return base.Length + _length; }
		}
		public bool TurnOn { get; set; }

        public MercuryCameraVideoSegment() : base(196647)// 0x30027
			{
				Name = "MercuryCameraVideoSegment";
				UserName = Resources.Camera;
			}
		public override List<string> Parms
		{
            get { return new List<string>(new string[] { "TurnOn" }); }
		}

		/// <summary>
		/// Get gives 1 or 0; set treats only exactly 1 as on, so any other value, 0.5 included,
		/// means off.
		/// </summary>
		public override float this[string index]
		{
			get
			{
				if (index == "TurnOn")
				{
					return TurnOn ? 1 : 0;
				}
				throw new ArgumentException(string.Format("MercuryCameraVideoSegment unknown parm:{0}", index));
			}
			set
			{
				if (index == "TurnOn")
				{
					TurnOn = value == 1 ? true : false;
				}
				else
				{
					throw new ArgumentException(string.Format("MercuryCameraVideoSegment unknown parm:{0}", index));
				}
			}
		}

		public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
		{
			base.ReadFromBinary(reader, instrumentVersion);
			// Only a stored value of exactly 1 means on; every other integer reads as off.
			TurnOn = reader.ReadInt32() == 1;
		}

		/// <param name="writer">The writer.</param>
		/// <param name="context">
		/// a state object to have access to (needed in some cases)
		/// </param>
		/// <param name="entityIdToUse">
		/// Null if you want the method to determine the next id.
		/// Non-null if you want specific control (only for use by the class itself, or things overriding this method).
		/// </param>
		/// <param name="elementKeyword">
		/// null if should use default, otherwise uses this keyword.
		/// null always allowed (results in default keyword being used).
		/// Non-null only allowed from derived classes.
		/// </param>
		/// <returns>Entity ID we used to write the object.</returns>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
            // In spirit of other "on/off" (not specific false/true) values, we write out an int32 value of 1 (on) or 0 (off) for legacy format. For XTd format, it is a bool value, which we write out like any other bool.
            var value = TurnOn;

			EntityId entityId = writer.GetNextEntityId(entityIdToUse);
			base.Write(writer, context, entityId);

			// The legacy format receives the flag as an int32 of 1 or 0, with no field id.
			if ((writer.CurrentTargetFormatFlags & TargetFormatFlags.LegacyTargetFormatFlag) == TargetFormatFlags.LegacyTargetFormatFlag)
			{
				writer.WriteLegacyFormatOnly(TurnOn ? 1 : 0);
			}

			// Every target format except legacy receives the flag as a bool field, written inside
			// a scope limited to those formats so legacy never gets it twice.
			TargetFormatFlags remainingFlags = writer.CurrentTargetFormatFlags & ~TargetFormatFlags.LegacyTargetFormatFlag;
			if (remainingFlags != 0)
			{
				using (writer.BeginTargetFormatRestrictionScope(remainingFlags))
				{
					writer.WriteField(entityId, Fields.TurnOn, value);
				}
			}

			return entityId;
		}

		public override string ToString()
		{
			// The base text is shown in brackets before the name and the on/off word.
			var baseResult = base.ToString();
            return string.Format("({0}) {1} {2}", baseResult, this.UserName, this.TurnOn ? Resources.ON : Resources.OFF);
		}

		public override void CopyFrom(object o)
		{
			base.CopyFrom(o);
			CheckParameter.ForNull(o);
			var src = o as MercuryCameraVideoSegment;
			CheckParameter.ForAsFailure(src);
			this.TurnOn = src.TurnOn;
		}

		public override object Clone()
		{
			MercuryCameraVideoSegment clone = new MercuryCameraVideoSegment();
			clone.CopyFrom(this);
			return clone;
		}
	}
}
