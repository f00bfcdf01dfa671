using System;

namespace CalroVex.MercuryCommonTestService.Model
{
    /// <summary>
    /// Handler for notifications that the current test changed.
    /// </summary>
    public delegate void ChangedEventHandler(ITest newTest, EventArgs e);
}
