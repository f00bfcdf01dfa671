/*
 * Provides XAML value converters that turn instrument identity into the strings "Visible" or
 * "Collapsed". AppHelper supplies two lookups. One reads the instrument of the main application.
 * The other reads the instrument of the active document, used only when the app is a document-view
 * app whose active document is a results document. CVisibilityFromInstrumentId compares a numeric
 * converter parameter with the application's instrument. The other two converters ignore their
 * inputs and compare the active document's instrument with one fixed type. Both lookups fall back
 * to InstrumentType.NULL when any link in the chain is missing, and NULL always converts to
 * "Collapsed".
 */
using System;
using System.Windows.Data;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	public class CVisibilityFromInstrumentId : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// default response is no.
			string retVal = AppHelper.Collapsed;

			// the type of instrument that this control belongs to
			int tmp = 0;
			InstrumentType insur = InstrumentType.NULL;
			// The bound value is ignored and only the parameter matters. It must be non-null, and
			// its text must parse as an integer to be cast to InstrumentType; otherwise insur
			// stays NULL.
			if (Int32.TryParse(parameter.ToString(), out tmp))
				insur = (InstrumentType) tmp;

			// if the instrument types match, then turn visibility on
			if (insur != InstrumentType.NULL && insur == AppHelper.AppInstrType)
			{
				// Because NULL is excluded first, an app with no instrument never shows the
				// control, even if the parameter names NULL.
				retVal = AppHelper.Visible;
			}

			return retVal;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// This compares the two texts only, not instrument types.
			return value.ToString() == parameter.ToString() ? AppHelper.Visible : AppHelper.Collapsed;
		}
	}


	public class CVisibilityAresOnly : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The result depends only on the active document at the moment the binding converts.
			return AppHelper.ActiveDocInstrType == InstrumentType.AresG2
				? AppHelper.Visible
				: AppHelper.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// These converters serve one-way bindings only, so any write-back reaching here
			// throws.
			throw new NotImplementedException();
		}
	}

	public class CVisibilityRSAOnly : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return AppHelper.ActiveDocInstrType == InstrumentType.RSAIIIiOB
                ? AppHelper.Visible
                : AppHelper.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

	public class AppHelper
	{
		internal const string Collapsed = "Collapsed";
		internal const string Visible = "Visible";

		public static InstrumentType AppInstrType
		{
			get
			{
				if (MainApp.App is IHasInstrument)
				{
					IInstrument appInstr = ((IHasInstrument)MainApp.App).Instrument;
					if (appInstr != null)
						return appInstr.InstrumentType;
				}
				return InstrumentType.NULL;
			}
		}

		public static InstrumentType ActiveDocInstrType
		{
			get
			{
				InstrumentType retVal = InstrumentType.NULL;

				if (MainApp.App is IDocViewApp)
				{
					IAppDoc tempDoc = (MainApp.App as IDocViewApp).ActiveDoc;
					if (tempDoc is IResultsDoc)
					{
						// The hard cast assumes the results document also implements
						// IHasInstrument.
						IInstrument tempInstr = ((IHasInstrument) ((tempDoc as IResultsDoc)))
							.Instrument;
						if (tempInstr != null)
						{
							retVal = (tempInstr.InstrumentType);
						}
					}
				}

				return retVal;
			}
		}
	}
}
