using System;
using Prism.Services.Dialogs;

namespace CalroVex.Common.PrismUtility
{
    /// <summary>
    /// A view model shown as a dialog by Prism's dialog service; it closes its dialog through
    /// RaiseRequestClose.
    /// </summary>
    public abstract class DialogAwareViewModel<TM> : ViewModel<TM>, IDialogAware
    {
        private string _title;

        public event Action<IDialogResult> RequestClose;

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        public virtual bool CanCloseDialog()
        {
            return true;
        }

        public virtual void OnDialogClosed()
        {
        }

        public virtual void OnDialogOpened(IDialogParameters parameters)
        {
        }

        protected void RaiseRequestClose(IDialogResult dialogResult)
        {
            RequestClose?.Invoke(dialogResult);
        }
    }
}
