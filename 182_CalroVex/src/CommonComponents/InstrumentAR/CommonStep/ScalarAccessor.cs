using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Class handling scalar set and get to maintain a transaction for working with scalars.
    /// </summary>
    internal class ScalarAccessor : IScalarAccessor
    {
        #region Properties

        /// <summary>
        /// Gets or sets the transaction object.
        /// </summary>
        private ITransactionable TransactionObject { get; set; }

        /// <summary>
        /// Gets or sets the scalar pool used to update the parameters.
        /// </summary>
        private ScalarPool ScalarPool { get; set; }

        #endregion Properties

        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transactionObject">Object used to open transactions on the scalar pool.</param>
        /// <param name="scalarPool">Scalar pool holding the parameters.</param>
        public ScalarAccessor(ITransactionable transactionObject, ScalarPool scalarPool)
        {
            // The fields are assigned before the null checks, so a failed check still leaves them
            // set on an object that is never returned.
            TransactionObject = transactionObject;
            ScalarPool = scalarPool;

            CheckParameter.ForNull(TransactionObject, "ScalarAccessor.TransactionObject");
            CheckParameter.ForNull(ScalarPool, "ScalarAccessor.ScalarPool");
        }

        #endregion ctor

        #region IScalarAccessor Members

        /// <summary>
        /// Checks whether the scalar exists.
        /// </summary>
        /// <param name="scalarId">Unique identifier used to check exists in the scalar pool.</param>
        /// <returns>True if the scalar exists, false otherwise.</returns>
        public bool ContainsScalar(Guid scalarId)
        {
            // Every read and write runs inside a transaction on TransactionObject, so the pool is
            // never touched outside one.
            using (Transaction.On(TransactionObject))
            {
                return ScalarPool.ContainsScalar(scalarId);
            }
        }

        /// <summary>
        /// Returns scalar value.
        /// </summary>
        /// <param name="parameterId">Unique identifier for the value.</param>
        /// <returns>Double value.</returns>
        public double GetParameter(Guid parameterId)
        {
            using (Transaction.On(TransactionObject))
            {
                // This indexer lookup has no existence check; call ContainsScalar first for an id
                // that may not exist.
                return ScalarPool[parameterId].GetDouble();
            }
        }

        /// <summary>
        /// Sets the scalar to the instrument.
        /// </summary>
        /// <param name="parameterId">Unique identifier fot he value.</param>
        /// <param name="value">Double to set as the value for the scalar item.</param>
        public void SetParameter(Guid parameterId, double value)
        {
            // This repeats the constructor's null check on TransactionObject; it can only fail if
            // the value is cleared after construction.
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                ScalarPool[parameterId].SetValue(value);
            }
        }

        /// <summary>
        /// Gets a value from the scalar if index > 0 limit, other wise returns single val
        /// </summary>
        /// <param name="parameterId">Unique identifier for the value to return</param>
        /// <param name="index">Index of the value to return - may be 0 for a scalar</param>
        /// <returns>Double containg the quried value</returns>
        public double GetParameter(Guid parameterId, int index)
        {
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                // Index 0 reads a plain scalar; higher indexes read entries of a limit list.
                return ScalarPool[parameterId].GetDouble(index);
            }
        }

        /// <summary>
        /// returns the number of values within a scalar is a limit (index > 0)
        /// </summary>
        /// <param name="parameterId">Scalar containing the required info</param>
        /// <returns>0 for a non-limit scalar, >0 for a list - the scalar count property</returns>
        public int GetParameterCount(Guid parameterId)
        {
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                // The count is 0 for a plain scalar and above 0 for a list.
                return ScalarPool[parameterId].Count;
            }
        }

        /// <summary>
        /// Return int value
        /// </summary>
        /// <param name="parameterId">Scalar that contains the integer value</param>
        /// <returns>Integer version of the scalar</returns>
        public int GetIntParameter(Guid parameterId)
        {
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                return ScalarPool[parameterId].GetInt();
            }
        }

        /// <summary>
        /// Gets an int value
        /// </summary>
        /// <param name="parameterId">Scalar id for the value to get</param>
        /// <param name="index">Index of value to get, 0 for a non limit scalar</param>
        /// <returns>Integer version of the index</returns>
        public int GetIntParameter(Guid parameterId, int index)
        {
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                return ScalarPool[parameterId].GetInt(index);
            }
        }

        /// <summary>
        /// Sets the value of an integer scalar
        /// </summary>
        /// <param name="parameterId">Scalar id of the scalar to set</param>
        /// <param name="value">Integer value to set the scalar to</param>
        public void SetIntParameter(Guid parameterId, int value)
        {
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                ScalarPool[parameterId].SetValue(value);
            }
        }

        /// <summary>
        /// Gets the boolean version of the scalar
        /// </summary>
        /// <param name="parameterId">Scalar id requested</param>
        /// <returns>Boolean version of the value</returns>
        public bool GetBoolParameter(Guid parameterId)
        {
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                return ScalarPool[parameterId].GetBool();
            }
        }

        /// <summary>
        /// Sets the scalar value to a boolean value
        /// </summary>
        /// <param name="parameterId">Scalar id of the value to set</param>
        /// <param name="value">Boolean value to set the scalar to</param>
        public void SetBoolParameter(Guid parameterId, bool value)
        {
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                ScalarPool[parameterId].SetValue(value);
            }
        }

        /// <summary>
        /// Gets a scalar by the scalar pool key
        /// </summary>
        /// <param name="parameterId">Scalar id to find</param>
        /// <returns>Scalar object with the associated identifier</returns>
        public Scalar GetScalar(Guid parameterId)
        {
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                // The scalar itself is returned, so changes made to it after the transaction
                // closes happen outside any transaction.
                return ScalarPool[parameterId];
            }
        }

        /// <summary>
        /// Gets a scalar that contains a Guid value
        /// </summary>
        /// <param name="parameterId">Scalar id required</param>
        /// <returns>Scalar containing a Guid value</returns>
        public Guid GetGuidParameter(Guid parameterId)
        {
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                return ScalarPool[parameterId].GetGuid();
            }
        }

        /// <summary>
        /// Returns a string version of the scalar requested
        /// </summary>
        /// <param name="parameterId">Scalar id required</param>
        /// <returns>string version of thevalue, may be empty if the scalar hasn't been set</returns>
        public string GetStringParameter(Guid parameterId)
        {
            CheckParameter.ForNull(TransactionObject);
            using (Transaction.On(TransactionObject))
            {
                return ScalarPool[parameterId].GetString();
            }
        }

        #endregion IScalarAccessor Members
    }
}
