/*
 * Carries an object through a request; AllowRequest starts false, so a request is refused until a
 * handler sets it true.
 */
using System;
using Unity;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

using Unity.Lifetime;
using Unity.Resolution;


namespace CalroVex.Common.Tokens.Classes
{
	class Request<T> : IRequest<T>
	{
		public Request()
		{
			AllowRequest = false;
		}
		
		public T?
		Object
		{ get; set; }

		public bool AllowRequest
		{ get; set; }		
	}
}
