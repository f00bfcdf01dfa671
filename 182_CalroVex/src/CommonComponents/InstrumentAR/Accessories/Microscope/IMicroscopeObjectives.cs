using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// IMicroscopeObjectives
	/// </summary>
	public interface IMicroscopeObjectives : IEnumerable<MicroscopeObjective>
	{
		/// <summary>
		/// Gets the <see cref="MicroscopeObjective"/> at the specified index.
		/// </summary>
		/// <value></value>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		[XmlIgnore]
		MicroscopeObjective this[int index] { get; }

		/// <summary>
		/// Gets the number of objectives in list.
		/// </summary>
		/// <value>The count.</value>
		[XmlIgnore]
		int Count { get; }

		/// <summary>
		/// Gets or sets the index of the selected item.
		/// </summary>
		/// <value>The index of the selected.</value>
		[XmlIgnore]
		int SelectedIndex { get; set; }

		/// <summary>
		/// Gets the selected objective. If objective changed during pull down (but not yet selected) this returns the
		/// objective being edited. If no objective is selected, this returns null
		/// </summary>
		/// <value>The selected objective.</value>
		MicroscopeObjective SelectedObjective { get; }

		/// <summary>
		/// Gets the selected calibration value. Returns NaN if set to <see cref="MicroscopeObjective.NotAvailable"/>.
		/// </summary>
		/// <value>The selected calibration value.</value>
		double SelectedCalibrationValue { get; }

		/// <summary>
		/// Gets the name of the selected objective. If objective changed during pull down (but
		/// not yet selected) this returns the objective name being edited. if no objective is selected returns no
		/// objective.
		/// </summary>
		/// <value>The name of the selected objective.</value>
		string SelectedObjectiveName { get; }

		/// <summary>
		/// Occurs when the list has changed.
		/// </summary>
		event EventHandler ListChanged;


		/// <summary>
		/// Occurs when the selected item has changed.
		/// </summary>
		event EventHandler SelectedItemChanged;

		/// <summary>
		/// Adds the specified objective.
		/// </summary>
		/// <param name="objective">The objective.</param>
		void Add(MicroscopeObjective objective);

		/// <summary>
		/// Sets the specified objectives.
		/// </summary>
		/// <param name="objectives">The objectives.</param>
		void Set(IEnumerable<MicroscopeObjective> objectives);

		/// <summary>
		/// Find the objective with the given name. Returns null if no objective found with a specified name.
		/// </summary>
		/// <param name="objectiveName">Name of the objective.</param>
		/// <param name="ignoreObjective">The objective to ignore.</param>
		/// <returns>
		///   <paramref>
		///     <name>MicroscopeObjective</name>
		///   </paramref>
		/// </returns>
		MicroscopeObjective Find(string objectiveName, MicroscopeObjective ignoreObjective);

		/// <summary>
		/// Removes the <see cref="MicroscopeObjective"/> at the specified index.
		/// </summary>
		/// <param name="index">The index position of the objective to remove.</param>
		void RemoveAt(int index);

		/// <summary>
		/// Creates a deep clone of this MicroscopeObjectives.
		/// </summary>
		/// <returns>The cloned <see cref="MicroscopeObjectives"/></returns>
		MicroscopeObjectives Clone();
	}
}
