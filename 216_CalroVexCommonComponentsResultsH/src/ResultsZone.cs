using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Windows.Forms;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.ResultsHandler
{

	/// <summary>
	/// ResultsZone represents a continuous group of data as contained in a 
	/// results matrix. The datapoints in the matrix are of the same type. 
	/// Typically the matrix will all be acquired within the same step, but for
	/// some data types, the data from multiple steps will be concatenated to 
	/// form a single results zone.
	/// </summary>
	public partial class ResultsZone : IResultsZone, IResultsZoneMain, ICloneable, IDeepCopyableFrom, IVeryFastSerializable, IHasScalars, ITransactionable, IDisposable, IResultsZoneEx, IAttachableTo, ICommentable, IHasInstrumentEvents, IResultsMatrixCalculatorFactory, ISummaryScalars
    {
		#region IResultsZone implementation
		
		//Events manager
		public TransactedEventsManager Events
        {
            get { return _events; }
        }

		//=================================================================
		//ID
		//=================================================================
		public Guid Id
		{
			get
			{
				return _id;
			}
			set
			{
				lock (_key)
				{
					_id = value;
				}
			}
		}
		private Guid _id = Guid.NewGuid();

		//=================================================================
		//Results matrix
		//This matrix contains any displayable columns. Although it contains
		//0 points at construction, the matrix persists for the life of the
		//class instance.
		//=================================================================
		public ResultsMatrix Matrix
		{
			get
			{
				return _matrix;
			}
		}

		//=================================================================
		//File
		//=================================================================
		public ResultsFile File
		{
			get
			{
				return _resultsFile;
			}
		}

		//=================================================================
		//Name
		//=================================================================
		public string Name
		{
			get
			{
				lock (_key)
				{
					return _scalars[ScalarIds.Name].GetString();
				}
			}
			set
			{
				lock (_key)
				{
					_scalars[ScalarIds.Name].SetValue(value);
				}
				// The event is raised after the lock is released and carries the new value.
				Events.Changed(new ResultsZoneNameChangedEventArgs(value));
			}
		}

		//=================================================================
		//Procedure type
		//=================================================================
		public ProcedureType ProcedureType
		{
			get
			{
				lock (_key)
				{
					return (ProcedureType)_scalars[ScalarIds.ProcedureType].GetLong();
				}
			}
			set
			{
				lock (_key)
				{
					_scalars[ScalarIds.ProcedureType].SetValue((long)value);
				}
			}
		}

		//=================================================================
		//Ramp type
		//=================================================================
		public int RampType
		{
			get
			{
				lock (_key)
				{
					return _scalars[ScalarIds.RampType].GetInt();
				}
			}
			set
			{
				lock (_key)
				{
					_scalars[ScalarIds.RampType].SetValue(value);
				}
			}
		}

		//=================================================================
		//Step index (-1 when not set)
		//=================================================================
		public int StepIndex
		{
			get
			{
				lock (_key)
				{
					// Reading never creates the scalar and returns -1 while it is absent. The
					// setter adds it to the main bucket on the first write.
					if (_scalars.ContainsScalar(ScalarIds.ResultZoneStepIndex))
						return _scalars[ScalarIds.ResultZoneStepIndex].GetInt();
					return -1;
				}
			}
			set
			{
				lock (_key)
				{
					if (!_scalars.ContainsScalar(ScalarIds.ResultZoneStepIndex))
						_scalars.MainBucket.Add(ScalarIds.ResultZoneStepIndex);
					_scalars[ScalarIds.ResultZoneStepIndex].SetValue(value);
				}
			}
		}

		//=================================================================
		//Procedure step id
		//=================================================================
		public Guid ProcedureStepId
		{
			get
			{
				lock (_key)
				{
					return _scalars[ScalarIds.ProcedureStepId].GetGuid();
				}
			}
			set
			{
				lock (_key)
				{
					_scalars[ScalarIds.ProcedureStepId].SetValue(value);
				}
			}
		}

		//=================================================================
		//For analysis flag
		//=================================================================
		public bool ForAnalysis
		{
			get
			{
				lock (_key)
				{
					return _forAnalysis;
				}
			}
			set
			{
				lock (_key)
				{
					_forAnalysis = value;
				}
			}
		}

		//=================================================================
		//Generic calculator flag. When it changes, the matrix is reattached
		//to this zone so the right calculator factory is used.
		//=================================================================
		public bool UseGenericCalculator
		{
			get
			{
				lock (_key)
				{
					return _useGenericCalculator;
				}
			}
			set
			{
				lock (_key)
				{
					// The matrix is only reattached when the flag really changes.
					// CalculatorFactory returns either this zone or File depending on this flag.
					bool changed = value != _useGenericCalculator;
					_useGenericCalculator = value;
					if (changed)
					{
						_matrix.SetOwningZone(this);
					}
				}
			}
		}

		internal ResultsMatrix BackupMatrix
		{
			get
			{
				return _backupMatrix;
			}
		}

		public bool CanDelete
		{
			get
			{
				return _canDelete;
			}
			set
			{
				_canDelete = value;
			}
		}

		//=================================================================
		//Scalars
		//=================================================================
		public ScalarPool ScalarPool
		{
			get
			{
				lock (_key)
				{
					return _scalars;
				}
			}
		}
		
		//=================================================================
		//Comments
		//=================================================================
		public int CommentCount
		{
			get
			{
				lock (_key)
				{
					return _comments.Count;
				}
			}
		}
		public void AddComment(string text)
		{
			lock (_key)
			{
				_comments.Add(new Comment(text));
			}
		}
		public void InsertComment(int insertAt, string text)
		{
			lock (_key)
			{
				_comments.Insert(insertAt, new Comment(text));
			}
		}
		public void RemoveComment(int index)
		{
			lock (_key)
			{
				_comments.RemoveAt(index);
			}
		}
		public void RemoveAllComments()
		{
			lock (_key)
			{
				_comments.Clear();
			}
		}
		public string GetComment(int index)
		{
			lock (_key)
			{
				return _comments[index].Text;
			}
		}
		public void SetComment(int index, string text)
		{
			lock (_key)
			{
				_comments[index].Text = text;
			}
		}
		public List<string> GetComments()
		{
			lock (_key)
			{
				return _comments.Select(comment => comment.Text).ToList();
			}
		}

		//=================================================================
		//Attachments
		//=================================================================
		public int AttachmentCount
		{
			get
			{
				lock (_key)
				{
					return _attachments.Count;
				}
			}
		}
		public void AddAttachment(Attachment attachment)
		{
			lock (_key)
			{
				// Null attachments are rejected here.
				CheckParameter.ForNull(attachment, null);
				_attachments.Add(attachment);
			}
		}
		public void InsertAttachment(int insertAt, Attachment attachment)
		{
			lock (_key)
			{
				_attachments.Insert(insertAt, attachment);
			}
		}
		public void RemoveAttachment(int index)
		{
			lock (_key)
			{
				_attachments.RemoveAt(index);
			}
		}
		public void RemoveAllAttachments()
		{
			lock (_key)
			{
				_attachments.Clear();
			}
		}
		public Attachment GetAttachment(int index)
		{
			lock (_key)
			{
				return _attachments[index];
			}
		}
		public void SetAttachment(int index, Attachment attachment)
		{
			lock (_key)
			{
				_attachments[index] = attachment;
			}
		}
		public AttachmentList GetAttachments()
		{
			lock (_key)
			{
				return _attachments.GetAttachments();
			}
		}
		public AttachmentList GetAttachments(AttachmentType type)
		{
			lock (_key)
			{
				return _attachments.GetAttachments(type);
			}
		}
		public AttachmentList GetAttachments(AttachmentType type, Guid id)
		{
			lock (_key)
			{
				return _attachments.GetAttachments(type, id);
			}
		}

		//=================================================================
		//Transactions
		//=================================================================
		public int StartTransaction()
		{
			return _transactionManager.StartTransaction();
		}
		public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
		{
			return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
		}
		public int EndTransaction()
        {
			return _transactionManager.EndTransaction();
        }
        #endregion

        #region Fast Serialization
        public void FastWrite(BinaryWriter writer, object o)
		{
			lock (_key)
			{
				//Write the common header
				FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
				helper.PreWrite();

				//Write the content
				FastWriteContent(writer, o);

				//Write the common footer and update the length in the header
				helper.PostWrite();
			}
		}

        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (_key)
			{

				//Assure this is the expected object, with a version that this code
				//knows how to deal with. This ensures that the helper is created if we
				//will be able to at least skip over this object.
				FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

				//Start reading the object
				byte objectVersion;
				int objectLength;
				// When PreRead fails, the content is not read, the zone keeps its current fields,
				// and false is returned.
				bool readOK = helper.PreRead(out objectVersion, out objectLength);
				if (readOK)
				{
					//Read the content
					FastReadContent(reader, log, objectVersion, o);

					//Handle the common footer
					helper.PostRead();
				}

				//Return whether read or not
				return readOK;
			}
		}

        #endregion


        #region Dispose

        public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_scalars != null) _scalars.Dispose();
				if (_matrix != null)
				{
					_matrix.Dispose();
				}
				if (_backupMatrix != null)
				{
					_backupMatrix.Dispose();
				}
				if (_instrumentEvents != null)
				{
					_instrumentEvents.Dispose();
				}
				if(_transactionManager != null)
                {
					// The handlers are removed so that a manager supplied from outside stops
					// calling into a disposed zone.
					_transactionManager.OnStartTransaction -= OnStartTransaction;
					_transactionManager.OnEndTransaction -= OnEndTransaction;
				}
			}
		}

		#endregion

		#region Private

		private ResultsFile _resultsFile;
		private Guid _resultsFileId;

		//=====================================================================
		//Private fields
		//=====================================================================
		private readonly CommentList _comments = new CommentList();
		private readonly ResultsScalars _scalars = new ResultsScalars(ScalarBucketIdsResults.ResultsZoneScalars);
		private readonly AttachmentList _attachments = new AttachmentList();
		private readonly ResultsMatrix _matrix;
		private ResultsMatrix _backupMatrix;
		private ResultsMatrix _instrumentEvents;
        /// <summary>
        /// This is only the initial lock object. Assigning TransactionManager replaces it with the
        /// manager's Key, so the zone, its matrix and its scalars all lock on one shared object.
        /// </summary>
        private object _key = new object();
        private readonly TransactedEventsManager _events;
		private ITransactionManager _transactionManager;
		private bool _forAnalysis;
		private bool _invisible;
		private bool _useGenericCalculator;
		private bool _canDelete;

		/// <summary>
		/// The order matters here: the events manager must exist before TransactionManager is
		/// assigned, because the setter reads _events.TransactionActive, and before Name is set,
		/// because the Name setter raises Events.Changed.
		/// </summary>
		public ResultsZone()
		{
			_scalars.Owner = this;
			_matrix = new ResultsMatrix();
			_matrix.SetOwningZone(this);
            _events = new TransactedEventsManager(this);
            TransactionManager = new TransactionManager();
            Name = Resources.ResultsZoneDefaultName;
            ProcedureType = ProcedureType.Undefined;
            RampType = 0;
			ProcedureStepId = Guid.Empty;
		}

		public ResultsZone(ResultsZone source) : this()
		{
			CopyFrom(source);
		}

		public ResultsZone(ResultsZone source, bool keepMatrix) : this()
		{
			if (keepMatrix)
				CopyFrom(source);
			else
				CopyFromNoData(source);
		}

        internal ITransactionManager TransactionManager
        {
            get
            {
				lock(_key)
                {
					return _transactionManager;
                }
            }
            set
            {
				lock(_key)
                {
					 
					// A call already inside lock(_key) keeps the old lock object it captured. The
					// new key only applies to later calls. Passing null always enters this block
					// and creates a private manager. Passing the same non-null manager skips the
					// resubscription.
					if (_transactionManager != value || _transactionManager == null)
					{
						//Disconnect this zone from the transaction manager
						if (_transactionManager != null)
						{
							_transactionManager.OnStartTransaction -= OnStartTransaction;
							_transactionManager.OnEndTransaction -= OnEndTransaction;
						}

						//Use the supplied transaction manager, if any. Otherwise
						//create one that is used only for this object, since we
						//are not connected to a file, etc.
						_transactionManager = value ?? new TransactionManager();

						//Set the key for the new transaction manager, since the zone
						//and any scalars must share the object's lock for thread safety
						_key = _transactionManager.Key;

						//When a new transaction manager first comes in, the Zone must 
						//start (or end) a transaction at the zone level of the related
						//file. We do it simply based on the state of the transaction 
						//manager
						if (_transactionManager.TransactionActive)
						{
							// The zone-level events transaction is brought into line with the
							// manager's current state. Later OnStartTransaction/OnEndTransaction
							// calls then stay balanced with it.
							if (!_events.TransactionActive)
							{
								_events.StartTransaction();
							}
						}
						else
						{
							if (_events.TransactionActive)
							{
								_events.EndTransaction();
							}
						}

                        //Connect this zone to the transaction manager
                        _transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }

					//Propagate transaction manager
					_matrix.TransactionManager = _transactionManager;
					// This propagation runs even when the manager is unchanged, so the matrix,
					// scalars and events matrix always end up on the zone's current manager.
					_scalars.TransactionManager = _transactionManager;
					if (_instrumentEvents != null)
						_instrumentEvents.TransactionManager = _transactionManager;
                }
            }
        }

        private void OnStartTransaction(object sender, EventArgs args)
        {
            Events.StartTransaction();
        }

        private void OnEndTransaction(object sender, EventArgs args)
        {
            Events.EndTransaction();
        }

		public void SetOwningFile(ResultsFile resultsFile)
		{
			_resultsFile = resultsFile;
			_matrix.SetOwningZone(this);
		}

		/// <summary>
		/// Results Zone contains a reference to it's owning parent file. When a ResultsFile
		/// is an object in a DataObjectContainer, that container can move the file to new
		/// addresses. When the parent file moves, it needs to re-hook up all the 
		/// back-references. This call reestablishes that connection for a single zone
		/// </summary>
		/// <param name="resultsFile"></param>
		internal void ReinstateOwningFile(ResultsFile resultsFile)
		{
			SetOwningFile(resultsFile);
			_matrix.AddAvailableCalculatedVariables();
			_matrix.RemoveInvalidCalculatedVariables();
		}

		//Backs up all points of the zone, unless a backup already exists
		internal void PerformBackupIfNecessary()
		{
			// Only the first backup is kept. Later changes do not overwrite it, so undo returns to
			// the state before the first change.
			if (_backupMatrix == null)
			{
				BackupPoints(0, _matrix.PointCount, false);
			}
		}

		//Discards any backed up data
		public void RemoveBackup()
		{
			if (_backupMatrix != null)
			{
				_backupMatrix.Dispose();
				_backupMatrix = null;
			}
		}

		internal void ReplaceVariable(Guid oldVariableId, Guid newVariableId)
		{
			lock (_key)
			{
				_matrix.ReplaceVariable(oldVariableId, newVariableId);
			}
		}

		internal void RemoveVariable(Guid variableId)
		{
			lock (_key)
			{
				if (_matrix.ContainsVariable(variableId))
				{
					_matrix.RemoveVariable(variableId);
				}
			}
		}

		//The backup matrix lets us allow one change to a zone that can be
		//easily undone. We don't backup "calculated" columns, since we 
		//reconstruct these easily anyway
		public void BackupPoint(int pointNumber)
		{
			// Point numbers at or beyond the end are ignored. Backup point 0 is a placeholder
			// created with the backup, so saved points are appended from index 1 onwards.
			lock (_key)
			{
				//Sanity check
				if (pointNumber >= _matrix.PointCount)
					return;

				//Create the backup matrix if, needed
				CreateBackupMatrix(false);

				//Make room for the data
				int pointNumberToInsertAt = _backupMatrix.PointCount;
				_backupMatrix.AddPoint();

				//Copy values from the source matrix
				List<Guid> variables = _backupMatrix.GetVariables();
				foreach (Guid columnId in variables)
				{
					// Only the backup's columns are copied. These are the displayable, stored,
					// numeric columns that are not derivatives and not metadata.
					_backupMatrix.SetValue(columnId, pointNumberToInsertAt, _matrix.GetDouble(columnId, pointNumber),FromExperiment.No);
					_backupMatrix.SetValueFlags(columnId, pointNumberToInsertAt, _matrix.GetValueFlags(columnId, pointNumber));
				}

				//Copy point flags source matrix
				_backupMatrix.SetPointFlags(pointNumberToInsertAt, _matrix.GetPointFlags(pointNumber));

				//Backup the attachments
				_matrix.BackupPointAttachments(pointNumber);
			}
		}

		//Move a range of points to the backup matrix
		public void BackupPoints(int startPointNumber, int pointCount, bool forceClear = false)
		{
			// The range is clamped to the matrix. For example, start 8 with count 5 on a 10-point
			// matrix backs up 2 points. A start at or past the end gives a count of 0 or less, and
			// the method returns.
			lock (_key)
			{
				//Confirm the last point is in the matrix
				if (startPointNumber + pointCount > _matrix.PointCount)
				{
					//Backup only what is there
					pointCount = _matrix.PointCount - startPointNumber;
				}
                
				//If nothing to do, return
				if (pointCount <= 0)
				{
					return;
				}

				//Create the backup matrix if, needed
				CreateBackupMatrix(forceClear);

				//Make room for the data
				int firstTargetPoint = _backupMatrix.PointCount;
				// New points go after whatever the backup already holds, including the
				// placeholder. With forceClear, the previous backup is replaced first, so they
				// follow the placeholder only.
				_backupMatrix.AddPoint(pointCount);

				//Get a list of all the variables in the target matrix. This list
				//contains all the calculated variables as well as the normal
				//ones.
				List<Guid> variables = _backupMatrix.GetVariables();

				//Copy values from the source matrix
				foreach (Guid columnId in variables)
				{
					//For some reason we always pass calculated values here.
					double[] data = _matrix.GetDoubles(_matrix.GetVariableIndex(columnId), startPointNumber, pointCount, true);
					ResultsValueFlags[] flags = _matrix.GetValueFlags(_matrix.GetVariableIndex(columnId), startPointNumber, pointCount);
                    _backupMatrix.SetValues(_backupMatrix.GetVariableIndex(columnId), firstTargetPoint, pointCount, data, FromExperiment.Yes);
					_backupMatrix.SetValueFlags(_backupMatrix.GetVariableIndex(columnId), firstTargetPoint, pointCount, flags);
				}

				//Copy point flags source matrix
				ResultsPointFlags[] pointFlags = _matrix.GetPointFlags(startPointNumber, pointCount);
                _backupMatrix.SetPointFlags(firstTargetPoint, pointCount, pointFlags);

				//Backup the attachments if not already done
				//For each point, it does no operation if the backup was already done
				//so we don't have to test it here. This bring a subtle "feature". If
				//you select 10 points and delete them, for example (the normal operation)
				//then the backups are all made, the attachments moved. Autosave comes
				//along (because of the change to the zone) and the zone isn't saved.
				//Then you select the same 10 points, to delete them. Since the backup
				//operation is already done, nothing changes (the attachments are still 
				//in the backuo). Then if you hit Redo, the restore operation works 
				//correctly. If we instead had forcibly cleared them, instead of doing
				//nothing, even though we are not really backing up at the user's
				//request, then after this second backup, the restore operatio would
				//not work.
				if (forceClear)
				{
					//This case to handle moving the backup when the new point
					//is not the final point of the zone. Gaslab Markup case.
					_matrix.ClearPointAttachmentBackups();
				}
				for (int i = 0;i < pointCount; i++)
				{
					_matrix.BackupPointAttachments(startPointNumber + i);
				}
			}
		}

		/// <summary>
		/// When a new calculated variable is invalidated, it is removed from the
		/// matrix, so the calculator, if any is invalidated. When a new variable 
		/// is added (during, for example, thermal measurements), we need to 
		/// add the new column to the backup matrix. If we didn't, then if the
		/// user later hit the undo button, the restore operation would fail
		/// with an index out of bounds exception.
		/// </summary>
		public void RefreshBackupWithNewVariables()
		{
			lock (_key)
			{
				// The block runs only when the backup holds exactly as many points as the main
				// matrix, placeholder excluded. For example, 5 main points and a backup PointCount
				// of 6. New columns are then filled from main points 0..4 into backup points 1..5.
				int pointCount = _matrix.PointCount;

				//Just catch the case that we are backed up one point at the 
				//end. If there are more missing points than that, something
				//must be wrong. The restore point code will likely fail, but
				//we don't do anything here.
				if (pointCount == (_backupMatrix.PointCount - 1))
				{
					//Add the new variables to backup matrix
					List<Guid> newVariables = AppendAnyNewVariablesToBackupMatrix();

					//Copy values from the source matrix
					foreach (Guid columnId in newVariables)
					{
						double[] data = _matrix.GetDoubles(_matrix.GetVariableIndex(columnId), 0, pointCount, true);
						ResultsValueFlags[] flags = _matrix.GetValueFlags(_matrix.GetVariableIndex(columnId), 0, pointCount);
						_backupMatrix.SetValues(_backupMatrix.GetVariableIndex(columnId), 1, pointCount, data, FromExperiment.Yes);
						_backupMatrix.SetValueFlags(_backupMatrix.GetVariableIndex(columnId), 1, pointCount, flags);
					}
				}
			}
		}

		private void CreateBackupMatrix(bool forceClear)
		{
			//Don't create a new backup if there is one already
			if (_backupMatrix == null || forceClear)
			{
				// Every backup starts with one placeholder point at index 0. All copy and restore
				// code addresses saved data from index 1 and uses PointCount - 1 as the saved
				// count.
				_backupMatrix = new ResultsMatrix();

				//Must add any variables that are in the main matrix but not the
				//backup matrix. The only case that can happen is during a thermal
				//measurement, where new variables might be included once the 
				//measurement completes the SetThermalhandler operation.
				AppendAnyNewVariablesToBackupMatrix();

				//Create a single point in the target matrix so we can intert values
				_backupMatrix.AddPoint();
			}
		}

		//Used in two cases. First, when the backup matrix is created. Second, in the case
		//of thermal measurements. Suppose the users backs up a point. Then a thermal
		//is started. The backup is made (using the variables in the matrix at that
		//time. Once the thermal completes, new variables are added. Next the user hits
		//undo. Since the backup matrix doesn't have the new variable ids, the undo
		//causes the data in the main matrix to disappear. By adding any new variables
		//the thermal added (or other logic could add later) we prevent this from
		//happening.
		private List<Guid> AppendAnyNewVariablesToBackupMatrix()
		{
			// Calculated columns are never added here, since they are rebuilt from the stored
			// ones. The returned list holds only the columns added by this call, so callers fill
			// just those.
			List<Guid> addedVariables = new List<Guid>();

			//Next list all the variables in the source matrix. This list excludes
			//the calculated variables.
			List<Guid> sourceVariables = _matrix.GetVariables(ResultsColumnFlags.Displayable | ResultsColumnFlags.NonCalculated, true);

			//For each of the source variables...
			foreach (Guid columnId in sourceVariables)
			{
				//If not in the target matrix...
				if (!_backupMatrix.ContainsVariable(columnId))
				{
					//Get the variable
					Variable variable = VariablesManager.Instance.FindVariable(columnId);
					if (variable != null)
					{
						//Only add points for properly storable variables
						if (!VariablesManager.Instance.Derivatives.IsDerivativeVariable(columnId) && // derivatives must be recalculated, not stored
							_matrix.IsColumnNumeric(columnId) &&    //numeric columns can be stored, others cannot
							variable.Type != VariableType.MetaData) // meta data should not be backed up with undo
						{
							//Create a new column in the target matrix
							_backupMatrix.AddVariable(columnId, _matrix.GetColumnStorageType(columnId), ResultsColumn.IsCalculated.No);
							addedVariables.Add(columnId);
						}
					}
				}
			}

			return addedVariables;
		}

		/// <summary>
		/// When results are dragged from one instrument to another (which can happen only on a single node instrument)
		/// we have to ask the user to confirm he wants to drag the points. This warns the user about the undo matrix
		/// for the target zone being overwritten. This property is checked to decide whether to ask this question
		/// </summary>
		public bool CanRestorePoints
		{
			get
			{
				return (_backupMatrix != null);
			}
		}

		//Any backed up data is placed back into the main matrix and removed from 
		//the backup matrix.
		public void RestorePoints()
		{
			// The restore runs inside one matrix transaction so listeners see it as a single
			// change. Without a backup, nothing changes.
			using (Transaction t = Transaction.On(_matrix))
			{
				if (_backupMatrix != null)
				{
					//Before replacing all the results with the original backup, we
					//must check for thermal sample and thermal reference cases. During
					//the actual thermal measurement operation, the matrix variables
					//for the backup were all created, but no size variable was added.
					//Later, after the variable value set operation, and after the
					//backup is made, the SetThermalHandler method adds the correct
					//Thermal Sample and Thermal reference size scalars. But we 
					//replaced the matrix data with the backup, which just removed
					//those scalars. This checks to see if a thermal data point was
					//involved, and if so, we just null those two scalars.
					if (ScalarPool.ContainsScalar(ScalarIds.ThermalSampleSize))
					{
						ScalarPool[ScalarIds.ThermalSampleSize].SetValue(Double.NaN);
					}
					if (ScalarPool.ContainsScalar(ScalarIds.ThermalReferenceSize))
					{
						ScalarPool[ScalarIds.ThermalReferenceSize].SetValue(Double.NaN);
					}

					//Then restore the main results matrix from the backup matrix.
					List<Guid> variables = _backupMatrix.GetVariables();
					_matrix.RemoveAllPoints();
					_matrix.ResetToCalculated(variables);

					// The placeholder is excluded from the count. For example, a backup PointCount
					// of 4 restores 3 points, read from backup 1..3 into main 0..2.
					int backupPointCount = _backupMatrix.PointCount - 1;
					_matrix.Capacity = backupPointCount;
					_matrix.AddPoint(backupPointCount);

					//For each search variable...
					foreach (Guid columnId in variables)
					{
						//Copy values from the source matrix
						//Some variables might be in the backup but not in the source, and we will skip them.
						//This can occur when restoring the points for zones for an older version
						if (_matrix.ContainsVariable(columnId))
						{
							// Columns that the restored matrix does not contain are skipped.
							double[] data = _backupMatrix.GetDoubles(columnId, 1, backupPointCount, true);
							ResultsValueFlags[] flags = _backupMatrix.GetValueFlags(_backupMatrix.GetVariableIndex(columnId), 1, backupPointCount);
							_matrix.SetValues(_matrix.GetVariableIndex(columnId), 0, backupPointCount, data, FromExperiment.Yes);
							_matrix.SetValueFlags(_matrix.GetVariableIndex(columnId), 0, backupPointCount, flags);
						}
					}

					//We have restored all attachments owned by any points. These attachments were owned by the zone.
					//We need to mark the points as having attachments now.
					//Get a list of the points that were restored to point attachemnts. Also get a list of the backup
					//point flags. We loop through the restored points, and for any that are point attachments, flag
					//the corresponding backup point, and store the flags in the target matrix. This preserves any other
					//flags, like exclude for statistics, that were stored with the point by the user.
					List<int> restoredPointAttachmentPointIndexes = _matrix.RestorePointAttachments();
					ResultsPointFlags[] restoredPointFlags = _backupMatrix.GetPointFlags(1, backupPointCount);
					foreach (int pointIndex in restoredPointAttachmentPointIndexes)
                    {
						// The changed flags are written back into the array so the change holds
						// even if ResultsPointFlags is a value type. All other flags of the point
						// are kept.
						ResultsPointFlags pointFlags = restoredPointFlags[pointIndex];
						pointFlags.HasAttachments = true;
						restoredPointFlags[pointIndex] = pointFlags;
                    }
					_matrix.SetPointFlags(0, backupPointCount, restoredPointFlags);

					//All points are changed into Unmodified, and a "reload" event is sent
					_matrix.ClearAllModifiedFlags(true);
					// The Reloaded event tells listeners to re-read the whole matrix rather than
					// individual points.
					_matrix.Events.Changed(new ReloadedEventArgs());
				}
			}
		}

		public double GetCalculatedScalarValue(Guid scalarId)
		{
			lock (_key)
			{
				// Returns NaN when the matrix has no calculator.
				return _matrix.CalculatorPresent ? _matrix.Calculator.GetCalculatedScalarValue(scalarId) : Double.NaN;
			}
		}

		/// <summary>
		/// Appends every point of otherZone after this zone's points. The column list is taken from
		/// this zone's matrix, minus non-numeric columns, because CopyPointFrom copies doubles
		/// only.
		/// </summary>
		public void Merge(ResultsZone otherZone)
		{
			//Get the source matrix and number of points
			ResultsMatrix sourceMatrix = otherZone.Matrix;
			int sourcePointCount = otherZone.Matrix.PointCount;
			int targetPointNumber;

			//Get a list of the source variables
			List<Guid> sourceVariables = Matrix.GetVariables();

			//Delete any non-numeric data, since we are using the copy method that 
			//operates on double values only
			for (int index = sourceVariables.Count - 1; index >= 0; index--)
            {
				if (!Matrix.IsColumnNumeric(sourceVariables[index]))
                {
					sourceVariables.RemoveAt(index);
                }
            }

			//If we have a CYCLE variable in our target file, set the flags up for time
			//accumulation
			int variableIndex;
			if (Matrix.ContainsVariable(VariableConstants.ZoneTimeSeconds, out variableIndex))
			{
				if (sourceMatrix.ContainsVariable(VariableConstants.ZoneTimeSeconds))
				{
					// The column is marked as non-calculated and stored with the file, so the
					// copied time values are kept instead of being recomputed. It is then added to
					// the copy list even if it was filtered out above.
					Matrix[variableIndex].Calculated = false;
					Matrix[variableIndex].StoredWithFile = true;
					if (!sourceVariables.Contains(VariableConstants.ZoneTimeSeconds))
					{
						sourceVariables.Add(VariableConstants.ZoneTimeSeconds);
					}
				}
			}

			//If we have a TIME variable in our target file, set the flags up for time
			//accumulation
			if (Matrix.ContainsVariable(VariableConstants.TimeSeconds, out variableIndex))
			{
				if (sourceMatrix.ContainsVariable(VariableConstants.TimeSeconds))
				{
					Matrix[variableIndex].Calculated = false;
					Matrix[variableIndex].StoredWithFile = true;
					if (!sourceVariables.Contains(VariableConstants.TimeSeconds))
					{
						sourceVariables.Add(VariableConstants.TimeSeconds);
					}
				}
			}

			//If we have an EXPERIMENT_TIME variable in our target file, set the flags up for time
			//accumulation
			if (Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds, out variableIndex))
			{
				if (sourceMatrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds))
				{
					Matrix[variableIndex].Calculated = false;
					Matrix[variableIndex].StoredWithFile = true;
					if (!sourceVariables.Contains(VariableConstants.ExperimentTimeSeconds))
					{
						sourceVariables.Add(VariableConstants.ExperimentTimeSeconds);
					}
				}
			}

			//Make room in target matrix for all the new points
			targetPointNumber = _matrix.PointCount;

			//Find the point to copy to in the target matrix
			_matrix.CalculationsSuspended = true;
			// Calculations stay suspended while the points are appended one at a time. Target
			// numbers start at the old PointCount. For example, 10 existing points plus 3 merged
			// points fill indices 10, 11 and 12.
			for (int sourcePointNumber = 0; sourcePointNumber < sourcePointCount; sourcePointNumber++)
			{
				//Set up the next target point
				_matrix.AddPoint();

				//Copy values from the source matrix
				_matrix.CopyPointFrom(sourceMatrix, sourcePointNumber, targetPointNumber, sourceVariables);

				//Copy point flags from the the source point
				//Copied as well, as part of the simple matrix copy operation

				//Move to next target point
				targetPointNumber++;
			}
			_matrix.CalculationsSuspended = false;
		}
		
		/// <summary>
		/// Build a tab-delimited list of the data in this Zone, including data
		/// that is the result of calculated values. The result string can be
		/// copied to the clipboard and pasted into a CalroVex format text
		/// file, using the Append Step utility.
		/// </summary>
		/// <param name="preferences">Preferences to draw from when text format uncertain</param>
		public string GetText(IVariablePreferences preferences, List<IVariableDisplay> variables, char separator, bool includeHidden)
		{
			// The output is "[step]", the zone name, a names row, a units row, one row per kept
			// point, then an empty line. All lines end in CRLF.
			StringBuilder sb = new StringBuilder();
            sb.Append("[step]");
            sb.Append("\r\n");
            sb.Append(Name);
            sb.Append("\r\n");

            //remove variables from the list if they are not present in the current zone
            for (int i = variables.Count - 1; i >= 0; i--)
            {
                // Null entries and variables absent from this matrix are removed from the caller's
                // list itself, so the caller sees the shortened list.
                if (variables[i] == null ||!Matrix.ContainsVariable(variables[i].Id))
                {
                    variables.RemoveAt(i);
                }
            }

            int numberOfVariables = variables.Count;

			//The names of the variables come from the One Name preference
			for (int i = 0; i < numberOfVariables; i++)
			{
				//If there aren't enough columns, skip
				IVariableDisplay variableDisplay = variables[i];
				if (variableDisplay == null)
				{
					continue;
				}

				//Find a tag for this column
				if (i > 0) sb.Append(separator);
				sb.Append(variableDisplay.GetCurrentName(preferences, "{0}", null));
			}
			sb.Append("\r\n");

			//The units of the variables come from the One Units preference 
			for (int i = 0; i < numberOfVariables; i++)
			{
				//If there aren't enough columns, skip
				IVariableDisplay variableDisplay = variables[i];
				if (variableDisplay == null) continue;

				//Find a tag for this column
				if (i > 0) sb.Append(separator);
				sb.Append(variableDisplay.GetCurrentUnits(preferences, null));
			}
			sb.Append("\r\n");

			for (int pointNumber = 0; pointNumber < _matrix.PointCount; pointNumber++)
			{
				//Create a temporary row
				//If after processing no hidden data found, throw away
				//For each variable, write out it's data in the I/O orientation
				StringBuilder rowString = new StringBuilder();

				bool foundHidden = false;
				for (int variableIndex = 0; variableIndex < numberOfVariables; variableIndex++)
				{
					//If there aren't enough columns, skip
					IVariableDisplay variableDisplay = variables[variableIndex];
					if (variableDisplay == null) continue;

					//Point to the target column
					if (variableIndex > 0) rowString.Append(separator);

					//If this value is Hidden, don't write it. Simply skip
					if (!_matrix.GetValueFlag(variableDisplay.Id, pointNumber, ResultsValueStoredFlags.Hidden))
					{
						// foundHidden is set when a value that is not Hidden is written. A Hidden
						// value leaves an empty field between separators, so columns stay aligned.
						foundHidden = true;
						bool printableColumn = _matrix.IsColumnNumeric(variableDisplay.Id);
						// Numeric columns are formatted by the display variable. Other columns are
						// written with GetString, unformatted.
						rowString.Append(printableColumn ? variableDisplay.Format(_matrix.GetDouble(variableDisplay.Id, pointNumber), preferences) : _matrix.GetString(variableDisplay.Id, pointNumber));
					}
				}

				//If we found any added the row to the resulting text
				if (foundHidden || includeHidden)
				{
					// A row is kept if it has at least one value that is not Hidden, or if
					// includeHidden is set.
					sb.Append(rowString);
					sb.Append("\r\n");
				}
			}
			sb.Append("\r\n");

			return sb.ToString();
		}

		public override string ToString()
		{
			return Name;
		}

		#endregion


    }

}
