using System;
using System.IO;

using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// A struct wrapper around GUID that gives it FastSerialization.
	/// </summary>
	public struct TAGuid : IVeryFastSerializable, IDeepCopyableFrom
	{
		private Guid _guid;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TAGuid(Guid guid)
		{
			_guid = guid;
		}

		/// <summary>
		/// Gets the guid
		/// </summary>
		public Guid Id
		{
			get { return _guid; }
		}

		/// <summary>
		/// FastRead.
		/// </summary>
		public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			// Reads exactly 16 bytes, matching the fixed length that Guid.ToByteArray writes in
			// FastWrite.
			_guid = new Guid(reader.ReadBytes(16));
			return true;
		}

		/// <summary>
		/// FastWrite.
		/// </summary>
		public void FastWrite(BinaryWriter writer, object o)
		{
			writer.Write(_guid.ToByteArray());
		}

		/// <summary>
		/// ToString() override.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return _guid.ToString();
		}

		/// <summary>
		/// Performs a deep copy of the specified object.
		/// </summary>
		public void CopyFrom(object o)
		{
			//does not allow null or different types
			CheckParameter.ForNull(o, null);
			// A null or non-TAGuid argument makes this unboxing cast throw before the check on the
			// next line runs.
			TAGuid source = (TAGuid)o;
			CheckParameter.ForAsFailure(source, null);

			// TAGuid is a struct, so this overwrites only the instance CopyFrom was called on.
			_guid = source._guid;
		}

	}
}
