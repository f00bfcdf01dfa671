using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Utils;
using Resources = CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources;

namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// The RheoGuide (BQR workflow) options group: calibration schedule, warnings and the project
    /// and operator lists. Every instance is equal to every other, so the options host can remove
    /// a group added earlier by passing a new instance.
    /// </summary>
    internal class BqrWorkflowOptionsItemGroup : IOptionItem
    {
        private readonly IOptionSubForm[] _subForms =
        {
            new BqrOptionsSubForm(() => new BqrCalibrationOptions(),
                                  () => Resources.RheoGuideOptionsDialogCalibrationPanelListTitle,
                                  () => Resources.RheoGuideOptionsDialogCalibrationPanelTitle),
            new BqrOptionsSubForm(() => new BqrWarningOptions(),
                                  () => Resources.RheoGuideOptionsDialogWarningsPanelListTitle,
                                  () => Resources.RheoGuideOptionsDialogWarningsPanelTitle),
            new BqrOptionsSubForm(() => new BqrListManagerOptions(),
                                  () => Resources.RheoGuideOptionsDialogListManagerPanelListTitle,
                                  () => Resources.RheoGuideOptionsDialogListManagerPanelTitle)
        };

        public string Title => Resources.RheoGuideOptionsMainTitle;

        public IOptionSubForm[] OptionItems => _subForms;

        public bool AvailableOffline => false;

        public override bool Equals(object obj)
        {
            return obj is BqrWorkflowOptionsItemGroup;
        }

        public override int GetHashCode()
        {
            return typeof(BqrWorkflowOptionsItemGroup).GetHashCode();
        }

        /// <summary>
        /// One page of the group. The panel is built when the dialog first shows it and disposed
        /// when the dialog closes.
        /// </summary>
        private sealed class BqrOptionsSubForm : IOptionSubForm
        {
            private readonly Func<Panel> _createForm;
            private readonly Func<string> _comboListString;
            private readonly Func<string> _labelHeader;
            private Panel _form;

            public BqrOptionsSubForm(Func<Panel> createForm, Func<string> comboListString, Func<string> labelHeader)
            {
                _createForm = createForm;
                _comboListString = comboListString;
                _labelHeader = labelHeader;
            }

            public string ComboListString => _comboListString();

            public Image PictureHeader => null;

            public string LabelHeader => _labelHeader();

            public Panel OptionForm => _form ?? (_form = _createForm());

            public void DialogClosed()
            {
                if (_form != null)
                {
                    _form.Dispose();
                    _form = null;
                }
            }
        }
    }
}
