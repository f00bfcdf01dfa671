/*
 * Exposes one DataRow from ElementSource as a read-only INodeDefinition: getters read the row's
 * columns, setters throw NotSupportedException, and Children is a list resolved from the container
 * that ElementSource.Find fills.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Unity;
using Unity.Resolution;

using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;


namespace CalroVex.Common.Tokens.Classes.Nodes
{
	public class NodeDefinitionRowAdapter<TEnum> : INodeDefinition<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
	{
		DataRow
		Row
		{ get; }

		public NodeDefinitionRowAdapter(IUnityContainer container, DataRow row)
		{
			container = container ?? throw new ArgumentNullException();

			Children = container.Resolve<IList<INodeDefinition<TEnum>>>();
			Row = row ?? throw new ArgumentNullException();
		}

		public long 
		Id
		{ 
			get => (long)Row["Id"];
			set => throw new NotSupportedException();
		}

		public long
		ParentId
		{
			// Master rows have no ParentId column, so roots report -1, the same marker
			// ElementSource.Add uses for roots.
			get => Row.Table.Columns.Contains("ParentId") ? (long)Row["ParentId"] : (long)-1;
			set => throw new NotSupportedException();
		}

		public Guid
		Guid
		{ 
			get => (Guid)Row["Guid"];
			set => throw new NotSupportedException();
		}


		public TEnum ElementType
		{
			get => (TEnum)Row["ElementType"];
			set => throw new NotSupportedException();
		}

		public string
		Text
		{ 
			get => (string)Row["Text"];
			set => throw new NotSupportedException();
		}
		
		public bool IsVisible 
		{ 
			// Master rows also lack IsVisible, so roots count as visible.
			get => Row.Table.Columns.Contains("IsVisible") ? (bool)Row["IsVisible"] : true;
			set => throw new NotSupportedException();
		}

		public IList<INodeDefinition<TEnum>>
		Children
		{ get; }
	}
}
