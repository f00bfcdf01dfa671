/*
 * Defines a camera segment with one TurnOn flag and no binary payload of its own: Length adds zero
 * bytes and the class overrides no read or write member. Within this class, TurnOn is carried only
 * through CopyFrom and Clone.
 */
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
	public class MercuryDynamicVideoSegment : InstrumentItemSegment
	{
		private const int _length = 0;
		public override int Length
		{
			get { return base.Length + _length; }
		}

        public bool TurnOn { get; set; }

        public MercuryDynamicVideoSegment() : base(196656)// 0x30030
        {
            Name = "MercuryDynamicVideoSegment";
            UserName = Resources.Camera;
        }
        
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The cast yields null for any other segment type, and that result is handed to
            // CheckParameter.ForAsFailure before TurnOn is read.
            var src = o as MercuryDynamicVideoSegment;
            CheckParameter.ForAsFailure(src);
            this.TurnOn = src.TurnOn;
        }

        public override object Clone()
        {
            MercuryDynamicVideoSegment clone = new MercuryDynamicVideoSegment();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
