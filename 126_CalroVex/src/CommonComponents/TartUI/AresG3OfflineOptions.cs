/*
 * Describes an instrument's option page for offline use. Its title is the instrument's name, read
 * once at construction. It holds a single sample-options sub-form built from the same instrument.
 */
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.G3.Options;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3
{
    public class AresG3OfflineOptions : IOptionItem
    {
        /// <summary>
        /// Stays false for every instance, since the constructor never assigns it and the property
        /// has no setter.
        /// </summary>
        public bool AvailableOffline { get; } = false;
        private readonly string instrumentName;

        [SuppressMessage("ReSharper", "NotAccessedField.Local")]
        [SuppressMessage("ReSharper", "UnusedVariable")]
        public AresG3OfflineOptions(IAresG3Instrument aresG3)
        {
            OptionItems = new IOptionSubForm[1];
            var bb = new AresSampleOptions(aresG3);
            OptionItems[0] = bb;

            instrumentName = aresG3.TartUI.InstrumentName;
        }

        public string Title
        {
            get { return instrumentName; }
        }

        public IOptionSubForm[] OptionItems { get; set; }
    }
}
