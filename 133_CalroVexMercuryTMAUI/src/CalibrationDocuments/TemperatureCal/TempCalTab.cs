/*
 * Hosts the WPF temperature calibration view in a WinForms document tab, with the same
 * construction steps as the CTE tab. When the tab is disposed, its designer part disposes the
 * hosted TempCalView and the element host through SpecialDispose.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using CalroVex.InstrumentGeneralUI;
using CalroVex.Utils;

namespace CalroVex.Mercury.TmaUI.CalibrationDocuments.TemperatureCal
{
		/// <summary>
		/// Summary description for TempCalTab.
		/// </summary>
		public partial class TempCalTab : PrintableDocTabFromStringBase
		{
			private System.ComponentModel.IContainer components;

			private LifetimeProvidingElementHost elementHost1;

			#region Constructor

			public TempCalTab(IAppDoc doc, IAppViewSettings settings) : base( doc, settings)
			{
				Title = CalroVex.ThermalResources.Properties.Resources.CalibrationResultsTabName;

				// Creates the header and host controls used on the next lines, so it has to come
				// first.
				InitializeComponent();

				TempCalView tempCalWpfView = new TempCalView(doc);
                triosHeaderControl1.HeaderText = tempCalWpfView.ViewModel.Title;
                elementHost1.Child = tempCalWpfView;
			}


			#endregion Constructor

			#region Overrides

			protected override string PrintString
			{
				get
				{
					// A missing child, or a child of another type, yields an empty print string.
					TempCalView tempCalView = elementHost1.Child as TempCalView;
					if (tempCalView != null)
						return tempCalView.ViewModel.PrintString;
					else
						return String.Empty;
				}
			} 

	        #endregion Overrides

	        #region Public Methods

			public static IAppViewSettings CreateDefaultViewSettings()
			{
				return new TmaTempCalSettings();
			}

			#endregion Public Methods
		}	
}
