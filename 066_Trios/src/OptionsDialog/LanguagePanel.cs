using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using QuadaRio;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using Trios.Properties;
using CalroVex.Utils;
using UserSettings = QuadaRio.ConnectionHelper;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace Trios.OptionsDialog {
	/// <summary>
	/// Lets the user order the interface languages. The list order is the preference order, and the
	/// item at index 0 is the default that gets saved to LANG.cfg.
	/// </summary>
	public class LanguagePanel : Panel, IOptionsPanel {
		private const string MatchWindows = "ms-WIN";
		private const string EnglishUnitedStates = "en-US";
		/// <summary>
		/// Key is the row index in listLanguages and value is the culture name. Keys must stay
		/// 0..Count-1 in step with Items, because swaps and the save both index by row.
		/// </summary>
		private SortedDictionary<Int32, String> _langListDict;
		private Boolean _hasChanges;
		#region Form designer region
		[Localizable(false)]
		private const string PnlName = "TRIOSLanguages";

		private OptionsBorderBox header1;
		private Button btnDefault;
		private Button btnUp;
		private Button btnDown;
		private TableLayoutPanel tableLayoutPanel1;
		private FlowLayoutPanel flowLayoutPanel1;
		private LanguageListView listLanguages;
		private ColumnHeader colHeader;
		#region Designer variables
		
		private System.ComponentModel.IContainer components = null;
		#endregion

		public LanguagePanel() {
			InitializeComponent();
			InitializeList();
			
			
		}

		private void LoadInitialList() {
			ResourceManager resManager = new ResourceManager("Trios.Properties.Resources", 
				Assembly.GetExecutingAssembly());

			String currentLanguage = Resources.en_US;
			// If the lookup throws, currentLanguage keeps the English display name, so only
			// English is added at the top.
			try {
				currentLanguage = resManager.GetString(Thread.CurrentThread.CurrentUICulture.Name.Replace("-", "_"));
			} catch {
				// This exception is thown when a specific language has not been implemented and do not need action.
			}
		
			// Keys are handed out consecutively from 0. The current UI language goes first only
			// when it is not English, then English, then Match Windows, then any installed
			// language folders.
			Int32 startIndex = 0;
			if (Resources.en_US != currentLanguage) {
				listLanguages.Items.Add(currentLanguage);
				_langListDict.Add(startIndex++, Thread.CurrentThread.CurrentUICulture.Name);
			}
			listLanguages.Items.Add(Resources.en_US);
			_langListDict.Add(startIndex++, EnglishUnitedStates);
			listLanguages.Items.Add(Resources.MatchWindows);
			_langListDict.Add(startIndex++, MatchWindows);
			AddLanguageFolders(startIndex);
		}

		private void AddLanguageFolders(Int32 startIndex) {
			String installFolder = Path.GetDirectoryName(Application.ExecutablePath);
			// "??-??" matches five-character folder names such as "de-DE" beside the executable.
			IEnumerable<string> langFolders = Directory.EnumerateDirectories(installFolder, "??-??");
			foreach (String languageFolder in langFolders) {
				//get only the name and not the full path
				int startPos = languageFolder.LastIndexOf('\\') +1;
				string langCode = languageFolder.Substring(startPos, languageFolder.Length - startPos);
				// Test that we have a valid language name
				try {
					// An unknown culture name makes the constructor throw. The folder is then
					// reported without a dialog and skipped.
					CultureInfo item = new CultureInfo(langCode);
					// This skips cultures already listed (the current UI language, en-US) so no
					// language appears twice.
					if (!_langListDict.ContainsValue(item.Name)) {
						AddLanguageToList(item.Name, startIndex++);
					}
				} catch (Exception _ex) {
					MainAppNotify.NotifyNoDialog(NotificationLevel.Two, 15000, _ex.Message, _ex, false);
				}
			}
		}

		private void LoadAllLanguages() {
			// This restores the saved order. An entry is dropped when its language folder is gone,
			// except en-US and Match Windows, which need no folder. i renumbers the survivors so
			// keys stay contiguous.
			SortedDictionary<Int32, String> preferredLanguages = UserSettings.PreferredLanguages;
			if (preferredLanguages == null || preferredLanguages.Count == 0) {
				LoadInitialList();
			} else {
				Int32 i = 0;
				String installFolder = Path.GetDirectoryName(Application.ExecutablePath);

				foreach (KeyValuePair<Int32, String> entry in preferredLanguages) {
					try {
						if (entry.Value == MatchWindows) {
							listLanguages.Items.Add(Resources.MatchWindows);
							_langListDict.Add(i++, entry.Value);
						} else {
							CultureInfo langInfo = new CultureInfo(entry.Value);
							if (Directory.Exists(Path.Combine(installFolder, langInfo.Name))
								|| entry.Value == EnglishUnitedStates) {
								AddLanguageToList(entry.Value, i++);
							}
						}
					} catch (Exception _ex) {
						MainAppNotify.NotifyNoDialog(NotificationLevel.Two, 15000, _ex.Message, _ex, false);
					}
				}
				// Folders installed after the order was saved are appended below the saved
				// entries. Starting at Count keeps keys contiguous.
				AddLanguageFolders(_langListDict.Count);
			}
		}

		private void InitializeList() {
			listLanguages.Items.Clear();
			_langListDict = new SortedDictionary<Int32, String>();
			IHasInstrument hasInstrument = MainApp.App as IHasInstrument;
			if (hasInstrument != null) {
				IInstrument instr = hasInstrument.Instrument;
				if (instr.InstrumentType == InstrumentType.TMA_1060 ||
				    instr.InstrumentType == InstrumentType.BATTERY_1062) {
					//The TMAs do not support different languages, so add only English and break out of the function
					listLanguages.Items.Add(Resources.en_US);
					_langListDict.Add(0, EnglishUnitedStates);
				} else {
					LoadAllLanguages();
				}
			} else {
				LoadAllLanguages();
			}
		}
		
		private void AddLanguageToList(String languageCode, Int32 startIndex) {
			ResourceManager resManager = new ResourceManager("Trios.Properties.Resources", Assembly.GetExecutingAssembly());
			// Resource keys use an underscore, so "fr-FR" is looked up as "fr_FR".
			String currentLanguage = resManager.GetString(languageCode.Replace("-", "_"));
			listLanguages.Items.Add(currentLanguage);
			_langListDict.Add(startIndex, languageCode);
		}
		#endregion

		#region IOptionsPanel Members

		public string PanelName {
			get {
				return LanguagePanel.PnlName;
			}
		}

		public bool Validate() {
			return true;
		}
		
		public Boolean SaveDataChanges(Boolean allPanelsBeforeSucceeded) {
			// Nothing is prompted or written unless the order was changed. The method returns true
			// whatever the answer, so declining does not stop the other panels saving.
			if (_hasChanges) {
				DialogResult result  = TAMessageBox.Show(this, "TRIOS", Resources.Save_Language_Preference, 
					MessageBoxButtons.YesNo, MessageBoxIcon.Question, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_OptionsDialog_LanguagePanel_PromptSaveDataChanges());
				if (result == DialogResult.Yes) {
					UserSettings.PreferredLanguages = _langListDict;
					UserSettings.SaveSettings();
					String fileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
						@"CalroVex\TRIOS\Settings\LANG.cfg");
					// Only the top culture name is written, e.g. "de-DE" or "ms-WIN".
					File.WriteAllText(fileName, _langListDict[0]);
				}
			}
			return true;
		}
		#endregion

		#region Overriden list view methods
		private void listLanguages_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e) {
			e.DrawDefault = true;
		}

		private void listLanguages_DrawItem(object sender, DrawListViewItemEventArgs e) {
			// The top row is drawn by hand with the "<Default>" suffix. It is bold unless the UI
			// language is Chinese or Japanese.
			if (e.ItemIndex == 0) {
				e.DrawDefault = false;
				Boolean isSelected = (e.State & ListViewItemStates.Selected) != 0;
				if (isSelected) {
					e.Graphics.FillRectangle(Brushes.DodgerBlue, e.Bounds);
					e.DrawFocusRectangle();
				} else {
					e.Graphics.FillRectangle(Brushes.White, e.Bounds);
				}
				String fontName = listLanguages.Font.Name;
				Single fontSize = listLanguages.Font.Size;
				using(Font itemFont = new Font(fontName, fontSize, IsAsian()? FontStyle.Regular: FontStyle.Bold)) {
					e.Graphics.DrawString(String.Format("{0} <{1}>", e.Item.Text, Resources.Default), itemFont,
						isSelected ? Brushes.White : Brushes.Black, e.Bounds.X, e.Bounds.Y);
					SetListWidth(String.Format("{0} <{1}>", e.Item.Text, Resources.Default), e.ItemIndex, e.Graphics);
				}
			} else {
				e.DrawDefault = true;
				SetListWidth(e.Item.Text, e.ItemIndex, e.Graphics);
			}
		}

		/// <summary>
		/// The list is not scrollable, so it widens to the widest text plus 10 pixels and never
		/// shrinks. Row 0 is measured in bold to match how it is drawn.
		/// </summary>
		private void SetListWidth(String item, Int32 itemIndex, Graphics graphics) {
			String fontName = listLanguages.Font.Name;
			Single fontSize = listLanguages.Font.Size;
			using (Font itemFont = new Font(fontName, fontSize, (itemIndex == 0 && !IsAsian()) ? FontStyle.Bold : FontStyle.Regular)) {
				SizeF itemSize = graphics.MeasureString(item, itemFont);
				if (itemSize.Width > listLanguages.Width) {
					listLanguages.Width = (Int32)(itemSize.Width + 10);
				}
			}
		}

		/// <summary>
		/// This checks the current UI language, not the language of the row being drawn.
		/// </summary>
		private Boolean IsAsian() {
			//We want to display Russian, French and English in bold. Since most of our Asian languages do 
			//not support bold, hardcode the values by current UI language
			return IsChinese() || IsJapanese();
		}

		private Boolean IsChinese() {
			return Thread.CurrentThread.CurrentUICulture.Name == "zh-CN";
		}

		private Boolean IsJapanese() {
			return Thread.CurrentThread.CurrentUICulture.Name == "ja-JP";
		}

		private void listLanguages_SelectedIndexChanged(object sender, EventArgs e) {
			// Up and Default are disabled on the top row and Down on the bottom row. This keeps
			// SwapValues' destination index inside the list.
			btnDefault.Enabled = listLanguages.SelectedItems.Count > 0 && !listLanguages.Items[0].Selected;
			btnDown.Enabled = listLanguages.SelectedItems.Count > 0 && !listLanguages.Items[listLanguages.Items.Count - 1].Selected;
			btnUp.Enabled = listLanguages.SelectedItems.Count > 0 && !listLanguages.Items[0].Selected;
		}

		private void btnUp_Click(object sender, EventArgs e) {
			SwapValues(true);
		}

		private void btnDown_Click(object sender, EventArgs e) {
			SwapValues(false);
		}

		/// <summary>
		/// Text and dictionary entries are swapped together so key and row stay aligned. Selecting
		/// the destination moves the selection with the item, so repeated presses keep moving it.
		/// </summary>
		private void SwapValues(Boolean moveUp) {
			if (listLanguages.SelectedItems.Count == 1) {
				Int32 srcIndex = listLanguages.SelectedIndices[0];
				Int32 dstIndex = moveUp ? srcIndex - 1 : srcIndex + 1;
				String tempItem = listLanguages.SelectedItems[0].Text;
				listLanguages.Items[srcIndex].Text = listLanguages.Items[dstIndex].Text;
				listLanguages.Items[dstIndex].Text = tempItem;
				String tempString = _langListDict[srcIndex];
				_langListDict[srcIndex] = _langListDict[dstIndex];
				_langListDict[dstIndex] = tempString;
				listLanguages.Items[dstIndex].Selected = true;
				_hasChanges = true;
            }
		}

		private void btnDefault_Click(object sender, EventArgs e) {
			if (listLanguages.SelectedItems.Count == 1) {
				Int32 curIndex = listLanguages.SelectedIndices[0];
				// The row is bubbled up one swap at a time, e.g. from row 3 it takes three swaps.
				// This relies on each swap moving the selection up.
				while (curIndex > 0) {
					SwapValues(true);
					curIndex--;
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region Designer Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguagePanel));
			this.header1 = new CalroVex.Utils.OptionsBorderBox();
			this.btnDefault = new System.Windows.Forms.Button();
			this.btnUp = new System.Windows.Forms.Button();
			this.btnDown = new System.Windows.Forms.Button();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.listLanguages = new CalroVex.Utils.LanguageListView();
			this.colHeader = new System.Windows.Forms.ColumnHeader();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// header1
			// 
			resources.ApplyResources(this.header1, "header1");
			this.header1.BackColor = System.Drawing.SystemColors.Window;
			this.tableLayoutPanel1.SetColumnSpan(this.header1, 2);
			this.header1.Name = "header1";
			this.header1.TabStop = false;
			// 
			// btnDefault
			// 
			resources.ApplyResources(this.btnDefault, "btnDefault");
			this.tableLayoutPanel1.SetColumnSpan(this.btnDefault, 2);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.UseVisualStyleBackColor = true;
			this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
			// 
			// btnUp
			// 
			resources.ApplyResources(this.btnUp, "btnUp");
			this.btnUp.Image = global::Trios.Properties.Resources.up;
			this.btnUp.Name = "btnUp";
			this.btnUp.UseVisualStyleBackColor = true;
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// btnDown
			// 
			resources.ApplyResources(this.btnDown, "btnDown");
			this.btnDown.Image = global::Trios.Properties.Resources.down;
			this.btnDown.Name = "btnDown";
			this.btnDown.UseVisualStyleBackColor = true;
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.header1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnDefault, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.listLanguages, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.btnUp);
			this.flowLayoutPanel1.Controls.Add(this.btnDown);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// listLanguages
			// 
			resources.ApplyResources(this.listLanguages, "listLanguages");
			this.listLanguages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listLanguages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colHeader});
			this.listLanguages.FullRowSelect = true;
			this.listLanguages.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listLanguages.MultiSelect = false;
			this.listLanguages.Name = "listLanguages";
			this.listLanguages.OwnerDraw = true;
			this.listLanguages.Scrollable = false;
			this.listLanguages.ShowGroups = false;
			this.listLanguages.UseCompatibleStateImageBehavior = false;
			this.listLanguages.View = System.Windows.Forms.View.Details;
			this.listLanguages.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.listLanguages_DrawColumnHeader);
			this.listLanguages.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listLanguages_DrawItem);
			this.listLanguages.SelectedIndexChanged += new System.EventHandler(this.listLanguages_SelectedIndexChanged);
			// 
			// colHeader
			// 
			resources.ApplyResources(this.colHeader, "colHeader");
			// 
			// LanguagePanel
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "LanguagePanel";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
        #endregion
    }
}
