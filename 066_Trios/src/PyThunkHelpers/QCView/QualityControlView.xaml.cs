/*
 * A WPF launcher window with navigation buttons that bring one of four script-button trays to the
 * front. Users can add, edit, delete and reorder their own buttons. The constructor wires the
 * click handlers, blanks navigation buttons according to its flags, and loads buttons from up to
 * three XML files into trays matched by drawer name. It also applies the saved icon/list view
 * preference. Edits only set a dirty flag. An idle callback, registered the first time the view
 * becomes visible, writes the list back, refreshes the New and Guided Methods buttons and the
 * instrument status text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Xml;
using System.Xml.Serialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

// ReSharper disable StringLiteralTypo

namespace Trios.PyThunkHelpers.QCView
{
	/// <summary>
	/// Interaction logic for QualityControlView.xaml
	/// </summary>
	public sealed partial class QualityControlView
	{
		private readonly IPreferences _preferences;
		private readonly System.Windows.Forms.Form _mainForm;
		private readonly IInstrument _instrument;
		private readonly string _instrumentTypeName;

		private const string ButtonDataFileXMLName = "ButtonData.xml";
		private const string QCIconViewSetting = "QCIconView";
		
		/// <summary>
		/// The user-defined button list that is serialized to the settings file; its order is the
		/// order persisted. Buttons loaded from the Examples and Guided Methods files are placed in
		/// trays but are not kept here, so they are never saved.
		/// </summary>
		private Buttons _userDefinedButtons = new Buttons();
		private string _userDefinedButtonDataFileName;
		/// <summary>
		/// Maps each navigation button to the tray it opens. The same values are the set of trays
		/// searched by drawer title during loading and switched by SetTraysIconView.
		/// </summary>
		private readonly IReadOnlyDictionary<QCNavButton, ScriptButtonTray> _navigationButtonsAndTrays;
		/// <summary>
		/// The tray in front; New adds to it, and Edit, Delete and layout adjustments act on it.
		/// </summary>
		private ScriptButtonTray _visibleTray;
		/// <summary>
		/// Dirty flag set by every edit and consumed by FrameOnIdle.
		/// </summary>
		private bool _saveUserDefinedButtons;
		/// <summary>
		/// Set by a header double-click so the mouse-down that follows does not start a drag.
		/// </summary>
		private bool _eatNextMouseDown;
		private bool _firstVisibilityChange = true;
		private Point _lastMousePoint;
		/// <summary>
		/// Original text and image of blanked navigation buttons, kept so ShowNavigationButton can
		/// restore them. A null ButtonImage is what other methods test to treat a button as hidden.
		/// </summary>
		private readonly Dictionary<QCNavButton, (string ButtonText, Image ButtonImage)> _hiddenNavButtonDetails =
			new Dictionary<QCNavButton, (string ButtonText, Image ButtonImage)>( );
		/// <summary>
		/// True when the instrument type maps to no directory; the idle check then never shows the
		/// Guided Methods button.
		/// </summary>
		private readonly bool _guidedMethodsPermanentlyHidden;

		/// <summary>
		/// Initializes a new instance of the <see cref="QualityControlView"/> class.
		/// </summary>
		public QualityControlView(bool autoPilotDisabled, bool noTRIOSOrNewButton, IPreferences preferences, IInstrument instrument, System.Windows.Forms.Form mainForm )
		{
			_preferences = preferences;
			_mainForm = mainForm;
			_instrument = instrument;
			_instrumentTypeName = GetInstrumentTypeName( instrument );

			InitializeComponent();

			// Built after InitializeComponent because the named buttons and trays only exist once
			// the XAML has been loaded.
			_navigationButtonsAndTrays = new Dictionary<QCNavButton, ScriptButtonTray>
			{
				{ScriptsButton, ScriptsTray},
				{UtilitiesButton, UtilitiesTray},
				{SamplesButton, SampleTray},
				{GuidedMethodsButton, GuidedMethodsTray}
			};

			// Handlers must be attached before HideUnwantedNavigationButtons, because hiding
			// detaches them; in the other order, hidden buttons would stay clickable.
			MonitorEvents();

			_guidedMethodsPermanentlyHidden = GetInstrumentDirectoryName( _instrumentTypeName ) == string.Empty;
			HideUnwantedNavigationButtons( autoPilotDisabled, noTRIOSOrNewButton );

			// Needs the tray dictionary above, since loaded buttons are placed by matching their
			// drawer name to a tray title.
			LoadButtons( _instrumentTypeName );

			SetTraysIconView( LoadIconViewSetting( _preferences ) );
			Panel.SetZIndex(MasterButtonGrid, 100);

			// With AutoPilot disabled, the Guided Methods tray is the initial tray; otherwise the
			// Scripts tray is.
			_visibleTray = autoPilotDisabled ? GuidedMethodsTray : ScriptsTray;
		}

		/// <summary>
		/// Event Handler for properly moving Script Buttons between Trays
		/// </summary>
		private void Tray_ButtonMoved(object sender, ButtonData button1, ButtonData button2)
		{
			_userDefinedButtons.Remove(button1);
			// Removing first means the index is computed on the shortened list. Example: with
			// [A,B,C], moving C before A removes C to give [A,B], IndexOf(A) is 0, and the result
			// is [C,A,B]. A null button2 appends.
			_userDefinedButtons.Insert( button2 == null ? _userDefinedButtons.Count : _userDefinedButtons.IndexOf( button2 ), button1);
			_saveUserDefinedButtons = true;
		}

		/// <summary>
		/// Event Handler for Tray Button clicks
		/// </summary>
		private void NonScriptButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Dispatch is by sender identity. Navigation buttons fall through to the dictionary
			// lookup at the end.
			if (sender == TriosButton)
				((ICmdConsumer) MainApp.App).HandleCmd(new MenuItemWrapper("ToggleQC"));
			else if (sender == ExitButton)
				((ICmdConsumer) MainApp.App).HandleCmd(new MenuItemWrapper("Exit"));
			else if (sender == NewButton)
			{
				var dialog = new ScriptButtonDialog
				{
					WindowStartupLocation = WindowStartupLocation.CenterOwner,
					Owner = this
				};
				
				var dialogResult = dialog.ShowDialog();

				if (dialogResult.HasValue && dialogResult.Value )
				{
					// A button is created only if the chosen script file exists; otherwise the
					// accepted dialog is silently discarded.
					if (System.IO.File.Exists(dialog.ScriptPathTextBox.Text))
					{
						// DrawerName records the visible tray's title, which is what
						// ReadAndPopulateTrayButtons matches to put the button back in the same
						// tray on the next load.
						var newButtonData = new ButtonData
						{
							DrawerName = _visibleTray.Title,
							ActualImage = dialog.SampleButton.ButtonImage,
							Text = dialog.SampleButton.ButtonText,
							ScriptPath = dialog.ScriptPathTextBox.Text,
							DescriptionText = dialog.ButtonDescriptionTextBox.Text,
							ButtonColor =  dialog.SampleButton.ButtonColor
						};

						_userDefinedButtons.Add(newButtonData);
						
						var button = _visibleTray.AddButton(newButtonData);
						// Subscribing here lets the new button's Change View, Edit and Delete
						// requests reach this view.
						button.ButtonRequest += NewButton_ButtonRequest;

						_saveUserDefinedButtons = true;
					}
				}
			}
			else if ( _navigationButtonsAndTrays.TryGetValue( sender as QCNavButton, out var tray ) )
				ShowTray( tray );
		}

		/// <summary>
		/// Event Handler for ScriptButton Requests (right mouse click & Change View)
		/// </summary>
		private void NewButton_ButtonRequest(object sender, QCScriptButton.Request e)
		{
			// Requests from anything other than a QCScriptButton are ignored.
			if ( !( sender is QCScriptButton button ) ) return;
			
			switch (e)
			{
				// Changes the View mode.  Icon view shows image + write-up.  List view only shows write-up.
				case QCScriptButton.Request.ChangeView:
					// The new mode is the opposite of the visible tray's, is applied to every tray
					// and is stored as a user preference.
					var setting = !_visibleTray.IconView;
					SaveIconViewSetting(_preferences, setting);
					SetTraysIconView(setting);
					break;

				// opens the Script Button Dialog so parameters can be changed
				case QCScriptButton.Request.Edit:
					var dialog = new ScriptButtonDialog { WindowStartupLocation = WindowStartupLocation.CenterOwner, Owner = this };
					
					dialog.ButtonTextTextBox.Text = button.ButtonText;
					dialog.ButtonDescriptionTextBox.Text = button.ButtonDescriptionText;
					dialog.ScriptPathTextBox.Text = button.ScriptPath;
					dialog.SampleButton.ButtonImage = button.ButtonImage;
					dialog.SampleButton.ButtonColor = button.ButtonColor;
					dialog.OKBUTTON.Content = "Change";

					var dialogResult = dialog.ShowDialog();

					if (dialogResult.HasValue && dialogResult.Value)
					{
						// Chained assignments update both the on-screen button and its linked
						// ButtonData, so the serialized list reflects the edit.
						button.ButtonText = button.ButtonDataLink.Text = dialog.ButtonTextTextBox.Text;
						button.ToolTip = button.ButtonDescriptionText = button.ButtonDataLink.DescriptionText = dialog.ButtonDescriptionTextBox.Text;
						button.ButtonDataLink.ScriptPath = button.ScriptPath = dialog.ScriptPathTextBox.Text;
						button.ButtonColor = button.ButtonDataLink.ButtonColor = dialog.SampleButton.ButtonColor;
						button.ButtonDataLink.ActualImage = button.ButtonImage = dialog.SampleButton.ButtonImage;
						
						_saveUserDefinedButtons = true;
					}
					break;

				// Removes the button from the tray
				case QCScriptButton.Request.Delete:
					// The ButtonData is removed from the saved list and the button from the
					// visible tray, and the handler is detached.
					_userDefinedButtons.Remove(button.ButtonDataLink);
					_visibleTray.RemoveButton(button);
					button.ButtonRequest -= NewButton_ButtonRequest;

					_saveUserDefinedButtons = true;
					break;
			}

			_visibleTray.UpdateLayout( );
		}

		/// <summary>
		/// Changes if button trays are shown in icon view or list view
		/// </summary>
		private void SetTraysIconView(bool iconView)
		{
			foreach (var tray in _navigationButtonsAndTrays.Values)
				tray.IconView = iconView;
		}


		/// <summary>
		/// Event Handler for changing the visibility of the Trios Quality Control View
		/// </summary>
		private void QCView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Only the first transition to visible does anything; later shows and hides are
			// ignored.
			if (!_firstVisibilityChange || !IsVisible ) return;

			// Registers FrameOnIdle with the application's idle scheduler, so the refresh and save
			// below run repeatedly from then on.
			MainApp.App.IdleScheduler.AddClientForIdleProcessing( 5,
				new TimeSpan( 0, 0, 1 ), FrameOnIdle );
			
			// The instrument type name is shown here; a null instrument gives the resource's
			// unknown string.
			InstrumentTypeTextBlock.Text = _instrumentTypeName;
			
			_firstVisibilityChange = false;
		}

		/// <summary>
		/// Idle handler that refreshes the buttons and instrument status and saves changed user defined buttons
		/// </summary>
		public void FrameOnIdle( object sender, EventArgs e )
		{
			MasterForm.Visibility = Visibility.Visible;
			EnableOrDisableNewButtonAsRequired();
			ShowOrHideGuidedMethodsButtonAsRequired();
			UpdateInstrumentStatusText();
			
			// A failed save is reported inside SaveUserDefinedButtons and the flag is still
			// cleared, so no retry happens until the next change.
			if (!_saveUserDefinedButtons ) return;
			
			SaveUserDefinedButtons();
			_saveUserDefinedButtons = false;
		}

		/// <summary>
		/// Event Handler for mouse entering an image to add a glow
		/// </summary>
		private void Image_MouseEnter(object sender, MouseEventArgs e)
		{
			((UIElement) sender).Effect = new DropShadowEffect { Color = Colors.Yellow };
		}
		
		/// <summary>
		/// Event Handler for mouse leaving an image to remove the glow
		/// </summary>
		private void Image_MouseLeave(object sender, MouseEventArgs e)
		{
			((UIElement) sender).Effect = null;
		}

		/// <summary>
		/// Event Handler for mouse click on the header to initialize dragging
		/// </summary>
		private void OnLeftMouseButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A pending double-click suppresses exactly one mouse-down.
			if (_eatNextMouseDown)
				_eatNextMouseDown = false;
			else if (Header.IsMouseOver && _mainForm.WindowState == System.Windows.Forms.FormWindowState.Normal)
			{
				// Dragging starts only from the header and only while the main form is in its
				// normal state. Screen coordinates are used because the window itself moves under
				// the mouse.
				_lastMousePoint = PointToScreen(Mouse.GetPosition(this));
				CaptureMouse();
			}
		}

		/// <summary>
		/// Event Handler for mouse moving to drag a window
		/// </summary>
		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (IsMouseCaptured)
			{
				var nowMouse = PointToScreen(Mouse.GetPosition(this));
				// The mouse delta is added to the window position. Example: a move from (100,50)
				// to (110,45) shifts the window 10 right and 5 up.
				if (!Equals(nowMouse, _lastMousePoint))
				{
					Top += nowMouse.Y - _lastMousePoint.Y;
					Left += nowMouse.X - _lastMousePoint.X;

					_lastMousePoint = nowMouse;
				}
			}
			else
			{
				// When not dragging, any override cursor is cleared.
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Event Handler for mouse button release
		/// </summary>
		private void OnLeftMouseButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (IsMouseCaptured)
			{
				ReleaseMouseCapture();
			}
		}

		/// <summary>
		/// Event Handler for mouse double clicks to maximize/unmaximize this view
		/// </summary>
		private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (Header.IsMouseOver && e.ChangedButton == MouseButton.Left)
			{
				// Keeps this window and the hosting Windows Forms main form in the same state,
				// toggling both between maximized and normal.
				if (_mainForm.WindowState == System.Windows.Forms.FormWindowState.Normal)
				{
					WindowState = WindowState.Maximized;
					_mainForm.WindowState = System.Windows.Forms.FormWindowState.Maximized;
				}
				else
				{
					WindowState = WindowState.Normal;
					_mainForm.WindowState = System.Windows.Forms.FormWindowState.Normal;
				}
				_eatNextMouseDown = true;
			}
		}		
		
		/// <summary>
		/// Event Handler for visuals so there is no scrolling effect on the active tray
		/// </summary>
		private void Grid_LayoutUpdated(object sender, EventArgs e)
		{
			if ( _visibleTray == null ) return;

			// Positive when the tray's button space is taller than the available row. Example:
			// ButtonSpace 420 and row 400 gives 20; floor 20 > 5, so the canvas gets a bottom
			// margin of 21 and the grid a right margin of 17. Values between -5 and 5 change
			// nothing.
			var balanceOfHeight = _visibleTray.ButtonSpace - TrayRow.ActualHeight;

			// switching to the more wanted tray which has extra height
			if (Math.Floor(balanceOfHeight) > 5)
			{
				_visibleTray.TopCanvas.Margin = new Thickness(0, 0, 0, (int) balanceOfHeight + 1);
				MasterButtonGrid.Margin = new Thickness(0, 0, 17, 0);
			}
			// switching away from the more wanted tray
			else if ( balanceOfHeight < -5 )
			{
				_visibleTray.TopCanvas.Margin = new Thickness(0, 0, 0, 0);
				MasterButtonGrid.Margin = new Thickness(0, 0, 0, 0);
			}
		}

		/// <summary>
		/// Event Handler for visuals so the nav buttons fill up the left 20% of the view's width
		/// </summary>
		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Sets the navigation row height to the column width, and only when they differ.
			if (NavButtonRow.ActualHeight != QCButtonColumn.ActualWidth)
				NavButtonRow.Height = new GridLength(QCButtonColumn.ActualWidth);
		}

		/// <summary>
		/// Makes trayToShow the visible tray
		/// </summary>
		/// <param name="trayToShow"></param>
		public void ShowTray( ScriptButtonTray trayToShow )
		{
			// A null argument re-shows the current tray.
			trayToShow = trayToShow ?? _visibleTray;
			trayToShow.Visibility = Visibility.Visible;

			// MoveDrawer is called only on a real switch: with true on the outgoing tray and false
			// on the incoming one.
			if (_visibleTray != trayToShow)
			{
				_visibleTray.MoveDrawer( true );
				trayToShow.MoveDrawer( false );
			}

			// The chosen tray is raised above all the others by Z-index.
			Panel.SetZIndex( trayToShow, 1 );
			foreach ( var tray in _navigationButtonsAndTrays.Values.Where( tray => tray != trayToShow ) )
				Panel.SetZIndex( tray, 0 );

			_visibleTray = trayToShow;
		}

		/// <summary>
		/// Uses the same type-to-directory mapping as the constructor, so the answer matches
		/// _guidedMethodsPermanentlyHidden for that instrument.
		/// </summary>
		public static bool DoesInstrumentSupportGuidedMethods( IInstrument instrument )
		{
			return GetInstrumentDirectoryName( GetInstrumentTypeName( instrument ) ) != string.Empty;
		}

		private void HideNavigationButton( QCNavButton button )
		{
			// Details are saved only on the first hide, so a second hide (NewButton can be hidden
			// by both flags) does not overwrite them with the blanked values.
			if ( !_hiddenNavButtonDetails.ContainsKey( button ) )
				_hiddenNavButtonDetails.Add( button, (button.ButtonText, button.ButtonImage) );

			button.ButtonText = string.Empty;
			button.ButtonImage = null;

			button.MouseLeftButtonUp -= NonScriptButton_MouseLeftButtonUp;
		}

		private void ShowNavigationButton( QCNavButton button )
		{
			// Restores saved text and image if any exist, then reattaches the click handler.
			if ( _hiddenNavButtonDetails.TryGetValue( button, out var tuple ))
			{
				button.ButtonText = tuple.ButtonText;
				button.ButtonImage = tuple.ButtonImage;
			}
			button.MouseLeftButtonUp += NonScriptButton_MouseLeftButtonUp;
		}

		private void HideUnwantedNavigationButtons( bool noAutoPilotButtons, bool noTRIOSOrNewButton )
		{
			if ( noTRIOSOrNewButton )
			{
				HideNavigationButton( TriosButton );
				HideNavigationButton( NewButton );
			}

			// Despite the parameter name, this is the autoPilotDisabled constructor argument.
			if ( noAutoPilotButtons )
			{
				HideNavigationButton( ScriptsButton );
				HideNavigationButton( SamplesButton );
				HideNavigationButton( UtilitiesButton );
				HideNavigationButton( NewButton );
			}
		}

		private void MonitorEvents()
		{
			IsVisibleChanged += QCView_IsVisibleChanged;

			ExitButton.MouseLeftButtonUp += NonScriptButton_MouseLeftButtonUp;
			TriosButton.MouseLeftButtonUp += NonScriptButton_MouseLeftButtonUp;
			NewButton.MouseLeftButtonUp += NonScriptButton_MouseLeftButtonUp;

			ScriptsButton.MouseLeftButtonUp += NonScriptButton_MouseLeftButtonUp;
			UtilitiesButton.MouseLeftButtonUp += NonScriptButton_MouseLeftButtonUp;
			SamplesButton.MouseLeftButtonUp += NonScriptButton_MouseLeftButtonUp;
			GuidedMethodsButton.MouseLeftButtonUp += NonScriptButton_MouseLeftButtonUp;

			ScriptsTray.ButtonMoved += Tray_ButtonMoved;
			// Only the Scripts and Utilities trays report reordering.
			UtilitiesTray.ButtonMoved += Tray_ButtonMoved;
		}

		private void LoadButtons( string instrumentTypeName )
		{
			var dataPath = _preferences.GetApplicationDataPath( ApplicationDataScope.CurrentUser );
			// The literal "{0}" segment is filled in below. Example: for a DSC instrument this
			// yields dataPath\AutoPilot\Examples\DSC\OneTouch View\ButtonData.xml.
			var filePath = Path.Combine( dataPath, "AutoPilot", "{0}", GetInstrumentDirectoryName( instrumentTypeName ), "OneTouch View", ButtonDataFileXMLName );

			ReadAndPopulateTrayButtons( string.Format( filePath, "Examples" ) );
			ReadAndPopulateTrayButtons( string.Format( filePath, "Guided Methods" ) );

			_userDefinedButtonDataFileName = Path.Combine( dataPath, "Settings", ButtonDataFileXMLName );
			// Only the per-user settings file's contents are kept as the editable list.
			_userDefinedButtons = ReadAndPopulateTrayButtons( _userDefinedButtonDataFileName );
		}

		private void SaveUserDefinedButtons( )
		{
			var xmlSrlzr = new XmlSerializer(typeof(Buttons));

			try
			{
				// The file is written with UTF-8 encoding, and failures are reported rather than
				// thrown.
				using ( var txtWrt = new XmlTextWriter( _userDefinedButtonDataFileName, Encoding.UTF8 ) )
					xmlSrlzr.Serialize( txtWrt, _userDefinedButtons );
			}
				catch ( Exception e )
				{
					// Errors are reported through a notification without a dialog rather than
					// thrown.
					MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 12951, 
						string.Format( Properties.Resources.OneTouchFailedToSaveButtonData, _userDefinedButtonDataFileName, e.Message ), e, true );
				}
		}

		private static string GetInstrumentDirectoryName( string instrumentTypeName )
		{
			// Returns an empty string for unlisted types, which callers treat as "no guided
			// methods".
			switch ( instrumentTypeName )
			{
				case "Discovery HR-1":
				case "Discovery HR-2":
				case "Discovery HR-3":
				case "Discovery HR10":
				case "Discovery HR20":
				case "Discovery HR30":
					return "DHR";

				// nameof turns these enum members into their names, so the case labels compare
				// against the model names as plain strings.
				case nameof( CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC25 ):
				case nameof( CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC25JPN):
				case nameof( CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC25L ):
				case nameof( CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC250 ):
				case nameof( CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.DSC2500 ):
					return "DSC";

				case nameof( CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.TGA55 ):
				case nameof( CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.TGA550 ):
				case nameof( CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentModels.TGA5500 ):
					return "TGA";
				
				default:
					return string.Empty;
			}
		}

		private Buttons ReadAndPopulateTrayButtons( string fileName )
		{
			// A missing file yields an empty list without any notification.
			if (!System.IO.File.Exists(fileName)) return new Buttons();
			
			Buttons buttons = null;
			var xmlSrlzr = new XmlSerializer(typeof(Buttons));

			try
			{
				using (var txtRdr = new XmlTextReader(fileName))
					buttons = xmlSrlzr.Deserialize(txtRdr) as Buttons;
			}
			catch ( Exception e )
			{
				// On a read or parse failure the error is reported and buttons stays null, so an
				// empty list is returned.
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 12950,
					string.Format( Properties.Resources.OneTouchFailedToLoadButtonData, fileName, e.Message ), e, true );
			}

			if ( buttons != null )
				foreach ( var button in buttons )
				{
					QCScriptButton scriptButton = null;
					// Buttons whose drawer name matches no tray title stay in the returned list,
					// and are therefore saved again, but appear nowhere.
					var tray = _navigationButtonsAndTrays.Values.FirstOrDefault(t => t.Title == button.DrawerName);
					if ( tray != null )
					{
						scriptButton = tray.AddButton( button );
						// Whether a button is editable comes from its tray.
						scriptButton.Editable = tray.Editable;
						scriptButton.ButtonRequest += NewButton_ButtonRequest;
					}
				}

			return buttons ?? new Buttons();
		}

		private void EnableOrDisableNewButtonAsRequired()
		{
			// Skipped while NewButton is hidden (null image). Otherwise it flips only when its
			// enabled state disagrees with whether Scripts or Utilities is the visible tray,
			// swapping the image from resources to match.
			if ( NewButton.ButtonImage == null || NewButton.IsEnabled == (_visibleTray == ScriptsTray || _visibleTray == UtilitiesTray) ) return;
			
			NewButton.IsEnabled = !NewButton.IsEnabled;
			NewButton.ButtonImage = (Image) Resources[NewButton.IsEnabled ? "addEnabled" : "addDisabled"];
		}

		private void ShowOrHideGuidedMethodsButtonAsRequired()
		{
			// Rechecked on every idle tick, so a change of user or permissions shows or hides the
			// button. Both permissions are required, and the instrument must support guided
			// methods.
			var guidedMethodsAllowed = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteGuidedMethodsSettingGuid)&&
									   MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSettingGuid) &&
			                           !_guidedMethodsPermanentlyHidden;

			// A null image is the hidden marker set by HideNavigationButton.
			var guidedButtonIsShown = GuidedMethodsButton.ButtonImage != null;

			if (guidedMethodsAllowed && !guidedButtonIsShown)
			{
				ShowNavigationButton( GuidedMethodsButton );
				GuidedMethodsTray.ShowScriptButtons(  );
			}
			else if ( !guidedMethodsAllowed && guidedButtonIsShown )
			{
				HideNavigationButton( GuidedMethodsButton );
				GuidedMethodsTray.HideScriptButtons( );
			}
		}

		private void UpdateInstrumentStatusText( )
		{
			StatusLabel.Visibility = Visibility.Visible;
			// Temperature and status come from IInstrumentActivity when the online instrument
			// implements it; otherwise both show the unknown string.
			if (_instrument != null && _instrument.IsOnline)
			{
				TemperatureImage.Visibility = Visibility.Visible;
				TemperatureTextBlock.Visibility = Visibility.Visible;

				if (_instrument is IInstrumentActivity activity)
				{
					TemperatureTextBlock.Text = activity.TempReading;
					StatusTextBox.Text = activity.RealTimeStatus;
				}
				else
				{
					var statusString = Properties.Resources.UnknownString;
					
					TemperatureTextBlock.Text = statusString;
					StatusTextBox.Text = statusString;
				}
			}
			else
			{
				StatusTextBox.Text = Properties.Resources.OfflineText;
				TemperatureImage.Visibility = Visibility.Collapsed;
				TemperatureTextBlock.Visibility = Visibility.Collapsed;
			}
		}

		private bool LoadIconViewSetting( IPreferences preferences )
		{
			var o = _preferences.GetUserSetting(QCIconViewSetting, false);
			// Defaults to false; any stored value whose text does not parse as a boolean also
			// gives false.
			return bool.TryParse(o.ToString(), out var setting) && setting;
		}

		private bool SaveIconViewSetting(IPreferences preferences, bool setting)
		{
			return _preferences.SetUserSetting( QCIconViewSetting, setting );
		}

		private static string GetInstrumentTypeName( IInstrument instrument )
		{
			// A null instrument gives the unknown string, which maps to no instrument directory.
			return instrument != null ? instrument.InstrumentTypeName : Properties.Resources.UnknownString;
		}
	}
}
