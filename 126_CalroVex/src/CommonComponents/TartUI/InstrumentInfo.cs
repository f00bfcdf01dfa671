using System;
using System.ComponentModel;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.G3.Options;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.G3 {
    /// <summary>
    /// Fills a text template that describes an instrument. BuildString unescapes literal backslash
    /// sequences and replaces placeholder tags with the instrument type, today's date, serial
    /// number, connection point, name and location. It then inserts two tables that
    /// BuildVersionString and BuildCalString build from their own row templates. The shorter
    /// constructors chain down to the full one, supplying the default template resource, the
    /// application's variables handler and a real clock. The full constructor accepts substitutes
    /// and rejects null arguments.
    /// </summary>
    internal class InstrumentInfo {
        private readonly IAresG3Instrument _aresG3Instrument;
        private readonly IVariablesHandler _variablesHandler;
        private readonly ITimeProvider _timeProvider;
        private readonly string _template;

        internal InstrumentInfo(IAresG3Instrument aresG3) : this(aresG3, Properties.Resources.InstrumentInformationAresG2Template) {        }

		internal InstrumentInfo(IAresG3Instrument aresG3Instrument, string template) : this(aresG3Instrument,
			((IVariablesApp)MainApp.App).VariablesHandler, new TimeProvider(), template) {}

        /// <summary>
        /// Calibration entries reported by BuildCalString, in the order their rows appear.
        /// </summary>
        internal TocDef[] CalTDs = {
			TocDef.N4GapCal, TocDef.N4RotSpringCal, TocDef.N4GapCalInfoDate,
			TocDef.N4RotSpringCalInfoDate, TocDef.N4TorqBIASCalInfoDate,
			TocDef.N4ThrustBIASCalInfoDate, TocDef.N4RotSpringConstCalInfoDate,
			TocDef.N4TorqSigAndSpringConstCalInfoDate, TocDef.N4DeviceCalInfoDate,
			TocDef.N4FRTSpringCal, TocDef.N4FRTSpringCalInfoDate, TocDef.N4FRTSpringConstCalInfoDate,
			TocDef.N4ETCInfoDate, TocDef.N4OvenETCInfoDate, TocDef.N4OvenETCCalInfoDate, TocDef.N4FCOCalInfoDate,
			TocDef.N4FRTBiasZ, TocDef.N4FRTBiasXY,TocDef.N4GapRealTime,TocDef.N4UDC
		};

        internal InstrumentInfo(IAresG3Instrument aresG3Instrument, IVariablesHandler variablesHandler,
                ITimeProvider timeProvider, string template) {
            _aresG3Instrument = aresG3Instrument ?? throw new ArgumentNullException(nameof(aresG3Instrument));
            _variablesHandler = variablesHandler ?? throw new ArgumentNullException(nameof(variablesHandler));
            _timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
            // A null, empty or whitespace-only template throws the same exception type as the null
            // checks above.
            _template = !string.IsNullOrWhiteSpace(template) ? template : throw new ArgumentNullException(nameof(template));
        }

        [Localizable(false)]
        internal string BuildString() {
            // The template stores line breaks and tabs as two-character backslash sequences, so
            // they are converted before any tag is replaced; values inserted later are not
            // converted.
            string ret = _template.Replace("\\n", "\n").Replace("\\t", "\t");

            ret = ret.Replace("<INSTRUMENTTYPE>", _aresG3Instrument.InstrumentTypeName);
            // Going through the injected time provider lets the printed date be controlled; it is
            // formatted with the current culture's short date pattern.
            ret = ret.Replace("<DATE>", _timeProvider.Now.ToShortDateString());

            ret = ret.Replace("<SERIALNUMBER>", _aresG3Instrument.ControlScalars[ScalarIds.InstrumentSerialNumber].GetString());
            ret = ret.Replace("<IPADDRESS>", _aresG3Instrument.ConnectionPoint);
            ret = ret.Replace("<INSTRUMENTNAME>", _aresG3Instrument.ControlScalars[ScalarIds.InstrumentName].GetString());
            ret = ret.Replace("<LOCATION>", _aresG3Instrument.ControlScalars[ScalarIds.InstrumentLocation].GetString());

            //Insert software version and cal info tables
            ret = ret.Replace("<INSTRUMENTSOFTWARETABLE>", BuildVersionString());

            ret = ret.Replace("<INSTRUMENTCALIBRATION>", BuildCalString());

            return ret;
        }

        private string BuildVersionString() {
            var table = Properties.Resources.InstrumentInformationAresG2SWTemplate.Replace("\\t", "\t");
            var sb = new StringBuilder();
            // Each version scalar is a candidate row, labelled with the variable's current display
            // name and valued with the scalar's string.
            foreach (var scalarId in Constants.VersionScalarIds) {
                var lookUp = _variablesHandler.GetVariable(scalarId);
                var str = _aresG3Instrument.ControlScalars[scalarId].GetString();

                if (str.StartsWith("V")) { // you want to print only software version info, not instrument serial number.
                    // The display name and the version text go to the row template as the first
                    // and second format arguments.
                    sb.AppendLine(string.Format(table, lookUp.GetCurrentName(_variablesHandler.VariablePreferences, null, null), str));
                }
            }

            return sb.ToString();
        }

        private string BuildCalString() {
            var table = Properties.Resources.InstrumentInformationAresG2CalTemplate.Replace("\\t", "\t");
            var sb = new StringBuilder();
            foreach (var calTD in CalTDs) {
                if (ValidCalTD(calTD)) {
                    Guid guid = TartScalar.toGuid(calTD);
                    // The scalar holds the calibration time as a long, which FromLongDT reads as a
                    // Windows file time.
                    var value = _aresG3Instrument.ControlScalars[guid].GetLong();
                    string name = TartScalar.GetName(calTD); // Get the InfoDate thing or unnamed InfoDate (naive users only see what they have named)
                    // "InfoDate" is eight characters long, so a name such as "InfoDateGap" becomes
                    // "Gap".
                    if (name.StartsWith("InfoDate")) { name = name.Substring(8); };  // Strip off the InfoDate part - because naive users don't know what that means
                    string name2 = AresCalOptions.GetCalString(calTD);
                     // The row label combines the calibration description from AresCalOptions with
                     // the stripped name, through the InfoDateCalibration format resource.
                     name = string.Format(Properties.Resources.InfoDateCalibration, name2, name);
                    sb.AppendLine(string.Format(table, name, FromLongDT(value)));
                }
            }

            return sb.ToString();
        }

        internal bool ValidCalTD(TocDef td) {
            return true;
        }

        internal static string FromLongDT(long dtl) {
            // Zero is shown as unknown rather than being converted to a date.
            if (dtl == 0) return Properties.Resources.InstrumentInformationUnknown;
            try {
                // FromFileTime reads 100-nanosecond ticks since 1601 UTC and returns local time. A
                // negative or out-of-range value throws, and the exception is turned into the
                // invalid text.
                DateTime dt = DateTime.FromFileTime(dtl);
                return $"{dt.ToShortDateString()} {dt.ToShortTimeString()}";
            }
            catch (ArgumentOutOfRangeException) {
                return Properties.Resources.InstrumentInformationInvalid;
            }
        }
    }
}
