/*
 * Shapes the read-only notice that INotificationService.NewLogMessage hands to its subscribers.
 */
using System;
using CalroVex.PublicInterfaces.Utils.Enums;

namespace CalroVex.PublicInterfaces.Mercury.MercuryCommonNotificationService
{
	public interface INotice
	{
		DateTime TimeStamp { get; }
		NotificationLevel Level { get; }
		ushort NotificationCode { get; }
		string Message { get; }
		Exception E { get; }
		bool ShowDialog { get; }
	}
}
