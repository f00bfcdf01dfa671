using System;
using System.Linq;
using System.Timers;

namespace CalroVex.InstrumentMercuryTma
{
	using CalroVex.InstrumentMercuryTma.Nodes;

	using Thermal.Mercury.InstrumentMercuryTypes;
	using Thermal.Mercury.InstrumentSupport;

	public class MercuryTmaInstrumentLimits : MercuryInstrumentLimits
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MercuryTmaInstrumentLimits"/> class.
		/// </summary>
		/// <param name="instrument">
		/// The instrument.
		/// </param>
		public MercuryTmaInstrumentLimits(IMercuryInstrument instrument)
			: base(instrument)
		{
			// Starting limits for a furnace with no cooler, in place before the first update.
			this.MinTemperature = -150;
			this.MaxTemperature = 1000f;

			this.UpdateLimits();
		}

		/// <summary>
		/// Updates temperature limits assuming the instrument is connected.
		/// </summary>
		protected override void UpdateLimits()
		{
			// determine service+user limits based on cooling option
			var tmaNode = (TMAFEPNode)(object)_instrument.Nodes.ToList().Find(n => n.Role == MercuryNodeRole.CellFurnace);

			double max = 1000.0f;
			double min = -150;

			// Without a connection the cooler type is not read and the limits stay at -150 to
			// 1000.
			if (_instrument.IsConnected)
			{
				switch (tmaNode.CoolerType)
				{
					case MercuryTMACoolerTypeEnum.None:
						min = -150;
						max = 1000;
						break;
					// The LN2 cooler narrows the range to -70 to 400.
					case MercuryTMACoolerTypeEnum.LN2:
						min = -70;
						max = 400;
						break;
					default:
						break;
				}
			}


			// Raises a change only when a limit actually moved.
			if (!max.Equals(MaxTemperature) || !min.Equals(MinTemperature))
			{
				MaxTemperature = (float)max;
				MinTemperature = (float)min;
				this.RaisePropertyChanged(null);
			}

			// The service limit always equals the current maximum.
			MaxServiceTemperature = this.GetMaxServiceUserTemperature();
			this.RaisePropertyChanged(null);
		}

		protected override float GetMaxServiceUserTemperature()
		{
			return this.MaxTemperature;
		}
	}
}
