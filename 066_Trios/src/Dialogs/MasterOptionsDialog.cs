/*
 * Presents application options as a modal dialog. An owner-drawn list on the left shows the master
 * option groups, with one group expanded into its sub-entries, and the panel of the selected
 * sub-entry fills the content area on the right. The constructor picks a starting entry through
 * SetInitialItem, ExpandMasterItem rebuilds the list and sets its selection, and the resulting
 * SelectedIndexChanged event swaps the shown panel through CurrentView. _listReferences is kept
 * index-aligned with the list box items, so every insert or removal touches both. Option-key and
 * instrument-state events are hooked at Load, released at close and marshalled to the UI thread,
 * where UpdateKeyControledElements hides or restores the guardian entry and refreshes the REST API
 * panel. OK asks every panel to save and keeps the dialog open on the first panel that does not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using CalroVex.Utils;
using Trios.OptionsDialog;
using CalroVex;

using CalroVex.Common.PublicInterfaces.Guardian;

namespace Trios.Dialogs
{
   /// <summary>
   /// OptionsDialog class.
   /// </summary>
   public class MasterOptionsDialog : Form, IKeyChangeEffected
   {
      #region === fields ===

      /// <summary>
      /// Left inset in pixels of each entry's text inside its drawn row.
      /// </summary>
      private const int TextOffsetX = 10;
      private Panel _currentView;
      /// <summary>
      /// Object behind each list box row, at the same index: an IOptionItem for a master row or an
      /// IOptionSubForm for a child row; the list box itself only holds display strings.
      /// </summary>
      private readonly List<object> _listReferences = new System.Collections.Generic.List<object>();
      /// <summary>
      /// Every panel placed into panelDynamicContent, listed once each, so Dispose can detach them
      /// all.
      /// </summary>
      private readonly List<Panel> _formsAdded = new List<Panel>();
      /// <summary>
      /// Cached row images for the hover and selected states, rebuilt only when the row height
      /// changes; _buffer is the scratch bitmap each row is composed in before being copied to the
      /// screen.
      /// </summary>
      private Image _hoverOverButton;
      private Image _selectedButton;
      private Image _buffer;
      /// <summary>
      /// Index of the row under the mouse, or -1 when the mouse is outside the list.
      /// </summary>
      private int _mouseOverItem = -1;
      /// <summary>
      /// Instrument whose PropertyChanged is currently hooked, held so the handler can be removed
      /// before rehooking and at close.
      /// </summary>
      private INotifyPropertyChanged _instrumentPropChangedSink = null;
      /// <summary>
      /// Baseline for UpdateRestApiOptionPanelIfFingerprintChanged: the first call only records the
      /// two values below, and later calls compare against them.
      /// </summary>
      private bool _restApiPanelFingerprintInitialized;
      private bool _lastRestApiKeyedForPanelRefresh;
      private bool _lastRestApiListenerPermittedForPanelRefresh;

      private System.ComponentModel.IContainer components = null;
      private Button cancelButton;
      private Button okButton;
      private ListBox listOfOptionForms;
      private Panel panelContent;
      private PictureBox pictureHeader;
      private Label labelHeader;
      private Panel panelHeader;
      private FlowLayoutPanel flowLayoutPanel1;
      private Panel panelDynamicContent;
      private FlowLayoutPanel flowLayoutPanel2;
      private TableLayoutPanel tableLayoutPanel1;

      /// <summary>
      /// Guardian list entry and its row index, saved while the option key hides it so the same
      /// object can be put back at the same position; index -1 means nothing to restore.
      /// </summary>
      private object _guardianFormHolder = null;
      private int _guardianFormIndex = -1;

      #endregion

      #region === properties ===

      /// <summary>
      /// InitialListBoxWidth
      /// </summary>
      private int InitialListBoxWidth { get; set; }

      #endregion

      #region === functions ===
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="panelToDisplay"></param>
      public MasterOptionsDialog(string panelToDisplay)
      {
         InitializeComponent();
         this.Load += new System.EventHandler(this.MasterOptionsDialog_Load);

         // Captured before CheckListBoxWidth can widen the list, so this designer width is what
         // every later measurement is compared with.
         this.InitialListBoxWidth = listOfOptionForms.Width;

         // The first option is the fallback in SetInitialItem, so it is only called when the list
         // has at least one entry; otherwise the list stays empty.
         if (EuphylliaAppWrap.Instance.OptionList != null && EuphylliaAppWrap.Instance.OptionList.Count > 0)
            SetInitialItem(panelToDisplay);
      }

      /// <summary>
      /// MasterOptionsDialog_Load
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void MasterOptionsDialog_Load(object sender, EventArgs e)
      {
         // Subscriptions are made here and removed in OnFormClosed, so they last only while the
         // dialog is shown.
         EuphylliaAppWrap.Instance.KeyedOptionsChanged += this.Euphyllia_KeyedOptionsChanged_OptionsSync;
         TryHookInstrumentForRestApiOptionsRefresh();
      }

      /// <summary>
      /// Euphyllia_KeyedOptionsChanged_OptionsSync
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void Euphyllia_KeyedOptionsChanged_OptionsSync(object sender, EventArgs e)
      {
         // The event can arrive on a worker thread; list box edits must run on the UI thread, so
         // the update is queued there with BeginInvoke instead of running inline.
         if (InvokeRequired)
         {
            BeginInvoke(new System.Action(UpdateKeyControledElements));
         }
         else
            UpdateKeyControledElements();
      }

      /// <summary>
      /// Subscribes to property changes of the current instrument so the option panels
      /// are refreshed when its online or connection state changes.
      /// </summary>
      private void TryHookInstrumentForRestApiOptionsRefresh()
      {
         // Removing the previous subscription first means calling this twice never leaves two
         // handlers on one instrument.
         if (_instrumentPropChangedSink != null)
         {
            _instrumentPropChangedSink.PropertyChanged -= Instrument_PropertyChanged_RestApiOptionsRefresh;
            _instrumentPropChangedSink = null;
         }

         // An instrument that does not implement INotifyPropertyChanged leaves nothing hooked, and
         // only option-key events trigger refreshes.
         if (EuphylliaAppWrap.Instance.Instrument is INotifyPropertyChanged inpc)
         {
            _instrumentPropChangedSink = inpc;
            inpc.PropertyChanged += Instrument_PropertyChanged_RestApiOptionsRefresh;
         }
      }

      private void Instrument_PropertyChanged_RestApiOptionsRefresh(object sender, PropertyChangedEventArgs e)
      {
         // Only the three connection-related names pass; a null name, which by the
         // INotifyPropertyChanged convention means all properties changed, also passes.
         if (e.PropertyName != null
            && e.PropertyName != "IsOnline"
            && e.PropertyName != "IsConnected"
            && e.PropertyName != "ConnectionState")
         {
            return;
         }

         if (InvokeRequired)
         {
            BeginInvoke(new System.Action(UpdateKeyControledElements));
         }
         else
            UpdateKeyControledElements();
      }

      /// <summary>
      /// AddForm
      /// </summary>
      /// <param name="formToAdd"></param>
      private void AddForm(Panel formToAdd)
      {
         // Dock Fill makes the panel take the whole content area, so docking supersedes the
         // location and anchor set before it.
         formToAdd.Location = new Point(0, 0);
         formToAdd.Anchor = (AnchorStyles.Top | AnchorStyles.Left);
         formToAdd.Dock = DockStyle.Fill;
         panelDynamicContent.Controls.Add(formToAdd);

         // A panel may be added to the controls again after removal, but it is listed here only
         // once.
         if (!_formsAdded.Contains(formToAdd))
            _formsAdded.Add(formToAdd);
      }

      /// <summary>
      /// RemoveAddedForms
      /// </summary>
      private void RemoveAddedForms()
      {
         // Only detaches the panels; they are not disposed here.
         foreach (Panel tmp in _formsAdded)
            panelDynamicContent.Controls.Remove(tmp);
      }

      /// <summary>
      /// CurrentView
      /// </summary>
      private Panel CurrentView
      {
         get
         {
            return _currentView;
         }

         set
         {
            // Assigning the panel already shown does nothing, so Initialize is not repeated for
            // it.
            if (!Object.Equals(_currentView, value))
            {
               if (_currentView != null)
               { _currentView.Visible = false; }
               _currentView = value;
               // A panel not yet in the content area is added and recorded in _formsAdded.
               if (!panelDynamicContent.Controls.Contains(_currentView))
               {
                  AddForm(_currentView);
               }
               // Initialize runs each time a different panel becomes current, including panels
               // shown before, and hands the dialog to the panel.
               if (value is IMercuryOptionsPanel)
                  (value as IMercuryOptionsPanel).Initialize(this);

               _currentView.Visible = true;
            }
         }
      }

      /// <summary>
      /// SetInitialItem
      /// </summary>
      /// <param name="panelName"></param>
      private void SetInitialItem(string panelName)
      {
         // Finds the first sub-entry whose own object or whose OptionForm is an IOptionsPanel with
         // the requested PanelName; the search stops at the first match across all groups.
         IOptionItem parentOption = null;
         IOptionSubForm option = null;

         foreach (IOptionItem opt in EuphylliaAppWrap.Instance.OptionList)
         {
            foreach (IOptionSubForm subForm in opt.OptionItems)
            {
               if (subForm == null)
               { continue; }

               if ((subForm.OptionForm is CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel
                  && (subForm.OptionForm as CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel).PanelName == panelName)
                  || (subForm is CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel && (subForm as CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel).PanelName == panelName))
               {
                  parentOption = opt;
                  option = subForm;
                  break;
               }
            }
            if (parentOption != null)
            { break; }
         }
         // With no match, for example an unknown name, the first option group is expanded with no
         // specific child requested.
         if (parentOption != null && option != null)
            ExpandMasterItem(parentOption, option);
         else
            ExpandMasterItem(EuphylliaAppWrap.Instance.OptionList[0], null);
      }

      /// <summary>
      /// ExpandMasterItem
      /// </summary>
      /// <param name="itemToShow"></param>
      /// <param name="panelRequested"></param>
      private void ExpandMasterItem(IOptionItem itemToShow, IOptionSubForm panelRequested)
      {
         // Rebuilds the list from scratch on every call, so the rows and _listReferences start
         // empty together.
         int optionIndex = -1;
         _listReferences.Clear();
         listOfOptionForms.ClearSelected();
         listOfOptionForms.Items.Clear();
         // Reset because the guardian row's old position does not apply to the rebuilt list; a
         // later removal records a fresh one.
         _guardianFormIndex = -1;

         // Width is measured across the full option list, including groups filtered out below.
         CheckListBoxWidth();

         // Null entries are skipped, and groups not available offline are listed only while the
         // instrument reports online.
         IEnumerable<IOptionItem> options =
            from oi in EuphylliaAppWrap.Instance.OptionList
            where oi != null && (oi.AvailableOffline || EuphylliaAppWrap.Instance.Instrument.IsOnline)
            select oi;

         foreach (IOptionItem oi in options)
         {
            /*
             * Master/Parent option
             */
            listOfOptionForms.Items.Add(oi.Title);
            // Taken after the master row is added, so it is the index of the row just after it,
            // which is the group's first child when the group is expanded; a master added as the
            // third row gives Count 3, and row 3 is its first child.
            int index = listOfOptionForms.Items.Count;
            _listReferences.Add(oi);

            /*
             * Expanded child options
             */
            if (itemToShow == oi)
            {
               foreach (IOptionSubForm subOption in oi.OptionItems)
               {
                  if (subOption == null)
                  { continue; }
                  // Child rows carry a three-space prefix, and UpdateKeyControledElements uses the
                  // same prefix to find the guardian row by text.
                  listOfOptionForms.Items.Add("   " + subOption.ComboListString);
                  _listReferences.Add(subOption);
               }
            }

            // Runs on every pass of the loop while the expanded group is a TRIOSOptionsGroup, so
            // the guardian row is checked against the rows added so far.
            if (itemToShow is TRIOSOptionsGroup)
               UpdateKeyControledElements();

            //will be -1 until the panel we ask for is found
            if (optionIndex == -1 && itemToShow == oi)
               optionIndex = panelRequested == null ? index : _listReferences.FindIndex(x => x == panelRequested);

         }

         // Setting the selection raises SelectedIndexChanged, which shows the chosen child's
         // panel; -1 leaves no row selected.
         listOfOptionForms.SelectedIndex = optionIndex;
      }

      /// <summary>
      /// CheckListBoxWidth
      /// </summary>
      private void CheckListBoxWidth()
      {
         // Measures each master title and each indented child string in the form font and keeps
         // the widest.
         float max = 0;
         using (Graphics g = this.CreateGraphics())
         {
            foreach (CalroVex.Utils.IOptionItem opt in EuphylliaAppWrap.Instance.OptionList)
            {
               if (opt == null)
               { continue; }
               SizeF size = g.MeasureString(opt.Title, this.Font);
               if (size.Width > max)
               { max = size.Width; }
               foreach (IOptionSubForm subOption in opt.OptionItems)
               {
                  if (subOption == null)
                  { continue; }
                  size = g.MeasureString("   " + subOption.ComboListString, this.Font);
                  if (size.Width > max)
                  { max = size.Width; }
               }
            }
         }
         // Adds 20 pixels of padding, then widens only if the result beats the initial width; a
         // widest string of 183.4 becomes 203.4 and sets the width to 204. The list is never
         // narrowed here.
         max += 20;
         if (max > this.InitialListBoxWidth)
         {
            listOfOptionForms.Width = (int)Math.Ceiling(max);
         }
      }

      /// <summary>
      /// listBox1_SelectedIndexChanged
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
      {
         // Guards against -1 when the selection is cleared and against rows beyond the reference
         // list.
         if (listOfOptionForms.SelectedIndex < _listReferences.Count
            && listOfOptionForms.SelectedIndex >= 0)
         {
            // Clicking a master row re-expands the list around that group, which clears and resets
            // the selection from within this same handler.
            if (_listReferences[listOfOptionForms.SelectedIndex] is IOptionItem)
            {
               //this is a parent/master
               ExpandMasterItem(_listReferences[listOfOptionForms.SelectedIndex] as IOptionItem, null);
            }
            else if (_listReferences[listOfOptionForms.SelectedIndex] is IOptionSubForm)
            {
               //this is a child
               IOptionSubForm child = _listReferences[listOfOptionForms.SelectedIndex] as IOptionSubForm;
               Panel chform = child.OptionForm;
               if (child != null && chform != null && !chform.IsDisposed)
               {
                  // Header picture and text come from the sub-entry, and then its panel becomes
                  // the visible view.
                  pictureHeader.Image = child.PictureHeader;
                  labelHeader.Text = child.LabelHeader;
                  this.CurrentView = chform;
                  // Without the instrument options setting, the user can view panels but they are
                  // disabled, except GenericOptionsSubForm panels, which stay enabled.
                  if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.InstrumentOptionsAvailableSetting)
                  && !(child is GenericOptionsSubForm))
                     child.OptionForm.Enabled = false;
               }
            }
         }
      }

      /// <summary>
      /// OK_Button_Click
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OK_Button_Click(object sender, EventArgs e)
      {
         // pi and si end up holding the first group and sub-entry whose panel did not save.
         IOptionItem pi = null;
         IOptionSubForm si = null;

         foreach (CalroVex.Utils.IOptionItem opt in EuphylliaAppWrap.Instance.OptionList)
         {
            foreach (IOptionSubForm subForm in opt.OptionItems)
            {
               // Every panel is asked to save, even after one has failed, so the panels that can
               // save still do.
               if (subForm?.OptionForm is CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel prefPanel)
               {
                  if (!prefPanel.SaveDataChanges(si == null)      // Only prompt if we didn't prompt prior
                        && si == null)
                  {
                     pi = opt;
                     si = subForm;
                  }
               }
            }
         }

         // On any failure the list is reopened on the failing panel and DialogResult stays unset,
         // so the dialog stays open; otherwise setting DialogResult closes the modal dialog.
         if (si != null)
         {
            ExpandMasterItem(pi, si);
         }
         else
         {
            DialogResult = DialogResult.OK;
         }
      }

      /// <summary>
      /// CreateBottomRadialPath
      /// </summary>
      /// <param name="rectangle"></param>
      /// <returns></returns>
      private static GraphicsPath CreateBottomRadialPath(Rectangle rectangle)
      {
         // Builds an ellipse 1.7 times as wide and 2.3 times as tall as the rectangle, centred
         // horizontally on it with its centre on the bottom edge; for a 100 by 20 rectangle at the
         // origin it spans X -35, Y -3, width 170, height 46, centred at (50, 20).
         var path = new GraphicsPath();
         RectangleF r = rectangle;
         r.X -= r.Width * 0.35f;
         r.Y -= r.Height * 0.15f;
         r.Width *= 1.7f;
         r.Height *= 2.3f;
         path.AddEllipse(r);
         path.CloseFigure();
         return path;
      }

      /// <summary>
      /// CreateRoundRectangle
      /// </summary>
      /// <param name="rectangle"></param>
      /// <param name="radius"></param>
      /// <returns></returns>
      private static GraphicsPath CreateRoundRectangle(Rectangle rectangle, int radius)
      {
         // Traces a closed rounded rectangle clockwise from the top-left corner, each corner an
         // arc with a diameter twice the radius, joined by straight edges; radius 4 gives 8-pixel
         // corner boxes.
         var path = new GraphicsPath();
         int left = rectangle.Left;
         int top = rectangle.Top;
         int width = rectangle.Width;
         int height = rectangle.Height;
         int d = radius << 1;

         path.AddArc(left, top, d, d, 180, 90);
         path.AddLine(left + radius, top, left + width - radius, top);
         path.AddArc(left + width - d, top, d, d, 270, 90);
         path.AddLine(left + width, top + radius, left + width, top + height - radius);
         path.AddArc(left + width - d, top + height - d, d, d, 0, 90);
         path.AddLine(left + width - radius, top + height, left + radius, top + height);
         path.AddArc(left, top + height - d, d, d, 90, 90);
         path.AddLine(left, top + height - radius, left, top + radius);

         path.CloseFigure();
         return path;
      }

      /// <summary>
      /// CreateTopRoundRectangle
      /// </summary>
      /// <param name="rectangle"></param>
      /// <param name="radius"></param>
      /// <returns></returns>
      private static GraphicsPath CreateTopRoundRectangle(Rectangle rectangle, int radius)
      {
         // Same outline as CreateRoundRectangle, but only the two top corners are rounded and the
         // bottom edge runs square from right to left.
         var path = new GraphicsPath();
         int left = rectangle.Left;
         int top = rectangle.Top;
         int width = rectangle.Width;
         int height = rectangle.Height;
         int d = radius << 1;

         path.AddArc(left, top, d, d, 180, 90);
         path.AddLine(left + radius, top, left + width - radius, top);
         path.AddArc(left + width - d, top, d, d, 270, 90);
         path.AddLine(left + width, top + radius, left + width, top + height);
         path.AddLine(left + width, top + height, left, top + height);
         path.AddLine(left, top + height, left, top + radius);
         path.CloseFigure();
         return path;
      }

      /// <summary>
      /// DrawGlassSelector
      /// </summary>
      /// <param name="g"></param>
      /// <param name="rectangle"></param>
      /// <param name="hovered"></param>
      /// <param name="masterNode"></param>
      private void DrawGlassSelector(Graphics g, Rectangle rectangle, bool hovered, bool masterNode)
      {
         // Fixed local flags: with these values the radial fill depends only on hovered, and the
         // highlight keeps full strength.
         bool selected = false;
         bool outer = false;
         bool inner = true;
         // The default colours are used for the cached selected image; the hover set and the
         // master-row set replace them.
         Color color1 = Color.FromArgb(100, SystemColors.WindowFrame);
         Color borderColor1 = Color.DarkOrange;
         Color gradColor2 = Color.FromArgb(255, 141, 189, 255);
         Color gradColor3 = Color.White;
         Color borderColor2 = Color.FromArgb(50, SystemColors.Window);

         float hoverAlphaMul = 0;

         if (hovered)
         {
            color1 = Color.LightYellow;
            borderColor1 = Color.PapayaWhip;
            gradColor2 = Color.FromArgb(255, 141, 189, 255);
            gradColor3 = Color.White;
            borderColor2 = Color.FromArgb(100, Color.Orange);
         }
         else if (masterNode)
         {
            color1 = Color.FromArgb(100, SystemColors.HotTrack);
            borderColor1 = Color.FromArgb(100, SystemColors.ControlLight);
            gradColor2 = Color.FromArgb(255, 141, 189, 255);
            gradColor3 = Color.White;
            borderColor2 = Color.PapayaWhip;
            hoverAlphaMul = 0;
         }

         // Antialiasing is switched on for the rounded paths, and the previous mode is restored at
         // the end so text drawn afterwards on the same Graphics is unaffected.
         var prevMode = g.SmoothingMode;
         g.SmoothingMode = SmoothingMode.AntiAlias;
         // Shrinking by one pixel keeps the right and bottom strokes of the one-pixel pen inside
         // the bitmap.
         var r2 = rectangle;
         r2.Width--;
         r2.Height--;

         // Draw border
         using (GraphicsPath p = CreateRoundRectangle(r2, 4))
         {
            using (Pen pen = new Pen(color1))
            {
               g.DrawPath(pen, p);
            }
         }

         // The fill sits one pixel inside the outer border on every side.
         r2.X++;
         r2.Y++;
         r2.Width -= 2;
         r2.Height -= 2;

         // r3 is the top half of the inner rectangle and is used for the highlight band.
         var r3 = r2;
         r3.Height >>= 1;
         using (GraphicsPath p = CreateRoundRectangle(r2, 2))
         {
            using (Brush brush = new SolidBrush(Color.FromArgb(200, borderColor1)))
            {
               g.FillPath(brush, p);
            }
         }

         if ((hovered || outer) && !selected)
         {
            // Fill radial
            using (GraphicsPath p = CreateRoundRectangle(r2, 2))
            {
               // Clipping to the rounded inner shape keeps the oversized ellipse from painting
               // outside the button, and the clip is reset afterwards.
               g.SetClip(p, CombineMode.Intersect);
               using (GraphicsPath path = CreateBottomRadialPath(r2))
               {
                  using (var pthGrBrush = new PathGradientBrush(path))
                  {
                     // Centre alpha is 178 scaled by hoverAlphaMul and rounded, so a multiplier of
                     // 1 gives 178; the colour fades to fully transparent at the ellipse edge.
                     int aa = (int)(178 * hoverAlphaMul + 0.5f);
                     RectangleF bounds = path.GetBounds();
                     pthGrBrush.CenterPoint = new PointF((bounds.Left + bounds.Right) / 2, (bounds.Top + bounds.Bottom) / 2);
                     pthGrBrush.CenterColor = Color.FromArgb(aa, gradColor2);
                     pthGrBrush.SurroundColors = new Color[] { Color.FromArgb(0, gradColor2) };
                     g.FillPath(pthGrBrush, path);
                  }
               }
               g.ResetClip();
            }
         }

         if (r3.Width > 0 && r3.Height > 0)
         {
            // Bottom half highlight
            r3.Height++;
            using (GraphicsPath pth = CreateTopRoundRectangle(r3, 2))
            {
               // The gradient rectangle is one pixel taller than the path it fills.
               r3.Height++;
               // The highlight fades downward from alpha 153 to 51, a third of it; when reduced,
               // 153 becomes 61.
               int a = 153;
               if (selected || !inner)
               { a = (int)(0.4f * a + 0.5f); }
               using (Brush brh = new LinearGradientBrush(r3, Color.FromArgb(a, gradColor3), Color.FromArgb(a / 3, gradColor3), LinearGradientMode.Vertical))
               {
                  g.FillPath(brh, pth);
               }
            }

            r3.Height -= 2;
         }

         // Border
         using (GraphicsPath p = CreateRoundRectangle(r2, 3))
         {
            using (Pen pen = new Pen(borderColor2))
            {
               g.DrawPath(pen, p);
            }
         }
         g.SmoothingMode = prevMode;
      }

      /// <summary>
      /// listBox1_MouseLeave
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void listBox1_MouseLeave(object sender, EventArgs e)
      {
         // Refreshes only when a row was highlighted, which avoids a repaint on every leave.
         if (_mouseOverItem != -1)
         {
            _mouseOverItem = -1;
            listOfOptionForms.Refresh();
         }
      }

      /// <summary>
      /// listBox1_MouseMove
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void listBox1_MouseMove(object sender, MouseEventArgs e)
      {
         // Finds the row under the pointer from its Y position; a row height of 16 and Y 40 give
         // row 2. Positions below the last row are clamped to it, and an empty list gives -1.
         var i = e.Y / listOfOptionForms.ItemHeight;
         if (i >= listOfOptionForms.Items.Count)
            i = listOfOptionForms.Items.Count - 1;
         // Repaints only when the hovered row changes.
         if (i != _mouseOverItem)
         {
            _mouseOverItem = i;
            listOfOptionForms.Refresh();
         }
      }

      /// <summary>
      /// OnDrawItem
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnDrawItem(object sender, DrawItemEventArgs e)
      {
         // Skips empty rectangles and the -1 index the list box passes when it has no items.
         if (e.Bounds.Height <= 0 || e.Bounds.Width <= 0 || e.Index < 0)
         {
            return;
         }

         // The scratch bitmap is recreated only when the row height changes.
         if (_buffer == null || _buffer.Height != e.Bounds.Height)
         {  _buffer?.Dispose(); _buffer = new Bitmap(e.Bounds.Width, e.Bounds.Height); }
         Graphics g = Graphics.FromImage(_buffer);

         // The hover and selected images are drawn once per row height and then copied for each
         // row, rather than redrawing the glass effect every time.
         if (_selectedButton == null || _selectedButton.Height != e.Bounds.Height)
         {
            _selectedButton?.Dispose();
            _hoverOverButton?.Dispose();
            _selectedButton = new Bitmap(e.Bounds.Width, e.Bounds.Height);
            _hoverOverButton = new Bitmap(e.Bounds.Width, e.Bounds.Height);
            using (Graphics hg = Graphics.FromImage(_hoverOverButton))
               DrawGlassSelector(hg, new Rectangle(0, 0, _hoverOverButton.Width, _hoverOverButton.Height), true, false);
            using (Graphics sg = Graphics.FromImage(_selectedButton))
               DrawGlassSelector(sg, new Rectangle(0, 0, _selectedButton.Width, _selectedButton.Height), false, false);
         }

         string text = listOfOptionForms.Items[e.Index].ToString();
         SizeF size = e.Graphics.MeasureString(text, e.Font);
         // Each row is composed off-screen as the window background, a glass button for master
         // rows, the selected or hover overlay and then the text, and the finished bitmap is
         // copied to the row bounds in one draw.
         g.FillRectangle(SystemBrushes.Window, new RectangleF(0, 0, e.Bounds.Width, e.Bounds.Height));
         // The count check keeps a row without a matching reference from being treated as a
         // master.
         if (_listReferences.Count > e.Index
            && _listReferences[e.Index] is IOptionItem)
         {
            Rectangle masterRect = new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height);
            masterRect.Inflate(-2, -2);
            DrawGlassSelector(g, masterRect, false, true);
         }

         // Selection takes precedence over hover.
         if ((e.State & DrawItemState.Selected) != 0)
            g.DrawImage(_selectedButton, 0, 0);
         else if (_mouseOverItem == e.Index)
            g.DrawImage(_hoverOverButton, 0, 0);

         // Text is vertically centred: for a 20-pixel row and 13-pixel text, it starts at 10 - 6.5
         // = 3.5.
         g.DrawString(
               text,
               e.Font,
               SystemBrushes.HotTrack,
               new PointF(TextOffsetX, e.Bounds.Height / 2f - size.Height / 2f));

         e.Graphics.DrawImage(_buffer, e.Bounds.X, e.Bounds.Y);
         g.Dispose();
      }

      /// <summary>
      /// OnFormClosed
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void OnFormClosed(object sender, FormClosedEventArgs e)
      {
         // Mirrors the subscriptions from Load, so the application and instrument no longer call
         // back into the closed dialog.
         EuphylliaAppWrap.Instance.KeyedOptionsChanged -= this.Euphyllia_KeyedOptionsChanged_OptionsSync;
         if (_instrumentPropChangedSink != null)
         {
            _instrumentPropChangedSink.PropertyChanged -= Instrument_PropertyChanged_RestApiOptionsRefresh;
            _instrumentPropChangedSink = null;
         }

         //close all opened panels
         foreach (CalroVex.Utils.IOptionItem opt in EuphylliaAppWrap.Instance.OptionList)
         {
            // Every non-null sub-entry is told the dialog closed, whether or not its panel was
            // ever shown.
            foreach (IOptionSubForm subForm in opt.OptionItems)
            {
               if (subForm != null)
               {
                  subForm.DialogClosed();
               }
            }
         }
      }

      public void UpdateKeyControledElements()
      {
         // The guardian row is found by its display text, with the same three-space indent as
         // child rows.
         string guardianPanelText = "   " + Properties.Resources.OptionsDialogGuardianPanelListTitle;
         bool isEnabled = EuphylliaAppWrap.Instance.IsOptionKeysEnabled(4L);
         bool currentInList = listOfOptionForms.Items.Contains(guardianPanelText);
         // When the key is enabled and the row is absent, the guardian IsActive global setting is
         // set to true and, if a row was hidden earlier in this list, the same object goes back at
         // its recorded index.
         if (isEnabled && !currentInList)
         {
            //need to add the panel
            EuphylliaAppWrap.Instance.Guardian.GlobalSettings.ModifySetting(SettingConstants.IsActive, true);
            // After ExpandMasterItem resets the index to -1, nothing is inserted until a removal
            // records a position again.
            if (_guardianFormHolder != null && _guardianFormIndex >= 0)
            {
               _listReferences.Insert(_guardianFormIndex, _guardianFormHolder);
               listOfOptionForms.Items.Insert(_guardianFormIndex, guardianPanelText);
            }
         }
         else if (!isEnabled && currentInList)
         {
            //need to remove the panel
            _guardianFormIndex = listOfOptionForms.Items.IndexOf(guardianPanelText);
            // The index and object are stored before removal so both lists can be restored in
            // step.
            _guardianFormHolder = _listReferences[_guardianFormIndex];
            _listReferences.Remove(_guardianFormHolder);
            listOfOptionForms.Items.Remove(guardianPanelText);
         }

         // Runs on every call, whatever happened to the guardian row.
         UpdateRestApiOptionPanelIfFingerprintChanged();
         EuphylliaAppWrap.Instance.AutoPilotSettings.Refresh();
      }

      /// <summary>
      /// Refreshes the REST API options panel when the REST API option key or the
      /// listener permission has changed since the last check.
      /// </summary>
      private void UpdateRestApiOptionPanelIfFingerprintChanged()
      {
         // Two inputs form the fingerprint: whether this option key is enabled and whether the
         // HTTP listener is permitted.
         bool restApiFlag = EuphylliaAppWrap.Instance.IsOptionKeysEnabled(8589934592L);
         bool restEffective = CalroVex.Common.TriosRestApi.RestApiLicense.IsHttpListenerPermitted(CalroVex.Utils.MainApp.App);
         // The first call records a baseline and refreshes nothing.
         if (!_restApiPanelFingerprintInitialized)
         {
            _restApiPanelFingerprintInitialized = true;
            _lastRestApiKeyedForPanelRefresh = restApiFlag;
            _lastRestApiListenerPermittedForPanelRefresh = restEffective;
            return;
         }

         // Nothing changes unless at least one of the two values differs from the last check.
         if (restApiFlag == _lastRestApiKeyedForPanelRefresh
            && restEffective == _lastRestApiListenerPermittedForPanelRefresh)
         {
            return;
         }

         _lastRestApiKeyedForPanelRefresh = restApiFlag;
         _lastRestApiListenerPermittedForPanelRefresh = restEffective;

         // Only the first GenericOptionsSubForm whose PanelType equals the RestApiSettingsPanel
         // type name is reset, and the method returns after it.
         foreach (IOptionItem opt in EuphylliaAppWrap.Instance.OptionList)
         {
            foreach (IOptionSubForm subOption in opt.OptionItems)
            {
               if (subOption is GenericOptionsSubForm gosf
                  && gosf.PanelType == typeof(RestApiSettingsPanel).ToString())
               {
                  gosf.ResetCachedOptionPanel();
                  int idx = listOfOptionForms.SelectedIndex;
                  // The panel is swapped in only when that sub-entry's row is the selected one; if
                  // the form returned differs from the shown one, the CurrentView setter replaces
                  // it.
                  if (idx >= 0 && idx < _listReferences.Count && _listReferences[idx] == gosf)
                     CurrentView = gosf.OptionForm;
                  return;
               }
            }
         }
      }

      #endregion

      #region === Windows Form Designer generated code ===

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         // Option panels are detached before base.Dispose, which disposes the form's child
         // controls, so the panels are not disposed with the dialog; this runs whether disposing
         // is true or false.
         RemoveAddedForms();
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }


      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterOptionsDialog));
         this.listOfOptionForms = new System.Windows.Forms.ListBox();
         this.cancelButton = new System.Windows.Forms.Button();
         this.okButton = new System.Windows.Forms.Button();
         this.panelContent = new System.Windows.Forms.Panel();
         this.panelDynamicContent = new System.Windows.Forms.Panel();
         this.panelHeader = new System.Windows.Forms.Panel();
         this.pictureHeader = new System.Windows.Forms.PictureBox();
         this.labelHeader = new System.Windows.Forms.Label();
         this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
         this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
         this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         this.panelContent.SuspendLayout();
         this.panelHeader.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
         this.flowLayoutPanel1.SuspendLayout();
         this.flowLayoutPanel2.SuspendLayout();
         this.tableLayoutPanel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // listOfOptionForms
         // 
         resources.ApplyResources(this.listOfOptionForms, "listOfOptionForms");
         this.listOfOptionForms.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
         this.listOfOptionForms.FormattingEnabled = true;
         this.listOfOptionForms.Name = "listOfOptionForms";
         this.listOfOptionForms.SelectionMode = System.Windows.Forms.SelectionMode.One;
         this.listOfOptionForms.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawItem);
         this.listOfOptionForms.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
         this.listOfOptionForms.MouseLeave += new System.EventHandler(this.listBox1_MouseLeave);
         this.listOfOptionForms.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBox1_MouseMove);
         // 
         // cancelButton
         // 
         resources.ApplyResources(this.cancelButton, "cancelButton");
         this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.cancelButton.Name = "cancelButton";
         this.cancelButton.UseVisualStyleBackColor = true;
         // 
         // okButton
         // 
         resources.ApplyResources(this.okButton, "okButton");
         this.okButton.Name = "okButton";
         this.okButton.UseVisualStyleBackColor = true;
         this.okButton.Click += new System.EventHandler(this.OK_Button_Click);
         // 
         // panelContent
         // 
         resources.ApplyResources(this.panelContent, "panelContent");
         this.panelContent.BackColor = System.Drawing.SystemColors.Window;
         this.panelContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.panelContent.Controls.Add(this.panelDynamicContent);
         this.panelContent.Controls.Add(this.panelHeader);
         this.panelContent.Name = "panelContent";
         // 
         // panelDynamicContent
         // 
         resources.ApplyResources(this.panelDynamicContent, "panelDynamicContent");
         this.panelDynamicContent.Name = "panelDynamicContent";
         // 
         // panelHeader
         // 
         resources.ApplyResources(this.panelHeader, "panelHeader");
         this.panelHeader.BackgroundImage = global::Trios.Properties.Resources.Header;
         this.panelHeader.Controls.Add(this.pictureHeader);
         this.panelHeader.Controls.Add(this.labelHeader);
         this.panelHeader.Name = "panelHeader";
         // 
         // pictureHeader
         // 
         this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
         this.pictureHeader.Image = global::Trios.Properties.Resources.users3_preferences;
         resources.ApplyResources(this.pictureHeader, "pictureHeader");
         this.pictureHeader.Name = "pictureHeader";
         this.pictureHeader.TabStop = false;
         // 
         // labelHeader
         // 
         resources.ApplyResources(this.labelHeader, "labelHeader");
         this.labelHeader.BackColor = System.Drawing.Color.Transparent;
         this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
         this.labelHeader.Name = "labelHeader";
         // 
         // flowLayoutPanel1
         // 
         resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
         this.flowLayoutPanel1.Controls.Add(this.okButton);
         this.flowLayoutPanel1.Controls.Add(this.cancelButton);
         this.flowLayoutPanel1.Name = "flowLayoutPanel1";
         // 
         // flowLayoutPanel2
         // 
         resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
         this.flowLayoutPanel2.Controls.Add(this.listOfOptionForms);
         this.flowLayoutPanel2.Controls.Add(this.panelContent);
         this.flowLayoutPanel2.Name = "flowLayoutPanel2";
         // 
         // tableLayoutPanel1
         // 
         resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
         this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 0);
         this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
         this.tableLayoutPanel1.Name = "tableLayoutPanel1";
         // 
         // MasterOptionsDialog
         // 
         this.AcceptButton = this.okButton;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.SystemColors.Control;
         this.CancelButton = this.cancelButton;
         this.Controls.Add(this.tableLayoutPanel1);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "MasterOptionsDialog";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
         this.panelContent.ResumeLayout(false);
         this.panelContent.PerformLayout();
         this.panelHeader.ResumeLayout(false);
         this.panelHeader.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
         this.flowLayoutPanel1.ResumeLayout(false);
         this.flowLayoutPanel1.PerformLayout();
         this.flowLayoutPanel2.ResumeLayout(false);
         this.flowLayoutPanel2.PerformLayout();
         this.tableLayoutPanel1.ResumeLayout(false);
         this.tableLayoutPanel1.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
   }
}
