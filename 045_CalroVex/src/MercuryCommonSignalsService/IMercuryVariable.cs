using System;

namespace CalroVex.MercuryCommonSignalsService
{
    /// <summary>
    /// A variable of a Mercury signal, with its unit and display.
    /// </summary>
    public interface IMercuryVariable
    {
    }
}
