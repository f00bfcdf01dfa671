/*
 * Provides the shared base for calibration view models over a model type that raises
 * property-change notifications, holding the instrument, test and units services. The constructor
 * rejects null for any of the three services and stores them straight into the fields, so no
 * change notification is raised during construction. Derived classes reach the services through
 * protected properties whose setters notify through the base's RaisePropertyChanged overload.
 */
#region Using directives

using System;

using Prism.Mvvm;

using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.ThermalResources.Properties;
using InstrumentService = CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryInstrument;

#endregion

namespace CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels
{
	/// <summary>
	/// Base class for Co-efficient calibration view models.
	/// </summary>
	public abstract class AutoCalibrationBase<TM> : Common.PrismUtility.ViewModel<TM> where TM : System.ComponentModel.INotifyPropertyChanged
	{
		#region Privates

		/// <summary>
		/// Instrument service
		/// </summary>
		protected InstrumentService _instrumentService;

		/// <summary>
		/// Test service
		/// </summary>
		private ITestService _testService;

		/// <summary>
		/// Mercury Units Service
		/// </summary>
		private IUnitsService _unitsService;

		#endregion // Privates

		#region Constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		protected AutoCalibrationBase(InstrumentService instrumentService, ITestService testService, IUnitsService unitsService)
		{
			// Each argument is checked before its field is set, and the exception carries the
			// parameter name, so a missing service fails here instead of at first use in a derived
			// class.
			_instrumentService = instrumentService ?? throw new ArgumentNullException("instrumentService");
		    _testService = testService ?? throw new ArgumentNullException("testService");
		    _unitsService = unitsService ?? throw new ArgumentNullException("unitsService");
        }

		#endregion // Constructors

		#region Public Properties

		/// <summary>
		/// Instrument service
		/// </summary>
		protected InstrumentService InstrumentService
		{
			get { return _instrumentService; }
			set
			{
				// The field is passed by reference so the base overload can store the new value,
				// and the expression supplies the property name for the notification.
				RaisePropertyChanged(value, ref _instrumentService, () => InstrumentService);
			}

		}

		/// <summary>
		/// Mercury Test Service
		/// </summary>
		protected ITestService TestService
		{
			get { return _testService; }
			set
			{
				RaisePropertyChanged(value, ref _testService, () => TestService);
			}

		}
		/// <summary>
		/// Mercury Units Service
		/// </summary>
		protected IUnitsService UnitsService
		{
			get { return _unitsService; }
			set
			{
				RaisePropertyChanged(value, ref _unitsService, () => UnitsService);
			}
		
		}

		#endregion // Public Properties
	}
}
