/*
 * Reuses all of TMACmdSetProcedureAction's behaviour but gives the command its own identity. Both
 * constructors overwrite Id and Name after the base constructor has run. Clone creates this
 * subtype, so copies keep the modify-procedure id.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using TmaCortexCommandSet = CalroVex.InstrumentMercuryTypesTma.TMACommsSubCommandId;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX
{
	public class TMACmdModifyProcedureCommand : TMACmdSetProcedureAction
	{
		public TMACmdModifyProcedureCommand()
			: base() 
		{
			// Assigned after base() has finished, so this id is the one that remains.
			Id = (uint)TmaCortexCommandSet.TMACmdModifyProcedureCommand;
			Name = "TMACmdModifyProcedureCommand";
		}

		public TMACmdModifyProcedureCommand( IMercuryInstrument instrument )
			: base(instrument) 
		{
			Id = (uint)TmaCortexCommandSet.TMACmdModifyProcedureCommand;
			Name = "TMACmdModifyProcedureCommand";
		}

		public override object Clone()
		{
            var ret = new TMACmdModifyProcedureCommand();
			ret.CopyFrom( this );

			return ret;
		}
	}
}
