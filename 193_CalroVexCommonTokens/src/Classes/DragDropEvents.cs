/*
 * Relays drag-and-drop notifications: a caller passes a DragEventTypes value and an argument
 * object, and the matching DragEnter, DragOver or DragDrop event is raised with this instance as
 * sender.
 */
using System;

using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;

namespace CalroVex.Common.Tokens.Classes
{
	class DragDropEvents : IGenericDragDrop<Object>, IRequestRaiseEvent<DragEventTypes, object>
	{
		public event PublicInterfaces.Core.Delegates.GenericEventHandler<Object>? DragEnter;
		public event PublicInterfaces.Core.Delegates.GenericEventHandler<Object>? DragOver ;
		public event PublicInterfaces.Core.Delegates.GenericEventHandler<Object>? DragDrop;

		public void RequestRaiseEvent(DragEventTypes eventId, Object eventArgs)
		{
			// Values other than the three handled ones raise nothing, and an event with no
			// subscribers is skipped.
			switch( eventId )
			{
				case DragEventTypes.DragEnter:
					DragEnter?.Invoke(this, eventArgs);
					break;

				case DragEventTypes.DragOver :
					DragOver?.Invoke(this, eventArgs);
					break;

				case DragEventTypes.DragDrop :
					DragDrop?.Invoke(this, eventArgs);
					break;
			}
		}
	}
}
