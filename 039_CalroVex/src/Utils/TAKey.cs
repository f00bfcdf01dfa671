using System;
using CalroVex.Utils.Properties;

namespace CalroVex.Utils
{
    /// <summary>
    /// Container class to help keep track of key data.
    /// </summary>
    public class TAKey: IComparable, IEquatable<TAKey>
    {
        #region Members

        /// <summary>Instrument Serial number tied to a key.</summary>
        public readonly String InstSn;
        /// <summary>Tied to an option on the instrument.</summary>
        public readonly Int64 Options;
        /// <summary>Expiration Date of the Key. Expiration Date is the 1st day on/after
        /// the Exp. Month. Implementation of Date change is up to the instrument.</summary>
        public DateTime ExpirationDate {get; set;}

        /// <summary>
        /// Any expiration on or after this date is shown as never expiring.
        /// </summary>
        private readonly DateTime _neverExpire = new DateTime(2100, 1, 1);
        private readonly string _dateTimeFormat = "MM/yyyy";
        #endregion

        #region Construction

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="instSn">Instrument Serial Number</param>
        /// <param name="options">Options.</param>
        /// <param name="exepirationDate">Expiration date.</param>
        public TAKey(string instSn, Int64 options, DateTime exepirationDate)
        {
            InstSn = instSn;
            ExpirationDate = exepirationDate;
            Options = options;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Gets a TAKey representation for a key file.
        /// </summary>
        /// <param name="keyFileName">Absolute path to key file.</param>
        /// <param name="key">[out]The key.</param>
        /// <returns>True if valid false if invalid.</returns>
        public static bool GetKey(string keyFileName, out TAKey key)
        {
            key = null;
            bool status = false;
            DateTime ePeriod;
            Int64 options;

            //Get the data
            if (Zuul.GetKeyFromFile(keyFileName, out ePeriod, out options))
            {
                string name, sn, fn;
                if (!Zuul.ReadKeyFile(keyFileName, out name, out sn, out fn))
                {
                    // If the key file's owner data cannot be read, the key counts as generic.
                    sn = KeyedOptionsManager.GenericInst;
                }
                key = new TAKey(sn, options, ePeriod);
                status = true;
            }

            return status;
        }
        #endregion

        #region IComparable Members
        /// <summary>
        /// Comparator used to sort in a descending order by expiration date
        /// </summary>
        /// <param name="obj">Another key.</param>
        /// <returns>Less than zero if this key expires later, zero if equal or not a key, greater than zero otherwise.</returns>
        public int CompareTo(object obj)
        {
            if (obj is TAKey)
            {
                TAKey otherKey = obj as TAKey;

                // Arguments are swapped so that sorting orders keys by latest expiration first.
                return otherKey.ExpirationDate.CompareTo(ExpirationDate);
            }
            else
                return 0;
        }
        #endregion
        
        /// <summary>
        /// Gets the date string that will be used on the options form
        /// </summary>
        public string GetExpirationDateStr()
		{
			// Compared against local time; a key expiring earlier this month already shows as
			// expired.
			if(ExpirationDate < DateTime.Now)
			{
				return Resources.KeyExpiredOptions;
			}
			else if( ExpirationDate >= _neverExpire)
            {
				return Resources.KeyNeverExpiresOptions;
            }
			else
			{
				return ExpirationDate.ToString(_dateTimeFormat);
			}
		}

		public bool Equals(TAKey other)
        {
            // ExpirationDate is mutable, so equality can change after AddKey extends a date;
            // GetHashCode is not overridden.
            return other != null && (ReferenceEquals(other, this) || (other.InstSn == InstSn && other.Options == Options && other.ExpirationDate == ExpirationDate));
        }
	}
}
