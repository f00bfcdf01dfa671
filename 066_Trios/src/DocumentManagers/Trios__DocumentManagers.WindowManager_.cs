#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using ActiproSoftware.ComponentModel;
using ActiproSoftware.UIStudio.Dock;

using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;


using System.Diagnostics.Contracts;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using Trios.Dialogs;

#endregion Using Directives

namespace Trios.DocumentManagers
{
  /// <summary>
  /// This class has all the responsibility associated to management of
  /// application documents.
  /// </summary>
  public class WindowManager : ICmdConsumer, IWindowManager
  {
    #region Constructors

    /// <summary>
    /// Used for lookups and menu text. CreateDocumentWindow takes its dock manager from
    /// EuphylliaAppWrap instead.
    /// </summary>
    public WindowManager(DockManager dockManager)
    {
      _dockManager = dockManager;
    }

    /// <summary>
    /// Tab Creation
    /// </summary>
    /// <param name="iDoc"></param>
    /// <returns></returns>
    public AppDocWindow CreateDocumentWindow(IAppDoc iDoc)
    {
      CheckParameter.ForNull(iDoc, null);

      AppDocWindow appDocWindow = null;

      // Returns null when the application has no dock manager, so callers must handle a null
      // window.
      DockManager dockManager = EuphylliaAppWrap.Instance.GetDockManager(null);

      if (dockManager != null)
      {
        using(new WaitCursor())
        {
          appDocWindow = new AppDocWindow(iDoc, dockManager);
        }
      }

      return appDocWindow;
    }
    #endregion Constructors

    #region Method calling for various user actions

    /// <summary>
    /// The document window display is invoked from different places. Make sure we call it so that it is performed
    /// on the camera, main, or UI thread.
    /// </summary>
    /// <param name="doc">Document to display its document window for.</param>
    public void DisplayDocumentWindow(IAppDoc doc)
    {
      // Window creation and activation touch controls, so the work is marshalled onto the UI
      // thread.
      if (EuphylliaAppWrap.Instance.InvokeRequiredForUI)
        EuphylliaAppWrap.Instance.InvokeForUI((MethodInvoker)(() =>
        {
          DisplayDocumentWindowImpl(doc);
        }));
      else
        DisplayDocumentWindowImpl(doc);
    }

    /// <summary>
    /// The implementation of displaying the document window. To make it easier to think about the implementation implement here
    /// all logic under assumption that document (TriosDoc) need to be executed on the main thread only. Hence, it can create or
    /// interact with the DocumentWindow (which is form element).
    /// </summary>
    /// <param name="document"></param>
    public void DisplayDocumentWindowImpl(IAppDoc document)
    {
      /* This function is called when a new document is either opened or is being created. See the call hierarchy. But
       * since all are called from TriosDoc.ManipulateWindows function, tracking on the call site doesn't work too well.
       * This is just some central place that can keep the position of a window stable - and our requirement/request
       * was to do something with the window position. */
      if (document == null) return;

      /* Passed in Doc may be dirty. we shouldnt change its dirty state just because we are
       * creating a window for it
       */
      bool wasDirty = document.Dirty;
      bool isExperimentDocUserControl = false;

      // A results document being shown gets its DataUnloaded flag cleared before the window is
      // found or created.
      ResultsDoc resDoc = document as ResultsDoc;
      if (resDoc != null)
      {
        var resUnLoaded = resDoc.Results;
        if(resUnLoaded!=null)
          resUnLoaded.DataUnloaded = false;

        isExperimentDocUserControl = resDoc.IsExperimentDoc;
      }

      // Reuses an existing window so a document never gets a second tab.
      var window = FindDocumentWindow(document) ?? CreateDocumentWindow(document);

      AppDocWindow appDocWindow = window as AppDocWindow;
      if (appDocWindow != null)
      {
        // The instrument may forbid closing. CanClose is only ever set to False here, never back.
        if (EuphylliaAppWrap.Instance.Instrument is IInstrumentDocumentSupport)
        {
          if(!(EuphylliaAppWrap.Instance.Instrument as IInstrumentDocumentSupport).AllowCloseDocument(document))
          {
            appDocWindow.CanClose = DefaultableBoolean.False;
          }
        }

        // The flag is static, so re-entrant displays from any instance skip activation while one
        // is in progress.
        if (!_displaying)
        {
          _displaying = true;
          /* This is a part of the fix to make the sure the value of the filtering edit did not change from point (.) separator
           * to comma(,), for cultures where that is the decimal separator. We tried to save the value of the whole variable, and then
           * assign back but noticed that flag "Dirty" would be kept as true in normal scenario. That we didn't want. */
          bool revertCurCulture = ReferenceEquals(Thread.CurrentThread.CurrentCulture, CultureInfo.InvariantCulture);
          CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
          Exception ex = null;
          try
          {
            // Workaround to get the actual Image for the DockableWindow  by several "activates"
            if (revertCurCulture)
            {
              Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
            }
            // SetImage must follow the activations.
            appDocWindow.Activate();
            appDocWindow.Activate();
            appDocWindow.SetImage();
          }
          catch (Exception e)
          {
            // The exception is held until the flag and culture are restored, then reported.
            ex = e;
          }
          finally
          {
            _displaying = false;
            if (revertCurCulture)
            {
              Thread.CurrentThread.CurrentCulture = oldCulture;
            }
            if (ex != null)
            {
              MainAppNotify.NotifyDialog(NotificationLevel.Normal, 10000, "Exception while activating window", ex, false, false);
            }
          }
        }
      }

      // Restores the dirty state that creating or activating the window could have changed.
      document.Dirty = wasDirty;
    }

    /// <summary>
    /// Is there a Active document on the (running) application?
    /// </summary>
    /// <returns></returns>
    private bool HasActiveDocument()
    {
      bool hasDoc = (GetActiveRunningDocument() != null);
      return hasDoc;
    }

    /// <summary>
    /// Activates the Document for the active tab
    /// </summary>
    private void GotoActiveDocument()
    {
      IAppDoc hasDoc = GetActiveRunningDocument();
      if (hasDoc != null)
      {
        DisplayDocumentWindow(hasDoc);
        DisplayDocumentWindow(hasDoc);        
      }
    }

    private IAppDoc GetActiveRunningDocument()
    {
      // Null when the application is not an IDocViewApp, which disables GotoActiveDocument.
      return MainApp.App is IDocViewApp ? (MainApp.App as IDocViewApp).RunningDoc : null;
    }

    #endregion Method calling for various user actions

    /// <summary>
    /// Close one Document window
    /// </summary>
    /// <param name="document"></param>
    /// <returns></returns>
    public IAppDocWindow CloseDocumentWindow(IAppDoc document)
    {
      CheckParameter.ForNull(document, null);

      // close windows, ie, the doc's views
      AppDocWindow appDocWindow = FindDocumentWindow(document) as AppDocWindow;
      if (appDocWindow != null)
      {
        appDocWindow.Close();
      }

      // Returns the closed window, or null when the document had none.
      return appDocWindow;
    }

    /// <summary>
    /// Fetch the Actipro DockableWindow for a Document
    /// </summary>
    /// <param name="document"></param>
    /// <returns></returns>
    public IAppDocWindow FindDocumentWindow(IAppDoc document)
    {
      CheckParameter.ForNull(document, null);

      AppDocWindow aWin = null;
      bool done = false;
      // Stops at the first window whose Doc is the document; returns null if none matches.
      int windowCount = _dockManager.DocumentWindows.Count;
      DocumentWindowCollection win = _dockManager.DocumentWindows;
      for (int i = 0; i < windowCount && !done; ++i)
      {
        AppDocWindow adw = win[i] as AppDocWindow;

        // if document belongs to this window, then open window
        if (adw.Doc == document)
        {
          aWin = adw;
          done = true;
        }
      }
      return aWin;
    }

    private void WindowWindows()
    {
      List<IAppDoc> documents = new List<IAppDoc>();
      DocumentWindowCollection windows = _dockManager.DocumentWindows;
      foreach(AppDocWindow window in windows)
      {
        documents.Add(window.Doc);
      }

      // The dialog lists every open document with the active document passed in.
      using (var wrapper = DialogWrapper.CreateFromForm(new WindowSelection(documents, EuphylliaAppWrap.Instance.ActiveDoc)))
      {
        // The first delegate reads the selection and action from the dialog. The second supplies a
        // default result from the registered provider.
        var responses = wrapper.ShowDialog(
          (res, dlg) => (dlg.SelectedDocuments, dlg.Action),
          () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().UI_WindowSelection_PromptWindowWindows(documents));
        var result = responses.Item1;
        List<IAppDoc> selectedDocuments = responses.Item2.Item1;
        WindowSelectionAction action = responses.Item2.Item2;
        if(result == System.Windows.Forms.DialogResult.OK)
        {
          List<IAppDoc> docs = selectedDocuments;
          // Activate uses only the first selected document; an empty selection does nothing.
          if((action == WindowSelectionAction.Activate) && (docs.Count > 0))
          {
            this.DisplayDocumentWindow(docs[0]);
          }
          else if(action == WindowSelectionAction.Close)
          {
            foreach(IAppDoc doc in docs)
            {
              CloseDocumentWindow(doc);
            }
          }
        }
      }
    }

    #region ICmdConsumer members

    /// <summary>
    /// This method receives the event notifications about various actions. A consumer can override this method and implement actions.
    /// </summary>
    /// <param name="command"></param>
    /// <param name="options"></param>
    /// <returns></returns>
    public bool HandleCmd(string command, string options)
    {
      // String commands are never handled by this consumer.
      return false;
    }

    /// <summary>
    /// Tweak the visibility of a menuitem
    /// </summary>
    /// <param name="mi"></param>
    /// <returns></returns>
    public bool TweakMenuItem(MenuItemWrapper mi)
    {
      bool retVal = true; // we know about this.
      // Null when the active window is not a DocumentWindow, which disables the tab group items.
      DocumentWindow adw = EuphylliaAppWrap.Instance.ActiveDocWindow as DocumentWindow;

      switch (mi.MenuCmd)
      {
        case "WindowNewHorizontalTabGroup":
          {
            MenuItemWrapper item = mi;
            item.Enabled = (adw != null) && adw.IsMenuItemVisible(TabbedMdiWindowContextMenuItemType.HorizontalTabGroup);
          }
          break;
        case "WindowNewVerticalTabGroup":
          {
            MenuItemWrapper item = mi;
            item.Enabled = (adw != null) && adw.IsMenuItemVisible(TabbedMdiWindowContextMenuItemType.VerticalTabGroup);
          }
          break;
        case "WindowMoveToNextTabGroup":
          {
            MenuItemWrapper item = mi;
            item.Enabled = (adw != null) && adw.IsMenuItemVisible(TabbedMdiWindowContextMenuItemType.NextTabGroup);
          }
          break;
        case "WindowMoveToPreviousTabGroup":
          {
            MenuItemWrapper item = mi;
            item.Enabled = (adw != null) && adw.IsMenuItemVisible(TabbedMdiWindowContextMenuItemType.PreviousTabGroup);
          }
          break;
        case "WindowWindows":
          // The window list entry appears only with more than 10 open documents; enabled follows
          // visibility.
          mi.Visible = (_dockManager.DocumentWindows.Count > 10);
          mi.Enabled = mi.Visible;
          break;
        case "GotoActiveDocument":
          // Hidden entirely when there is no instrument or it is offline.
          if(EuphylliaAppWrap.Instance.Instrument == null || !EuphylliaAppWrap.Instance.Instrument.IsOnline)
          {
            mi.Enabled = false;
            mi.Visible = false;
          }
          else
          {
            mi.Enabled = this.HasActiveDocument();
            mi.Visible = true;
          }
          break;
        default:
          {
            int docNum = 0;
            // docNum is 1-based: docNum 3 maps to DocumentWindows[2]. Slots beyond the open window
            // count are hidden.
            if (MenuCmdList.CmdStringToNumber("WindowDocument", mi.MenuCmd, out docNum))
            {
              if (docNum <= _dockManager.DocumentWindows.Count)
              {
                mi.Visible = true;
                mi.Enabled = true;
                mi.Checked = (_dockManager.SelectedDocument == _dockManager.DocumentWindows[docNum - 1]);
                // Builds text such as "&3 Title"; the ampersand makes the digit the menu mnemonic.
                StringBuilder txt = new StringBuilder("&");
                txt.Append(docNum.ToString(CultureInfo.InvariantCulture));
                txt.Append(" ");
                txt.Append(_dockManager.DocumentWindows[docNum - 1].Text);
                mi.Text = txt.ToString();
              }
              else
              {
                mi.Visible = false;
              }
            }
            else
            {
              // False reports the command as not handled here, so other consumers can take it.
              retVal = false;
            }

          }
          break;
      }
      return retVal;
    }

    /// <summary>
    /// Execute a command based on a menu item
    /// </summary>
    /// <param name="mi"></param>
    /// <returns></returns>
    public bool HandleCmd(MenuItemWrapper mi)
    {
      bool retVal = true; // we know about this.

      string cmd = mi.MenuCmd;
      DocumentWindow adw = EuphylliaAppWrap.Instance.ActiveDocWindow as DocumentWindow;
      switch (cmd)
      {
        case "WindowNewHorizontalTabGroup":
          if (adw != null)
          {
            adw.MoveToNewHorizontalTabbedMdiContainer();
          }
          break;
        case "WindowNewVerticalTabGroup":
          if (adw != null)
          {
            adw.MoveToNewVerticalTabbedMdiContainer();
          }
          break;
        case "WindowMoveToNextTabGroup":
          if (adw != null)
          {
            adw.MoveToNextTabbedMdiContainer();
          }
          break;
        case "WindowMoveToPreviousTabGroup":
          if (adw != null)
          {
            adw.MoveToPreviousTabbedMdiContainer();
          }
          break;
        case "WindowWindows":
          WindowWindows();
          break;
        case "GotoActiveDocument":
          GotoActiveDocument();
          break;
        default:
          {
            int docNum = 0;
            if (MenuCmdList.CmdStringToNumber("WindowDocument", mi.MenuCmd, out docNum))
            {
              if (docNum <= _dockManager.DocumentWindows.Count)
              {
                // Switches by setting ActiveDoc rather than activating the window directly.
                AppDocWindow aDw = _dockManager.DocumentWindows[docNum - 1] as AppDocWindow;
                if (aDw != null)
                  EuphylliaAppWrap.Instance.ActiveDoc = aDw.Doc;
              }
            }
            else
            {
              retVal = false;
            }
          }
          break;
      }

      return retVal;
    }

    #endregion ICmdConsumer members

    #region Fields

    private readonly DockManager _dockManager;

    private static bool _displaying;

    #endregion Fields
  }

}
