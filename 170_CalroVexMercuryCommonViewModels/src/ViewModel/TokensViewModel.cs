/*
 * Dialog view model that offers a list of placeholder names built from resource strings. One extra
 * name is added for one instrument type and user level. The insert command turns the chosen names
 * into angle-bracket tokens and appends them to the Tokens text of the model's current item. Both
 * commands then close the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Services.Dialogs;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.MercuryCommonContainer;
using CalroVex.MercuryCommonTestService;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.RenmeDor;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    public class TokensViewModel : DialogAwareViewModel<ITestService>, ITokensViewModel
    {
        private List<string> _tokens;

        public TokensViewModel(IApplicationService applicationService)
        {
            InsertCommand = new StrongDelegateCommand<object>(OnInsertButton);
            CloseCommand = new StrongDelegateCommand<object>(OnCloseButton);
            
            Tokens = new List<string>()
            {
                Resources.InstrumentSerialNumber,
                Resources.InstrumentType,
                Resources.InstrumentName,
                Resources.Holder,
                Resources.Operator,
                Resources.project,
                Resources.SampleName,
                Resources.ProcedureName,
                Resources.rundate,
                Resources.runnumber,
                Resources.runtime
            };

            // The cell serial number entry is offered only when the instrument is MercuryTGA and
            // the user level's numeric value is at most that of UserLevelAdvanced.
            if(Model.InstrumentService.GetInstrumentType == MercuryInstrumentTypes.MercuryTGA && (int)Model.ApplicationService.UserLevel <= (int)CalroVex.Utils.UserLevels.UserLevelAdvanced)
            {
                Tokens.Add(Resources.CellSerialNumber1);
            }
        }
        #region Private methods
        private void OnInsertButton(object arg)
        {
            string str = "";
            IList items = arg as IList;
            if(arg != null)
            {
                foreach(object name in items)
                {
                    // Each selected name loses its spaces, is upper-cased and is wrapped in angle
                    // brackets, so "Run Date" becomes "<RUNDATE>". Several selections are
                    // concatenated in order.
                    str = str + "<" + name.ToString().Replace(" ", "").ToUpper() + ">";
                }
                // Appends to the existing token text rather than replacing it.
                Model.Current.Tokens += str;
            }

            // Closes the dialog even when no selection list was passed.
            RaiseRequestClose(null);
        }

        private void OnCloseButton(object arg)
        {
            RaiseRequestClose(null);
        }
        #endregion
        #region public properties and methods

        public List<string> Tokens
        {
            get { return _tokens; }
            protected set { RaisePropertyChanged(value, ref _tokens, () => Tokens); }
        }

        public ICommand InsertCommand { get; protected set; }
        public ICommand CloseCommand { get; protected set; }
        #endregion
    }
}
