using System;
using System.IO;
using System.Windows.Markup;

namespace CalroVex.Asphalt
{
	/// <summary>
	/// Loads XAML form files (such as report pages) without showing any dialog.
	/// </summary>
	internal static class XamlFormHelper
	{
		/// <summary>
		/// Loads the XAML file and returns its root object. On failure returns null and gives the
		/// reason in errorMessage; on success errorMessage is empty.
		/// </summary>
		public static object LoadXamlFormNoDialog(string fileName, out string errorMessage)
		{
			errorMessage = string.Empty;
			try
			{
				using (var stream = File.OpenRead(fileName))
				{
					return XamlReader.Load(stream);
				}
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
				return null;
			}
		}
	}
}
