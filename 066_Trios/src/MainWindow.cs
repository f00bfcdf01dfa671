using System.IO;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using Divelements.SandRibbon;
using CalroVex.Common;
using CalroVex.Common.Analysis;
using CalroVex.Common.ApplicationSupport;
using CalroVex.Common.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.LightListView;
using CalroVex.Common.PdfPrinting;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;


namespace Trios
{
    /// <summary>
    /// A command name together with the keys that trigger it.
    /// </summary>
    internal struct MenuShortcut
    {
        /// <summary>
        /// Readonly fields make the struct immutable. default(MenuShortcut) has a null Command and
        /// Keys.None.
        /// </summary>
        private readonly string _command;
        private readonly Keys _keys;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="command">Command name</param>
        /// <param name="keys">Shortcut keys</param>
        public MenuShortcut(string command, Keys keys)
        {
            _command = command;
            // Keys is a flags enum, so a modifier and key combine into one value, e.g.
            // Keys.Control | Keys.S.
            _keys = keys;
        }

        /// <summary>
        /// Command name
        /// </summary>
        public string Command
        {
            get
            {
                return _command;
            }
        }

        /// <summary>
        /// Shortcut keys
        /// </summary>
        public Keys Keys
        {
            get
            {
                return _keys;
            }
        }
    }

    /// <summary>
    /// Pairs a results file with one of its zones. Both are fixed after construction because the
    /// setters are private.
    /// </summary>
    public class FileAndZone
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="file">Results File</param>
        /// <param name="zone">Results Zone (Segment, etc)</param>
        public FileAndZone(IResultsFile file, IResultsZone zone)
        {
            // Neither argument is checked, so File or Zone may be null.
            File = file;
            Zone = zone;
        }

        /// <summary>
        /// Results File
        /// </summary>
        public IResultsFile File
        {
            get;
            private set;
        }

        /// <summary>
        /// Results Zone (segment/oscillation/survey)
        /// </summary>
        public IResultsZone Zone
        {
            get;
            private set;
        }
    }
}
