/*
 * Builds a RuboTGA-family instrument object for an access request and connects it before handing
 * it back. CreateInstrument checks the requested type string against four instrument enum names
 * and the HP-TGA tags. It passes every accepted request to CreateAndConnect, which attaches a
 * RuboInstrumentTGAUI and opens the connection. A connection other than master is rejected unless
 * the request is offline or the user level is Tarheel.
 */
using System;

using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.General;
using CalroVex.InstrumentTriosRuboTGA;
using CalroVex.Mercury.General;
using CalroVex.Mercury.RuboTGAUI;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using TriosRuboTGAInstrument = CalroVex.InstrumentTriosJalraRix.TriosJalraRixInstrument;

namespace CalroVex.Instruments.RuboTga
{
	/// <summary>
	/// This class is used to create an instance of the RuboTGA Instrument using the request from
	/// an InstrumentSetting instance
	/// </summary>
	public class InstrumentFactory : IInstrumentFactory
	{
		#region IInstrumentFactory Members

		/// <summary>
		/// These tags are compared with the upper-cased request type, so a request of "hp-tga75"
		/// matches too.
		/// </summary>
		private const string HPTGA_750_TAG = "HP-TGA750";
		private const string HPTGA_75_TAG = "HP-TGA75"; 
		private const string HPTGA_7500_TAG = "HP-TGA7500"; 

		/// <summary>
		/// The connection checks run only when the new instrument is not already connected. An
		/// offline request survives a failed Connect and still gets the instrument back.
		/// </summary>
		IInstrument CreateAndConnect(INST_ACCESS instAccess)
		{
			TriosRuboTGAInstrument instrument = new TriosRuboTGAInstrument(new RuboInstrumentTGAUI(),instAccess);

			if (!instrument.TheMercuryInstrument.IsConnected)
			{
				if (!instrument.Connect() && !instAccess.offline)
				{
					string errorMessage = Resources.InstrumentConnectionError;
					throw new Exception(errorMessage);
				}
				// For users other than Tarheel, any connection other than Master is refused, and
				// it is closed before the throw so none is left open.
				if (!instAccess.offline && instrument.UserLevel != UserLevels.Tarheel && instrument.TheMercuryInstrument.ConnectedAs != ConnectAs.Master)
				{
					instrument.TheMercuryInstrument.Disconnect();
					string errorMessage = "A MASTER CONNECTION ALREADY EXISTS!";
					throw new Exception(errorMessage);
				}
			}
			return instrument as IInstrument;
		}

		public IInstrument CreateInstrument(INST_ACCESS instAccess)
		{
			// Both sides are upper-cased, so case is ignored; for example, type "rubotga" becomes
			// "RUBOTGA" and matches InstrumentType.RuboTGA.
			if (string.CompareOrdinal(InstrumentType.RuboTGA.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
				string.CompareOrdinal(InstrumentType.Rubo_Legacy.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
				string.CompareOrdinal(InstrumentType.MercuryMechFurn.ToString().ToUpper(), instAccess.type.ToUpper()) == 0 ||
				string.CompareOrdinal(InstrumentType.MercurySimulated.ToString().ToUpper(), instAccess.type.ToUpper()) == 0)
				return CreateAndConnect(instAccess);

			if (instAccess.type.ToUpper() == HPTGA_750_TAG ||
				instAccess.type.ToUpper() == HPTGA_7500_TAG ||
				instAccess.type.ToUpper() == HPTGA_75_TAG ||
				instAccess.type.ToUpper() == "HPTGA")

				return CreateAndConnect(instAccess);

			// Any other type ends here, with the message prefixed "HPTGA: " and the type shown
			// upper-cased.
			throw new Exception(string.Format("{0}: {1}", "HPTGA", string.Format(Resources.CouldNotCreateInstrumentOfType, instAccess.type.ToUpper())));
		}
		#endregion
	}
}
