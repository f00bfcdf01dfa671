/*
 * Logs messages at debug, info, warning or error level, optionally with an exception and a dialog,
 * and publishes notices through NewLogMessage. It also acts as an IService, reports property
 * changes, and has to be disposed.
 */
using System;
using System.ComponentModel;
using CalroVex.PrismUtility;
using CalroVex.PublicInterfaces.Utils.Enums;

namespace CalroVex.MercuryCommonNotificationService
{
	public interface INotificationService : IService, INotifyPropertyChanged, IDisposable
	{
		void LogDebugMessage(string message, bool showDialog = false, Exception exception = null);
		void LogDebugButtonPressMessage(string message, bool showDialog = false, Exception exception = null);
		void LogInfoMessage(ushort code, string message, bool showDialog = false, Exception exception = null);
		void LogWarningMessage(ushort code, string message, bool showDialog = false, Exception exception = null);
		void LogErrorMessage(ushort code, string message, bool showDialog = false, Exception exception = null);
		/// <summary>
		/// The level-specific methods take the same arguments as this one, minus the level. The two
		/// debug variants also take no code.
		/// </summary>
		void LogMessage(NotificationLevel level, ushort code, string message, bool showDialog = false, Exception exception = null);

		event EventHandler<PublicInterfaces.Mercury.MercuryCommonNotificationService.INotice> NewLogMessage;

		bool Subscribed { get; }
	}
}
