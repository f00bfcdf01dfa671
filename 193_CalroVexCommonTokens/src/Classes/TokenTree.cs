/*
 * Adds selection, context-menu, removal and drag-and-drop signalling on top of ElementSource. Each
 * request looks the node up by Id and does nothing, or returns false, when no row has that Id. The
 * class only raises events: handlers decide what happens, and RequestRemove leaves the rows in
 * place. Drag-and-drop is passed to the IGenericDragDrop instance resolved from the container.
 */
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;

using Unity;
using System;
using System.ComponentModel;

namespace CalroVex.Common.Tokens.Classes
{
	public class TokenTree<TEnum> : 
		ElementSource<TEnum>,
		ISelectable<long>,
		IRequestContext<long>,
		ITokenTree<TEnum>, 
		IListSource,
		IRequestRaiseEvent<DragEventTypes, object>,
		IDisposable
		
		where TEnum : struct,IComparable, IFormattable, IConvertible
	{
		public TokenTree(IUnityContainer container):base(container)
		{
			DragDropEvents = UnityContainer.Resolve<IGenericDragDrop<Object>>();
		}

		public IElementSource<TEnum> 
		Nodes
		{ get => this; }

		public IGenericDragDrop<object> DragDropEvents
		{ get;  }

		public void Select(long id)
		{
			INodeDefinition<TEnum>? node = Find(id);
		
			if( null == node )
				return;

			OnSelected?.Invoke(this,node);
		}

		public event EventHandler<INodeDefinition<TEnum>>? OnSelected;
		public event EventHandler<IRequest<INodeDefinition<TEnum>>>? OnContextMenuRequested;
		public event EventHandler<INodeDefinition<TEnum>>? OnRemoveRequested;


		public bool RequestContextMenu(long id)
		{
			if (null == this.OnContextMenuRequested)
				return false;

			INodeDefinition<TEnum>? node = Find(id);
		
			if( null == node )
				return false;

			// Module registers requests without a lifetime manager, so each call gets a fresh
			// request with AllowRequest false, and true comes back only if a handler sets it.
			var request = UnityContainer.Resolve<IRequest<INodeDefinition<TEnum>>>();
			request.Object = node;
			
			OnContextMenuRequested(this,request);

			return request.AllowRequest;
		}

		public void RequestRemove(long id)
		{
			INodeDefinition<TEnum>? node = Find(id);
		
			if( null == node )
				return;

			OnRemoveRequested?.Invoke(this,node);
		}
		
		/// <summary>
		/// The cast relies on the resolved drag-drop object also implementing IRequestRaiseEvent,
		/// as DragDropEvents does.
		/// </summary>
		public void RequestRaiseEvent(DragEventTypes eventId, object eventArgs)
		{
			(this.DragDropEvents as IRequestRaiseEvent<DragEventTypes, object>)!.RequestRaiseEvent(eventId, eventArgs);
		}

		#region IDisposable
		void IDisposable.Dispose()
		{
			// Binds to ElementSource's Dispose, so disposing through IDisposable also disposes
			// each table.
			this.Dispose();
		}
		#endregion
	}
}
