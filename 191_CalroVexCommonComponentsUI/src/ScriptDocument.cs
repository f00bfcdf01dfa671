/*
 * Holds a Blockly script whose XML content is read from and written to a single file, and can
 * bundle it into a zip package. LoadFromFile or the constructor sets up the Blockly view, and the
 * BlocklySettings view then carries the XML between the browser tab and disk. DoStartUp and
 * DoCleanUp mirror each other: one disables the browser and optionally the wider UI, the other
 * restores both. CreateArchive copies each file the script refers to into a temporary folder,
 * rewrites those references to "%PKG%/name", writes the script beside them and zips the folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using CalroVex.Utils;
using CefSharp;
using CalroVex.CommonComponents.ApplicationSupport;
using System.Drawing;
using CalroVex.Common.VisualMethodBuilder.Properties;
using CefSharp.WinForms;
using CefSharp.WinForms.Internals;

namespace CalroVex.CommonComponents.UI
{
	public class ScriptDocument : ScriptDocBase
	{
		internal static class IOHelper
		{
			public const string SignatureGzip = "1F-8B-08";
			public const string SignatureZip =  "50-4B-03-04";

			/// <summary>
			/// Returns true only when the first signatureSize bytes match expectedSignature; a file
			/// shorter than signatureSize returns false without reading.
			/// </summary>
			public static bool CheckSignature(string filepath, int signatureSize, string expectedSignature)
			{
				if (string.IsNullOrEmpty(filepath))
					throw new ArgumentException("Must specify a filepath");

				if (string.IsNullOrEmpty(expectedSignature))
					throw new ArgumentException("Must specify a value for the expected file signature");

				using (var fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					//file is too short
					if (fs.Length < signatureSize)
						return false;

					byte[] signature = new byte[signatureSize];
					int bytesNeeded = signatureSize;
					int index = 0;

					// Stream.Read may return fewer bytes than asked, so reading repeats until the
					// buffer is full.
					while (bytesNeeded > 0)
					{
						var read = fs.Read(signature, index, bytesNeeded);
						bytesNeeded -= read;
						index += read;
					}

					// BitConverter.ToString gives uppercase hex pairs joined by hyphens, so
					// expectedSignature must use that form with exactly signatureSize pairs, as
					// the constants above do.
					string actualSignature = BitConverter.ToString(signature);

					if (actualSignature == expectedSignature)
						return true;

					return false;
				}
			}
		}


		private const string ScriptFileExtension = ".tpy";
		public static string FileExtension { get { return ScriptFileExtension; } }

		/// <summary>
		/// The whole file text becomes the Blockly content, and MustSaveAs is cleared so a later
		/// Save writes back to the same path.
		/// </summary>
		public static ScriptDocument LoadFromFile(string fileName)
		{
			var doc = new ScriptDocument(fileName);

			string blocklysource = File.ReadAllText(fileName);

			doc.BlocklySettings.BlocklyContent = blocklysource;
			doc.BlocklySettings.FileLoaded = true;
			doc.MustSaveAs = false;

			return doc;
		}

		public static string FileDialogFilter { get { return Resources.BlocklyDocFilter; } }

		public ScriptDocument(string filename = null)
			: base()
		{
			SetId(Guid.NewGuid());
			ScriptType = ScriptDocumentType.Blockly;

			// The folder is created on demand so NewFileName can place an unnamed document there.
			string docFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\CalroVex\TRIOS\AutoPilot";
			if (!Directory.Exists(docFolder))
				Directory.CreateDirectory(docFolder);

			FileName = filename ?? NewFileName(docFolder); 
			IsBlockly = true;

            // This must run before BlocklySettings is touched below, because that getter throws
            // when no Blockly view exists.
            AddDefaultViews();

			BlocklySettings.ReadOnly = false;
			Dirty = false;
        }

		protected override void DoCleanUp()
		{
			// Undoes the ScriptDisableUI command that DoStartUp sends under the same flag.
			if (ScriptDocMgr.DisableUI)
			{
				var mi = new MenuItemWrapper("ScriptEnableUI");
				MainApp.App.InvokeForUI(new Action(() => ApplicationHelper.CommandConsumer.HandleCmd(mi)));
			}

			toggleBlocklyTabReadonly(false);
			base.DoCleanUp();

		}

		protected override void DoStartUp()
		{

			// Commands run on the UI thread through InvokeForUI, and ScriptDisableUI only goes out
			// when ScriptDocMgr.DisableUI is set.
			var mi = new MenuItemWrapper("ScriptRibbon");
            MainApp.App.InvokeForUI(new Action(() => ApplicationHelper.CommandConsumer.HandleCmd(mi)));

			if (ScriptDocMgr.DisableUI)
			{
				mi = new MenuItemWrapper("ScriptDisableUI");
                MainApp.App.InvokeForUI(new Action(() => ApplicationHelper.CommandConsumer.HandleCmd(mi)));
			}

			// Disables the Blockly browser so the script cannot be edited while running; DoCleanUp
			// turns it back on.
			toggleBlocklyTabReadonly(true);
			base.DoStartUp();
		}



		protected override void Dispose(bool isDisposing)
		{
			base.Dispose(isDisposing);
		}


        private void toggleBlocklyTabReadonly(bool bReadOnly)
        {
            // The browser is a UI control, so its Enabled flag is set on the UI thread.
            MainApp.App.InvokeForUI(new Action(() =>
            {
                BlocklyView._browser.Enabled = !bReadOnly;

            }));
        }


		private Dictionary<string, string> PackageIndex { get; set; }

		private void WriteSource(string source, string tofilepath)
		{
			// The content goes to a file named "script", with no extension, inside the package
			// folder.
			File.WriteAllText(tofilepath+ @"\script",source);
		}
		/// <summary>
		/// Handles a mutation element whose browseselection attribute holds a file path, following
		/// the same renaming and copying steps as the field loop in CreateArchive.
		/// </summary>
		private void fixupMorphElement(XElement element, Dictionary<string, string> filenameCheck, string tempDirectory)
		{
			Console.WriteLine(element);
			string filePath = element.Attribute("browseselection").Value;
			string fileName = Path.GetFileName(filePath);
				
			//track content check
			if (filenameCheck.ContainsKey(fileName))
			{
				//duplicate filename associated with another file path
				if (filenameCheck[fileName] != filePath) 
				{
					var original = Path.GetFileNameWithoutExtension(fileName);
					var extension = Path.GetExtension(fileName);

					var count = 0;
					// A name already taken by another path gets a counter, e.g. "a.txt" becomes
					// "a(1).txt", then "a(2).txt" if that is also taken.
					fileName = String.Format("{0}({2}){1}", original, extension,++count);
					while (filenameCheck.ContainsKey(fileName))
					{
						fileName = String.Format("{0}({2}){1}", original, extension, ++count);
					}
					filenameCheck[fileName] = filePath;
				}
			}
			else
			{				
				filenameCheck[fileName] = filePath;
			}

			//collect file to archive
			if (File.Exists(filePath))
			{
				// Copies each package name once; the attribute is rewritten only when the source
				// file exists, otherwise the original path is kept.
				if (!File.Exists(tempDirectory + @"\" + fileName))
				{
					File.Copy(filePath, tempDirectory + @"\" + fileName);
				}
				element.Attribute("browseselection").SetValue("%PKG%/" + fileName);
			}
		}

		private void CreateArchive(string sourcePath)
		{
			// Saving first makes BlocklySettings.BlocklyContent match the tab before it is parsed.
			if (Dirty)
				Save();

			// Create a unique temp directory
			var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(path);
			try
			{
			Console.WriteLine(path);

			XElement source = XElement.Parse(this.BlocklySettings.BlocklyContent);
			var fileElements = source.Descendants().Where(n=>n.Name.LocalName == "field" && n.Attribute("name").Value=="FILEPATH");
			var muts = source.Descendants().Where(n => n.Name.LocalName == "mutation" );
			// The text of these fields is treated as a possible file path.
			var morphElements = source.Descendants().Where(n => n.Name.LocalName == "field" && (n.Attribute("name").Value == "NAME"|| n.Attribute("name").Value == "FILEPATH" || n.Attribute("name").Value == "AUDIO_NAME"  || n.Attribute("name").Value == "VIDEO_NAME" || n.Attribute("name").Value == "TEXT"));

			var filenameCheck = new Dictionary<string, string>();

			foreach (var fileElement in muts)
			{
				Console.WriteLine(fileElement.Name);
				if (fileElement.Attribute("browseselection") != null)
				{
					Console.WriteLine(fileElement.Attribute("browseselection").Value);
					fixupMorphElement( fileElement, filenameCheck, path);
				}
			}

			foreach (var fileElement in morphElements)
			{ 
				Console.WriteLine(fileElement);
				string filePath = fileElement.Value;
				// Free text in fields such as TEXT may hold characters that cannot appear in a
				// path; those values are skipped before Path.GetFileName.
				if (filePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
					continue;
				string fileName = Path.GetFileName(filePath);
				//track content check
				if (filenameCheck.ContainsKey(fileName))
				{
					//duplicate filename associated with another file path
					if (filenameCheck[fileName] != filePath)
					{
						var original = Path.GetFileNameWithoutExtension(fileName);
						var extension = Path.GetExtension(fileName);

						var count = 0;
						fileName = String.Format("{0}({2}){1}", original, extension, ++count);
						while (filenameCheck.ContainsKey(fileName))
						{
							fileName = String.Format("{0}({2}){1}", original, extension, ++count);
						}
						filenameCheck[fileName] = filePath;
					}
				}
				else
				{
					filenameCheck[fileName] = filePath;
				}

				//collect file to archive
				if (File.Exists(filePath))
				{
					if (!File.Exists(path + @"\" + fileName))
					{
						File.Copy(filePath, path + @"\" + fileName);
					}
					fileElement.SetValue("%PKG%/" + fileName);
				}
			}

			// The rewritten XML is written unformatted, the same single-line form used as Blockly
			// content.
			WriteSource(source.ToString(SaveOptions.DisableFormatting), path);

			// Errors from naming and zipping are shown in a message box, while errors in the copy
			// steps above reach the caller; either way the finally block removes the temp folder.
			try
			{
				//path to the trios package 
				var directoryPath = Path.GetDirectoryName(FileName);
				var fileName = Path.GetFileNameWithoutExtension(FileName);

				//generate a new file name and eliminate potential mismatch in file dialogs
				var newFileName = GenerateNewFileName(directoryPath, fileName, PackageDocument.FileExtension);

				//request the file name
				newFileName = PackageDocument.QueryPackageName(newFileName);

				//zip the package if the user provided a valid name
				if (newFileName != string.Empty)
				{
					//delete file if already exists
					if (File.Exists(newFileName))
						File.Delete(newFileName);

					//zip the file
					ZipFile.CreateFromDirectory(path, newFileName);

					//ensure that the zip signature is valid
					bool valid = IOHelper.CheckSignature(newFileName, 4, ScriptDocument.IOHelper.SignatureZip);
				}
			}
			catch (Exception ex)
			{
				TAMessageBox.Show(ex.Message, "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Error, "");
			}
			}
			finally
			{
				// This runs whether or not any step above throws, so the temp directory is removed.
				Directory.Delete(path,true);
			}
		}

		public override bool TweakMenuItem(MenuItemWrapper mi)
		{
			// Shares the key lock with HandleCmd so menu state and command handling do not
			// interleave.
			lock (key)
			{
				bool handled = true;
				switch (mi.MenuCmd)
				{
					case "ScriptExportPyFile":
						// Each command is enabled exactly when it is visible, and its visibility
						// comes from the ScriptDocMgr flags; other commands go to the base class.
						mi.Visible = ScriptDocMgr.ShowPython;  
						mi.Enabled = mi.Visible;
						break;
					case "ScriptCreatePackage":
						mi.Visible = ScriptDocMgr.ShowArchives;
						mi.Enabled = mi.Visible;
						break;
					case "ScriptExportPackage":
						mi.Visible = ScriptDocMgr.ShowArchives;
						mi.Enabled = mi.Visible;
						break;
					case "ScriptShowPython":
						mi.Visible = ScriptDocMgr.ShowPython;
						mi.Enabled = mi.Visible;
						break;
					default:
						handled = false;
						break;
				}

				if (!handled)
					handled = base.TweakMenuItem(mi);

				return handled;

			}

		}

		public override bool CanRemoveView(IAppViewSettings view)
		{
			// Only Python views can be removed; the Blockly view has to remain for BlocklySettings
			// and BlocklyView.
			if (view.Type == (int)AppViewType.Python)
				return true;
			return false;
		}

        public override bool HandleCmd(MenuItemWrapper mi)
		{
			lock (key)
			{
				bool handled = true;
				switch (mi.MenuCmd)
				{
					case "ScriptCreatePackage":
						CreateArchive(this.FileName);
						break;
					case "ScriptExportPyFile":
						ExportToPythonDoc();
						break;
					case "ScriptShowPython":
						viewPythonSource();
						break;
					// This command is reported as handled without any action, so the base class
					// never receives it.
					case "ScriptExportPackage":
						break;
					default:
						handled = false;
						break;
				}

				if (!handled)
					handled = base.HandleCmd(mi);

				return handled;
			}
		}

        public override int Type => (int)AppType.Script;
        public override string DefaultFileExtension { get { return ScriptFileExtension; } }
		public override string DefaultFileName { get { return Resources.BlocklyDoc_DefaultFilename; } }

        // the blockly load event triggers when the blockly tab becomes visible,
        // so we check if the ScriptDoc is blockly, if not
        // we activate the python view instead
        private void blocklyView_OnBlocklyLoaded()
        {
			if (!this.IsBlockly)
			{
				this.ActiveView = this.GetView(typeof(PythonViewSettings));
			}
        }

        private BlocklyTab BlocklyView
        {
            get
            {
                // Returns null when the physical view is not a BlocklyTab.
                var bvs = GetView(typeof(BlocklyViewSettings));
                return bvs.PhysicalView as BlocklyTab;
            }
        }

        protected override void AddDefaultViews()
        {
            AddView(GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Blockly));

        }

        public override void RefreshViewChanged()
        {
        }

        public override string GeneratePythonSourceFromCurrentUIState()
        {
            // Pending edits are saved before Python is generated from the tab.
            if (Dirty)
                Save();
            return BlocklyView.GeneratePythonSourceFromCurrentUIState();
        }

        public override void CreateDefaultViews()
        {
            AddDefaultViews();

        }

        public override System.Drawing.Image Image16 { get { return Resources.VisualMethodBuilder16; } }

		public override bool Save(object o = null)
		{
			bool retVal = false;
			// The tab's current content is pulled in first, so both paths below start from the
			// latest edits.
			BlocklySettings.UpdateFromBlocklyTab();
			if (ScriptDocBase.IsReadOnly(this))
				this.MustSaveAs = true;
			else
			{

				try
				{
					System.IO.File.WriteAllText(base.FileName, BlocklySettings.BlocklyContent);
					Dirty = false;
					this.MustSaveAs = false;
					retVal = true;
				}
				catch (Exception)
				{
				}
			}

            return retVal;
		}

		private BlocklyViewSettings BlocklySettings
		{
			get
			{
				// Returns the first Blockly view settings found among the views and throws when
				// none exists.
				foreach (var view in base.Views)
				{
					if (view is BlocklyViewSettings)
						return view as BlocklyViewSettings;
				}

				throw new ApplicationException("Missing BlocklyViewSettings");
			}
		}

        public bool Close()
        {
			// Forwards to the base Close and returns its result.
			return base.Close();
        }

    }

}
