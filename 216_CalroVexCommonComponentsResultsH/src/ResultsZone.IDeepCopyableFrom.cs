using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public partial class ResultsZone : IResultsZoneMain
	{
        public void CopyFrom(object o)
		{
			CopyFrom(o, true);
		}

		public void CopyFromNoData(object o)
		{
			CopyFrom(o, false);
		}

		/// <summary>
		/// This zone's lock is held while a transaction is opened on the source zone. CanDelete, Id
		/// and the owning file are not copied.
		/// </summary>
		private void CopyFrom(object o, bool withData)
		{
			lock (_key)
			{
				//Confirm we have a valid method parameter refererence
				CheckParameter.ForNull(o, null);
				// An argument that is not a ResultsZone fails the check.
				ResultsZone other = o as ResultsZone;
				CheckParameter.ForAsFailure(other, null);

				//Using the target of the copy operation, set up a transaction object
				//because if any points are added to the matrix during the copy, we
				//need all those changes treated as an atomic group.
				using (Transaction t = Transaction.On(other))
				{
					//Copy the comments
					_comments.CopyFrom(other._comments);

					//Copy the scalars
					_scalars.CopyFrom(other._scalars);

					//Copy the attachments
					_attachments.CopyFrom(other._attachments);

					//Matrix can get big, we control copying the data
					if (withData)
					{
						_matrix.CopyFrom(other._matrix);
					}
					else
					{
						_matrix.CopyFromNoData(other._matrix);
					}

					//Instrument Events matrix, if any
					if (other._instrumentEvents != null)
						InstrumentEvents = (ResultsMatrix )other.InstrumentEvents.Clone();
					else
						InstrumentEvents = null;

					//Invisible and for analysis flags
					_invisible = other._invisible;
					// The events matrix is cloned rather than shared. It is assigned through the
					// property, which reconnects the transaction manager and raises Changed.
					_forAnalysis = other._forAnalysis;

					//Backup matrix can get big, we control copying the data
					if (other._backupMatrix != null && withData)
					{
						_backupMatrix = (ResultsMatrix)other._backupMatrix.Clone();
					}
					else
					{
						// CopyFromNoData always leaves the zone without a backup. The
						// generic-calculator flag is then set through the property, so the matrix
						// is reattached if it changes.
						_backupMatrix = null;
					}

					//Flag whether to use separate calculations or not
					UseGenericCalculator = other._useGenericCalculator;
				}
			}
		}
	}
}
