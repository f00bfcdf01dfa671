/*
 * Holds one x range with a whole-curve switch, tests whether an x value falls inside it, formats
 * it for display, and stores it in the fast binary format. Write and Read share the object type id
 * and version 1, and the three fields travel as a boolean followed by two doubles.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// One x region an analysis or transformation works on: the whole curve, or the points from
	/// Minimum to Maximum (in either order).
	/// </summary>
	public class AnalysisLimits : IWritable, ILegacyFormatReadable
	{
		public AnalysisLimits () {}

		public bool WholeCurve { get; set; } = true;

		/// <summary>
		/// Minimum and Maximum start as NaN. If WholeCurve is cleared before they are set, every
		/// comparison in Contains is false, so no x is inside.
		/// </summary>
		public double Minimum { get; set; } = double.NaN;

		public double Maximum { get; set; } = double.NaN;

		public bool Contains ( double x )
		{
			if ( WholeCurve )
			{
				return true;
			}
			// Ordering the two bounds lets them be stored either way round. Example: Minimum 80
			// and Maximum 20 give low 20 and high 80, so Contains(50) is true. Both ends are
			// inclusive.
			double low = Math.Min( Minimum, Maximum );
			double high = Math.Max( Minimum, Maximum );
			return x >= low && x <= high;
		}

		public string GetText ( IVariableDisplay variable, IVariablePreferences preferences )
		{
			if ( WholeCurve || variable == null )
			{
				return Resources.AnalysisLimitsWholeCurve;
			}
			// The bounds are shown in stored order, not sorted, followed once by the current
			// units, as in "80 - 20" and then the units.
			return string.Format( "{0} - {1} {2}", variable.Format( Minimum, preferences, null ),
				variable.Format( Maximum, preferences, null ), variable.GetCurrentUnits( preferences, null ) );
		}

		#region FastSerialization

		private Int16 ObjectTypeId
		{
			get { return (Int16)AnalysisObjectTypeId.AnalysisLimits; }
		}

		private Byte Version
		{
			get { return 1; }
		}

		public EntityId? Write ( IWriter writer, Object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null )
		{
			var entityId = writer.GetNextEntityId( entityIdToUse );

			FastSerializationWriteHelperV2.Write( writer, entityId, ObjectTypeId, Version, FastWriteContent, context );

			return entityId;
		}

		public Boolean Read ( BinaryReader reader, IFastSerializationLog log, Object o )
		{
			FastSerializationReadHelper2 frh = new FastSerializationReadHelper2( ObjectTypeId, Version, reader, log, this );

			Byte streamVersion;
			int streamLength;
			// If PreRead rejects the header, nothing more is read, the three properties keep their
			// previous values, and false is returned.
			bool ok = frh.PreRead( out streamVersion, out streamLength );
			if ( ok )
			{
				WholeCurve = reader.ReadBoolean();
				Minimum = reader.ReadDouble();
				Maximum = reader.ReadDouble();
				frh.PostRead();
			}
			return ok;
		}

		/// <summary>
		/// Field order here must match the read order in Read.
		/// </summary>
		private void FastWriteContent ( IWriter writer, EntityId entityId, Object context )
		{
			writer.WriteLegacyFormatOnly( WholeCurve );
			writer.WriteLegacyFormatOnly( Minimum );
			writer.WriteLegacyFormatOnly( Maximum );
		}

		#endregion FastSerialization
	}
}
