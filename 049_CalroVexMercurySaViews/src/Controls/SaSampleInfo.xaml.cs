/*
 * Code-behind for a sample-info control whose view is typed to an ITest through the View base
 * class; its constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySaViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.Common.PrismUtility;

namespace CalroVex.MercurySaViews.Controls{
	internal partial class SaSampleInfo : View<CalroVex.MercuryCommonTestService.ITest>{
		public SaSampleInfo( ){
			InitializeComponent();
		}
	}
}
