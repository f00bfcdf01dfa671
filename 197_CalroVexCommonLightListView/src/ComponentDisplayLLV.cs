/*
 * Builds a two-column list, Version then Component, with fixed column order and sorting enabled.
 * It adds one row for each assembly that the given assembly references, or that this library's own
 * assembly references when none is given. Columns are set up before rows are added so that each
 * row's two cells land in data columns 0 and 1.
 */
using System;
using System.Reflection;

namespace CalroVex.Common.LightListView
{	
	public class ComponentDisplayLLV : LightListViewControl
	{
		public ComponentDisplayLLV()
		{		
			InitLLV();
			Init(Assembly.GetExecutingAssembly());
		}

		public ComponentDisplayLLV(Assembly asm)
		{
			InitLLV();
			Init(asm);
		}

		private void InitLLV()
		{
			base.AddColumn(Properties.Resources.ComponentDisplayLLV_InitLLV_Version, 180, true, 0, StringComparer, StringFormat, 
				System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near);

			base.AddColumn(Properties.Resources.ComponentDisplayLLV_InitLLV_Component, 280, true, 1, StringComparer, StringFormat, 
				System.Drawing.StringAlignment.Near, System.Drawing.StringAlignment.Near);

			ColumnsRearrangable = false;
			ColumnsSortable = true;
			StretchLast = true; 

			// The as-cast and null check skip a header of another type, so only
			// LightListViewHeader entries are switched to Near alignment.
			LightListViewHeader firstHeader = LightHeaders[0] as LightListViewHeader;
			if(firstHeader != null)
				firstHeader.ColumnAlignment = System.Drawing.StringAlignment.Near;

			LightListViewHeader secondHeader = LightHeaders[1] as LightListViewHeader;
			if(secondHeader != null)
				secondHeader.ColumnAlignment = System.Drawing.StringAlignment.Near;
		}

		private void Init(Assembly asm)
		{
			AssemblyName[] names = asm.GetReferencedAssemblies();
			for(int i = 0; i < names.Length; i++)
			{
				LightListObjectArrayItem item = new LightListObjectArrayItem(2);
				AssemblyName name = names[i];				
				// Version is stored as the Version object rather than as text, so the column's
				// comparer and formatter decide how it sorts and shows.
				item.SetData(0, name.Version);
				item.SetData(1, name.Name);
				base.AddRowItem(item);
			}
		}
	}
}
