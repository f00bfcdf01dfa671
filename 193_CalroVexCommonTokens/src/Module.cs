/*
 * Registers the token types in a Unity container; Initialize must run before ITokenTree is
 * resolved, because the tree needs all the other registrations.
 */
using System;
using System.Collections.Generic;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

using CalroVex.Common.Tokens.Classes;
using CalroVex.Common.Tokens.Classes.Nodes;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;

namespace CalroVex.Common.Tokens
{
	public class Module<TEnum> 
		where TEnum : struct,IComparable, IFormattable, IConvertible
	{
		public Module() => Container = new UnityContainer();
		public Module(IUnityContainer container) => Container = container ?? throw new ArgumentNullException();

		public IUnityContainer Container
		{ get; }

		public void Initialize()
		{
			// The name matches the one ElementSource.Find resolves with row and container
			// overrides.
			Container.RegisterType<INodeDefinition<TEnum>, NodeDefinitionRowAdapter<TEnum>>("rowadapter");
			// An empty InjectionConstructor makes Unity call List's parameterless constructor.
			Container.RegisterType<IList<INodeDefinition<TEnum>>,List<INodeDefinition<TEnum>>>(new InjectionConstructor());
			Container.RegisterType<IRequest<INodeDefinition<TEnum>>, Request<INodeDefinition<TEnum>>>();
			// ContainerControlledLifetimeManager keeps one instance per container, so the single
			// TokenTree resolved here shares this drag-drop event source.
			Container.RegisterType<IGenericDragDrop<object>,DragDropEvents>(new ContainerControlledLifetimeManager());
			Container.RegisterType<ITokenTree<TEnum>, TokenTree<TEnum>>(new ContainerControlledLifetimeManager());
		}
	}
}
