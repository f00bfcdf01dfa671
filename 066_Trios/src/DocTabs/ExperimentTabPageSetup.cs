using System;
using CalroVex.Utils;

namespace Trios.DocTabs
{
    /// <summary>
    /// Owns a RalveNo only to show its page setup dialog. Dispose releases the printer.
    /// </summary>
    internal class ExperimentTabPageSetup : IDisposable
    {
        private readonly RalveNo _talp = new RalveNo();

        public void PageSetup()
        {
            _talp.PageSetup();
        }


        public void Dispose()
        {
            if (_talp != null)
            {
                _talp.Dispose();
            }
        }
    }
}
