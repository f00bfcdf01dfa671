using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsScalars : ScalarPool
    {
		/// <summary>
		/// The user bucket is created lazily on the first read, so merely reading this property
		/// adds an empty bucket to the pool.
		/// </summary>
		public ScalarBucket UserScalars
		{
			get
			{ 
				if (this.GetChildBucket(UserBucketId) == null)
				{
					this.AddBucket(UserBucketId); 
				}
				return this.GetChildBucket(UserBucketId);
			}
		}

		/// <summary>
		/// Checks if there are user scalars.
		/// </summary>
		public bool HasUserScalars
		{
			get
			{
                // helper property to avoid creating user bucket if not already present.
                return GetChildBucket(UserBucketId) != null;
			}
		}

        public object Owner {get; set;}

        public ResultsScalars(Guid id) : base(id)
        {
        }

        public static readonly Guid UserBucketId = new Guid("{A0197D96-9725-4C92-825C-2F471E770D72}");
        public static readonly Guid ResultsZone = new Guid("{34785E0D-D8E7-4FBC-825D-658316C194FA}");

        public void SaveSpecialScalars(string fileName)
        {
            using (Stream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (BinaryWriter bw = new BinaryWriter(fs))
                {
                    using (LegacyTriFileFormatWriter ltw = new LegacyTriFileFormatWriter(bw, true))
                    {
                        Write(ltw, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when the read fails; a failed read skips the merge, and the log is then
        /// discarded.
        /// </summary>
        public bool LoadSpecialScalars(string fileName, bool ignoreIfPresent = false)
        {
            FastSerializationLog fsl = new FastSerializationLog();
            bool loaded = false;
            using (Stream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                using (BinaryReader bw = new BinaryReader(fs))
                {
                    // The file is read into a temporary pool so that only its user bucket is
                    // merged, leaving the other buckets here untouched.
                    ScalarPool pool = new ScalarPool();
                    loaded = pool.FastRead(bw, fsl, null);
                    if (loaded)
                    {
                        ScalarBucket bucket = pool.GetChildBucket(UserBucketId);
                        if (bucket != null)
                        {
                            // ignoreIfPresent is passed through to Merge, which decides how
                            // scalars already in the user bucket are treated.
                            UserScalars.Merge(bucket, ignoreIfPresent);
                        }

                        // This runs after every successful read, even when the file had no user
                        // bucket.
                        CreateVariablesForDisplayable();
                    }
                }
            }
            
            return loaded;
        }

        /// <summary>
        /// Registers a variable for each displayable scalar that has none yet, so repeated calls
        /// add no duplicates.
        /// </summary>
        internal void CreateVariablesForDisplayable()
        {
            List<Guid> ids = DisplayableScalarIds;
            foreach (Guid id in ids)
            {
                if (VariablesManager.Instance.FindVariable(id) == null)
                {
                    VariablesManager.Instance.AddVariableFromScalar(id);
                }
            }
        }

        #region results scalars Add User Scalar

        public enum AddUserScalarResult : int
        {
            Ok = 0,
            FailedToCreate,
            AlreadyPresent
        }

		/// <summary>
		/// The value is split on spaces and only its first non-empty token is kept, so "12.5 mg" is
		/// stored as 12.5. An all-space or empty value yields null, which fails parsing and is
		/// stored as 1.
		/// </summary>
		public AddUserScalarResult AddUserScalar(
			string scalarName,
			string scalarValue,
			bool checkForAlreadyExisting)
		{
			Guid scalarId = Guid.Empty;
			string finalName = null;
			string[] values = scalarValue.Split(' ');
			scalarValue = values.FirstOrDefault(s => !string.IsNullOrEmpty(s));

            // check the new name . It could ALREADY contains disallowed chars
            foreach (var c in UserDefinedVariable.ForbiddenNameChars)
            {
                // Each forbidden character becomes '_', so a name's length is kept.
                if (scalarName.Contains(c))
				{
                    scalarName = scalarName.Replace(c, '_');
				}
            }

			// we make a new scalarId in case this is a new scalar
			Guid variableId = Guid.NewGuid();
			// variableId is used only when the scalar is new; an existing displayable returns its
			// own scalarId and finalName.
			if ( 
				!ScalarManager2.Instance.FindOrAppendDisplayable(
					scalarName, 
					string.Empty, 
					ValueStorageType.Double, 
					variableId, out scalarId, out finalName)
				)
			{
				return AddUserScalarResult.FailedToCreate;
			}

			// ok, we have a scalar. We MAY ALREADY have a user scalar of the same name. In such a case don't fiddle with it.
			if (
				!UserScalars.Contains(scalarId) ||
				!checkForAlreadyExisting)
			{
				// Marking the scalar editable, registering its variable and setting the value
				// happen inside one transaction.
				using (Transaction t = Transaction.On(this))
				{
					UserScalars[scalarId].Editable = true;

					if (VariablesManager.Instance.FindVariable(scalarId) == null)
					{
						VariablesManager.Instance.AddVariableFromScalar(scalarId);
					}

					double scalarDoubleValue;
					if (!double.TryParse(scalarValue, out scalarDoubleValue))
					{
						// if the string is not representing a number set the scalar to a default value. Typically a string or a version are used to 
						// describe the procedure. 1 <-> YES, 0 <-> NO.
						scalarDoubleValue = 1;
					}

					this[scalarId].SetValue(scalarDoubleValue);
				}
			}
			else
			{
				return AddUserScalarResult.AlreadyPresent;
			}

            return AddUserScalarResult.Ok;
        }
		#endregion
	}
}
