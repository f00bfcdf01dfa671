using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.PrismUtility
{
	using CalroVex.Common.PublicInterfaces.Core.Interfaces;
	using CalroVex.PublicInterfaces.Reports.Model.Interfaces;

	/// <summary>
	/// Marks a view model, whatever its model type.
	/// </summary>
	public interface IViewModel
	{
	}

	/// <summary>
	/// The out variance lets an IViewModel of a derived model be used where one of a base model is
	/// expected. TM appears only as output.
	/// </summary>
	public interface IViewModel<out TM> : IViewModel, INotifyPropertyChanged, IDisposable
	{
		TM Model { get; }
	}
}
