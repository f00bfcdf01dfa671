using System;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
	/// <summary>
	/// Handles a generic Changed event.
	/// </summary>
	public delegate void ChangedEventHandler(object sender, EventArgs e);
}
