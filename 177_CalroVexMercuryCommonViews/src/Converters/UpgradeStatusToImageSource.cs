using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using CalroVex.Thermal.Mercury.Common.MercuryCommonViews;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViews.Converters
{
	/// <summary>
	/// Converts from the upgraded status to the image that should
	/// be displayed
	/// </summary>
	internal class UpgradeStatusToImageSource : IValueConverter
	{
		#region Public Methods

		/// <summary>
		/// Used to turn the upgrade status to the image
		/// that should be shown
		/// </summary>
		/// <param name="value"></param>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Images are addressed as pack URIs relative to this assembly's Resources folder.
			string assemblyName = Constants.ThisAssemblyName;
			if (value is MercuryNodeUpgradeStatus status)
			{
				switch (status)
				{
					// Only a module already on the current version gets the check mark.
					case MercuryNodeUpgradeStatus.Current:
						return new BitmapImage(new Uri($@"/{assemblyName};component/Resources/check.png", UriKind.Relative));
					// Every problem or not-yet-determined state shares the error icon.
					case MercuryNodeUpgradeStatus.Empty:
					case MercuryNodeUpgradeStatus.EqualToSchedulerVersion:
					case MercuryNodeUpgradeStatus.Failed:
					case MercuryNodeUpgradeStatus.ModuleNotFound:
					case MercuryNodeUpgradeStatus.NotSet:
					case MercuryNodeUpgradeStatus.ReplaceRequested:
					case MercuryNodeUpgradeStatus.UpgradeFilenameIssue:
						return new BitmapImage(new Uri($@"/{assemblyName};component/Resources/errorCircle.png", UriKind.Relative));
					case MercuryNodeUpgradeStatus.UpdateAvailable:
						return new BitmapImage(new Uri($@"/{assemblyName};component/Resources/update.png", UriKind.Relative));
					// Network-disabled and any unlisted status show the update icon, the same as
					// an available update.
					case MercuryNodeUpgradeStatus.NetworkDisabled:
					default:
						return new BitmapImage(new Uri($@"/{assemblyName};component/Resources/update.png", UriKind.Relative));
				}
			}
			else
			{
				// A null or non-status value also shows the update icon.
				return new BitmapImage(new Uri($@"/{assemblyName};component/Resources/update.png", UriKind.Relative));
			}
		}

		/// <summary>
		/// Converting back doesn't apply to the image
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Assumes a bool arrives; any other value throws on the cast.
			return (bool)value ? 1 : 0;
		}

		#endregion Public Methods
	}
}
