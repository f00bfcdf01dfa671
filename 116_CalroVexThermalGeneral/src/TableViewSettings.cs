/*
 * Pairs a table view form with a fixed name for property editing. ObjectName returns the name
 * given to the constructor, and TvForm can be replaced later.
 */
#region using directives


using CalroVex.Utils;

#endregion using directives

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Summary description for TVSettings.
    /// </summary>
	internal class TableViewSettings : IPropertiesEdit
    {
		private readonly string name = "";
		public TableViewSettings( TATableViewForm tvForm, string name )
        {
			TvForm = tvForm;
			this.name = name;
		}
		public string ObjectName
		{
			get	{ return name; }
		}
		public TATableViewForm TvForm
		{
			get; set;
		}
	}
}
