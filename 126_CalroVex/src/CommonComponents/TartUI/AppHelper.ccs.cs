using System;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
	/// <summary>
	/// A helper class for the Application
	/// </summary>
	public class AppHelper
	{
		#region public static properties

		/// <summary>
		/// Retrieves the Instrument Type of the Application
		/// </summary>
		public static InstrumentType AppInstrType
		{
			get
			{
				// Unknown when the application does not implement IHasInstrument or has no
				// instrument.
				return (MainApp.App as IHasInstrument)?.Instrument?.InstrumentType ?? InstrumentType.Unknown;
			}
		}

		/// <summary>
		/// Retrieves the Instrument Type of the Current Active ResultsDoc
		/// </summary>
		public static InstrumentType ActiveDocInstrType
		{
			// Stays Unknown unless the app is an IDocViewApp whose active document is an
			// IResultsDoc with a non-null instrument.
			get
			{
				//Defaults to Unknown
				InstrumentType type = InstrumentType.Unknown;

				//Retrieve the ActiveDoc
				if (MainApp.App is IDocViewApp)
				{
					IAppDoc doc = (MainApp.App as IDocViewApp).ActiveDoc;
					// A null ActiveDoc fails this type test and leaves the result Unknown.
					if (doc is IResultsDoc)
					{
						IInstrument instr = (doc as IResultsDoc).Instrument;
						if (instr != null)type = instr.InstrumentType;
					}
				}
				return type;
			}
		}

		#endregion public static properties

		#region string constants

		/// <summary>
		/// Text forms of the WPF Visibility values Collapsed and Visible.
		/// </summary>
		internal const string Collapsed = "Collapsed";
		internal const string Visible = "Visible";

		#endregion string constants
	}
}
