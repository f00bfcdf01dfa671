/*
 * Wraps a ScalarPool so callers can add scalars by id, name or variable, and read or write typed
 * values in its main bucket. The helper owns its pool. Replacing the pool through the property or
 * disposing the helper disposes the old one. Once the pool is null, getters return defaults and
 * setters do nothing. Additions run inside Transaction.On scopes and skip ids already held. Copy
 * builds a fresh pool from chosen scalars of another helper, and CopyBack writes every scalar of
 * this pool into a destination indexed by the same ids, such as the helper Copy read from.
 */
using System;
using System.Diagnostics;
using System.Data;
using System.Linq;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Asphalt
{
    public class ScalarHelper : IHasScalars, IDisposable
    {
        #region Creation

        public ScalarHelper()
        {
            ScalarPool = new ScalarPool();
        }

        /// <summary>
        /// The helper takes ownership of the given pool, which is disposed when the helper is
        /// disposed or its pool is replaced.
        /// </summary>
        public ScalarHelper(ScalarPool scalars)
        {
            ScalarPool = scalars;
        }

        #endregion

        public ScalarPool ScalarPool
        {
            get { return _scalarPool; }

            // Assigning the same instance does nothing, so the live pool is not disposed by a
            // redundant set. Assigning null disposes the current pool and leaves the helper with
            // none.
            set
            {
                if (_scalarPool != value)
                {
                    if (_scalarPool != null)
                    {
                        _scalarPool.Dispose();
                        _scalarPool = null;
                    }

                    _scalarPool = value;
                }
            }
        }

        public static Guid GetScalarId(string scalarName)
        {
            return ScalarManager2.Instance.Lookup(scalarName);
        }

        /// <summary>
        /// Registers the variable in the global ScalarManager2, using the variable id as both the
        /// scalar id and the source variable, and does not touch any pool. It returns true when the
        /// id was already registered or has just been appended. It returns false only when
        /// VariablesManager has no variable with that id.
        /// </summary>
        public static bool AddScalarFromVariable(Guid variableId, ValueStorageType storageType)
        {
            if (!ScalarManager2.Instance.Contains(variableId))
            {
                var variable = VariablesManager.Instance.FindVariable(variableId);
                if (variable != null)
                {
                    ScalarManager2.Instance.Append(variable.TypeId, variableId, storageType, SuperValueType.BaseType, true, variableId, Guid.Empty, true, true, false);
                    return true;
                }
                return false;
            }

            return true;
        }

        #region IHasScalars
        public void AddScalar(Guid scalarId)
        {
            if (ScalarPool != null)
            {
                using (Transaction.On(ScalarPool))
                {
                    if (!ScalarPool.ContainsScalar(scalarId))
                    {
                        ScalarPool.MainBucket.Add(scalarId);
                    }
                }
            }
        }

        /// <summary>
        /// An unknown name writes a trace line and leaves the pool untouched, but the looked-up id
        /// is still returned. The method returns Guid.Empty only when there is no pool.
        /// </summary>
        public Guid AddScalar(string scalarName)
        {
            if (ScalarPool != null)
            {
                var scalarId = GetScalarId(scalarName);

                if (scalarId != Guid.Empty)
                {
                    using (Transaction.On(ScalarPool))
                    {
                        if (!ScalarPool.ContainsScalar(scalarId))
                        {
                            ScalarPool.MainBucket.Add(scalarId);
                        }
                    }
                }
                else
                {
                    Trace.WriteLine(string.Format("Cannot add scalar {0} - unknown name", scalarName));
                }

                return scalarId;
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Global registration with RemoteStorage comes first, then the id is put in the main
        /// bucket. The duplicate check uses MainBucket.Contains rather than
        /// ScalarPool.ContainsScalar.
        /// </summary>
        public void AddScalarFromVariable(Guid variableId)
        {
            if (ScalarPool != null)
            {
                AddScalarFromVariable(variableId, ValueStorageType.RemoteStorage);
                using (Transaction.On(ScalarPool))
                {
                    if (!_scalarPool.MainBucket.Contains(variableId))
                    {
                        ScalarPool.MainBucket.Add(variableId);
                    }
                }
            }
        }

        /// <summary>
        /// Count is set whether the scalar was just added or already present. The cast requires the
        /// stored value to be a ValueList, or it throws InvalidCastException.
        /// </summary>
        public void AddListScalar(Guid scalarId, int count)
        {
            if (ScalarPool != null)
            {
                using (Transaction.On(ScalarPool))
                {
                    if (!ScalarPool.ContainsScalar(scalarId))
                    {
                        ScalarPool.MainBucket.Add(scalarId);
                    }

                    ((ValueList)ScalarPool.MainBucket[scalarId]).Count = count;
                }
            }
        }

        public void Copy(ScalarHelper source, Guid[] scalarIds)
        {
            if (ScalarPool != null)
            {
                // The field is nulled after disposal so the setter below sees no current pool and
                // does not call Dispose a second time on it.
                ScalarPool.Dispose();
                _scalarPool = null;
            }

            ScalarPool = new ScalarPool();
            using (Transaction.On(ScalarPool))
            {
                // Ids that the source holds become new Scalar objects built from the source's
                // values. The other ids are added as fresh entries through AddScalar, which opens
                // its own transaction on the same pool.
                foreach (Guid id in scalarIds)
                {
                    if (source.ScalarPool.ContainsScalar(id))
                    {
                        ScalarPool.MainBucket.Add(new Scalar(source.ScalarPool.MainBucket[id]));
                    }
                    else
                    {
                        AddScalar(id);
                    }
                }
            }
        }

        /// <summary>
        /// Both pools stay in transactions while each scalar of this pool overwrites the
        /// destination scalar with the same id via CopyFrom. The destination's own pool is not
        /// null-checked.
        /// </summary>
        public void CopyBack(ScalarHelper destination)
        {
            if (ScalarPool != null && destination != null)
            {
                using (Transaction.On(ScalarPool))
                using (Transaction.On(destination.ScalarPool))
                {
                    foreach (Scalar scalar in ScalarPool.MainBucket)
                    {
                        destination.ScalarPool.MainBucket[scalar.Id].CopyFrom(scalar);
                    }
                }
            }
        }

        public bool ContainsScalar(Guid scalarId)
        {
            return (ScalarPool != null && ScalarPool.ContainsScalar(scalarId));
        }

        /// <summary>
        /// Lookups go through the pool indexer. With no pool, GetString returns an empty string,
        /// GetInt and GetDouble return 0, and GetBool returns false.
        /// </summary>
        public string GetString(Guid scalarId)
        {
            if (ScalarPool != null)
            {
                return ScalarPool[scalarId].GetString();
            }
            return string.Empty;
        }

        public void SetString(Guid scalarId, string value)
        {
            if (ScalarPool != null)
            {
                ScalarPool[scalarId].SetValue(value);
            }
        }

        /// <summary>
        /// Sets one element of a list scalar, so the stored value must be a ValueList.
        /// </summary>
        public void SetString(Guid scalarId, int index, string value)
        {
            if (ScalarPool != null)
            {
                ((ValueList)ScalarPool[scalarId]).SetValue(index, value);
            }
        }

        public int GetInt(Guid scalarId)
        {
            if (ScalarPool != null)
            {
                return ScalarPool[scalarId].GetInt();
            }
            return 0;
        }

        public void SetInt(Guid scalarId, int value)
        {
            if (ScalarPool != null)
            {
                ScalarPool[scalarId].SetValue(value);
            }
        }

        public double GetDouble(Guid scalarId)
        {
            if (ScalarPool != null)
            {
                return ScalarPool[scalarId].GetDouble();
            }
            return 0;
        }

        public void SetDouble(Guid scalarId, double value)
        {
            if (ScalarPool != null)
            {
                ScalarPool[scalarId].SetValue(value);
            }
        }

        public bool GetBool(Guid scalarId)
        {
            if (ScalarPool != null)
            {
                return ScalarPool[scalarId].GetBool();
            }

            return false;
        }

        public void SetBool(Guid scalarId, bool value)
        {
            if (ScalarPool != null)
            {
                ScalarPool[scalarId].SetValue(value);
            }
        }
        #endregion

        #region Convenience
        /// <summary>
        /// Only the source is checked for the id. This helper's pool is written through SetString,
        /// which does nothing if this helper has no pool.
        /// </summary>
        public void CopyString(Guid scalarId, ScalarHelper source)
        {
            if (source.ContainsScalar(scalarId))
            {
                SetString(scalarId, source.GetString(scalarId));
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Clearing the pool field after disposing leaves the helper without a pool, so later
        /// getters return defaults.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            // Dispose(false) releases nothing, and Dispose() never passes false.
            if (isDisposing)
            {
                if (ScalarPool != null)
                {
                    ScalarPool.Dispose();
                    _scalarPool = null;
                }
            }
        }

        #endregion

        #region Member variables
        /// <summary>
        /// Backing field for ScalarPool. Every dispose path sets it back to null.
        /// </summary>
        private ScalarPool _scalarPool = null;
        #endregion
    }
}
