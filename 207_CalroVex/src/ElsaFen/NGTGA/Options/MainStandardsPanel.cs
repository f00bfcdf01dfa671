using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.Utils;

namespace CalroVex.ElsaFen.NGTGA.Options
{
	/// <summary>
	/// Implements a nested panel in the Options page; this is necessary because in order to return additional property 
	/// information in control of a IOptionSubForm class (OptionTGAStandards), the return must be a Control (Panel).
	/// </summary>
	public class MainStandardsPanel : Panel, IOptionsPanel
	{
		public MainStandardsPanel()
		{
			//Nothing required here.
		}

		[Localizable(false)]
		public static string panelName = "OptionDSCStandards";
		public string PanelName
		{
			get { return panelName; }
		}

		/// <summary>
		/// "Reference" (not copy).
		/// </summary>
		public TGAInstrument TGA { get; set; }

		/// <summary>
		/// The argument is ignored. This always writes the standards to file and returns true.
		/// </summary>
		public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
		{
			// TGA must already be set; the designer sets it to null and only the instrument
			// constructor assigns it.
			TGA.Standards.FlushToFile();
			return true;
		}

		public void Dump()
		{
			foreach(var v in TGA.StandardsItems.Values)
				Trace.WriteLine(v.NameID + "TmD: " + v.DefaultTemperature.ToString() + " TmU: " + v.UserTemperature.ToString() + " HfD: " + v.DefalutHf.ToString() + " HfU: " + v.UserHf.ToString());
		}
		public bool Validate()
		{
			throw new NotImplementedException();
		}
	}
}
