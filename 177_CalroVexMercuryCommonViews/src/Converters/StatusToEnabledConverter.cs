using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonTestService.Enums;

namespace CalroVex.MercuryCommonViews.Converters
{
	/// <summary>
	/// Converts SegmentStatus to IS_READ_ONLY flag for Table Actions
	/// </summary>
	internal class StatusToEnabledConverter : MarkupExtension, IValueConverter
	{
		/// <summary>
		/// Shared by every XAML use through ProvideValue; created lazily and never reset.
		/// </summary>
		private static StatusToEnabledConverter converter;

		/// <summary>
		/// Convert segment status to enabled state
		/// </summary>
		/// <param name="value"></param>
		/// <param name="targetType"></param>
		/// <param name="parameter"></param>
		/// <param name="culture"></param>
		/// <returns></returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Segments with no status stay enabled, so new rows can be edited.
			bool returnValue = true;

			//because this is used in a datagrid and extracting segment data back specific to passed parameter
			// would require additional overhead, this just extracts the segment status
			if (value == null) { return returnValue; }

			SegmentStatus status = (SegmentStatus)value;
			// Both automatically and manually completed segments become read-only; every other
			// status stays enabled.
			returnValue = status != SegmentStatus.AUTO_COMP_SEGMENT &&
			 status != SegmentStatus.MANUAL_COMP_SEGMENT;

			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Provide inline ref to converter
		/// </summary>
		/// <param name="serviceProvider"></param>
		/// <returns></returns>
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// No locking; this relies on XAML being loaded on the UI thread.
			if (converter == null)
			{
				converter = new StatusToEnabledConverter();
			}

			return converter;
		}
	}
}
