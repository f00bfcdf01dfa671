using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms.Properties;
namespace CalroVex.InstrumentARComms
{
	/// <summary>
	/// A specific instance of a CommsRequest that specifically returns one or more scalars
	/// </summary>
	public class ScalarCommsRequest : CommsRequest
	{
		#region Fields

		private Guid[] _scalarIds = null;
		private List<ValueStorageType> _storageTypes = null;
		private List<ScalarBucket> _scalars = new List<ScalarBucket>();

		private double _factor = 1.0;
		private bool _dataReceived = false;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructs ScalarCommsRequest specifying the command and an optional factor.
		/// The factor will act as a multiplier to data received locally
		/// before that data is stored to the scalar bucket
		/// </summary>
		/// <param name="commandToSend">The command to send</param>
		/// <param name="requestFlags">The flags to send</param>
		/// <param name="instrument">The Ar instrument to send against</param>
		/// <param name="factor">The optional factor</param>
		public ScalarCommsRequest([Localizable(false)] string commandToSend, CommsRequestFlags requestFlags,
			ArInstrumentBase instrument, double factor = 1.0)
			: base(commandToSend, requestFlags, instrument)
		{
			this._factor = factor;
		}

		/// <summary>
		/// Constructs ScalarCommsRequest specifying a scalarId and a scalar. The scalarId specifies
		/// the specific scalar measurement item for which we need data. Additionally,
		/// a factor is supplied that will act as a multiplier to data received locally
		/// before that data is stored to the scalar bucket
		/// </summary>
		/// <param name="commandToSend">The command to send</param>
		/// <param name="requestFlags">The flags to send</param>
		/// <param name="instrument">The Ar instrument to send against</param>
		/// <param name="scalarId">The scalar id to store this data under</param>
		/// <param name="scalarBucket">The scalar bucket storage object that will hold the data</param>
		/// <param name="factor">The factor to use when setting the scalar value</param>
		public ScalarCommsRequest([Localizable(false)] string commandToSend, CommsRequestFlags requestFlags,
			ArInstrumentBase instrument, Guid scalarId, ScalarBucket scalarBucket, double factor = 1.0)
			: base(commandToSend, requestFlags, instrument)
		{
			this.AddScalars(scalarBucket);
			this.ScalarId = scalarId;
			this._factor = factor;
		}

		/// <summary>
		/// Constructs ScalarCommsRequest specifying an array of scalarIds and a scalar bucket. The scalarIds specify
		/// the specific scalar measurement items for which we need data.
		/// </summary>
		/// <param name="commandToSend">The command to send</param>
		/// <param name="requestFlags">The flags to send</param>
		/// <param name="instrument">The Ar instrument to send against</param>
		/// <param name="scalarIds">The scalar id to store this data under</param>
		/// <param name="scalarBucket">The scalar bucket storage object that will hold the data</param>
		public ScalarCommsRequest([Localizable(false)] string commandToSend, CommsRequestFlags requestFlags,
			ArInstrumentBase instrument, Guid[] scalarIds, ScalarBucket scalarBucket)
			: base(commandToSend, requestFlags, instrument)
		{
			this.AddScalars(scalarBucket);
			this.ScalarIds = scalarIds;
		}

		/// <summary>
		/// Create a ScalarCommsRequest ready to send commands without specifying them in the
		/// constructor
		/// </summary>
		/// <param name="instrument">The instrument to send the commands to</param>
		public ScalarCommsRequest(ArInstrumentBase instrument)
			: base(instrument)
		{
		}

		/// <summary>
		/// This constructor will only be called when initializing a Scalar Request from XML
		/// - XML initialization just uses property setters to re-establish settings the comms request,
		/// xml does not initialize using any constructor
		/// </summary>
		protected ScalarCommsRequest()
		{

		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets/sets the scalar id to retrieve the data for
		/// </summary>
		public Guid ScalarId
		{
			// Only the first id is reported; with several ids set through ScalarIds the rest are
			// reachable only through that array.
			get => this._scalarIds != null ? this._scalarIds[0] : Guid.Empty;
			set
			{
				if (value == Guid.Empty)
				{
					throw new ArgumentException(Properties.Resources.ScalarCommsRequest_ScalarId_The_Scalar_Id_must_be_defined_,
						nameof(value));
				}
				// Replaces any earlier id list with a single-element array, so a later read of
				// ScalarIds returns exactly this one id.
				this._scalarIds = new Guid[1] { value };
				// Storage types are fixed only the first time both ids and a bucket are known;
				// setting ids again later does not refresh them.
				this.OnScalarIdsSet();
			}
		}
		/// <summary>
		/// Gets/sets the scalar id array to retrieve data for
		/// </summary>
		public Guid[] ScalarIds
		{
			get => this._scalarIds;
			set
			{
				// A null array is rejected here, but an empty array is accepted and leaves
				// ScalarId reading as the value at index zero.
				CheckParameter.ForNull(value, null);
				this._scalarIds = value;
				this.OnScalarIdsSet();
			}
		}

		/// <summary>
		/// Gets/sets the factor array to be applied at set time
		/// NOTE: Ordering expected to match the ScalarIds array
		/// </summary>
		public double[] Factors { get; set; }

		/// <summary>
		/// Gets/sets the scalar bucket to store the data into
		/// </summary>
		public ScalarBucket Scalars
		{
			get
			{
				// Get the list lock because all internal
				// code accesses this object using the list lock,
				// ensuring that shared data is not corrupted
				lock (this.Key)
				{
					if (this._scalars.Count > 0)
					{
						return this._scalars[0];
					}
					return null;
				}
			}
			set
			{
				// Get the list lock because all internal
				// code accesses this object using the list lock,
				// ensuring that shared data is not corrupted
				lock (this.Key)
				{
					CheckParameter.ForNull(value, null);
					// reinitialize the list allocation just in case this instance
					// Is being reused - no one has any handles to the list6 here since we have
					// this list locked
					this._scalars = new List<ScalarBucket>();
					// Add value at the first index
					this.AddScalars(value);
				}
			}
		}

		public int ScalarsCount
		{
			get => this._scalars.Count;
		}
		/// <summary>
		/// Gets flag indicating if any data was sent back
		/// </summary>
		public override bool AllDataReceived
		{
			get => _dataReceived;
		}
		/// <summary>
		/// Gets/sets off the factor to apply - this is the double value
		/// obtained from the instrument is multiplied by this factor before
		/// being set into the scalar value
		/// Setter is for initializing/reinitializing before calling request and for xml support
		/// </summary>
		public double Factor
		{
			get
			{
				return _factor;
			}
			set
			{
				_factor = value;
			}
		}

		/// <summary>
		/// Gets/sets the offset to apply when setting the returned value
		/// If factor is defined, the factor is applied before the offset
		/// </summary>
		public double Offset { get; set; }

		/// <summary>
		/// Gets the double from the scalar when ScalarId is defined
		/// </summary>
		public double DoubleValue
		{
			get
			{
				// The bucket and id checks avoid an index error when the request is not yet wired;
				// NaN then stands for an unknown value.
				if ((this._scalars.Count > 0) && (this._scalars[0] != null) && (this._scalarIds != null) && (this._scalarIds.Length > 0))
				{
					return this._scalars[0][this._scalarIds[0]].GetDouble();
				}
				return double.NaN; // Nan since Unknown
			}
		}

		/// <summary>
		/// Gets/sets a flag indicating whether the int value received with require inversion
		/// into a bool value
		/// </summary>
		public bool DoInvertValue { get; set; }

		protected List<ScalarStore> StoredValues { get; set; }
		#endregion

		#region Methods

		/// <summary>
		/// Sends a command to the instrument and handles setting the scalar data
		/// </summary>
		/// <param name="commandToSend">The command to send</param>
		/// <returns>The command error code that results from the operation</returns>
		public override ActualCommsError Request(string commandToSend)
		{
			CheckParameter.ForNullOrEmpty(commandToSend, null);
			CheckParameter.ForNull(this._scalars, null);

			// Reading ScalarId here also fails when the id array is empty, because the getter
			// indexes element zero.
			if (this.ScalarId == Guid.Empty)
			{
				throw new InvalidOperationException(Properties.Resources.ScalarCommsRequest_Request_ScalarCommsRequest___the_scalar_id_has_not_been_defined_);
			}

			// Get the list lock because all internal
			// code accesses the lists capability,
			// ensuring that shared data is not corrupted
			lock (this.Key)
			{
				// Cleared under the lock before sending so AllDataReceived reflects only this
				// request's reply.
				this._dataReceived = false;

				return base.Request(commandToSend);
			}
		}

		public bool Contains(ScalarBucket bucket)
		{
			return _scalars.Contains(bucket);
		}

		/// <summary>
		/// Will append the provided scalar bucket to the list of scalars in which the new scalar value is set.
		/// If there is already at least one other scalar in the collection, the new scalar value is initialized from the first scalar bucket.
		/// In this way, we get the cache of parameter values - data is always sent to subsequent buckets first.
		/// </summary>
		/// <param name="bucket">The bucket get add to the list of buckets to set the new value in</param>
		public void AddScalars(ScalarBucket bucket)
		{
			lock (this.Key)
			{
				// A bucket already in the list is ignored, so adding it twice never copies values
				// onto itself.
				if (!_scalars.Contains(bucket))
				{
					this._scalars.Add(bucket);
					// Every new bucket after the first is seeded from bucket zero, so all buckets
					// start with the same values for each id before the next reply.
					if (_scalars.Count > 1)
					{
						// Init penultimate with the last for any param. The new bucket is taken
						// first, as a refresh storing into it takes it before its change handlers
						// read the others; the other order deadlocked with it.
						using (Transaction.On(_scalars[_scalars.Count - 1]))
						{
							using (Transaction.On(_scalars[0]))
							{
								// This loop needs the ids to be set first; with no ids assigned
								// there is nothing to seed.
								foreach (var id in this._scalarIds ?? new Guid[0])
								{
									Scalar pen = _scalars[0][id];
									Scalar last = _scalars[_scalars.Count - 1][id];
									switch (pen.StorageType)
									{
										case ValueStorageType.String:
										{
											last.SetValue(pen.GetString());
											break;
										}
										case ValueStorageType.Double:
										{
											last.SetValue(pen.GetDouble());
											break;
										}
										case ValueStorageType.Int:
										{
											last.SetValue(pen.GetInt());
											break;
										}
										case ValueStorageType.Bool:
										{
											last.SetValue(pen.GetBool());
											break;
										}
										// Storage types outside the four handled kinds are left
										// unseeded in the new bucket.
										default:
											break;
									}
								}
							}
						}
					}
					// The first bucket added after the ids are known is what fixes the storage
					// types.
					this.OnScalarIdsSet();
				}
			}
		}
		public void RemoveScalars(ScalarBucket bucket)
		{
			lock (this.Key)
			{
				if (_scalars.Contains(bucket))
				{
					// Removing the first bucket makes the next one the seed for future AddScalars
					// calls and the source of DoubleValue.
					_scalars.Remove(bucket);
				}
			}
		}

		/// <summary>
		/// Processes the reply - in this case it handles parsing
		/// out the value that we expect to see
		/// </summary>
		/// <param name="reply">The reply received from the instrument</param>
		/// <returns>The command error code</returns>
		protected override ArCommsErrorCode ProcessReply(string reply)
		{
			ArCommsErrorCode ret = ArCommsErrorCode.None;

			// If we can't even get a reply, flag that we have indeed gotten data
			this._dataReceived = true; // Will be invalid, but data was received...
			if (string.IsNullOrEmpty(reply))
			{
				ret = ArCommsErrorCode.InvalidReply;
			}
			else
			{
				// Split based on the format of the replies as indicated by the comms protocol
				string[] replies = CommsRequest.SplitReply(reply);
				// Values are parsed before the count check, so on a length mismatch the matching
				// leading values are still stored and applied on completion.
				ret = this.StoreValuesToLocalArray(replies);
				// A reply with more or fewer parts than ids is InvalidReply, even when every part
				// that was parsed converted cleanly.
				if (this._scalarIds.Length != replies.Length)
				{
					// If the replies did not split correctly, we have invalid data
					ret = ArCommsErrorCode.InvalidReply;
				}
			}

			return ret;
		}

		/// <summary>
		/// Store values from the instrument based on the type that is expected - that type
		/// is based on the scalar type sent in
		/// </summary>
		/// <param name="replies">The string replies to process</param>
		/// <returns>Any validation error that results</returns>
		protected virtual ArCommsErrorCode StoreValuesToLocalArray(string[] replies)
		{
			ArCommsErrorCode ret = ArCommsErrorCode.None;
			// A new list per reply, so values from an earlier reply are never written again.
			this.StoredValues = new List<ScalarStore>();
			// Bounded by both lengths so a short or long reply cannot index past either array.
			for (int i = 0; i < this._scalarIds.Length && i < replies.Length; i++)
			{
				// Uses the types captured from bucket zero; ids whose storage types were never
				// fixed cannot be processed here.
				switch (this._storageTypes[i])
				{
					case ValueStorageType.String:
					{
						// Strings pass through as is
						this.StoredValues.Add(new ScalarStore()
						{
							ScalarId = this._scalarIds[i],
							Value = replies[i],
							StorageType = ValueStorageType.String
						});
						break;
					}
					case ValueStorageType.Double:
					{
						// Any error from a converted value is kept for the whole reply.
						ArCommsErrorCode doubleRet = this.StoreDoubleValueToArray(replies[i], this._scalarIds[i], i);
						if (doubleRet != ArCommsErrorCode.None) ret = doubleRet;
						break;
					}
					case ValueStorageType.Int:
					{
						ArCommsErrorCode intRet = this.StoreIntValueToArray(replies[i], this._scalarIds[i], i);
						if (intRet != ArCommsErrorCode.None) ret = intRet;
						break;
					}
					case ValueStorageType.Bool:
					{
						ArCommsErrorCode boolRet = this.StoreBoolValueToArray(replies[i], this._scalarIds[i]);
						if (boolRet != ArCommsErrorCode.None) ret = boolRet;
						break;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Store the locally held values into each of the scalar buckets
		/// </summary>
		protected virtual void StoreValuesToBucket()
		{
			// A copy is iterated so buckets can be added or removed meanwhile; the Contains check
			// skips any removed since the copy was made. The copy is taken under the list lock, as a
			// bucket added while it is made overruns it (ArgumentException on the background thread).
			List<ScalarBucket> buckets;
			lock (this.Key)
			{
				buckets = new List<ScalarBucket>(_scalars);
			}
			foreach (var bucket in buckets)
			{
				if (_scalars.Contains(bucket))
				{
					using (Transaction.On(bucket))
					{
						foreach (var sstore in this.StoredValues)
						{
							var node = bucket[sstore.ScalarId];
							switch (sstore.StorageType)
							{
								case ValueStorageType.String:
								{
									node.SetValue((string)sstore.Value);
									break;
								}
								case ValueStorageType.Double:
								{
									// The casts match the types stored during parsing; a
									// ScalarStore built with a different object type would throw
									// here.
									node.SetValue((double)sstore.Value);
									break;
								}
								case ValueStorageType.Int:
								{
									node.SetValue((int)sstore.Value);
									break;
								}
								case ValueStorageType.Bool:
								{
									node.SetValue((bool)sstore.Value);
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Convert the value as received from the instrument to the value that should be stored into
		/// the partner scalar object. This value is multiplied by the factor and the offset is added.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected virtual int GetActualIntValue(int value)
		{
			// Factor and offset are applied in full and the result is rounded, e.g. factor 2.5,
			// offset 0.7, value 10 gives round(25.7) = 26.
			return (int)Math.Round(value * this.Factor + this.Offset);
		}

		private ArCommsErrorCode GetIndexedIntValueToStore(string reply, int index, out int intValue)
		{
			if (TryParse(reply, out intValue))
			{
				intValue = (int)Math.Round(intValue * this.Factors[index] + this.Offset);
				return ArCommsErrorCode.None;
			}
			return ArCommsErrorCode.InvalidReply;
		}

		protected override void OnCompleteRequest()
		{
			// Values reach the buckets only when the request completes, not while the reply is
			// parsed.
			this.StoreValuesToBucket();
		}

		/// <summary>
		/// Process method to handle storing a boolean value that is expected
		/// </summary>
		/// <param name="reply">The value sent by the instrument to process</param>
		/// <param name="scalarId">The scalar to set it into</param>
		/// <returns>Any validation errors that should be returned</returns>
		private ArCommsErrorCode StoreBoolValueToArray(string reply, Guid scalarId)
		{
			ArCommsErrorCode ret = ArCommsErrorCode.None;

			if (TryParse(reply, out int val))
			{
				bool newVal;
				if (this.DoInvertValue)
				{
					// With inversion, 0 becomes true and any nonzero value false; without it,
					// nonzero is true.
					newVal = (val == 0);
				}
				else
				{
					newVal = (val != 0);
				}

				this.StoredValues.Add(new ScalarStore()
				{
					ScalarId = scalarId,
					Value = newVal,
					StorageType = ValueStorageType.Bool
				});
			}
			else
			{
				ret = ArCommsErrorCode.InvalidReply;
			}

			return ret;
		}

		/// <summary>
		/// Store an int received from the instrument as a set value for the partner scalar object.
		/// NOTE: No range validation is done here, the full 32bit range of an int will be accepted.
		/// It is up to the caller to appropriately validate.
		/// The value is modified by the factor and offset.
		/// </summary>
		/// <param name="reply">The string received from the comms client</param>
		/// <param name="intValue">The int value to return to the caller</param>
		/// <returns>Any validation error that results</returns>
		protected ArCommsErrorCode GetIntValueToStore(string reply, out int intValue)
		{
			ArCommsErrorCode ret = ArCommsErrorCode.None;

			if (TryParse(reply, out intValue))
			{
				// Don't Validate, since we don't know the bank to use here
				// RangeData doesn't know if we are talking to a 
				// core specific parameter or instrument specific parameter - thus bank
				// is required. Thus, validation is the responsibility of the caller
				intValue = this.GetActualIntValue(intValue);
			}
			else
			{
				ret = ArCommsErrorCode.InvalidReply;
			}

			return ret;
		}

		/// <summary>
		/// Process method to handle storing an int value that is expected
		/// </summary>
		/// <param name="reply">The value sent by the instrument to process</param>
		/// <param name="index">The index into the store array to modify with the result</param>
		/// <param name="scalarId">The scalar to set it into</param>
		/// <returns>Any validation errors that should be returned</returns>
		protected virtual ArCommsErrorCode StoreIntValueToArray(string reply, Guid scalarId, int index)
		{
			int intValue;
			ArCommsErrorCode ret = (this.Factors != null && index < this.Factors.Length)
				? this.GetIndexedIntValueToStore(reply, index, out intValue)
				: this.GetIntValueToStore(reply, out intValue);
			if (ret == ArCommsErrorCode.None)
			{
				// Nothing is stored for an unparseable int, so that id keeps its previous bucket
				// value.
				this.StoredValues.Add(new ScalarStore()
				{
					ScalarId = scalarId,
					Value = intValue,
					StorageType = ValueStorageType.Int
				});
			}
			else
				ret = ArCommsErrorCode.InvalidReply;

			return ret;
		}

		/// <summary>
		/// Process method to handle storing a double value that is expected
		/// </summary>
		/// <param name="reply">The value sent by the instrument to process</param>
		/// <param name="index">The index into the store array to modify with the result</param>
		/// <param name="scalarId">The scalar to set it into</param>
		/// <returns>Any validation errors that should be returned</returns>
		protected virtual ArCommsErrorCode StoreDoubleValueToArray(string reply, Guid scalarId, int index)
		{
			ArCommsErrorCode ret = this.GetDoubleValueToStore(reply, index, out double doubleVal);
			// Stored even when parsing fails, so that id is set to NaN rather than left unchanged.
			this.StoredValues.Add(new ScalarStore()
			{
				ScalarId = scalarId,
				Value = doubleVal,
				StorageType = ValueStorageType.Double
			});

			return ret;
		}

		/// <summary>
		/// Store a double received from the instrument as a set value for the partner scalar object.
		/// The value that is returned has the factor and offset applied.
		/// </summary>
		/// <param name="reply">The string received from the comms client</param>
		/// <param name="doubleValue">The double value to return to the caller</param>
		/// <returns>Any error that resulted</returns>
		protected ArCommsErrorCode GetDoubleValueToStore(string reply, int index, out double doubleValue)
		{
			ArCommsErrorCode ret = ArCommsErrorCode.None;
			if (TryParse(reply, out doubleValue))
			{
				// apply the factor
				if (this.Factors != null && index < this.Factors.Length)
				{
					doubleValue *= this.Factors[index];
				}
				else
				{
					doubleValue *= this.Factor;
				}
				// Apply offset afterwards
				doubleValue += this.Offset;
			}
			else
			{
				// A reply of UNKNOWN, in any case, yields NaN with no error; any other unparseable
				// text yields NaN and InvalidReply.
				if (string.Compare("UNKNOWN", reply, StringComparison.OrdinalIgnoreCase) != 0)
				{
					ret = ArCommsErrorCode.InvalidReply;
				}
				// UNKNOWN
				doubleValue = double.NaN;
			}

			return ret;
		}

		/// <summary>
		/// Determines the storage types of the scalar ids once both ids and buckets are known
		/// </summary>
		private void OnScalarIdsSet()
		{
			// Runs only once per instance, because later calls see the list already created.
			if ((this._storageTypes == null)
				&& (this._scalarIds != null) && (this._scalarIds.Length > 0)
				&& (this._scalars != null) && (this._scalars.Count > 0))
			{
				// Get the list lock because all internal
				// code accesses the lists capability,
				// ensuring that shared data is not corrupted
				lock (this.Key)
				{
					using (Transaction.On(_scalars[0]))
					{
						// Only define the "type" of storage that the scalar ids have
						// here - this is immutable, you cannot change it as the
						// request expects these specific scalars each time, and the 
						// underlying scalars must be the same value types every time
						this._storageTypes = new List<ValueStorageType>(this._scalarIds.Length);
						foreach (var scalarId in this._scalarIds)
						{
							this._storageTypes.Add(this._scalars[0][scalarId].StorageType);
						}
					}
				}
			}
		}

		#endregion
	}
}
