using System.ComponentModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercury
{
	/// <summary>
	/// An item in the firmware upgrade list that ties a node to its installed and new versions.
	/// </summary>
	public interface IUpgradeItem : INotifyPropertyChanged
	{
		/// <summary>
		/// The name to be used in the UI
		/// </summary>
		string LocalizedName { get; }
		/// <summary>
		/// Used to retrieve the InstrumentUpgradeItem data structure
		/// </summary>
		string InstrumentItemName { get; }
		/// <summary>
		/// A post update status
		/// </summary>
		string LocalizedStatus { get; set; }
		/// <summary>
		/// Get/Set the original Node this UpgradeItem represents because there are multiple PCU nodes.
		/// </summary>
		IMercuryNode Node { get; set; }
		/// <summary>
		/// Was the upgrade successful
		/// </summary>
		MercuryNodeUpgradeStatus Status { get; set; }
		/// <summary>
		/// The version currently on the instrument, compared against NewVersion.
		/// </summary>
		IMercuryNodeVersion InstrumentVersion { get; }
		IMercuryNodeVersion NewVersion { get; }
	}
}
