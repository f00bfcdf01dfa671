using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;


namespace CalroVex.CommonComponents.ResultsHandler
{
	#region Event Arguments

	public class ResultsZoneNewInstrumentEventsMatrixEventArgs : SingleEventArgs
	{
		#region Constructor

		public ResultsZoneNewInstrumentEventsMatrixEventArgs() : base(0)
		{
		}

		#endregion
	}

	#endregion

	#region Event Arguments

	public class ResultsZoneNameChangedEventArgs : SingleEventArgs
	{
		#region Properties

		/// <summary>
		/// Gets the new name of the ResultZone.
		/// </summary>
		public string NewName { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="newName"></param>
		public ResultsZoneNameChangedEventArgs(string newName)
			: base(1)
		{
			NewName = newName;
		}

		#endregion
	}

	#endregion

	#region ResultsZoneList

	/// <summary>
	/// List of ResultsZone items.
	/// </summary>
	public class ResultsZoneList : SuperList<ResultsZone>
	{
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public ResultsZoneList() : base(8456)
		{
		}

		#endregion
	}

	#endregion

	#region ResultsScalars

	public class ResultsScalars : ScalarPool
	{
		/// <summary>
		/// The same identifier is used as the ResultsZone pool id and as the default for new pools
		/// of this kind.
		/// </summary>
		public static readonly Guid UserBucketId = new Guid("{A0197D96-9725-4C92-825C-2F471E770D72}");
		public static readonly Guid ResultsZone = new Guid ("{34785E0D-D8E7-4FBC-825D-658316C194FA}");

		/// <summary>
		/// Reading this property creates the user bucket on first access. Use HasUserScalars to
		/// test for it without adding an empty bucket.
		/// </summary>
		public ScalarBucket UserScalars
		{
			get
			{
				if (GetChildBucket(UserBucketId) == null)
				{
					AddBucket(UserBucketId);
				}

				return GetChildBucket(UserBucketId);
			}
		}

		/// <summary>
		/// Unlike UserScalars, this never creates the bucket.
		/// </summary>
		public bool HasUserScalars { get { return GetChildBucket(UserBucketId) != null;} }

		///<summary>
		/// Will reference some kind of ResultZone or ResultFile 
		/// in order to access data only when and as needed
		///</summary>
		public object Owner { get; set; }

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="id">The pool's id.</param>
		public ResultsScalars(Guid id) : base(id)
		{
		}

		public void SaveSpecialScalars(string fileName)
		{
			using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
			{
				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					this.FastWrite(writer, null);
				}
			}
		}

		
		/// <summary>
		/// Returns true on every path that does not throw. A missing file throws from
		/// FileMode.Open, and a failed FastRead merges nothing but still returns true.
		/// </summary>
		public bool LoadSpecialScalars(string fileName, bool ignoreIfPresent = false)
		{
			FastSerializationLog log = new FastSerializationLog();

			using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
			{
				using (BinaryReader reader = new BinaryReader(stream))
				{
					// The file is read into a throwaway pool so that only its user bucket is taken
					// over; every other bucket in the file is discarded.
					ScalarPool temp = new ScalarPool();

					if (temp.FastRead(reader, log, null))
					{
						// Only load in the user bucket.
						ScalarBucket bucket = temp.GetChildBucket(UserBucketId);

						if (bucket != null)
						{
							UserScalars.Merge(bucket, ignoreIfPresent);
						}

						// This runs even when the file held no user bucket, so variables for
						// existing displayable scalars are still created.
						CreateVariablesForDisplayable();
					}
				}
			}

			return true;
		}

        
		/// <summary>
		/// Creates variables for all scalars which are marked as "displayable".
		/// </summary>
		internal void CreateVariablesForDisplayable()
		{
			List<Guid> ids = DisplayableScalarIds;

			foreach (Guid scalarId in ids)
			{
				// Scalars that already have a variable are skipped, so repeated loads add no
				// duplicate variables.
				if (VariablesManager.Instance.FindVariable(scalarId) == null)
				{
					VariablesManager.Instance.AddVariableFromScalar(scalarId);
				}
			}
		}

		public enum AddUserScalarResult
		{
			Ok,
			FailedToCreate,
			AlreadyPresent
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="scalarName"></param>
		/// <param name="scalarValue"></param>
		/// <param name="checkForAlreadyExisting"></param>
		public AddUserScalarResult AddUserScalar(string scalarName, string scalarValue,
			bool checkForAlreadyExisting)
		{
			// Remove units because the scalar values are storing VALUES not formatted strings.
			// This kind of a hack, but we should only be using this one way, and scalar(s) should always be one value per line.
			string[] values = scalarValue.Split(' ');
			// Keeps the first non-empty token: "  12.5 mg" gives "12.5". An all-blank value gives
			// null, which later fails to parse and is stored as 1.
			scalarValue = values.FirstOrDefault(s => !string.IsNullOrEmpty(s));

			// Each forbidden character becomes '_', so two names that differ only in such
			// characters map to the same scalar.
			foreach (char forbiddenCharacter in UserDefinedVariable.ForbiddenNameChars)
			{
				if (scalarName.Contains(forbiddenCharacter))
					scalarName = scalarName.Replace(forbiddenCharacter, '_');
			}

			// The new Guid
			Guid tempId = Guid.NewGuid();

			// tempId is only the proposed id. If the name already exists, id returns the existing
			// scalar's id.
			if (ScalarManager2.Instance.FindOrAppendDisplayable(scalarName, string.Empty,
				ValueStorageType.Double, tempId, out Guid id, out string tempName) == false)
			{
				return AddUserScalarResult.FailedToCreate;
			}

			// If it is already there but not meant to be, exit.
			if (UserScalars.Contains(id) && checkForAlreadyExisting == true)
			{
				return AddUserScalarResult.AlreadyPresent;
			}

			// The edit flag, variable creation and value are applied inside one transaction on
			// this pool.
			using (Transaction id2 = Transaction.On(this))
			{
				UserScalars[id].Editable = true;

				if (VariablesManager.Instance.FindVariable(id) == null)
				{
					VariablesManager.Instance.AddVariableFromScalar(id);
				}

				// A value that does not parse is stored as 1 rather than rejected.
				if (double.TryParse(scalarValue, out double tempValue) == false) // because the value is string in at this point.
				{
					tempValue = 1;
				}

				this[id].SetValue(tempValue);
			}

			return AddUserScalarResult.Ok;
		}
	}

	/// <summary>
	/// These are all the Bucket Ids that make up the Results bucket group.
	/// </summary>
	public sealed class ScalarBucketIdsResults
	{
		/// <summary>
		/// Contains scalars calculated by a ResultZone.
		/// </summary>
		public static readonly Guid ResultsZoneScalars = new Guid("EBC8A4E9-945E-4c42-81AC-CC2CA90D24D7");

		/// <summary>
		/// Contains Scalars that are calculated by ResultsFile and Ramps and their children.
		/// </summary>
		public static readonly Guid ResultsFileScalars = new Guid("70E2BB31-2C6C-4ce4-94A8-A084C8BC1B9F");

		/// <summary>
		/// Dummy constructor to keep FxCop happy
		/// </summary>
		public ScalarBucketIdsResults()
		{
		}
	}

	#endregion

	#region SelectedZoneChangedEventArgs

	/// <summary>
	/// A wrapper for the SelectedZone Event
	/// </summary>
	public class SelectedZoneChangedEventArgs : SingleEventArgs
	{
		#region Properties

		public ResultsZone Zone
		{
			get; set;
		}

		#endregion

		#region Constructors

		public SelectedZoneChangedEventArgs() : this(null)
		{
		}

		public SelectedZoneChangedEventArgs(ResultsZone zone)
			: base(8208)
		{
			Zone = zone;
		}

		#endregion
	}

	#endregion
}
