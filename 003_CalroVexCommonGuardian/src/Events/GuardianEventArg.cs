/*
 * Event data that pairs a notification number with an optional payload, such as the group name
 * that the group manager logs.
 */
using System;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Common.Guardian.Events
{
	public class GuardianEventArg : EventArgs, IGuardianEventArg
	{
		public NotificationMessageEnum messageNumber
		{
			get;
			protected set;
		}
		public GuardianEventArg(NotificationMessageEnum number, object optionalObject)
		{
			messageNumber = number;
			OptionalObject = optionalObject;
		}

		public object OptionalObject
		{
			get;
			set;
		}
	}



}
