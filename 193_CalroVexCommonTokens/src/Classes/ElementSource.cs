/*
 * Holds a tree of node definitions in a DataSet. Root nodes go to a Master table and every
 * descendant goes to a Detail table. Both tables are keyed by an Id drawn from one shared counter,
 * so an Id is unique across the two. Add flattens a node and its Children recursively into rows,
 * and Find turns rows back into node objects through the container's "rowadapter" registration,
 * rebuilding children by ParentId. Remove and ReplaceText locate rows by Id in either table.
 */
using System;
using System.Linq;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;

using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;

using Unity;
using Unity.Resolution;


namespace CalroVex.Common.Tokens.Classes
{
	public class ElementSource<TEnum> : DataSet, IElementSource<TEnum>, IListSource
		where TEnum : struct, IComparable, IFormattable, IConvertible
	{
		public ElementSource(IUnityContainer container) 
		{
			UnityContainer = container ?? throw new ArgumentNullException();
			
			DataTable tableMaster = new("Master");
			DataTable tableDetail = new("Detail");

			tableMaster.Columns.Add("Id", typeof(long));
			tableMaster.Columns.Add("Guid", typeof(System.Guid));
			tableMaster.Columns.Add("ElementType", typeof(TEnum));
			tableMaster.Columns.Add("Text", typeof(string));

			tableDetail.Columns.Add("Id", typeof(long));
			tableDetail.Columns.Add("ParentId", typeof(long));
			tableDetail.Columns.Add("Guid", typeof(System.Guid));
			tableDetail.Columns.Add("ElementType", typeof(TEnum));
			tableDetail.Columns.Add("Text", typeof(string));
			tableDetail.Columns.Add("IsVisible", typeof(bool));

			Tables.Add(tableMaster);
			Tables.Add(tableDetail);

			// Both relations share Detail.ParentId and are created without constraints, so a
			// Detail row's parent may be a Master row or another Detail row.
			Relations.Add("DetailToMaster", tableMaster.Columns["Id"],tableDetail.Columns["ParentId"],false);
			Relations.Add("DetailToDetail", tableDetail.Columns["Id"],tableDetail.Columns["ParentId"],false);
		}
		
		protected IUnityContainer UnityContainer
		{ get; }
		
		protected long NextId
		{ get; set; }

		public new void Clear()
		{
			base.Clear();

			// Restarting the counter after the rows are gone lets Ids begin at 0 again.
			NextId = 0;
		}

		public void Add(INodeDefinition<TEnum> node)
			=> Add(node, node.ParentId);

		public void Remove(long id)
		{
			DataTable table;
			Remove(table= Tables["Master"]!, id);
			Remove(table = Tables["Detail"]!, id);

			// After the second assignment, table is Detail, the only table with ParentId, so each
			// child row is removed recursively and the whole subtree goes.
			table.Select($"ParentId = {id}").ToList().ForEach(row => Remove((long)row["Id"]));
		}

		public INodeDefinition<TEnum>? Find(long id)
		{
			// Fetch the row
			DataRow?
			row = Find(Tables["Master"]!,id) ?? Find(Tables["Detail"]!,id);

			if( null == row )
				return null;
			
			// Hydrate the node
			INodeDefinition<TEnum>
			node = UnityContainer.Resolve<INodeDefinition<TEnum>>("rowadapter",
				new ParameterOverride("container", UnityContainer),
				new ParameterOverride("row",row)
			);

			// Hydrate children
			Tables["Detail"]!.Select($"ParentId = {id}").ToList().ForEach(r=> node.Children.Add(Find((long)r["Id"])));
			return node;
		}
		
		public IList<INodeDefinition<TEnum>> Find(Guid guid)
		{
			// Fetch the rows for this node
			List<DataRow> rows = Tables["Master"]!.Select($"Guid = '{guid.ToString()}'").ToList();
				
			// A Guid may sit on several rows; each matching row becomes its own node, hydrated
			// with its subtree through Find(long).
			rows.AddRange(
				Tables["Detail"]!.Select($"Guid = '{guid.ToString()}'").ToList()
			);

			IList<INodeDefinition<TEnum>>
			nodes = UnityContainer.Resolve<IList<INodeDefinition<TEnum>>>();

			// Iterate the rows
			rows.ForEach(row => nodes.Add(Find((long)row["Id"])));

			return nodes;
		}

		public void ReplaceText(long id, string text)
		{
			DataRow? row = Find(Tables["Master"]!, id) ?? Find(Tables["Detail"]!, id);

			if (null == row)
				return;

			row["Text"] = text;
		}

		public new void Dispose()
		{
			foreach (DataTable table in Tables)
				table.Dispose();
		
			base.Dispose();
		}

		protected void Add(INodeDefinition<TEnum> node, long parentId)
		{
			node.Id = NextId++;
			// A parent Id with no row, such as -1, makes the node a root in Master. Example:
			// adding a root with two children to an empty set stores Id 0 in Master, and Ids 1 and
			// 2 in Detail with ParentId 0.
			node.ParentId = null == Find(parentId) ? -1 : parentId;
			
			if (node.ParentId < 0)
			{
				Tables["Master"]!.Rows.Add(new object[] {
					node.Id,
					node.Guid,
					node.ElementType,
					node.Text
				});
			}
			else
			{
				Tables["Detail"]!.Rows.Add(new object[] {
					node.Id,
					node.ParentId,
					node.Guid,
					node.ElementType,
					node.Text,
					node.IsVisible
				});
			}

			foreach (var root in node.Children)
				Add(root, node.Id);
		}

		protected void Remove(DataTable table, long id)
		{
			DataRow? row = Find(table, id);

			if (null == row)
				return;

			table.Rows.Remove(row);
		}

		protected DataRow? Find(DataTable table, long id)
		{
			var expressionString = $"Id = {id}";
			var rows = table.Select(expressionString);

			if (rows.Any())
				return rows[0];
			else
				return null;
		}
	}
}
