/*
 * Tracks which document the application has active and which of its views can supply point data,
 * keeping event subscriptions attached only to the current document and view. Changes flow from
 * the application's active-document event into ActiveDocument, from the document's changed event
 * into CurrentView, and from the view's selected-point event into virtual hooks that subclasses
 * override. Each setter unsubscribes from the old object before storing the new one, so no handler
 * stays on a replaced document or view. Initialize, in the designer part, seeds ActiveDocument and
 * subscribes to the application event, and disposal removes all three subscriptions.
 */
using System;
using System.Linq;
using CalroVex.Utils;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.ToolWindows
{
    /// <summary>
    /// PointDataToolWindowBase establishes a basic framework for any Tool Window that displays point-specific data.
    /// </summary>
    public partial class PointDataToolWindowBase : DockCntrlBase
    {
        private readonly IMainApp _theApp;
        /// <summary>
        /// Null when the active view does not implement IHasPointData.
        /// </summary>
        private IHasPointData _currentView;
        private IAppDoc _activeDocument;
        private bool _alreadyDisposed;

        /// <summary>
        /// Gets the current view.
        /// </summary>
        public IHasPointData CurrentView
        {
            get { return _currentView; }
            protected set
            {
                // Reference comparison, so assigning the same view again neither resubscribes nor
                // raises OnActiveViewChanged.
                if (_currentView != value)
                {
                    SetCurrentView(value);
                    OnActiveViewChanged();
                }
            }
        }

        /// <summary>
        /// Gets the active document, which may or may not be the current view's document.
        /// </summary>
        public IAppDoc ActiveDocument
        {
            get { return _activeDocument; }
            set
            {
                if (_activeDocument != value)
                {
                    // Must run before the field is overwritten, because the disconnect method
                    // unsubscribes whatever _activeDocument still holds.
                    DisconnectDocumentEvents();

                    if (value != null)
                    {
                        _activeDocument = value;
                        ConnectDocumentEvents();

                        // Calls SetCurrentView directly rather than the CurrentView setter, so a
                        // document switch raises only OnActiveDocumentChanged, not
                        // OnActiveViewChanged.
                        SetCurrentView(((IViewableDoc)value).ActiveView.PhysicalView as IHasPointData);
                    }
                    else
                    {
                        _activeDocument = null;
                        SetCurrentView(null);
                    }

                    OnActiveDocumentChanged();
                }
            }
        }

        protected bool AlreadyDisposed
        {
            get { return _alreadyDisposed; }
        }

        private void ConnectDocumentEvents()
        {
            if (_activeDocument != null)
            {
                ((IAppDocEx)_activeDocument).Events.OnChanged += activeDocument_Changed;
            }
        }

        private void DisconnectDocumentEvents()
        {
            if (_activeDocument != null)
            {
                ((IAppDocEx)_activeDocument).Events.OnChanged -= activeDocument_Changed;
            }
        }

        /// <summary>
        /// Moves the SelectedPointChanged subscription from the old view to the new one; passing
        /// null just drops the old subscription.
        /// </summary>
        private void SetCurrentView(IHasPointData view)
        {
            DisconnectViewEvents();
            _currentView = view;
            ConnectViewEvents();
        }

        private void ConnectViewEvents()
        {
            if (_currentView != null)
            {
                _currentView.SelectedPointChanged += currentView_SelectedPointChanged;
            }
        }

        private void DisconnectViewEvents()
        {
            if (_currentView != null)
            {
                _currentView.SelectedPointChanged -= currentView_SelectedPointChanged;
            }
        }

        /// <summary>
        /// Settings are stored under this control's Name, so windows sharing a Name share their
        /// settings.
        /// </summary>
        protected object GetUserSetting(string keyStr, object defValue)
        {
            return _theApp.Prefs.GetUserSetting(Name, keyStr, defValue);
        }

        protected void SetUserSetting(string keyStr, object valObj)
        {
            _theApp.Prefs.SetUserSetting(Name, keyStr, valObj);
        }

        /// <summary>
        /// Returns the first selected-point attachment of the requested type. For example, if the
        /// view reports attachments of types A and B and B is requested, B's payload is returned
        /// and attachmentId is B's Id; with no match, a null view or a null list, the result is
        /// null and attachmentId is Guid.Empty.
        /// </summary>
        public static object FindPointData(AttachmentType pointDataType, out Guid attachmentId, IHasPointData currentView,
            out IInstrumentPointData instrument)
        {
            attachmentId = Guid.Empty;
            instrument = null;

            if (currentView == null)
                return null;

            // The instrument out value comes from the view even when no matching attachment is
            // found.
            var attachList = currentView.GetSelectedPointData(out instrument);
            Attachment att = attachList?.FirstOrDefault(a => a.Type == pointDataType);

            attachmentId = att?.Id ?? Guid.Empty;

            return att?.TheAttachment;
        }

        #region Event Handlers

        private void theApp_ActiveDocumentChanged(object sender, DocumentEventArgs e)
        {
            ActiveDocument = e.Document;
        }

        private void activeDocument_Changed(object sender, MultipleEventArgs e)
        {
            // A batch may hold several events; only the last ActiveViewChanged in it decides the
            // new view, and batches without one leave CurrentView untouched.
            if (e.GetLastOccurrence((int)AppDocEventType.ActiveViewChanged) is AppDocActiveViewChangedEventArgs av)
            {
                // Goes through the setter, so subclasses see OnActiveViewChanged.
                CurrentView = av.To.PhysicalView as IHasPointData;
            }
        }

        private void currentView_SelectedPointChanged(object sender, SelectedPointEventArgs e)
        {
            OnSelectedPointChanged();
        }

        #endregion

        protected virtual void OnActiveViewChanged()
        {
        }

        protected virtual void OnActiveDocumentChanged()
        {
        }

        protected virtual void OnSelectedPointChanged()
        {
        }

        protected void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                // Event handlers are removed only on explicit disposal; the flag below is set
                // either way.
                DisconnectEvents();
            }

            _alreadyDisposed = true;
        }

        /// <summary>
        /// Subclasses that add their own subscriptions can override this and should call the base
        /// to keep the view, document and application handlers removed.
        /// </summary>
        protected virtual void DisconnectEvents()
        {
            DisconnectViewEvents();
            DisconnectDocumentEvents();

            if (ApplicationHelper.DocViewApp != null)
            {
                // Removing a handler that was never added does nothing; a new delegate still removes
                // the earlier one because delegates compare equal by target and method.
                ApplicationHelper.DocViewApp.ActiveDocumentChanged -= new EventHandler<DocumentEventArgs>(theApp_ActiveDocumentChanged);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Runs after the designer components are disposed and before the base class disposes.
            DisposeMain(disposing);

            base.Dispose(disposing);
        }
    }
}
