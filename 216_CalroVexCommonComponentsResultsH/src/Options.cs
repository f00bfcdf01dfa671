/*
 * Keeps a pool of scalar option values and binds it to a transaction manager, so that starting or
 * ending a transaction on that manager also starts or ends this object's transacted event manager.
 * The TransactionManager setter is the hub: it moves the event subscriptions, takes over the
 * manager's Key as the lock used by the other members, syncs the event state and passes the
 * manager down to the scalar pool. Serialization wraps the pool's own read and write between
 * helper calls that carry the type id and version. Clone and CopyFrom copy only the scalar pool.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.ResultsHandler
{
	namespace InstrumentGeneral
	{
		public class Options : IVeryFastSerializable, IHasScalars, IVersionable, System.ICloneable, IDeepCopyableFrom, ITransactionable, IDisposable
		{
			protected ITransactionManager transactionManager;

			protected TransactedEventsManager events;
			public TransactedEventsManager Events { get { return events; } }

			private ScalarPool scalars = new ScalarPool(ScalarBucketIdsInstrument.Options);

			public Options()
			{
				// The event manager must exist before the TransactionManager setter runs, because
				// the setter reads events.TransactionActive.
				events = new TransactedEventsManager(this);
				TransactionManager = new TransactionManager();
			}

			public ITransactionManager TransactionManager
			{
				get
				{
					lock (key)
					{
						return transactionManager;
					}
				}
				set
				{
					lock (key)
					{
						// The body also runs when the current manager is null, which is the case
						// on the first call from the constructor.
						if (transactionManager != value || transactionManager == null)
						{
							if (transactionManager != null)
							{
								transactionManager.OnStartTransaction -= OnStartTransaction;
								transactionManager.OnEndTransaction -= OnEndTransaction;
							}
							// A null value is replaced with a fresh manager, so transactionManager
							// is never left null.
							transactionManager = value == null ? new TransactionManager() : value;
							// From here on, every lock in this object uses the manager's Key, so
							// objects sharing a manager share one lock.
							key = transactionManager.Key;
							// If the new manager is already inside a transaction, the events are
							// moved into that state to match, or out of it if it is not.
							if (transactionManager.TransactionActive && !events.TransactionActive)
							{
								events.StartTransaction();
							}
							else if (!transactionManager.TransactionActive && events.TransactionActive)
							{
								events.EndTransaction();
							}
							transactionManager.OnStartTransaction += OnStartTransaction;
							transactionManager.OnEndTransaction += OnEndTransaction;
						}
						// This runs even when the manager is unchanged, so the scalar pool is
						// always pointed at the current manager.
						SetTransactionManagerSubObjects(transactionManager);
					}

				}
			}

			protected object key = new object();

			protected virtual void SetTransactionManagerSubObjects(ITransactionManager manager)
			{
				scalars.TransactionManager = manager;
			}

			private void OnStartTransaction(object sender, EventArgs args)
			{
				Events.StartTransaction();
			}

			private void OnEndTransaction(object sender, EventArgs args)
			{
				Events.EndTransaction();
			}

			public ScalarPool ScalarPool
			{
				get
				{
					lock (key)
					{
						return scalars;
					}
				}
			}

			private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, Int32 thisByteCount, object o)
			{
				scalars.FastRead(reader, log, o);
				return true;
			}

			private void FastWriteContent(BinaryWriter writer, object o)
			{
				scalars.FastWrite(writer, o);
			}

			private Int16 ObjectTypeId
			{
				get { return 10499; }
			}

			public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
			{
				lock (key)
				{
					bool readOk = true;
					FastSerializationReadHelper2 fastReadHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
					byte thisVersion;
					Int32 thisByteCount;
					// If PreRead fails, the content is skipped and false is returned. The result
					// of FastReadContent is not checked.
					readOk = fastReadHelper.PreRead(out thisVersion, out thisByteCount);
					if (true == readOk)
					{
						FastReadContent(reader, log, thisVersion, thisByteCount, o);
						fastReadHelper.PostRead();
					}
					fastReadHelper = null;
					return readOk;
				}
			}

			public virtual void FastWrite(BinaryWriter writer, object o)
			{
				lock (key)
				{
					FastSerializationWriteHelper2 fastWriteHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
					fastWriteHelper.PreWrite();
					FastWriteContent(writer, o);
					fastWriteHelper.PostWrite();
					fastWriteHelper = null;
				}
			}

			public byte Version { get { return 1; } }

			public virtual object Clone()
			{
				lock (key)
				{
					Options ret = new Options();
					ret.CopyFrom(this);
					return ret;
				}
			}

			public virtual void CopyFrom(object o)
			{
				lock (key)
				{
					CheckParameter.ForNull(o);
					CheckParameter.ForMismatchedType(o, this);
					Options component = (Options)o;
					// Only the scalar pool is copied. The transaction manager and the events of
					// the source are not.
					ScalarPool.CopyFrom(component.ScalarPool);
				}
			}

			public int StartTransaction()
			{
				return transactionManager.StartTransaction();
			}

			public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
			{
				return transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
			}

			public int EndTransaction()
			{
				return transactionManager.EndTransaction();
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Unsubscribing stops the manager from calling back into this object after disposal.
			/// The scalar pool is disposed with it.
			/// </summary>
			public void Dispose(bool disposing)
			{
				if (disposing)
				{
					if (transactionManager != null)
					{
						transactionManager.OnStartTransaction -= OnStartTransaction;
						transactionManager.OnEndTransaction -= OnEndTransaction;
					}
					if (scalars != null) scalars.Dispose();
				}
			}


		}
	}
}
