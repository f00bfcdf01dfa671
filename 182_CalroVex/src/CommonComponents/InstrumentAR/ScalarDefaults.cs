using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentARSettings;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using static CalroVex.Utils.MainApp;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>Defines a scalar default</summary>
	public struct ScalarDefault
	{
		/// <summary>default value</summary>
		public double DefaultValue;

		/// <summary>description for UI and Error messages help</summary>
		public string Description;

		/// <summary>Constructor</summary>
		public ScalarDefault(double defaultValue, string description)
		{
			DefaultValue = defaultValue;
			Description = description;
		}
	}

	/// <summary>Holds scalar defaults read from a file to use for validation on scalar change requests.</summary>
	/// <remarks>The reason to save them is so the UI for the scalar does not have to know the instrument state.
	/// This data is akin to the limits pool in that it is loaded from an external file.</remarks>
	internal class ScalarDefaults
	{
		/// <summary>Loads scalar defaults from a resource and a file.</summary>
		public void LoadScalarDefaults([Localizable(false)] string fileName)
		{
			CheckParameter.ForNullOrEmpty(fileName);
			// Embedded resource defaults are loaded first; a file of the same name next to the
			// executable is loaded after it, so its entries override.
			using (var resourceStream = InstrumentArData.Instance.GetResourceStream(fileName))
			{
				LoadScalarDefaults(resourceStream);
			}

			var path = App.Prefs.ExePath;
			var filePath = Path.Combine(path, fileName);
			// A missing file is skipped without error.
			LoadScalarDefaultFile(filePath);
		}

		/// <summary>Retrieves a defaults for a scalar otherwise returns a NaN.</summary>
		public virtual double GetDefaultScalarValue(Guid scalarId)
		{
			// NaN means no default was found, so callers must test with double.IsNaN and not with
			// ==.
			double valueToReturn = double.NaN;

			if (_scalarDefaults != null)
			{
				if (_scalarDefaults.ContainsKey(scalarId))
				{
					valueToReturn = _scalarDefaults[scalarId];
				}
			}

			return valueToReturn;
		}

		/// <summary>Loads defaults from external file</summary>
		private void LoadScalarDefaultFile(string filePath)
		{
			CheckParameter.ForNull(filePath);

			if (File.Exists(filePath))
			{
				// The shared limits pool deserializer reads the XML into a dictionary keyed by
				// Guid strings.
				var defaultsDictionary = InstrumentGeneral.LimitsPool.DeserializeXmlDocToObject<DictionarySr<string, ScalarDefault>>(filePath);
				LoadScalarDefaults(defaultsDictionary);
			}
		}

		/// <summary>Loads defaults given a stream</summary>
		private void LoadScalarDefaults(Stream stream)
		{
			// A null stream, as when no resource has that name, loads nothing.
			if (stream != null)
			{
				var defaultsDictionary = InstrumentGeneral.LimitsPool.DeserializeXmlDocToObject<DictionarySr<string, ScalarDefault>>(stream);
				LoadScalarDefaults(defaultsDictionary);
			}
		}

		/// <summary>loads defaults after they are deserialized</summary>
		private void LoadScalarDefaults(DictionarySr<string, ScalarDefault> defaultsDictionary)
		{
			if (defaultsDictionary != null)
			{
				// Created lazily, so GetDefaultScalarValue returns NaN until some source has
				// loaded entries.
				if (_scalarDefaults == null)
				{
					_scalarDefaults = new Dictionary<Guid, double>();
				}

				foreach (var key in defaultsDictionary.Keys)
				{
					try
					{
						// A key that is not a Guid is traced and skipped; the rest of the file
						// still loads.
						var scalarId = new Guid(key);

						var scalarDefault = defaultsDictionary[key];

						// A NaN default is ignored and does not overwrite a value loaded earlier.
						if (!double.IsNaN(scalarDefault.DefaultValue))
						{
							// The indexer overwrites, so the last source loaded wins for a
							// duplicate id.
							_scalarDefaults[scalarId] = scalarDefault.DefaultValue;
						}
					}
					catch (FormatException)
					{
						Trace.WriteLine("ScalarDefaults file invalid Guid " + key);
					}
				}
			}
		}

		private Dictionary<Guid, double> _scalarDefaults;
	}
}
