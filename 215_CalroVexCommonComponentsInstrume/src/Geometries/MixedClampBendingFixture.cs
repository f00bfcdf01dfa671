/*
 * Specialises the free bending fixture for two bending modes chosen by a bending-type dimension,
 * which also decides the geometry Type, the icon and the default name. When the bending type's
 * numeric value is 0, the plain thickness and strain multiplier 3 are used; otherwise the
 * thickness is doubled and the multiplier is 6, while the stress multiplier is always 6. When a
 * preset frame is selected, Length is derived from the frame and clamp sizes rather than entered.
 * OnDimensionChanged keeps clamp type, clamp size, length and Type in step, and OnFastReadComplete
 * reconciles loaded data whose Type and bending type disagree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
	/// <summary>
	/// Implements IGeometryFormUpdate so a form can refresh itself when frame, clamp or bending
	/// type change.
	/// </summary>
	public class MixedClampBendingFixture : FreeBendingFixtureBase, IGeometryFormUpdate
	{
		public static GeometryParameterDefinition BendingTypeDimension = new GeometryParameterDefinition(TartScalarIds.MixedClampBendingType, 0, 1, 0);

		/// <summary>
		/// Returned by GetDimensionDefinitions in this order; clamp size counts as a dimension
		/// alongside the frame, clamp and bending selections.
		/// </summary>
		private static readonly GeometryParameterDefinition[] dims = new[] { LengthDimension, WidthDimension, ThicknessDimension, BendingTypeDimension, FrameTypeDimension, ClampTypeDimension, ClampSizeDimension };
		public static Icon Icon
		{
			get { return Resources.FreeBending2Point; }
		}

		public override Icon TypeImage
		{
			get
			{
				lock ( key )
				{
					// Single bending shows the one-point icon. Any other value falls through to
					// the two-point icon, which is also what the static Icon returns.
					switch ( BendingType )
					{
						case MixedClampBendingType.Single:
							return Resources.FreeBending1Point;
					}
					return Resources.FreeBending2Point;
				} /* END lock */
			}
		}

		public MixedClampBendingType BendingType
		{
			get
			{
				lock( key )
				{
					return (MixedClampBendingType)(int)GetDimension( BendingTypeDimension.ScalarId );
				}
			}
			set
			{
				lock( key )
				{
					SetDimension( BendingTypeDimension.ScalarId, (int)value );
				}
			}
		}

		protected override short ObjectTypeId => 11048;

		public override string XAMLFileNameExperiment
		{
			get { lock ( key ) { return "AresG2Geometry-MixedClampBending"; } }
		}

		public override string XAMLFileNameGeometry
		{
			get { lock ( key ) { return "AresG2Geometry-MixedClampBending"; } }
		}

		/// <summary>
		/// The parameterless constructor, used by Clone, builds a dual fixture.
		/// </summary>
		public MixedClampBendingFixture() : this( MixedClampBendingType.Dual ) { }

		public MixedClampBendingFixture( MixedClampBendingType bendingType )
		{
			// Runs after the base constructor has applied its defaults with the application's
			// instrument type, so the base choice of orientation angle versus compliance reflects
			// that earlier type. SetType must follow the BendingType assignment so Type matches
			// it. SetDefaults then derives Length from the default frame and clamp.
			InstrumentType = InstrumentType.ATR;
			BendingType = bendingType;
			SetType();
			SetDefaults();
		}

		public static IGeometry Create( GeometryType type )
		{
			// Only OnePointFreeRotation maps to single bending; every other type gives dual.
			return new MixedClampBendingFixture( ( type == GeometryType.OnePointFreeRotation ) ? MixedClampBendingType.Single : MixedClampBendingType.Dual );
		}

		protected override double GetEffectiveThickness( double thickness )
		{
			// Numeric bending type 0 keeps the plain thickness; any other value doubles it for the
			// shear correction.
			return ( int )BendingType == 0 ? thickness : 2 * thickness;
		}

		protected override double GetStrainConstantMultiplier()
		{
			return ( int )BendingType == 0? 3 : 6;
		}

		protected override double GetStressConstantMultiplier()
		{
			return 6;
		}

		private void SetDefaults()
		{
			Name = Resources.MixedClampBendingFixtureType;
			UpdateEffectiveLength();
		}

		/// <summary>
		/// Returns a user-friendly name for the Geometry object.
		/// </summary>
		/// <value>Name for Geometry object.</value>
		public override string TypeString
		{
			get { lock( key ) { return Resources.MixedClampBendingFixtureType; } }
		}

		protected override void OnDimensionChanged( MultipleEventArgs e )
		{
			// The whole loop and the base call run inside Transaction.On(this), so the dimension
			// writes made below fall within the same transaction scope.
			using( Transaction.On( this ) )
			{
				foreach( SingleEventArgs se in e )
				{
					var args = se as ScalarChangedInBucketEventArgs;
					if( args != null )
					{
						if ( args.Id == FrameTypeDimension.ScalarId ||
						     args.Id == ClampTypeDimension.ScalarId ||
						     args.Id == BendingTypeDimension.ScalarId ||
						     args.Id == ClampSizeDimension.ScalarId )
						{
							// A clamp size edit snaps to the nearest table size and updates
							// ClampType. A clamp type edit writes the matching size instead.
							if(args.Id == ClampSizeDimension.ScalarId)
							{
								UpdateClampType();
							}
							else if(args.Id == ClampTypeDimension.ScalarId )
							{
								UpdateClampSize();
							}
							// Length is recomputed for any of the four ids, because frame, clamp
							// and bending type all feed it.
							UpdateEffectiveLength();
							if(args.Id == BendingTypeDimension.ScalarId)
							{
								// need to update type as well.
								SetType();
							}
						}
					}
				}
				base.OnDimensionChanged( e );
			}
		}

		/// <summary>
		/// Calculate the length based on the currently selected options.
		/// </summary>
		private void UpdateEffectiveLength()
		{
			// With numeric frame type 0, Length is left as entered. For a frame of size 0.025 and
			// a clamp of 0.006, dual bending gives 0.019 and single gives (0.025 − 0.002) / 2 =
			// 0.0115.
			if ( ( int ) FrameType != 0 )
			{
				if ( BendingType == MixedClampBendingType.Dual )
				{
					Length = FrameSize - ClampSize;
				}
				else
				{
					Length = ( FrameSize - 0.002 ) / 2.0;
				}
			}
		}

		private void SetType()
		{
			Type = GetGeometryTypeFromBendingType();
		}

		private GeometryType GetGeometryTypeFromBendingType()
		{
			return BendingType == MixedClampBendingType.Single ? GeometryType.OnePointFreeRotation : GeometryType.TwoPointFreeRotation;
		}

		private MixedClampBendingType GetBendingTypeFromGeometryType()
		{
			// Any Type other than the two free rotation types defaults to dual.
			var answer = MixedClampBendingType.Dual;
			if ( Type == GeometryType.OnePointFreeRotation )
			{
				answer = MixedClampBendingType.Single;
			}
			else if ( Type == GeometryType.TwoPointFreeRotation )
			{
				answer = MixedClampBendingType.Dual;
			}

			return answer;
		}

		/// <summary>
		/// Use this method to get the wizard pages.
		/// </summary>
		/// <returns>Returns a list of wizard pages with a title and description.</returns>
		public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
		{
			lock( key )
			{
				// Pages run in this order: dimensions first, then constants, then name and notes.
				List<GeometryPageDefinition> answer = new List<GeometryPageDefinition>();
				answer.Add(
					new GeometryPageDefinition(
						new MixedClampBendingDimensionsPage(),
						Resources.SolidSampleDimensionsTitle,
						Resources.SolidSampleDimensionsDescription ) );
				answer.Add( GetConstantsPageDefinition() );
				answer.Add( GetNameAndNotesPage() );
				// This creates a read-only list
				return new ReadOnlyCollection<GeometryPageDefinition>( answer );
			}
		}

		/// <summary>
		/// Use this method to get just the definitions of the dimensions.
		/// </summary>
		/// <returns>Returns a list of dimensions.</returns>
		public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
		{
			lock( key )
			{
				return new ReadOnlyCollection<GeometryParameterDefinition>( dims );
			}
		}

		protected override void OnFastReadComplete( byte thisVersion )
		{
			// When the loaded Type disagrees with the stored bending type, Type wins. The frame is
			// then set to Other, for which CanEditLength allows Length to be entered by hand.
			var bendingTypeFromGeometry = GetBendingTypeFromGeometryType();
			if ( bendingTypeFromGeometry != BendingType )
			{
				// This is an old version and the fast read message is often called twice.
				BendingType = bendingTypeFromGeometry;
				SetType();
				// Cannot use predefined sizes.
				FrameType = FreeBendingFrameType.Other;
				ClampType = FreeBendingClampType.Size6;
			}
			// The clamp size scalar is added if it is absent before UpdateClampType reads it. The
			// size is then snapped to the table and Length is rederived.
			if( !DimensionsBucket.Contains( ClampSizeDimension.ScalarId ) )
			{
				DimensionsBucket.Add( ClampSizeDimension.ScalarId );
			}
			UpdateClampType();
			UpdateEffectiveLength();
		}

		public override bool IsValueEditable( Guid guid )
		{
			lock ( key )
			{
				bool isEditable = base.IsValueEditable( guid );
				if ( isEditable )
				{
					// A preset frame makes Length derived, so Length is editable only with the
					// Other frame. Ids the base refuses are handed to the RSA helper instead.
					if ( guid == LengthDimension.ScalarId )
						isEditable = CanEditLength( BendingType, FrameType );
				}
				else
					isEditable = GeometryAresG2Helper.IsRSAValueEditable( guid );
				return isEditable;
			}
		}

		public override bool IsValueEditableAfterRun( Guid guid )
		{
			// After a run, only width and thickness may change.
			return WidthDimension.ScalarId == guid || ThicknessDimension.ScalarId == guid;
		}

		public static bool CanEditLength( MixedClampBendingType bendingType, FreeBendingFrameType frameType )
		{
			return frameType == FreeBendingFrameType.Other;
		}

		// This needs to be implemented in all concrete classes
		public override object Clone()
		{
			lock ( key )
			{
				// Builds a default dual fixture and copies this one into it under the lock.
				MixedClampBendingFixture clone = new MixedClampBendingFixture();
				clone.CopyFrom( this );
				return clone;
			}
		}

		public override void CopyFrom( Object o )
		{
			lock ( key )
			{
				CheckParameter.ForNull( o );
				// Null and non-MixedClampBendingFixture arguments go through CheckParameter before
				// the base copy.
				MixedClampBendingFixture castedGeo = o as MixedClampBendingFixture;
				CheckParameter.ForAsFailure( castedGeo );
				base.CopyFrom( castedGeo );
			}
		}

		public override string GetDefaultName( IVariablesHandler variablesHandler, IVariablePreferences preferences )
		{
			lock ( key )
			{
				if ( BendingType == MixedClampBendingType.Single )
				{
					return Resources.MixedClampBendingNameFullOnePoint;
				}
				return Resources.MixedClampBendingNameFullTwoPoint;
			}
		}

		/// <summary>
		/// Allow just a specific callback to be called if something on the form changed.
		/// There is a potential that during the callback (in the form) additional changes are made,
		/// so be sure to handle that.
		/// </summary>
		/// <param name="scalarId"></param>
		/// <returns></returns>
		public bool RequiresFormUpdate( Guid scalarId )
		{
			// Clamp size is not in this set, although OnDimensionChanged also reacts to it.
			return scalarId == FrameTypeDimension.ScalarId ||
			       scalarId == ClampTypeDimension.ScalarId ||
			       scalarId == BendingTypeDimension.ScalarId;
		}

		/// <summary>
		/// This method can be overridden by another geometry dependent objects
		/// </summary>
		protected override List<GeometryDimensionInformation> DimensionScalars
		{
			get
			{
				// The bending, frame and clamp selections are exported as strings ahead of the
				// base class's numeric dimensions.
				var list = new List<GeometryDimensionInformation>
				{
					GeometryDimensionInformation.CreateString(TartScalarIds.MixedClampBendingType, Common.DataExportSchema.Geometry.MixedClampBendingType),
					GeometryDimensionInformation.CreateString(TartScalarIds.FreeBendingFrame, Common.DataExportSchema.Geometry.FreeBendingFrame),
					GeometryDimensionInformation.CreateString(TartScalarIds.FreeBendingClamp, Common.DataExportSchema.Geometry.FreeBendingClamp)
				};
				list.AddRange( base.DimensionScalars );
				return list;
			}
		}

		/// <summary>
		/// This is called by the result handler factory to derive the geometry from the scalar Ids.
		/// </summary>
		protected override List<OptionalParameter> AdditionalOptionalParameters
		{
			get
			{
				// A single optional parameter links the clamp scalar to the bending type as its
				// show parameter.
				return new List<OptionalParameter>
				       {
					       new OptionalParameter
						       {
							       ParameterId = TartScalarIds.FreeBendingClamp,
							       ShowParameterId = TartScalarIds.MixedClampBendingType
						       }
				       };
			}
		}
	} /* ENDCLASS MixedClampBendingFixture */
} /* ENDNAMESPACE CalroVex.CommonComponents.InstrumentAresG2.Geometries */
