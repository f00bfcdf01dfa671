/*
 * Keeps a list of oscillatory maps, caches it in memory, saves it to a binary file in the
 * instrument's folder, and sends a chosen map to the instrument over its comms link. The list is
 * read from the file the first time it is needed. AddMap, FindMatchingOscillatoryMap and StoreMaps
 * share it under one lock object, and the list holds at most ten entries, dropping the oldest
 * first. Sending a map reserves the comms channel, sends an OSCMAP header and then a stiffness and
 * a damping value for each point, and releases the channel in a finally block. Map settings can
 * also be copied into results zones as scalars, and the move to the reference slot runs on its own
 * thread.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
	using System;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.IO;
	using System.Text;
	using System.Threading;

	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.General.FastSerialization;
	using CalroVex.CommonComponents.InstrumentAR.Properties;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.Common.PublicInterfaces.Utils.Enums;
	using CalroVex.InstrumentARComms;
	using CalroVex.Utils;

	#region full oscillatory map handler
	/// <summary>
	/// This class handles mapping.
	/// </summary>
	internal class FullOscillatoryMapHandler : OscillatoryMapHandler
	{
		#region construction
		public FullOscillatoryMapHandler(ArInstrument instrument) : base(instrument)
		{
		}
		#endregion construction

		#region public properties
		/// <summary>
		/// Loads the stored list if it is not cached yet, then caches an empty list if nothing was
		/// stored, so the getter never returns null. Changes made through the returned list are
		/// written to the file only when StoreMaps runs.
		/// </summary>
		public override BindingList<OscillatoryMap> Maps
		{
			get
			{
				this.LoadMaps();
				if (_maps == null)
				{
					_maps = new BindingList<OscillatoryMap>();
				}
				return _maps;
			}
		} // public override BindingList<OscillatoryMap> Maps

		public override bool SupportsOscillatoryMapping => true;

		#endregion public properties

		#region private properties
		private string MappingFileName
		{
			// StoreMaps overwrites this file and LoadMaps reads it, so both use this one fixed
			// name in the instrument's folder.
			get { return Path.Combine(this.Instrument.InstrumentPath, "AROscMaps.troscmap"); }
				
		} // private string MappingFileName
		#endregion private properties

		#region public methods
		public override ActualCommsError SendMapToInstrument(OscillatoryMap map)
		{
			// A null map means "no map", and the request becomes a clear of the map in the
			// instrument.
			if (map == null)
			{
				return ClearMapInInstrument();
			} // if (map == null)

			// The header carries the test type, constant, start and end values and the point
			// count. The per-point data follows it as separate writes.
			StringBuilder request = new StringBuilder();
			request.Append("OSCMAP ");
			CommsRequest.AppendListValueForComms((int)map.TestType, request);
			CommsRequest.AppendListValueForComms(map.ConstantValue, request);
			CommsRequest.AppendListValueForComms(map.StartValue, request);
			CommsRequest.AppendListValueForComms(map.EndValue, request);
			CommsRequest.AppendListValueForComms(map.NumberOfPoints, request);
			// A successful wait holds the channel for this method. That is why the header is sent
			// with CommsAlreadyReserved and why the finally block clears CommsInUse.
			ArCommsErrorCode available = this.Instrument.Comms.WaitCommsAvailable(true, false, this.Instrument.Comms.GetTimeoutDuration(-1));

			ActualCommsError error;
			if (available == ArCommsErrorCode.None)
			{
				try
				{
					error = this.Instrument.SendCommsRequest(request.ToString(), CommsRequestFlags.CommsAlreadyReserved | CommsRequestFlags.Log);
					if (error.IsNoError == true)
					{
						// For each point the stiffness is written, then the damping, each ending
						// in a carriage return, so three points give six writes. The first failed
						// write stops the loop and records a WriteGeneralFailure carrying the
						// value that failed.
						for (int i = 0; i < map.NumberOfPoints; i++)
						{
							string outputData = CommsRequest.FormatValueForComms(map.GetStiffness(i));
							// send input data
							if (this.Instrument.Comms.Write(outputData + "\r") == true)
							{
								// send second input data
								outputData = CommsRequest.FormatValueForComms(map.GetDamping(i));
								if (this.Instrument.Comms.Write(outputData + "\r") == false)
								{
									error = new ActualCommsError(ArCommsErrorCode.WriteGeneralFailure, outputData, "OSCMAP");
									break;
								}
							}
							else
							{
								error = new ActualCommsError(ArCommsErrorCode.WriteGeneralFailure, outputData, "OSCMAP");
								break;
							} // if got input data
						}

					}
				}
				finally
				{
					// The channel is released even if a write throws, so later requests are not
					// left waiting on it.
					this.Instrument.Comms.CommsInUse = false;
				}
				// This is set only when the channel was obtained, and a failed header or write
				// leaves it false.
				this.MappingActiveInInstrument = error.IsNoError;
			} // if instrument can talk
			else
			{
				// If the channel could not be obtained, the wait's error code is returned and
				// MappingActiveInInstrument keeps its previous value.
				error = new ActualCommsError(available, String.Empty, "OSCMAP");
			} // if instrument cant talk
			return error;
		} // public override ActualCommsError SendMapToInstrument (OscillatoryMap map)

		public override ActualCommsError ClearMapInInstrument()
		{
			// Clearing sends a zero test type with zero values and does not reserve the channel
			// first. The active flag is cleared whatever the response is.
			ActualCommsError response = this.Instrument.SendCommsRequest("OSCMAP 0 0.0 0.0 0.0 0", CommsRequestFlags.Log);
			this.MappingActiveInInstrument = false;
			return response;
		} // public override ActualCommsError ClearMapInInstrument ()

		public override void ClearMaps()
		{
			// Maps loads the stored list first, or caches an empty one when nothing was stored.
			this.Maps.Clear();
			// Writing the now-empty list overwrites the stored file, so the cleared state survives
			// a reload.
			this.StoreMaps();
		} // public override void ClearMaps ()

		public override OscillatoryMap FindMatchingOscillatoryMap(OscillatoryMap.MapTestType testType, double constantValue, double startValue, double endValue)
		{
			// Returns the first cached map that MatchingMap accepts for these settings, or null
			// when no list was stored or added.
			lock (this._key)
			{
				OscillatoryMap matchingMap = null;
				this.LoadMaps();
				if (this._maps != null)
				{
					foreach (OscillatoryMap map in this._maps)
					{
						if (map.MatchingMap(testType, constantValue, startValue, endValue, false))
						{
							matchingMap = map;
							break;
						}
					}
				}
				return matchingMap;
			}
		} // public override OscillatoryMap FindMatchingOscillatoryMap (...)

		public override void StoreMapToResults(ReadOnlyCollection<IResultsZone> results, OscillatoryMap map)
		{
			if (map != null)
			{
				IResultsZone zone;
				int count = results.Count;
				for (int index = 0; index < count; index++)
				{
					zone = results[index];
					((SuperValue)zone.ScalarPool[ARScalarIds.OscMapType]).SetNumericValue((double)map.TestType - 1);

					// For constant-amplitude maps the constant is written as a displacement and
					// start/end as frequencies; for other types the roles swap. The stored type is
					// TestType minus one.
					if (map.TestType == OscillatoryMap.MapTestType.ConstantAmplitude)
					{
						((SuperValue)zone.ScalarPool[ARScalarIds.OscMapDisplacement]).SetNumericValue(map.ConstantValue);
						((SuperValue)zone.ScalarPool[ARScalarIds.OscMapStartFrequency]).SetNumericValue(map.StartValue);
						((SuperValue)zone.ScalarPool[ARScalarIds.OscMapEndFrequency]).SetNumericValue(map.EndValue);
					}
					else
					{
						((SuperValue)zone.ScalarPool[ARScalarIds.OscMapFrequency]).SetNumericValue(map.ConstantValue);
						((SuperValue)zone.ScalarPool[ARScalarIds.OscMapStartDisplacement]).SetNumericValue(map.StartValue);
						((SuperValue)zone.ScalarPool[ARScalarIds.OscMapEndDisplacement]).SetNumericValue(map.EndValue);
					}

					((SuperValue)zone.ScalarPool[ARScalarIds.OscMapNumberOfPoints]).SetNumericValue(map.NumberOfPoints);
					((SuperValue)zone.ScalarPool[ARScalarIds.OscMapSlotNumber]).SetNumericValue(map.SlotNumber);

				} // for index == each zone
			} // if (map != null)
		} // public override void StoreMapToResults(ReadOnlyCollection<IResultsZone> results, OscillatoryMap map)

		public override void GoToReferencePosition()
		{
			// The move runs on a new thread, so the caller does not wait for the instrument.
			// Failures are shown as a dialog inside GoToReference and are not returned.
			var thread = new Thread(this.GoToReference)
			{
				Name = "AR GoToReferencePosition"
			};
			thread.Start();
		} // public override void GoToReferencePosition ()

		public override void AddMap(OscillatoryMap map)
		{
			lock (this._key)
			{
				this.LoadMaps();
				if (this._maps != null)
				{
					bool unmatched = true;
					for (int index = 0; index < this._maps.Count; index++)
					{
						OscillatoryMap tempMap = this._maps[index];
						// A map that matches an existing entry replaces it in place. Otherwise it
						// is appended, and when the list already holds MaxEntries the entry at
						// index 0 goes first. For example, with 10 stored maps an unmatched map
						// removes the oldest, and the count stays 10. Nothing is written to the
						// file here.
						if (tempMap.MatchingMap(map, true) == true)
						{
							this._maps[index] = map;
							unmatched = false;
							break;
						}
					} // for index == each map
					if (unmatched == true)
					{
						if (this._maps.Count == MaxEntries)
						{
							this._maps.RemoveAt(0);
						}
						this._maps.Add(map);
					}
				} // if (this._maps != null)
				else
				{
					// With no file and no list yet, the list starts with just this map.
					this._maps = new BindingList<OscillatoryMap>
					{
						map
					};
				}
			}
		} // public override void AddMap(OscillatoryMap map)

		public override void StoreMaps()
		{
			lock (this._key)
			{
				if (this._maps != null)
				{
					string filename = this.MappingFileName;
					// FileMode.Create truncates any existing file. Nothing is written at all when
					// the list was never loaded or created.
					using (Stream s = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
					{
						FastBinaryFormatter formatter = new FastBinaryFormatter();
						OscillatoryMap[] maps = new OscillatoryMap[this._maps.Count];
						this._maps.CopyTo(maps, 0);
						var temp = new SuperList<OscillatoryMap>( this._maps, () => new OscillatoryMap());
						formatter.FastSerialize(s, temp, null);
					} // using stream = new Filestream
				} // if (this._maps != null)
			}
		} // public override void StoreMaps()
		#endregion public methods

		#region private methods
		private void LoadMaps()
		{
			// The file is read only while nothing is cached. Once a list exists, later changes to
			// the file are not picked up, and a missing file leaves the cache null so the next
			// call checks again.
			if (this._maps == null)
			{
				string filename = this.MappingFileName;
				if (File.Exists(filename) == true)
				{
					var tempMaps = new SuperList<OscillatoryMap>(() => new OscillatoryMap());
					using (Stream s = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None))
					{
						FastBinaryFormatter formatter = new FastBinaryFormatter();
						formatter.FastDeserialize(s, tempMaps);
						this._maps = new BindingList<OscillatoryMap>(tempMaps);
					}
				} // if file exists
			} // if (this._maps == null)
		} // private void LoadMaps()

		private void GoToReference()
		{
			try
			{
				CheckParameter.ForNull(this.Instrument);				

				// Sends GOTOSLOT with the instrument's configured map slot number. Any exception,
				// including the null check failing, is reported as an error dialog.
				this.Instrument.SendNewValue("GOTOSLOT", this.Instrument.OscillatoryMapSlotNumber);				
			}
			catch (System.Exception error)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Error, 35224, Resources.GoToReferenceFailed, error);
			}
		} // private void GoToReference()
		#endregion private methods

		#region private fields
		/// <summary>
		/// The cap applied by AddMap; the oldest entry is dropped first.
		/// </summary>
		private const int MaxEntries = 10;
		private BindingList<OscillatoryMap> _maps;
		/// <summary>
		/// Guards _maps in AddMap, FindMatchingOscillatoryMap and StoreMaps.
		/// </summary>
		private readonly object _key = new object();
		#endregion private fields
	} // public class FullOscillatoryMapHandler
	#endregion full oscillatory map handler
}
