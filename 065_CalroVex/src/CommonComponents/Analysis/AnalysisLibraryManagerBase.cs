/*
 * Keeps a folder of saved analysis setups, one binary file per setup, and offers them as analysis
 * model types through IAnalysisModelFactory. _models is filled lazily: the first call that runs
 * CheckInitialized creates the folder if needed and loads the files. Save, SaveAs, Delete and the
 * Models setter change files on disk and then reload the list. Create turns a stored entry back
 * into a fresh AnalysisModel by asking AnalysisManager for the original type and copying the saved
 * settings onto it. The two singleton subclasses differ only in their folder and in which include
 * flag lets them take part in model listings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Analysis;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
namespace CalroVex.CommonComponents.Analysis
{
	public abstract class AnalysisLibraryManagerBase : IAnalysisModelFactory
	{
		/// <summary>
		/// In-memory copy of the loaded entries. ReloadModels clears and refills it, and every
		/// lookup below reads it.
		/// </summary>
		private readonly List<AnalysisLibraryModel> _models = new List<AnalysisLibraryModel>();
		
		/// <summary>
		/// True once the folder exists or was created. It is set back to false when creating the
		/// folder or deleting files fails, so the next CheckInitialized tries again; while it is
		/// false, ReloadModels does nothing.
		/// </summary>
		private bool _initialized;

		public abstract string LibraryDirectory { get; }

		public abstract bool ManagerApplicable(bool includeLibrary, bool includeAutoPilot);

		public string LibraryExtension
		{
			get { return "TAAnalysisLibrary"; }
		}

		public int Count
		{
			get
			{
				CheckInitialized();
				return _models.Count;
			}
		}

		public List<string> Names
		{
			get
			{
				CheckInitialized();

				List<string> names = new List<string>();
				foreach (AnalysisLibraryModel model in _models)
				{
					names.Add(model.Name);
                }

				return names;
            }
		}

		public List<AnalysisLibraryModel> Models
		{
			// Replaces the whole library: deletes every library file, writes each given model,
			// then reloads, so the list afterwards holds what could be read back from disk rather
			// than the given objects. If deleting fails, _initialized turns false and the reload
			// is skipped.
			set
			{
                DeleteAll();
				foreach (AnalysisLibraryModel model in value)
					Save(model);

				ReloadModels();
            }
			get { CheckInitialized(); return _models; }
		}

		public void Save(AnalysisLibraryModel model)
		{
			// The file name comes from the model name, and FileMode.Create overwrites a file of
			// the same name. Errors are shown in a dialog and not rethrown, and _models is not
			// reloaded here.
			string fileName = GetFileName(model.Name);
			try
			{
                using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
				using (BinaryWriter writer = new BinaryWriter(fs))
				using (LegacyTriFileFormatWriter legacyWriter = new LegacyTriFileFormatWriter(writer, true))
				{
					model.Write(legacyWriter, "SaveBlankInputData", null, null);
				}
            }
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 40010, string.Format(Properties.Resources.AnalysisLibraryModelFailedtoSave, LibraryDirectory), ex, true, false);
			}
		}

		public bool SaveAs(AnalysisModel model)
		{
			CheckParameter.ForNull(model);
			CheckInitialized();

			string baseName = model.Name;
			if (model.IsLibraryDefinition)
			{
				// For a model made from a library entry, the default name is built from the
				// definition found by its type name.
				baseName = AnalysisManager.Instance.GetDefinitionByTypeName(model.TypeName).Name;
            }

			DialogResult res;
			string name, notes;
			bool fixedLmits, fixedVariables;
			bool retry;
			using (DialogWrapper<AnalysisLibraryNameForm> nameForm = DialogWrapper.CreateFromForm(new AnalysisLibraryNameForm()))
			{
				// Repeats only when the chosen name already has a file and the user declines to
				// replace it; any result other than OK ends the loop without writing.
				do
				{
					retry = false;

					(res, (name, notes, fixedLmits, fixedVariables)) = nameForm.ShowDialog(MainApp.App.MainForm, 
						frm =>
					{
						frm.LibraryName = string.Format(Properties.Resources.AnalysisLibrary_DefaultNameFormat, baseName);
						frm.LibraryNotes = string.Empty;
						frm.FixedLimits = true;
					},
						(result, dlg) => (dlg.LibraryName, dlg.LibraryNotes, dlg.FixedLimits, dlg.FixedVariables),
						() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().CommonComponents_AnalysisLibraryManagerBase_GetDefaultToUse(string.Format(Properties.Resources.AnalysisLibrary_DefaultNameFormat, baseName)));

					if (res == DialogResult.OK)
					{
						string fileName = GetFileName(name);
						if (File.Exists(fileName))
						{
							// Answering No sets retry so the name dialog opens again; Yes lets the
							// existing file be overwritten.
							retry = TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.AnalysisLibrary_NameAlreadyExistsTitle, string.Format(Properties.Resources.AnalysisLibrary_NameAlreadyExists, name), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
								() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Analysis_ModalDialogDefaultResultProvider>().CommonComponents_Analysis_GetAnalysisLibrary_NameAlreadyExistsConfirmation()) == DialogResult.No;
                        }

						if (!retry)
						{
							string fixedLimitsDescription = string.Empty;
							if (fixedLmits)
							{
								Variable temp = VariablesManager.Instance.FindVariable(VariableConstants.SignificantFigures1);
								if (temp != null)
								{
									// Joins the first and last limit values, indices 0 and
									// XCursorCount - 1, formatted with that variable's settings;
									// for example limits 30 and 250 give "30 - 250" under a plain
									// format. The text stays empty when the variable is not found.
									fixedLimitsDescription = $"{temp.Format(model.Step.GetParameter(AnalysisParameterType.LimitValue, 0), (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null)} - {temp.Format(model.Step.GetParameter(AnalysisParameterType.LimitValue, model.XCursorCount - 1), (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null)}";
                                }
                            }

							// The caller's model itself is renamed, described and given a new
							// random TypeId; CanCreate and Create later find the entry by this id.
							model.Name = name;
							model.Description = notes;
							model.TypeId = Guid.NewGuid();
							// Variable ids are stored only when fixed variables was chosen;
							// otherwise null is passed and the entry's list stays empty.
							AnalysisLibraryModel temporaryModel = new AnalysisLibraryModel(name, notes, fixedLmits, fixedLimitsDescription, fixedVariables, fixedVariables ? model.AnalysedVariables : null, model);
							try
							{
								using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
								using (BinaryWriter writer = new BinaryWriter(fs))
								using (LegacyTriFileFormatWriter legacyWriter = new LegacyTriFileFormatWriter(writer, true))
								{
									temporaryModel.Write(legacyWriter, "SaveBlankInputData", null, null);
								}
                            }
							catch (Exception ex)
							{
								MainAppNotify.NotifyDialog(NotificationLevel.Error, 40010, string.Format(Properties.Resources.AnalysisLibraryModelFailedtoSave, LibraryDirectory), ex, true, false);
							}
						}
					}
				} while (retry);

				// Runs after the loop whether or not a file was written.
				ReloadModels();

				return true;
			}
		}

		/// <summary>
		/// Scans every entry without stopping, so with duplicate ids the last match wins; returns
		/// false when none match.
		/// </summary>
		public bool IsFixedLimits(Guid modelId)
		{
			CheckInitialized();

			bool temp = false;
			foreach (AnalysisLibraryModel model in _models)
			{
				if (model.Model.TypeId == modelId)
				{
					temp = model.FixedLimits;
				}
			}

			return temp;
		}

		/// <summary>
		/// Same scan as IsFixedLimits: the last match wins, and the result is an empty string when
		/// no entry matches.
		/// </summary>
		public string FixedLimitsDescription(Guid modelId)
		{
			CheckInitialized();

			string temp = String.Empty;
			foreach (AnalysisLibraryModel model in _models)
			{
				if (model.Model.TypeId == modelId)
				{
					temp = model.FixedLimitsDescription;
				}
			}

			return temp;
		}

		/// <summary>
		/// Runs Initialize only while _initialized is false, so a start that failed is retried on
		/// the next call.
		/// </summary>
		private void CheckInitialized()
		{
			if (!_initialized)
				Initialize();
		}

		private void Initialize()
		{
			// Set before ReloadModels is reached, because ReloadModels only works while the flag
			// is true.
			_initialized = true;
			if (!Directory.Exists(LibraryDirectory))
			{
				try
				{
					Directory.CreateDirectory(LibraryDirectory);
				}
				catch(Exception ex)
				{
					MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 40011, string.Format(Properties.Resources.FailedToCreateAnalysisLibraryDirectory, LibraryDirectory), ex);
					// Clearing the flag skips loading now and makes the next CheckInitialized
					// retry.
					_initialized = false;
				}
			}

			if (_initialized)
			{
				ReloadModels();
			}
		}

		private void DeleteAll()
		{
			try
			{
				// Only files with the library extension are removed; other files in the folder
				// stay.
				IEnumerable<string> files = Directory.EnumerateFiles(LibraryDirectory, $"*.{LibraryExtension}");
				foreach (string file in files)
					File.Delete(file);
			}
			catch(Exception ex)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 40012, string.Format(Properties.Resources.FailedToDeleteAnalysisLibraryFiles, LibraryDirectory), ex);
				// Leaves the flag false, so the reload in the Models setter is skipped.
				_initialized = false;
			}
		}

		/// <summary>
		/// Rebuilds _models from disk. Files that fail to read are left out, as are entries whose
		/// original type is in AnalysisManager's KineticsComboboxAnalysisModels unless at least one
		/// of the two checked options is enabled.
		/// </summary>
		public void ReloadModels()
		{
			if (_initialized)
			{
				// Cleared before enumerating, so an entry whose file was deleted disappears from
				// the list.
				_models.Clear();

				IEnumerable<string> files = Directory.EnumerateFiles(LibraryDirectory, $"*.{LibraryExtension}");
				foreach (string file in files)
				{
					AnalysisLibraryModel model = Load(file);
					if(model != null)
					{
						Guid originalTypeId = model.Model.OriginalTypeId;

						if ((AnalysisManager.Instance.KineticsComboboxAnalysisModels.Contains(originalTypeId) && !AnalysisManager.Instance.IsOptionEnabled(8L)) && !AnalysisManager.Instance.IsOptionEnabled(65536L))
						{
							continue;
						}

						_models.Add(model);
					}
				}
			}
		}

		/// <summary>
		/// Returns null both when reading throws, which is reported without a dialog, and when the
		/// entry's own Read reports failure, since ok stays false in either case.
		/// </summary>
		private AnalysisLibraryModel Load(string fileName)
		{
			CheckParameter.ForNullOrEmpty(fileName);

			bool ok = false;
			AnalysisLibraryModel model = null;
			try
			{
				using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
				using (BinaryReader reader = new BinaryReader(fs))
				{
					model = new AnalysisLibraryModel(reader, out ok);
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 40013, string.Format(Properties.Resources.AnalysisLibraryModelFailedToLoad, fileName), ex);
			}

			return ok ? model : null;
		}

		/// <summary>
		/// Maps each entry to its model definition. It does not initialize, so it returns whatever
		/// _models holds at the time.
		/// </summary>
		private List<AnalysisModelDefinition> GetDefinitions()
		{
			List<AnalysisModelDefinition> definitions = new List<AnalysisModelDefinition>();
			foreach (AnalysisLibraryModel model in _models)
			{
				definitions.Add(model.Model.ModelDefinition);
			}

			return definitions;
		}

		/// <summary>
		/// Removes characters that are invalid in file names, so two names differing only in such
		/// characters map to the same file. LibraryDirectory has to end with a separator, as it is
		/// joined by plain concatenation.
		/// </summary>
		/// <summary>
		/// Deletes the library setup of the given name and reloads the library.
		/// </summary>
		public void Delete(string modelName)
		{
			// The name goes through the same character stripping as Save, so any name that maps to
			// the same file deletes it. A missing file is ignored, and the list is reloaded in
			// both cases.
			string fileName = GetFileName(modelName);
			if (File.Exists(fileName))
			{
				File.Delete(fileName);
			}
			ReloadModels();
		}

		private string GetFileName(string modelName)
		{

			// Example: "Tg: run/2" loses ':' and '/' and becomes "Tg run2", giving
			// LibraryDirectory + "Tg run2.TAAnalysisLibrary".
			string tempName = Path.GetInvalidFileNameChars().Aggregate(modelName, (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), string.Empty));

			tempName = $"{LibraryDirectory}{tempName}.{LibraryExtension}";
			return tempName;
		}

		/// <summary>
		/// True when any loaded entry has this TypeId.
		/// </summary>
		public bool CanCreate(Guid typeId)
		{
			CheckInitialized();

			bool retVal = false;
			foreach (AnalysisLibraryModel model in _models)
			{
				if (model.Model.TypeId == typeId)
					retVal = true;
			}

			return retVal;
		}

		/// <summary>
		/// Returns null when no entry has this TypeId. Limits are copied only for fixed-limit
		/// entries and the required variables replaced only for fixed-variable entries; otherwise
		/// the new model keeps what AnalysisManager.Create gave it.
		/// </summary>
		public AnalysisModel Create(Guid typeId)
		{
			CheckInitialized();

			AnalysisModel analysisModel = null;
			foreach (AnalysisLibraryModel model in _models)
			{
				if (model.Model.TypeId == typeId)
				{
                    analysisModel = AnalysisManager.Instance.Create(model.Model.OriginalTypeId);
					analysisModel.Name = model.Model.Name;
					analysisModel.Description = model.Model.Description;
					analysisModel.TypeId = typeId;
					analysisModel.PointCalculations.CopyFrom(model.Model.PointCalculations);
					analysisModel.InputParameters.CopyFrom(model.Model.InputParameters);
					if (model.FixedLimits)
					{
						analysisModel.LimitParameters.CopyFrom(model.Model.LimitParameters);
                    }

					if (model.FixedVariables)
					{
						analysisModel.OverrideRequiredInputVariables(model.Variables);
                    }

					analysisModel.Parameters.CopyFrom(model.Model.Parameters);
					analysisModel.Appearance.CopyFrom(model.Model.Appearance);
					analysisModel.LabelVisibility.CopyFrom(model.Model.LabelVisibility);
					analysisModel.PassFailDefinitions.CopyFrom(model.Model.PassFailDefinitions);
				}
			}

			return analysisModel;
		}

		/// <summary>
		/// Returns ids, with matching names in the same order through names. Both lists are empty
		/// when ManagerApplicable is false, and hidden definitions and those rejected by
		/// IsApplicableTo are skipped.
		/// </summary>
		public List<Guid> AvailableModels(int instrumentRange, int instrumentType, int procedureType, int rampType, bool includeNormal, bool includeLibrary, bool includeUserDefined, bool includeAutoPilot, out List<string> names)
		{
			CheckInitialized();

			List<Guid> modelIds = new List<Guid>();
			names = new List<string>();
			if (ManagerApplicable(includeLibrary, includeAutoPilot))
			{
				List<AnalysisModelDefinition> definitions = GetDefinitions();
				foreach (AnalysisModelDefinition model in definitions)
				{
					if (!model.Visible)
					{
						continue;
					}

					if (model.IsApplicableTo(instrumentRange, instrumentType, procedureType, rampType))
					{
						modelIds.Add(model.TypeId);
						names.Add(model.Name);
					}
				}
			}

			return modelIds;
		}

		/// <summary>
		/// A definition fits only when every non-empty required variable id, after GetEquivalent
		/// maps it against the given ids, is in variableIds. Because the loop also requires
		/// includeLibrary, the auto-pilot manager returns nothing here unless includeLibrary is
		/// true as well.
		/// </summary>
		public List<Guid> AvailableModels(List<Guid> variableIds, bool includeNormal, bool includeLibrary, bool includeUserDefined, bool includeAutoPilot, out List<string> names)
		{
			CheckInitialized();

			List<Guid> modelIds = new List<Guid>();
			names = new List<string>();
			if (ManagerApplicable(includeLibrary, includeAutoPilot))
			{
				List<AnalysisModelDefinition> definitions = GetDefinitions();
				foreach (AnalysisModelDefinition model in definitions)
				{
					if (!model.Visible || !includeLibrary) continue;

					List<AnalysisVariables> list = model.RequiredInputVariables();
					bool fit = true;
					foreach (AnalysisVariables analysisVariables in list)
					{
						foreach (Guid var in analysisVariables.Items)
						{
							if (var == Guid.Empty) continue;
							if (!variableIds.Contains(VariablesManager.Instance.GetEquivalent(var, variableIds)))
							{
								// fit is only ever cleared, never set back, so one missing
								// variable rejects the definition.
								fit = false;
							}
						}
					}

					if (fit)
					{
						modelIds.Add(model.TypeId);
						names.Add(model.Name);
					}
				}
			}

			return modelIds;
		}

		/// <summary>
		/// Hidden definitions are found too, and the result is an empty string when no definition
		/// has the id. No initializing happens first.
		/// </summary>
		public string GetModelName(Guid modelId)
		{
			List<AnalysisModelDefinition> definitions = GetDefinitions();
			AnalysisModelDefinition found = definitions.Find(x => x.TypeId == modelId);
			if (found != null)
			{
				return found.Name;
			}

			return "";
		}

		/// <summary>
		/// Returns only definitions flagged as library definitions whose original type matches,
		/// hidden ones included.
		/// </summary>
		public List<Guid> GetLibraryModels(Guid modelOriginalTypeId)
		{
			List<Guid> modelIds = new List<Guid>();
			List<AnalysisModelDefinition> definitions = GetDefinitions();
			foreach (AnalysisModelDefinition model in definitions)
			{
				if (model.IsLibraryDefinition && model.OriginalTypeId == modelOriginalTypeId)
				{
					modelIds.Add(model.TypeId);
				}
			}
			return modelIds;
		}

		/// <summary>
		/// Keeps visible definitions whose TypeId is in the list, in library order rather than the
		/// order of definitionIds.
		/// </summary>
		public List<AnalysisModelDefinition> GetDefinitions(List<Guid> definitionIds)
		{
			CheckInitialized();

			List<AnalysisModelDefinition> models = new List<AnalysisModelDefinition>();
			List<AnalysisModelDefinition> definitions = GetDefinitions();
			foreach (AnalysisModelDefinition model in definitions)
			{
				if (!model.Visible)
				{
					continue;
				}

				if (definitionIds.Contains(model.TypeId))
					models.Add(model);
			}

			return models;
		}

		/// <summary>
		/// Case-insensitive invariant match on the type name. Hidden definitions are skipped, the
		/// last match wins, and the result is null when none match.
		/// </summary>
		public AnalysisModelDefinition GetDefinitionByTypeName(string definitionName)
		{
			CheckInitialized();

			AnalysisModelDefinition temp = null;
			List<AnalysisModelDefinition> definitions = GetDefinitions();
			foreach (AnalysisModelDefinition model in definitions)
			{
				if (!model.Visible)
				{
					continue;
				}

				if (string.Compare(definitionName, model.TypeName, true, CultureInfo.InvariantCulture) == 0)
					temp = model;
			}

			return temp;
		}

		/// <summary>
		/// Same matching as GetDefinitionByTypeName but on Name; allowInvisible lets hidden
		/// definitions match too.
		/// </summary>
		public AnalysisModelDefinition GetDefinitionByName(string definitionName, bool allowInvisible = false)
		{
			CheckInitialized();

			AnalysisModelDefinition temp = null;
			List<AnalysisModelDefinition> definitions = GetDefinitions();
			foreach (AnalysisModelDefinition model in definitions)
			{
				if (!model.Visible && !allowInvisible)
				{
					continue;
				}

				if (string.Compare(definitionName, model.Name, true, CultureInfo.InvariantCulture) == 0)
					temp = model;
			}

			return temp;
		}

		public List<string> AllModelNames
		{
			get
			{
				// Takes each loaded entry's definition name, hidden ones included, without
				// initializing first.
				List<string> modelNames = new List<string>();
				List<AnalysisModelDefinition> definitions = GetDefinitions();
				foreach (AnalysisModelDefinition model in definitions)
				{
					modelNames.Add(model.Name);
				}
				return modelNames;
			}
		}

		public List<string> IAModelNames
		{
			// Always a new empty list.
			get { return new List<string>(); }
		}

	}

	public class AnalysisLibraryManager : AnalysisLibraryManagerBase
	{
		#region Singleton backing fields

		/// <summary>
		/// Created when the class is first used; the private constructor keeps this the only
		/// instance.
		/// </summary>
		private static readonly AnalysisLibraryManager _instance = new AnalysisLibraryManager();

		#endregion Singleton backing fields


		private AnalysisLibraryManager()
		{
		}

		#region Properties

		public static AnalysisLibraryManager Instance
		{
			get { return _instance; }
		}

		public override string LibraryDirectory
		{
			// Recomputed from the preferences on each read; the trailing separator is needed
			// because GetFileName joins by concatenation.
			get { return MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, Path.Combine("Analysis", "Analysis Library\\")); }
		}

		public override bool ManagerApplicable(bool includeLibrary, bool includeAutoPilot)
		{
			// Takes part in model listings only when library models are asked for.
			return includeLibrary;
		}

		#endregion Properties
	}

	/// <summary>
	/// The library of analyses saved for auto-pilot runs; it is kept apart from the user's
	/// analysis library and offered only when auto-pilot models are asked for.
	/// </summary>
	public class AnalysisLibraryManagerAutoPilot : AnalysisLibraryManagerBase
	{
		private static readonly AnalysisLibraryManagerAutoPilot _instance = new AnalysisLibraryManagerAutoPilot();

		private AnalysisLibraryManagerAutoPilot()
		{
		}

		public static AnalysisLibraryManagerAutoPilot Instance
		{
			get { return _instance; }
		}

		public override string LibraryDirectory
		{
			// Its own folder under the same Analysis path, also ending in a separator for
			// GetFileName.
			get { return MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, Path.Combine("Analysis", "AutoPilot Library\\")); }
		}

		public override bool ManagerApplicable(bool includeLibrary, bool includeAutoPilot)
		{
			return includeAutoPilot;
		}
	}
}
