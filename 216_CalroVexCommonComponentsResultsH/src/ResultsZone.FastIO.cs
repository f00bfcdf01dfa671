using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.ResultsHandler
{
	public partial class ResultsZone : IResultsZoneMain
	{
        #region Fast Serialization
        /// <summary>
        /// The field order here must match FastReadContent exactly. New fields go at the end, with
        /// the Version raised and a matching version check added to the read.
        /// </summary>
        private void FastWriteContent(BinaryWriter writer, object o)
		{
			lock (_key)
			{
				//Write the content
				writer.Write(_id.ToByteArray());
				writer.Write(_resultsFileId.ToByteArray());
				_comments.FastWrite(writer, o);
				_scalars.FastWrite(writer, o);
				_attachments.FastWrite(writer, o);
				_matrix.FastWrite(writer, o);
				// Each optional matrix is preceded by a presence flag, so the reader knows whether
				// to read one.
				writer.Write(_instrumentEvents != null);
				if (_instrumentEvents != null)
				{
					_instrumentEvents.FastWrite(writer, o);
				}
				writer.Write(_invisible);
				writer.Write(_forAnalysis);
				writer.Write(_backupMatrix != null);
				if (_backupMatrix != null)
				{
					//We can't write all columns in the backup matrix, since all the ones that are present in the main matrix
					//can be reconstructed. For example, suppose you have a zone with only one column, "seconds". You then do a
					//2 point backup. Then you do a further delete that makes the matrix empty. If you attempt a restore, you now
					//will fail on any time series instrument, because the restore takes the ENTIRETY of the backup matrix, and
					//it contains seconds and any calculated column. You have to reestablish seconds, but can't. If you skip seconds
					//here, you write an empty column, which gets flagged properly when read back from disk. To avoid all this, we will
					//restore time series columns when there are no points in the main matrix that could not otherwise be reconstructed.
					List<Guid> skipList = _backupMatrix.FindDifferentColumnsInBackupMatrix(_matrix);
					// Columns in skipList are left out of the written backup. The reader rebuilds
					// them against the main matrix.
					_backupMatrix.FastWrite(writer, skipList);
				}
				writer.Write(_useGenericCalculator);
				writer.Write(_canDelete);
			}
		}

		/// <summary>
		/// Version history as read here: 2 adds the events matrix, 3 adds the invisible and
		/// analysis flags, 4 adds the backup, 5 adds the generic-calculator flag, and 6 adds
		/// canDelete. For older data, the events matrix and backup become null and canDelete
		/// becomes false. The invisible, analysis and generic-calculator values are left as they
		/// were.
		/// </summary>
		private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			lock (_key)
			{
				//Always remember where we have started
				long start = reader.BaseStream.Position;

				//Read the content
				_id = new Guid(reader.ReadBytes(16));
				_resultsFileId = new Guid(reader.ReadBytes(16));
				_comments.FastRead(reader, log, o);
				_scalars.FastRead(reader, log, o);

				//Here we ensure that we have all the scalars for DisplayVariable
				//objects. This is needed in files saved before SSCN-337. after SSCN-337,
				//only this problem will happen for displayable user scalars
				_scalars.CreateVariablesForDisplayable();

				_attachments.FastRead(reader, log, o);
				long preRead = reader.BaseStream.Position;
				// The main matrix is read and owned before the backup, because
				// ReinstateBackupMatrix and the point-count check below rely on it.
				_matrix.FastRead(reader, log, o);

				//Once a zone is read in, the zone's columns must know what zone they are
				//owned by, since the parent file determines // the memory target 
				//addresses of the columns - we should have a single method  to use in
				//all mem-mem cases that also handles the these back-pointer connections
				_matrix.ReinstateOwningZone(this);

				//If prior versions, ignore - start off null
				_instrumentEvents = null;
				if (thisVersion > 1)
				{
					//When the matrix is optional, the data is always preceeded by a flag determining if the optional data
					//is present or not
					bool present = reader.ReadBoolean();
					if (present)
					{
						_instrumentEvents = new ResultsMatrix();
						_instrumentEvents.FastRead(reader, log, o);
					}
				}

				//Read the Zone Invisible/ForAnalysis fields
				//These fields existed until SSCN-247, when the fields became
				//flag fields in the ResultsMatrix. We leave older code in these
				//old places... just in case.
				if (thisVersion > 2)
				{
					_invisible = reader.ReadBoolean();
					_forAnalysis = reader.ReadBoolean();
				}

				//We allocate a new backup matrix if it is in the file, else
				//leave it null.
				_backupMatrix = null;
				if (thisVersion > 3)
				{
					//When the matrix is optional, the data is always preceeded by a flag determining if the optional data
					//is present or not
					bool backupPresent = reader.ReadBoolean();
					if (backupPresent)
					{
						_backupMatrix = new ResultsMatrix();
						long backupDataStart = reader.BaseStream.Position;
						_backupMatrix.FastRead(reader, log, o);

						//Any needed columns (in particular, calculated columns) were stored in the matrix, but their 
						//state is dependent on the restored main matrix. We have to reestablish any missing columns
						//and remove invalid columns, then link the main matrix and the backup matrix
						_backupMatrix.ReinstateBackupMatrix(_matrix);

						//Resolve the matcky case of the user doing a backup and then a matching delete if the last point. This sets
						//up the matrix attachments for undo. The fix is kind of hacky because it is very specific to this case, but it 
						//fixes the issue, and doesn't seem to break anything else.
						if (_backupMatrix.PointCount - 1 == _matrix.PointCount)
						{
							// This runs only when the backup holds exactly as many points as the
							// main matrix, placeholder excluded.
							_matrix.BackupPointAttachmentsIfNotDone();
						}
					}
				}

				//Generic results calculator, version 6
				if (thisVersion > 4)
				{
					// The property is used so that the matrix is reattached when the flag differs
					// from the current value.
					UseGenericCalculator = reader.ReadBoolean();
				}

				// row-level deletion
				_canDelete = false;
				if (thisVersion > 5)
				{
					_canDelete = reader.ReadBoolean();
				}
			}
		}

		private short ObjectTypeId
		{
			get
			{
				lock (_key)
				{
					// This identifies the zone in the stream and is checked on read, so existing
					// files are only recognised while it stays unchanged.
					return 8451;
				}
			}
		}

		private byte Version
		{
			get
			{
				lock (_key)
				{
					// Raise this when appending fields. Reading accepts any lower version through
					// the checks in FastReadContent.
					return 6;
				}
			}
		}
        #endregion


	}
}
