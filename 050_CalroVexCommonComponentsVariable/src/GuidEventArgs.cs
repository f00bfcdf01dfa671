using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// Delegate for customized events that utilize GetEventArgs class.
	/// </summary>
	public delegate void GuidEventHandler( object sender, GuidEventArgs e );

	/// <summary>
	/// GetEventArgs gives you the ability to include a GUID as  parameters
	/// for the Event handler. This is useful when you need to relay event data
	/// related to a change of a specific sample, group, etc.
	/// </summary>
	public class GuidEventArgs : SingleEventArgs
	{
		/// <summary>
		/// Parameterless constructor.
		/// </summary>
		protected GuidEventArgs() : //parameterless Ctor not for ordinary use
			base( 16384 )
		{
		}

		/// <summary>
		/// Constructor to accept the guid
		/// </summary>
		/// <param name="id">Guid associated with the event</param>
		public GuidEventArgs( Guid id ) :
			base( 16384 )
		{
			// This overload uses the fixed event type 16384. The type overload lets callers set a
			// different one.
			_id=id;
		}

		/// <summary>
		/// Constructor to accept the guid and an event ID number for use when
		/// more than one type of GetEventArgs event is defined
		/// </summary>
		/// <param name="id">Guid associated with the event</param>
		/// <param name="type">ID number associated with distinguishing multiple types of events.
		/// Use values greater than or equal to EventTypes.Custom to avoid conflict with
		/// existing predefined values.</param>
		public GuidEventArgs( Guid id, int type ) :
			base( type )
		{
			_id=id;
		}

        /// <summary>
        /// The guid which the event is relating.
        /// </summary>
        public Guid Id
        {
            get
            {
                return _id;
            }
        }

		[ System.ComponentModel.Localizable( false ) ]
		public override string ToString()
		{
			// The "D" format gives the hyphenated 32-digit form of the Guid.
			return string.Format( "GuidEventArgs for {0}", _id.ToString( "D" ) );
		}
		#region Fields

		private Guid _id;

		#endregion
	}
}
