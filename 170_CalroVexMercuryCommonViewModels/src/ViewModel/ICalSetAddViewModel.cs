/*
 * Declares the add calibration set contract over ICalibrationService: a read-only CalSetToSave, a
 * list of description strings, and save and cancel commands.
 */
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface ICalSetAddViewModel : IViewModel<ICalibrationService>
	{
        ICommand Cancel { get; }
        ICommand SaveSet { get; }

        ICalSet CalSetToSave { get; }
        /// <summary>
        /// InstrumentService is writable as well as readable, unlike the other members.
        /// </summary>
        IMercuryInstrument InstrumentService { set; get; }
		
        List<string> Descriptions { get; }
	}
}     // namespace CalroVex.MercuryCommonViewModels.ViewModel
