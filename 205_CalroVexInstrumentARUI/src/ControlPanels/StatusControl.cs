/*
 * Shows or hides rows of a status panel according to bit flags held in one scalar of a scalar
 * pool. InitializePanelHelper attaches the control: it stores the pool, subscribes to its change
 * events, builds a form helper from the pool, the variables handler and the instrument's limits,
 * runs it over the main panel, then applies the current flags. Change events are moved onto the UI
 * thread before the flags are read again. Disposing unsubscribes from the pool and disposes the
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.ControlPanels {
  public partial class StatusControl : UserControl {
    /// <summary>
    /// Holds exactly one entry, the instrument's limits pool, in the list form the form helper
    /// takes.
    /// </summary>
    List<ILimitsPool> _limits;
    WinFormScalarFormControlHelper _panelHelper;
    ScalarPool _scalars;

    public StatusControl() {
      InitializeComponent();
    }
    protected void Disconnect() {
      if ( _scalars != null ) {
        _scalars.Events.OnChanged -= ScalarsChanged;
      }
    }
    /// <summary>
    /// A null instrument makes this a no-op, so _scalars stays null and no flags are applied.
    /// </summary>
    public void InitializePanelHelper( IInstrumentAr instrumentIn, ScalarPool scalarsToUse ) {
      if ( instrumentIn != null ) {
        CheckParameter.ForNull( scalarsToUse, null );
        _scalars = scalarsToUse;
        // The subscription is made before the first ShowOrHideExperimentStatus call, so a change
        // to the flags after attaching is still picked up.
        scalarsToUse.Events.OnChanged += ScalarsChanged;
        IInstrumentDataSupport instrumentDataSupport = ArInstrumentHelper.GetInstrumentDataSupport( instrumentIn );
        _limits = new List<ILimitsPool> { instrumentDataSupport.Limits };
        IVariablesHandler varHandler = ApplicationHelper.VariablesHandler;
        _panelHelper = new WinFormScalarFormControlHelper( scalarsToUse, varHandler, varHandler.VariablePreferences, _limits, null, 0, this ) { ErrorProvider = errorProvider };
        if ( _panelHelper != null ) {
          _panelHelper.InitializeForm( mainPanel );
        }
        ShowOrHideExperimentStatus();
      }
    }
    void ScalarsChanged( object sender, MultipleEventArgs e ) {
      // Pool events can be raised off the UI thread, and touching controls there would fail, so
      // the call is queued with BeginInvoke instead.
      if ( InvokeRequired ) {
        BeginInvoke( new ScalarsChangedDelegate( OnScalarsChanged ), new Object[] { sender, e } );
      } else {
        OnScalarsChanged( sender, e );
      }
    }
    void OnScalarsChanged( Object sender, MultipleEventArgs e ) {
      ScalarPool scalars = sender as ScalarPool;
      // Events raised by any pool other than the attached one are ignored.
      if ( scalars != null && scalars == _scalars ) {
        using ( Transaction.On( scalars ) ) {
          for ( int i = 0 ; i < e.Count ; i++ ) {
            ScalarChangedEventArgs ceg = e[i] as ScalarChangedEventArgs;
            if ( ceg != null ) {
              // Only a change to StatusWhatToDisplay re-applies visibility, once for each matching
              // entry in the batch.
              if ( ceg.ScalarId == ScalarIds.StatusWhatToDisplay ) {
                ShowOrHideExperimentStatus();
              }
            }
          }
        }
      }
    }
    void ShowOrHideExperimentStatus() {
      // When the scalar is absent, every panel keeps its designer visibility.
      if ( _scalars.MainBucket.Contains( ScalarIds.StatusWhatToDisplay ) ) {
        StatusDisplayItems whatToShowList = (StatusDisplayItems)_scalars[ScalarIds.StatusWhatToDisplay].GetInt();
        // Layout is suspended so that the row changes are laid out in one pass at ResumeLayout.
        mainPanel.SuspendLayout();
        statusTextPanel1.Visible = ( ( whatToShowList & StatusDisplayItems.Text1Line ) != 0 );
        statusTextPanel2.Visible = ( ( whatToShowList & StatusDisplayItems.Text2Line ) != 0 );
        statusTextPanel3.Visible = ( ( whatToShowList & StatusDisplayItems.Text3Line ) != 0 );
        valuesPanel.Visible = ( ( whatToShowList & StatusDisplayItems.ValueLine ) != 0 );
        timeLeftPanel.Visible = ( ( whatToShowList & StatusDisplayItems.TimeLineWithOverrides ) != 0 );

        // The override control appears in at most one place. With TimeLineWithOverrides and
        // TimeLineOverrideButton set, it is the button inside the time row. With only
        // TimeLineOverrideButton set, it is the standalone button.
        overrideOnlyButton.Visible = false;
        if ( ( whatToShowList & StatusDisplayItems.TimeLineWithOverrides ) != 0 ) {
          overrideButton.Visible = ( ( whatToShowList & StatusDisplayItems.TimeLineOverrideButton ) != 0 );
        } else {
          overrideOnlyButton.Visible = ( ( whatToShowList & StatusDisplayItems.TimeLineOverrideButton ) != 0 );
        }
        pointNumberPanel.Visible = ( ( whatToShowList & StatusDisplayItems.PointInfoLine ) != 0 );
        mainPanel.ResumeLayout();
        mainPanel.PerformLayout();
      }
    }
    void OverrideButtonClick( object sender, EventArgs e ) {
      ApplicationHelper.CommandConsumer.HandleCmd( new MenuItemWrapper( "Override" ) );
    }
    void OverrideOnlyButtonClick( object sender, EventArgs e ) {
      ApplicationHelper.CommandConsumer.HandleCmd( new MenuItemWrapper( "Override" ) );
    }
    #region Dispose
    protected virtual void DisposeMain( bool disposing ) {
      if ( disposing ) {
        Disconnect();
        if ( _panelHelper != null ) {
          _panelHelper.Dispose();
        }
      }
    }
    protected override void Dispose( bool disposing ) {
      if ( disposing && ( components != null ) ) {
        components.Dispose();
      }
      // DisposeMain runs after the designer components are disposed and before the base class, so
      // it still reaches the helper and the pool.
      DisposeMain( disposing );
      base.Dispose( disposing );
    }
    #endregion Dispose
    #region Events
    /// <summary>
    /// Matches the ScalarsChanged signature so that OnScalarsChanged can be passed to BeginInvoke.
    /// </summary>
    delegate void ScalarsChangedDelegate( object sender, MultipleEventArgs e );
    #endregion Events
  }
}
