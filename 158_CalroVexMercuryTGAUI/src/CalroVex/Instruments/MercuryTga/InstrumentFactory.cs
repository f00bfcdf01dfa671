/*
 * Builds a Mercury TGA instrument object from an access record and connects it. CreateInstrument
 * accepts the record only when its type string matches one of the enum-derived names or a fixed
 * list of literal names, comparing in upper case so letter case does not matter; any other type
 * throws. Both accepted routes go through CreateAndConnect, which connects only when not already
 * connected, lets a failed connection pass for offline records, and rejects a non-master
 * connection for online records whose user level is not None.
 */
using System;
using CalroVex;
using CalroVex.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.AppCommonContainer;
using CalroVex.Utils;
using CalroVex.Instruments;
using CalroVex.Mercury.General;
using CalroVex.Mercury.TGAUI;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosMercuryTGA;
using CalroVex.ThermalResources.Properties;
using CalroVex.XmlRpc;

namespace CalroVex.Instruments.MercuryTga
{
	public class InstrumentFactory : IInstrumentFactory
	{
		private IInstrument CreateAndConnect(INST_ACCESS instAccess)
		{
			// create mercury TGA instrument
			TriosMercuryTgaInstrument theInstrument = new TriosMercuryTgaInstrument(new MercuryInstrumentTGAUI(), instAccess);

			// check if TheMercuryInstrument is connected
			if (theInstrument.TheMercuryInstrument.IsConnected == false)
			{
				// connect component-instrument
				if (theInstrument.Connect() == false)
				{
					//if not offline instance get out otherwise continue because this will be an offlien instance
					if (instAccess.offline == false)
					{
						throw new Exception(Resources.InstrumentConnectionError);
					}
				}

				// This check runs only when the instrument was not already connected. An online
				// session with a user level must hold the master connection, so the connection
				// just made is dropped before throwing.
				if ((instAccess.offline == false) && (theInstrument.UserLevel != UserLevels.None) && (theInstrument.TheMercuryInstrument.ConnectedAs != ConnectAs.Master))
				{
					theInstrument.TheMercuryInstrument.Disconnect();
					throw new Exception("A MASTER CONNECTION ALREADY EXISTS!");
				}
			}

			return theInstrument;
		}

		#region IInstrumentFactory Members

		public IInstrument CreateInstrument(INST_ACCESS instAccess)
		{
			if ((string.CompareOrdinal(InstrumentType.MercuryTGA.ToString().ToUpper(), instAccess.type.ToUpper()) == 0) ||
				(string.CompareOrdinal(InstrumentType.TRIOS_TGA.ToString().ToUpper(), instAccess.type.ToUpper()) == 0) ||
				(string.CompareOrdinal(InstrumentType.TGA550_DEMO.ToString().ToUpper(), instAccess.type.ToUpper()) == 0) ||
				(string.CompareOrdinal(InstrumentType.TGA55.ToString().ToUpper(), instAccess.type.ToUpper()) == 0))
			{
				return CreateAndConnect(instAccess);
			}
			else
			{
				// Fallback names that are not enum names are compared after upper-casing, so for
				// example "tga550" becomes "TGA550" and matches here.
				if (instAccess.type.ToUpper() == "MERCURY TGA" || instAccess.type.ToUpper() == "TGA55" || instAccess.type.ToUpper() == "TGA550" || instAccess.type.ToUpper() == "TGA5500" || instAccess.type.ToUpper() == "MERCURYTGA")
				{
					return CreateAndConnect(instAccess);
				}

				throw new Exception(string.Format("{0}: {1}", "TGA", string.Format(Resources.CouldNotCreateInstrumentOfType, instAccess.type.ToUpper())));
			}
		}

		#endregion
	}
}
