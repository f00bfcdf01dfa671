using System;




using CalroVex.CommonComponents.General;




namespace CalroVex.Rheology.ARES.TartDBWrapperG3

{
	/// <summary>

	/// The scalar value is a very simple mechanism to decipher the properties of both classic and 64 bit DB values in the form of Scalar objects

	/// <seealso cref="CalroVex.Common.G3.G3Common.Scalar"/> in G3Common

	/// <seealso cref="CalroVex.Rheology.ARES.TartDBWrapper.TartScalar"/> in Legacy API

	/// </summary>

	public class TartScalar

	{

		#region Locals

		#endregion



		#region Methods

		/// <summary>

		/// Get the name of the Scalar.

		/// </summary>

		/// <param name="td">The TocDef defining the Scalar object.</param>

		/// <returns>The name of the Scalar as a string.</returns>

		public static string GetName(TocDef td) { return TartWrap.GetName(td); }



		/// <summary>

		/// Get the name of the Scalar. This is the 64 bit Tart DB palledium, the unique GUID.

		/// </summary>

		/// <param name="td">The TocDef defining the Scalar object.</param>

		/// <returns>The Guid for the Scalar object.</returns>

		public static Guid toGuid(TocDef td)

		{

			// A linear search of the Guid table. An unknown TocDef gives Guid.Empty.
			foreach (TocGuidDef tg in TocGuid.TartGuidID)

			{

				if (tg.td == td)

					return tg.IdGuid;

			}

			return Guid.Empty;

		}



		public static TocDef toTocDef(Guid g)

		{

			foreach (TocGuidDef tg in TocGuid.TartGuidID)

			{

				if (tg.IdGuid == g)

					return tg.td;

			}

			// An unknown Guid gives TocDef.NULL.
			return TocDef.NULL;

		}



		/// <summary>

		/// Use modern 64 bit scalar apis to retrieve the stored value and setup the Scalar information.

		/// </summary>

		/// <param name="td">The TocDef for the scalar of interest.</param>

		/// <param name="bucket">The bucket holding the Scalar objects.</param>

		/// <returns>The underlying Legacy scalar structure that identifies the Scalar.</returns>

		public static Scalar GetScalar(TocDef td, ScalarBucket bucket)

		{

			Guid g = TartScalar.toGuid(td);

			// An unknown TocDef looks up Guid.Empty in the bucket.
			return bucket[g];

		}



		/// <summary>

		/// Get the ValueStorage type.

		/// </summary>

		/// <param name="td">The TocDef for the scalar of interest.</param>

		/// <param name="tartWrap">TContaining TartWrap object.</param>

		/// <returns></returns>

		public static ValueStorageType GetValueStorageType(TocDef td, ITartWrap tartWrap)

		{

			TartCast tc = tartWrap.GetObjType(td);



			return GetValueStorageType(tc);

		}



		/// <summary>

		/// Retrieve the value storage type appropriate to the TartCast

		/// </summary>

		/// <param name="tc">The storage type</param>

		/// <returns>the appropriate StorageType</returns>

		public static ValueStorageType GetValueStorageType(TartCast tc)

		{

			switch (tc)

			{

				case TartCast.DOUBLE:

					return ValueStorageType.Double;



				case TartCast.FLOAT:

					return ValueStorageType.Float;



				case TartCast.INT16:

					return ValueStorageType.Short;



				case TartCast.INT32:

					return ValueStorageType.Int;



				case TartCast.INT64:

					return ValueStorageType.Long;



				case TartCast.UINT16:

					return ValueStorageType.UShort;



				case TartCast.UINT32:

					return ValueStorageType.UInt;



				case TartCast.UINT64:

					return ValueStorageType.ULong;



				// Structs and unknown casts are stored as Int32.
				case TartCast.STRUCT:

					return ValueStorageType.Int;



				case TartCast.STRING:

					return ValueStorageType.String;



				default:

					return ValueStorageType.Int;

			}

		}



		/// <summary>

		/// Get the Super value type attribute for a TocDef based on it's quantity

		/// </summary>

		/// <param name="td"></param>

		/// <returns>The appropriate super type, if the value qty > 1 than composite (list), otherwise a singleton.</returns>

		public static SuperValueType GetSuperValueType(TocDef td, ISuperTartDB st)

		{

			return GetSuperValueType(st.GetObjType(td), td, st);

		}



		/// <summary>

		/// Get the SuperValueType

		/// </summary>

		/// <param name="tc"></param>

		/// <param name="td"></param>

		/// <param name="st"></param>

		/// <returns></returns>

		public static SuperValueType GetSuperValueType(TartCast tc, TocDef td, ISuperTartDB st)

		{

			// Structs are representative of composite, always. Pull the child objects on expand

			if (tc == TartCast.STRUCT)

				return SuperValueType.List;

			else if (st.GetObjQty(td) > 1)

				return SuperValueType.List;

			else

				return SuperValueType.Value;

		}

		#endregion


	}

}
