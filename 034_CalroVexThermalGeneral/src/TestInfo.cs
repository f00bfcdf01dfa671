using System;
using System.Xml.Serialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Properties related to the Method section of the experiment (XSD = testInfo.xsd).
    /// </summary>
    [Serializable()]
    public class TestInfo : ExperimentBase, IDisposable
    {
        #region Data Fields
        public TAListSet<string> InstrumentMode;
        /// <summary>
        /// Test Type
        /// </summary>
        public TAListSet<string> TestType;
        public TAStringSet TemplateName;

        /// <summary>
        /// Name
        /// </summary>
        public TAStringSet Name;

        /// <summary>
        /// Sample Layout
        /// </summary>
        public TAStringSet Layout;

        /// <summary>
        /// Selectable Signals
        /// </summary>
        public TAListSet<string> BasicSignalList;

        public TAListSet<string> SignalList;
        

        /// <summary>
        /// Post Test
        /// </summary>
        public PostTest PostTestParams;
        /// <summary>
        /// Pre Test
        /// </summary>
        public PreTest PreTestParams;
        #endregion //Data Fields
        #region Private Fields
        [XmlIgnore]
        public TATemplateListSet _testType;

        #endregion //Private Fields
        #region Properties
        [XmlIgnore]
        public string _InstrumentMode
        {
            // Reading has side effects: an empty selection is replaced by the first mode, so an
            // empty items array throws here.
            get
            {
                // Special case: Select an instrument mode if none are currently selected.
                if (InstrumentMode.selections.Length == 0)
                    InstrumentMode.selections = new int[] { 0 };
                // Rebuilds the template list on every read, so any selection made directly on
                // _testType is discarded and replaced by the one matching TemplateName.
                LoadTestType();
                return InstrumentMode.items[InstrumentMode.selections[0]];
            }
            set
            {
                // The match is exact and case-sensitive; the first equal item wins if modes are
                // duplicated.
                for (int i = 0; i < InstrumentMode.items.Length; i++)
                {
                    if (InstrumentMode.items[i] == value)
                    {
                        InstrumentMode.selections = new int [] { i };
                        LoadTestType();
                        return;
                    }
                }
                // An unknown mode keeps the previous selection and the template list, and only
                // reports the error without a dialog.
                String msg = String.Format(Resources.TestInfo__InstrumentMode_The_specified_instrument_mode__0__is_invalid_, value);
                XmlRpc.BrivoTo.NotifyNoDialog(NotificationLevel.Error, 4527, msg, null, false);
            }
        }

         
        /// <summary>
        /// The mode is picked by the suffix of the selected item, so any prefix before
        /// ".InstrumentMode.Standard" and the like is accepted.
        /// </summary>
        internal void LoadTestType()
        {
            // Reload the Selectable test types
            if (InstrumentMode.items[InstrumentMode.selections[0]].EndsWith(".InstrumentMode.Standard"))
            {
                _testType = new TATemplateListSet(XmlRpc.TAXmlRpcProxyBase.stdTemplateNames, new int[] { 0 });
            }
            else if (InstrumentMode.items[InstrumentMode.selections[0]].EndsWith(".InstrumentMode.Modulated"))
            {
                _testType = new TATemplateListSet(XmlRpc.TAXmlRpcProxyBase.modTemplateNames, new int[] { 0 });
            }
            else if (InstrumentMode.items[InstrumentMode.selections[0]].EndsWith(".InstrumentMode.Calibration"))
            {
                _testType = new TATemplateListSet(XmlRpc.TAXmlRpcProxyBase.calTemplateNames, new int[] { 0 });
            }
            else
            {
                // Any mode other than Standard, Modulated or Calibration throws, which also makes
                // the _InstrumentMode getter and setter throw.
                throw new NotImplementedException(Resources.TestInfo_LoadTestType_The_specified_mode_has_not_been_implemented);
            }

            // If the current Test Type has been set ...
            if ((_testType.items != null) && (TemplateName != null) && (!String.IsNullOrEmpty(TemplateName.value)))
            {
                // When no item matches TemplateName, the selection stays at index 0, the first
                // template of the mode.
                for (int i = 0; i < _testType.items.Length; i++)
                {
                    if (_testType.items[i] == TemplateName.value)
                    {
                        // Select it.
                        _testType.selections[0] = i;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// The fallback id is a key, not display text, so it is kept out of localization.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        [XmlIgnore]
        public string _TestType
        {
            get
            {
                // A missing or empty template name reads as the custom template, but the setter
                // needs TemplateName to be non-null.
                if ((TemplateName == null) || (string.IsNullOrEmpty(TemplateName.value)))
                    return "Common.Template.Custom";
                return TemplateName.value;
            }
            set
            {
                TemplateName.value = value;
            }
        }
        #endregion

        /// <summary>
        /// Book Keeping function
        /// </summary>
        public TestInfo() { }

        /// <summary>
        /// User level serialized data constructor object.
        /// The actual data must be retrieved from the Instrument.
        /// </summary>
        /// <param name="instOffline">Is the Instrument Offline</param>
        /// <param name="source">The Source TO Initiate The Object.
        /// Use NULL for an empty TO being loaded from an external source (e.g. XmlRpcData.Get()).</param>
        public TestInfo(bool instOffline, TestInfo source)
            : base(instOffline, source)
        {
            // Keeps the flag here as well as passing it to the base constructor.
            this.instOffline = instOffline;
        }

        #region IDisposable Members
        /// <summary>
        /// Dispose of the item.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
