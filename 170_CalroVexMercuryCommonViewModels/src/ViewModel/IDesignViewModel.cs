/*
 * Declares the grid fill modes and the sequence design contract. The contract adds save, read,
 * reset and create commands, the instrument and scheduling services, two FillField overloads and
 * an AbandonEdits event to the base test list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public enum FillType
	{
		FillDownSelectedData,
		FillUpSelectedData,
		FillDownAndIncrement,
		FillUpAndDecrement,
		ApplyToAllRows,
		BoxSelectionFill,
		/// <summary>
		/// Aliases share values with the longer names, so FillDown equals FillDownSelectedData (0)
		/// and FillAll equals ApplyToAllRows (4). A switch that lists both names of a pair fails to
		/// compile as a duplicate case.
		/// </summary>
		FillDown = FillDownSelectedData,
		FillUp = FillUpSelectedData,
		FillDownIncrement = FillDownAndIncrement,
		FillUpDecrement = FillUpAndDecrement,
		FillAll = ApplyToAllRows
	}

	public interface IDesignViewModel : IBaseTestViewModel 
	{
		ICommand SaveSequenceCommand { get; }
		ICommand ReadSequenceCommand { get; }
		ICommand ResetCommand { get; }
		IMercuryInstrument InstrumentService { get; }
		ISchedulingService SchedulingService { get; }
		ICommand CreateNewCommand { get; }

		/// <summary>
		/// One overload chooses its target rows by a FillType relative to the selected test. The
		/// other takes the target rows as an explicit list.
		/// </summary>
		void FillField(string field, Test selected, FillType fill);
		void FillField(string field, Test selected, List<Test> rows);

		event EventHandler AbandonEdits;
	}
}
