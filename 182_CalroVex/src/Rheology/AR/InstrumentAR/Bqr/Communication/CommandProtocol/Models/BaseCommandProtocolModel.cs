/*
 * Maps a model to and from UTF-8 encoded JSON with Newtonsoft.Json, giving ICommandProtocolModel
 * implementations a byte-list wire form.
 */
using System.Linq;
using Newtonsoft.Json;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Models
{
	public abstract class BaseCommandProtocolModel<T> : ICommandProtocolModel
	{
		public static T Deserialize(Immutable2.IImmutableList<byte> bytes)
			=> JsonConvert.DeserializeObject<T>(System.Text.Encoding.UTF8.GetString(bytes.ToArray()));

		/// <summary>
		/// Serializes the runtime object, so properties declared on the derived class are included.
		/// </summary>
		public virtual Immutable2.IImmutableList<byte> Serialize()
			=> Immutable2.ImmutableList<byte>.Create(
				System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this)));
	}
}
