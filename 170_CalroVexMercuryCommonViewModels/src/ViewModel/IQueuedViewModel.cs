/*
 * Declares the queued test list contract on top of the base test list. It has the same sequence
 * commands, services, FillField overloads and AbandonEdits event as the design contract.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface IQueuedViewModel : IBaseTestViewModel
	{
        ICommand SaveSequenceCommand { get; }
        ICommand ReadSequenceCommand { get; }
        ICommand ResetCommand { get; }
        ICommand CreateNewCommand { get; }

		IMercuryInstrument InstrumentService { get; }
		ISchedulingService SchedulingService { get; }
		/// <summary>
		/// FillType is the enum declared alongside IDesignViewModel, so the design and queued views
		/// share one set of fill modes.
		/// </summary>
		void FillField(string field, Test selected, FillType fill);
		void FillField(string field, Test selected, List<Test> rows);
		event EventHandler AbandonEdits;
	}
}
