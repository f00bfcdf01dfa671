namespace CalroVex.CommonComponents.General
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Immutable2;
	using CalroVex.Common;
	using Properties;
	using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
	using CalroVex.CommonComponents.General.FastSerialization;
	using CalroVex.Common.General.EAVDataFormat;
	using CalroVex.Common.LegacyTriFileFormat;

	/// <summary>
	/// Holds scalar container objects - ScalarBuckets - in a user-defined tree structure
	/// </summary>
	public class ScalarPool : ICloneable,
		IDeepCopyableFrom,
		IEnumerable<ScalarBucket>,
		IScalarsViewable,
		ITransactionable,
		IDisposable,
		IWritable,
		ILegacyFormatReadable
	{
		/// <summary>
		/// Default constructor - creates a ScalarPool with a new ScalarBucket as the root
		/// </summary>
		public ScalarPool() : this(Guid.NewGuid())
		{
		}

		/// <summary>
		/// Creates a ScalarPool with a new ScalarBucket with the given id as the root
		/// </summary>
		/// <param name="id"> The id to be used for the root ScalarBucket</param>
		public ScalarPool(Guid id)
		{
			// Events must exist before TransactionManager is assigned, because its setter reads
			// _events.TransactionActive.
			Events = new TransactedEventsManager(this);
			// _main is still null here, so the setter skips its propagation loop. The root bucket
			// gets the manager through CreateBucketNode below instead.
			TransactionManager = new TransactionManager();
			_main = CreateBucketNode(id);
			_mainLocation = new ScalarBucketLocation(id);
		}

		/// <summary>
		/// Construct a pool from a Node; ScalarPool constructed will take the root node and its children as is
		/// </summary>
		/// <param name="root">The node to use as the root of the ScalarPool</param>
		public ScalarPool(Node<ScalarBucket> root)
		{
			CheckParameter.ForNull(root, "root must not be null");
			CheckParameter.ForNull(root.Data, "root.Data must not be null");
			_main = root;
			_mainLocation = new ScalarBucketLocation(root.Data.Id);
			Events = new TransactedEventsManager(this);
			// The pool adopts the root bucket's transaction manager and its Key as its lock
			// object. A pool built by GetPool therefore locks on the same object as the pool whose
			// node it wraps.
			_transactionManager = _main.Data.TransactionManager;
			_key = _transactionManager.Key;
			// If the adopted manager already has a transaction open, event batching starts at once
			// so this pool's events are held with the rest of that transaction.
			if (_transactionManager.TransactionActive)
			{
				_events.StartTransaction();
			}
			_transactionManager.OnStartTransaction += OnStartTransaction;
			_transactionManager.OnEndTransaction += OnEndTransaction;
			// This hooks bucket_Changed on the whole subtree. Handlers already attached by another
			// pool stay, so the buckets report to both pools.
			ConnectToBucket(_main);
		}
		#region ScalarPool members - public

		/// <summary>
		/// The TransactedEventsManager instance
		/// </summary>
		public TransactedEventsManager Events
		{
			get
			{
				return _events;
			}
			set
			{
				_events = value;
			}
		}
		/// <summary>
		/// Gets the Id
		/// </summary>
		public Guid Id
		{
			get
			{
				lock (_key)
				{
					return _id;
				}
			}
		}
		/// <summary>
		/// Gets the main bucket; this is equivalent to calling GetBucket with an empty ScalarBucketLocation
		/// </summary>
		public ScalarBucket MainBucket
		{
			get
			{
				lock (_key)
				{
					return _main.Data;
				}
			}
		}
		/// <summary>
		/// Gets the ScalarBucketLocation that corresponds to the MainBucket; for compatibility with copying Scalars to/from other ScalarPools and buckets
		/// </summary>
		public ScalarBucketLocation MainLocation
		{
			get
			{
				lock (_key)
				{
					return _mainLocation;
				}
			}
		}
		/// <summary>
		/// Gets/sets the Scalar with the given Id from ANY ScalarBucket in the ScalarPool;
		/// falls back to the MainBucket if no ScalarBucket contains it
		/// </summary>
		/// <param name="scalarId">The Id of the Scalar</param>
		public Scalar this[Guid scalarId]
		{
			get
			{
				lock (_key)
				{
					Node<ScalarBucket> nodeFound = FindNode(scalarId);
					// A scalar id found in no bucket is looked up in the main bucket, so the
					// result for an unknown id is whatever ScalarBucket's indexer does.
					return nodeFound != null ? nodeFound.Data[scalarId] : _main.Data[scalarId];
				}
			}
			set
			{
				lock (_key)
				{
					CheckParameter.ForNull(value, "value must not be null");
					// Assigning to an id that no bucket holds writes it into the main bucket.
					Node<ScalarBucket> nodeFound = FindNode(scalarId);
					if (nodeFound != null)
					{
						nodeFound.Data[scalarId] = value;
					}
					else
					{
						_main.Data[scalarId] = value;
					}
				}
			}
		}
		/// <summary>
		/// Gets/sets the object type - from the ObjectType scalar
		/// </summary>
		public short ObjectType
		{
			get
			{
				lock (_key)
				{
					// This goes through the pool indexer, so the ObjectType scalar is read from
					// the bucket FindNode finds first, with the main bucket as fallback.
					return this[ScalarIds.ObjectType].GetShort();
				}
			}
			set
			{
				lock (_key)
				{
					this[ScalarIds.ObjectType].SetValue(value);
				}
			}
		}

		/// <summary>
		/// The list of currently visible scalars in the ScalarPool;
		/// IScalarsViewable member; returns a (new) list every time it's called
		/// </summary>
		public List<ScalarLocation> VisibleScalars
		{
			get
			{
				lock (_key)
				{
					// The list is rebuilt on every read, so the cost grows with the number of
					// buckets and scalars.
					RebuildVisibleList();
					return new List<ScalarLocation>(_visibleScalars);
				}
			}
		}

		/// <summary>
		/// The list of currently visible numeric scalars in the ScalarPool; provided for efficiency when only numeric scalars are being considered;
		/// IScalarsViewable member; returns a (new) list every time it's called
		/// </summary>
		public List<ScalarLocation> VisibleNumericScalars
		{
			get
			{
				lock (_key)
				{
					RebuildVisibleList();
					return new List<ScalarLocation>(_visibleNumericScalars);
				}
			}
		}
		#endregion //ScalarPool members - public

		/// <summary>
		/// Determines whether any ScalarBucket in the ScalarPool contains the Scalar with the given Id
		/// </summary>
		/// <param name="scalarId">The Id of the Scalar to look for</param>
		/// <returns>True if the Scalar with the given Id is found</returns>
		public bool ContainsScalar(Guid scalarId)
		{
			return FindNode(scalarId) != null;

		}
		/// <summary>
		/// Returns the Scalar with the given Id
		/// </summary>
		/// <param name="scalarId">The Id of the Scalar to get</param>
		/// <returns>The Scalar with the given Id</returns>
		public Scalar GetScalar(Guid scalarId)
		{
			return this[scalarId];
		}
		/// <summary>
		/// Gets the Scalar from ANY ScalarBucket in the ScalarPool; returns true if the scalarId is found otherwise returns false
		/// </summary>
		/// <param name="scalarId">The scalarId.</param>
		/// <param name="scalar">The scalar.</param>
		/// <returns></returns>
		public bool TryGetScalar(Guid scalarId, out Scalar scalar)
		{
			lock (_key)
			{
				Node<ScalarBucket> nodeFound = FindNode(scalarId);
				if (nodeFound != null)
				{
					scalar = nodeFound.Data[scalarId];
					return true;
				}
				else
				{
					scalar = null;
					return false;
				}
			}
		}
		/// <summary>
		/// Returns the Scalar from the ScalarBucket with the given bucketLocation and scalarId
		/// </summary>
		/// <param name="location">The location of the ScalarBucket</param>
		/// <returns>The Scalar at the given location</returns>
		public Scalar GetScalar(ScalarLocation location)
		{
			CheckParameter.ForNull(location, "Location must not be null");
			Node<ScalarBucket> location_Node = FindNode(location.BucketLocation);
			// If no bucket matches the location, the scalar is read from the main bucket instead
			// of failing.
			return location_Node != null ? location_Node.Data[location.ScalarId] : _main.Data[location.ScalarId];
		}

		/// <summary>
		/// Resets the ScalarPool to its state as created
		/// </summary>
		public void Clear()
		{
			lock (_key)
			{
				// Unhooking first means clearing the root posts no change events through this
				// pool. DisconnectFromBucket also disposes every bucket in the tree.
				DisconnectFromBucket(_main);
				_main.Children.Clear();
				_main.Data.Clear();
				_main.Data.Dispose();
				// The root keeps its node and id; it is rehooked and given the current transaction
				// manager again.
				ConnectToBucket(_main);
			}
		}
		/// <summary>
		/// Appends a new bucket to the MainBucket
		/// </summary>
		/// <param name="bucketId">The id of the bucket to add</param>
		public ScalarBucket AddBucket(Guid bucketId)
		{
			lock (_key)
			{
				return AddBucket(_mainLocation, bucketId);
			}
		}

		/// <summary>
		/// Appends a new bucket to the bucket at the given location
		/// </summary>
		/// <param name="location">The location of the bucket to add</param>
		/// <param name="bucketId">The Id of the bucket to add</param>
		public ScalarBucket AddBucket(ScalarBucketLocation location, Guid bucketId)
		{
			lock (_key)
			{
				CheckParameter.ForNull(location, "location must not be null");
				Node<ScalarBucket> parentNode = FindNode(location);
				CheckParameter.ForNull(parentNode, "Could not find ScalarBucket at location");
				Node<ScalarBucket> childNode = CreateBucketNode(bucketId);
				parentNode.Children.Add(childNode);
				// This event carries the parent's location, whereas the ScalarBucket overload
				// reports the new child's location.
				this.Events.Changed(new ScalarBucketAddedEventArgs(location));
				return childNode.Data;
			}
		}

		/// <summary>
		/// Add new scalar bucket to parent bucket
		/// </summary>
		/// <param name="bucket">Parent bucket</param>
		/// <param name="bucketId">New ID for new scalar bucket</param>
		/// <returns>The added bucket</returns>
		public ScalarBucket AddBucket(ScalarBucket bucket, Guid bucketId)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "bucket must not be null");
				Node<ScalarBucket> parentNode = FindNode(bucket);
				CheckParameter.ForNull(parentNode, "Could not find ScalarBucket");

				Node<ScalarBucket> childNode = CreateBucketNode(bucketId);
				parentNode.Children.Add(childNode);
				// The location is computed after the child is attached, so GetLocation can find
				// it.
				this.Events.Changed(new ScalarBucketAddedEventArgs(GetLocation(childNode.Data)));
				return childNode.Data;
			}
		}

		/// <summary>
		/// Gets the corresponding ScalarBucket from the ScalarBucketLocation; returns null if not found
		/// </summary>
		/// <param name="location">The location of the ScalarBucket</param>
		/// <returns>The ScalarBucket at the given location</returns>
		public ScalarBucket GetBucket(ScalarBucketLocation location)
		{
			lock (_key)
			{
				CheckParameter.ForNull(location, "location must not be null");
				Node<ScalarBucket> node = FindNode(location);
				return node == null ? null : node.Data;
			}
		}
		/// <summary>
		/// Gets the corresponding ScalarBucketLocation for a ScalarBucket from that ScalarBucket; returns null if not found
		/// </summary>
		/// <param name="bucket">The ScalarBucket to get the location of</param>
		/// <returns></returns>
		public ScalarBucketLocation GetLocation(ScalarBucket bucket)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "bucket must not be null");
				ScalarBucketLocation location;
				Node<ScalarBucket> node = FindNode(bucket, out location);
				return node == null ? null : location;
			}
		}

		/// <summary>
		/// Returns the child ScalarBucket with the corresponding bucket id, and of index 0
		/// </summary>
		/// <param name="id">The id of the ScalarBucket to get</param>
		/// <returns>The found ScalarBucket; null if one with that id does not exist</returns>
		public ScalarBucket GetChildBucket(Guid id)
		{
			lock (_key)
			{
				return GetChildBucket(MainBucket, id, 0);
			}
		}

		/// <summary>
		/// Returns the child ScalarBucket with the corresponding bucket id
		/// </summary>
		/// <param name="id">The id of the ScalarBucket to get</param>
		/// <param name="index">The index of the ScalarBucket, among all those with the same id</param>
		/// <returns>The found ScalarBucket; null if one with that id and index combination does not exist</returns>
		public ScalarBucket GetChildBucket(Guid id, int index)
		{
			lock (_key)
			{
				return GetChildBucket(MainBucket, id, index);
			}
		}
		/// <summary>
		/// Returns the child ScalarBucket with the corresponding bucket id, and of index 0
		/// </summary>
		/// <param name="bucket">The parent bucket</param>
		/// <param name="id">The id of the ScalarBucket to get</param>
		/// <returns>The found ScalarBucket; null if one with that id does not exist</returns>
		public ScalarBucket GetChildBucket(ScalarBucket bucket, Guid id)
		{
			lock (_key)
			{
				return GetChildBucket(bucket, id, 0);
			}
		}
		/// <summary>
		/// Returns the child ScalarBucket with the corresponding bucket id
		/// </summary>
		/// <param name="bucket">The parent bucket</param>
		/// <param name="id">The id of the ScalarBucket to get</param>
		/// <param name="index">The index of the ScalarBucket, among all those with the same id</param>
		/// <returns>The found ScalarBucket; null if one with that id and index combination does not exist</returns>
		public ScalarBucket GetChildBucket(ScalarBucket bucket, Guid id, int index)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "bucket must not be null");
				// The index counts only children with the given id, starting at 0.
				CheckParameter.ForMinimum(index, 0, "index must not be negative");

				ScalarBucket foundBucket = null;

				Node<ScalarBucket> parentNode = FindNode(bucket);
				if (parentNode != null)
				{
					Node<ScalarBucket> node = FindChildNode(parentNode, id, index);
					if (node != null)
					{
						foundBucket = node.Data;
					}
				}
				return foundBucket;
			}
		}
		/// <summary>
		/// Gets a list of all the child buckets of the given bucket; null if the given bucket is not found
		/// </summary>
		/// <param name="bucket">The parent bucket</param>
		/// <returns>A list of all the child buckets of the given bucket; null if the given bucket is not found</returns>
		public List<ScalarBucket> GetChildBuckets(ScalarBucket bucket)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "bucket must not be null");

				List<ScalarBucket> childBuckets = null;

				Node<ScalarBucket> parentNode = FindNode(bucket);
				if (parentNode != null)
				{
					childBuckets = new List<ScalarBucket>();
					foreach (Node<ScalarBucket> childNode in parentNode.Children)
					{
						childBuckets.Add(childNode.Data);
					}
				}

				// Null means the bucket is not in this pool; an empty list means it has no
				// children.
				return childBuckets;
			}
		}
		/// <summary>
		/// Gets a list of the child buckets of the given bucket that have a specific id
		/// </summary>
		/// <param name="bucket">The parent bucket</param>
		/// <param name="id">The id to match in the child buckets</param>
		/// <returns>A list of the child buckets of the given bucket that have the given id; null if the given bucket is not found</returns>
		public List<ScalarBucket> GetChildBuckets(ScalarBucket bucket, Guid id)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "bucket must not be null");

				List<ScalarBucket> childBuckets = null;

				Node<ScalarBucket> parentNode = FindNode(bucket);
				if (parentNode != null)
				{
					childBuckets = new List<ScalarBucket>();
					foreach (Node<ScalarBucket> childNode in parentNode.Children)
					{
						if (childNode.Data.Id == id)
						{
							childBuckets.Add(childNode.Data);
						}
					}
				}

				return childBuckets;
			}
		}
		/// <summary>
		/// Gets a list of the child buckets of the given bucket that have a specific object type
		/// </summary>
		/// <param name="bucket">The parent bucket</param>
		/// <param name="objectType">The object type to match in the child buckets</param>
		/// <returns>A list of the child buckets of the given bucket that have the given object type; null if the given bucket is not found</returns>
		public List<ScalarBucket> GetChildBuckets(ScalarBucket bucket, short objectType)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "bucket must not be null");

				List<ScalarBucket> childBuckets = null;

				Node<ScalarBucket> parentNode = FindNode(bucket);
				if (parentNode != null)
				{
					childBuckets = new List<ScalarBucket>();
					foreach (Node<ScalarBucket> childNode in parentNode.Children)
					{
						if (childNode.Data.ObjectType == objectType)
						{
							childBuckets.Add(childNode.Data);
						}
					}
				}

				return childBuckets;
			}
		}

		/// <summary>
		/// Gets the parent bucket of the given bucket; null if the given bucket is not found in the pool
		/// </summary>
		/// <param name="bucket">The bucket to get the parent of</param>
		/// <returns>The parent bucket of the given bucket; null if the given bucket is not found in the pool</returns>
		public ScalarBucket GetParentBucket(ScalarBucket bucket)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "ScalarBucket must not be null");
				ScalarBucket parent = null;
				Node<ScalarBucket> thisNode = FindNode(bucket);
				if (thisNode != null)
				{
					Node<ScalarBucket> parentNode = thisNode.Parent;
					if (parentNode != null)
					{
						parent = parentNode.Data;
					}
				}
				return parent;
			}
		}
		#region Polymorphic accessor functions

		/// <summary>
		/// Extracts a ScalarPool consisting of the given ScalarBucket and its children
		/// </summary>
		/// <param name="bucket">The ScalarBucket which will be the root of the new ScalarPool</param>
		/// <returns>A ScalarPool which contains the bucket and all its children</returns>
		public ScalarPool GetPool(ScalarBucket bucket)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "bucket must not be null");
				Node<ScalarBucket> node = FindNode(bucket);
				if (node == null)
				{
					throw new ArgumentException(ExceptionResources.ScalarPoolLocationNotFound);
				}
				// The new pool wraps this node itself, not a copy. Both pools see the same
				// buckets, and the subtree now also reports to the new pool.
				ScalarPool pool = new ScalarPool(node);
				return pool;
			}
		}
		/// <summary>
		/// Makes a copy of the sub-pool defined by the given bucket
		/// </summary>
		/// <param name="bucket">The bucket to extract</param>
		/// <returns>A new ScalarPool with the sub-pool defined by the given bucket</returns>
		public ScalarPool ExtractPool(ScalarBucket bucket)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "bucket must not be null");
				Node<ScalarBucket> node = FindNode(bucket);
				if (node == null)
				{
					throw new ArgumentException(ExceptionResources.ScalarPoolLocationNotFound);
				}
				ScalarPool pool = new ScalarPool();
				// ExtractPool copies the subtree into a fresh pool with its own transaction
				// manager and leaves this tree untouched.
				pool.CopyNodeAndChildrenTo(pool._main, node);
				return pool;
			}
		}

		/// <summary>
		/// Inserts the given ScalarPool as a new child under the ScalarBucket to which the bucket location applies;
		/// the pointed-to ScalarBucket now becomes a sub-pool
		/// </summary>
		/// <param name="bucket">The bucket to which the given pool will be added</param>
		/// <param name="toInsert">The ScalarPool to insert</param>
		public void InsertPool(ScalarBucket bucket, ScalarPool toInsert)
		{
			lock (_key)
			{
				InsertPool(bucket, toInsert, -1);
			}
		}
		/// <summary>
		/// Inserts the given ScalarPool as a new child under the ScalarBucket to which the bucket location applies;
		/// the pointed-to ScalarBucket now becomes a sub-pool
		/// </summary>
		/// <param name="bucket">The bucket to which the given pool will be added</param>
		/// <param name="toInsert">The ScalarPool to insert</param>
		/// <param name="index">The index within the children of the given bucket at which to insert the given pool</param>
		public void InsertPool(ScalarBucket bucket, ScalarPool toInsert, int index)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "location must not be null");
				// -1 means append; any other value is a position in the parent's child list.
				CheckParameter.ForMinimum(index, -1, "index must not be less than -1");
				Node<ScalarBucket> parentNode = FindNode(bucket);
				if (parentNode == null)
				{
					throw new ArgumentException(ExceptionResources.ScalarPoolLocationNotFound);
				}
				// The inserted root is created and attached before the copy, so change events
				// raised while copying can be located.
				Node<ScalarBucket> toInsert_Node = CreateBucketNode(Guid.NewGuid());
				parentNode.Children.Insert(index == -1 ? parentNode.Children.Count : index, toInsert_Node);
				CopyNodeAndChildrenTo(toInsert_Node, toInsert._main);
				Events.Changed(new ScalarBucketAddedEventArgs(GetLocation(toInsert_Node.Data)));
			}
		}
		/// <summary>
		/// Removes a ScalarBucket from this ScalarPool
		/// </summary>
		/// <param name="bucket">The bucket to remove - may not be the root bucket; may not be null</param>
		public void RemoveBucket(ScalarBucket bucket)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "location must not be null");
				if (bucket == MainBucket)
				{
					throw new ArgumentException(ExceptionResources.AttemptToRemoveScalarPoolMainBucket);
				}
				ScalarBucketLocation location;
				// The location and sibling index are taken before the node is detached, since
				// neither can be found afterwards.
				Node<ScalarBucket> nodeToRemove = FindNode(bucket, out location);
				if (nodeToRemove == null)
				{
					throw new ArgumentException(ExceptionResources.ScalarPoolLocationNotFound);
				}
				// The subtree is unhooked and disposed while still in the tree, so the disposed
				// buckets stop posting to this pool.
				DisconnectFromBucket(nodeToRemove);
				Node<ScalarBucket> parentNode = nodeToRemove.Parent;
				// The event index is the position among all siblings, not the per-id index used in
				// locations.
				int index = parentNode.Children.IndexOf(nodeToRemove);
				// Now remove the node from the tree
				parentNode.Children.Remove(nodeToRemove);
				this.Events.Changed(new ScalarBucketRemovedEventArgs(location, index));
			}
		}

		/// <summary>
		/// Swaps the positions of the children buckets with given locations
		/// Expected to post a EventIds.ScalarBucketsSwapped event
		/// </summary>
		/// <param name="bucket1">The first child bucket to be swapped</param>
		/// <param name="bucket2">The second child bucket to be swapped</param>
		public void SwapBucketOrder(ScalarBucket bucket1, ScalarBucket bucket2)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket1, "bucket1 must not be null");
				CheckParameter.ForNull(bucket2, "bucket2 must not be null");

				ScalarBucketLocation location1;
				// Both locations are computed before the swap, so the event carries the positions
				// as they were.
				Node<ScalarBucket> bucket1_node = FindNode(bucket1, out location1);

				ScalarBucketLocation location2;
				Node<ScalarBucket> bucket2_node = FindNode(bucket2, out location2);

				if (bucket1_node == null || bucket2_node == null)
				{
					throw new ArgumentException(ExceptionResources.ScalarPoolLocationNotFound);
				}
				// Only siblings of one parent can be swapped.
				if (bucket1_node.Parent != bucket2_node.Parent)
				{
					throw new ArgumentException(ExceptionResources.ScalarPool_SwapBucketOrder_Attempt_to_swap_scalar_buckets_that_do_not_have_a_common_parent_);
				}
				bucket1_node.Parent.Children.Swap(bucket1_node, bucket2_node);
				this.Events.Changed(new ScalarBucketsSwappedEventArgs(location1, location2));
			}
		}
		#endregion

		#region ScalarPool members - protected

		/// <summary>
		/// Searches through all the children nodes of the given node and finds the found one with the given ID
		/// </summary>
		/// <param name="node">The node whose children to search</param>
		/// <param name="id">The id to match</param>
		/// <param name="index">
		/// The index of the node (note: index counts only those nodes whose bucket has an ID the same as
		/// the given ID) - I.E. index 0 is the first node with the ID, index 1 the second one, etc.
		/// </param>
		/// <returns>The found node, or null if none found</returns>
		protected Node<ScalarBucket> FindChildNode(Node<ScalarBucket> node, Guid id, int index)
		{
			lock (_key)
			{
				Node<ScalarBucket> foundNode = null;

				// thisIndex counts only children whose id matches. For children with ids A, B, A,
				// the request (A, 1) returns the third child; an index past the last match returns
				// null.
				int thisIndex = 0;
				bool nodeFound = false;
				for (int i = 0; i < node.Children.Count && !nodeFound; ++i)
				{
					Node<ScalarBucket> childNode = node.Children[i];
					if (childNode.Data.Id == id)
					{
						if (thisIndex == index)
						{
							nodeFound = true;
							foundNode = childNode;
						}
						else
						{
							++thisIndex;
						}
					}
				}
				return foundNode;
			}
		}

		/// <summary>
		/// Gets the number of Nodes in the nodeCollection with the Id bucketId
		/// </summary>
		/// <param name="nodeCollection">The nodeCollection to search</param>
		/// <param name="bucketId">The bucketId to look for</param>
		/// <returns>The number of Nodes in the nodeCollection with the Id bucketId</returns>
		protected int GetIdCount(NodeCollection<ScalarBucket> nodeCollection, Guid bucketId)
		{
			lock (_key)
			{
				CheckParameter.ForNull(nodeCollection, "nodeCollection must not be null");
				int count = 0;
				foreach (Node<ScalarBucket> node in nodeCollection)
				{
					if (node.Data.Id == bucketId)
					{
						++count;
					}
				}
				return count;
			}
		}
		/// <summary>
		/// Gets the ScalarBucketNode pointed to by location
		/// </summary>
		/// <param name="location">The location of the ScalarBucket to get</param>
		/// <returns>The ScalarBucketNode pointed to by location</returns>
		protected Node<ScalarBucket> FindNode(ScalarBucketLocation location)
		{
			lock (_key)
			{
				CheckParameter.ForNull(location, "location must not be null");
				// The first element names the root. It must be present and carry index 0, or
				// CheckParameter rejects the location.
				CheckParameter.ForMinimum(location.Count, 1, "location must not be empty");
				CheckParameter.ForMaximum(location[0].Index, 0, "location Index must be 0 for ScalarPool, which is specified by the first element of a ScalarBucketLocation");

				Node<ScalarBucket> foundNode = null;
				// A first element whose id differs from the main bucket's id yields null, not the
				// main bucket.
				if (_main.Data.Id == location[0].Id)
				{
					int locationIndex = 1;
					foundNode = _main;
					bool foundOne = false;
					// Each further element selects a child by id and per-id index. The first step
					// that finds nothing ends the walk with null. Example: [Root, (A,1)] picks the
					// second child with id A under the root.
					while (locationIndex < location.Count && !foundOne)
					{
						foundNode = FindChildNode(foundNode, location[locationIndex].Id, location[locationIndex].Index);
						if (foundNode != null)
						{
							++locationIndex;
						}
						else
						{
							foundOne = true;
						}
					}
				}
				return foundNode;
			}
		}

		/// <summary>
		/// Gets the ScalarBucketNode containing the given ScalarBucket
		/// </summary>
		/// <param name="bucket">The bucket to search for</param>
		/// <returns>The ScalarBucketNode containing the given ScalarBucket</returns>
		protected Node<ScalarBucket> FindNode(ScalarBucket bucket)
		{
			lock (_key)
			{
				ScalarBucketLocation location;
				return FindNode(bucket, out location);
			}
		}
		/// <summary>
		/// Gets the ScalarBucketNode containing the given ScalarBucket
		/// </summary>
		/// <param name="bucket">The bucket to search for</param>
		/// <param name="location">The location of the given bucket</param>
		/// <returns>The ScalarBucketNode containing the given ScalarBucket</returns>
		protected Node<ScalarBucket> FindNode(ScalarBucket bucket, out ScalarBucketLocation location)
		{
			lock (_key)
			{
				CheckParameter.ForNull(bucket, "bucket must not be null");
				location = null;
				Node<ScalarBucket> foundNode = null;
				if (bucket == MainBucket)
				{
					foundNode = _main;
				}
				else
				{
					// Buckets are matched by reference, so an equal bucket that is not in this
					// tree is not found.
					DoesNodeContain(_main, bucket, ref foundNode);
				}
				if (foundNode != null)
				{
					location = new ScalarBucketLocation();
					bool done = false;
					Node<ScalarBucket> node = foundNode;
					// The location is built from this node up to the root, prepending each step. A
					// node's index is the number of earlier siblings with the same id, so for
					// sibling ids A, B, A the last one is recorded as (A, 1).
					do
					{
						Guid thisBucketsId = node.Data.Id;

						// The top of the tree must be marked with 0 as its index:
						if (node == _main)
						{
							location.ReverseAdd(thisBucketsId);
							done = true;
						}
						else
						{
							// Go through the nodes parent's children - if this node has an
							// id that is the same as any of these, it gets an index that incerements
							// in the order of incidence.
							Node<ScalarBucket> parentNode = node.Parent;
							bool childFound = false;
							int thisBucketIdsIndex = 0;
							for (int i = 0; i < parentNode.Children.Count && !childFound; ++i)
							{
								if (parentNode.Children[i] == node)
								{
									childFound = true;
								}
								else if (parentNode.Children[i].Data.Id == thisBucketsId)
								{
									++thisBucketIdsIndex;
								}
							}
							location.ReverseAdd(thisBucketsId, thisBucketIdsIndex);
							node = parentNode;
						}
					} while (!done);
				}
				return foundNode;
			}
		}

		/// <summary>
		/// Gets the scalar node this pool holds for the scalar with the specified ID.
		/// </summary>
		/// <param name="scalarId">The ID of the scalar of interest.</param>
		/// <returns>The scalar node this pool holds for the scalar with the specified ID.</returns>
		protected Node<ScalarBucket> FindNode(Guid scalarId)
		{
			lock (_key)
			{
				Node<ScalarBucket> node = null;
				// The main bucket is checked before the tree search, so a scalar held both there
				// and in a child resolves to the main bucket.
				if (MainBucket.Contains(scalarId))
				{
					node = _main;
				}
				else
				{
					DoesNodeContain(_main, scalarId, ref node);
				}
				return node;
			}
		}

		/// <summary>
		/// Determines whether the given node contains a ScalarBucket holding the Scalar with the given id
		/// Recursive
		/// </summary>
		/// <param name="node">The node to search recursively</param>
		/// <param name="scalarId">The scalarId to search for</param>
		/// <param name="foundNode">A container in which to return a reference to the node where the ScalarBucket was found</param>
		/// <returns>True if the given ScalarBucket is found in the given node or nay of its children</returns>
		protected bool DoesNodeContain(Node<ScalarBucket> node, Guid scalarId, ref Node<ScalarBucket> foundNode)
		{
			lock (_key)
			{
				CheckParameter.ForNull(node, "node must not be null");
				bool found = false;
				// Direct children are checked before any recursion, so a match one level down wins
				// over a deeper one. Among several matching children, the last one scanned is
				// kept.
				foreach (Node<ScalarBucket> childNode in node.Children)
				{
					if (childNode.Data.Contains(scalarId))
					{
						found = true;
						foundNode = childNode;
					}
				}
				// Recursion starts only when no direct child matched. found reflects only the last
				// child searched, and the FindNode callers test foundNode instead of this flag.
				if (!found)
				{
					foreach (Node<ScalarBucket> childNode in node.Children)
					{
						found = DoesNodeContain(childNode, scalarId, ref foundNode);
					}
				}
				return found;
			}
		}

		/// <summary>
		/// Determines whether the given node contains the given ScalarBucket
		/// Recursive
		/// </summary>
		/// <param name="node">The node to search recursively</param>
		/// <param name="bucket">The bucket to search for</param>
		/// <param name="foundNode">A container in which to return a reference to the node where the ScalarBucket was found</param>
		/// <returns>True if the given ScalarBucket is found in the given node or nay of its children</returns>
		protected bool DoesNodeContain(Node<ScalarBucket> node, ScalarBucket bucket, ref Node<ScalarBucket> foundNode)
		{
			lock (_key)
			{
				CheckParameter.ForNull(node, "node must not be null");
				bool found = false;
				// This uses the same search order as the scalar-id overload, with matching by
				// reference.
				foreach (Node<ScalarBucket> childNode in node.Children)
				{
					if (childNode.Data == bucket)
					{
						found = true;
						foundNode = childNode;
					}
				}
				if (!found)
				{
					foreach (Node<ScalarBucket> childNode in node.Children)
					{
						found = DoesNodeContain(childNode, bucket, ref foundNode);
					}
				}
				return found;
			}
		}

		/// <summary>
		/// Responds to a ScalarBucket's Changed event to post a ScalarBucket transformed version of the ScalarBucket's event
		/// </summary>
		/// <param name="sender">The ScalarBucket that's change</param>
		/// <param name="e">The SingleEventArgs event argument (Scalar version)</param>
		protected void bucket_Changed(object sender, SingleEventArgs e)
		{
			// Since ScalarBucket doesn't know the ScalarPool this should be a transacted
			// changed event, we handle the transactions here. Since we are handling it
			// here, the handling is very simple and we don't need to consider valid event
			// arguments being passed when the transaction is closed.
			// Note that we need the untransacted events - the ScalarBucket may not be part
			// of the Main ScalarPool and we wish to ensure that the validation occurs at
			// this level.
			lock (_key)
			{
				// A sender that is not in this tree gives a null location in the posted event.
				ScalarBucketLocation sbLocation = GetLocation((ScalarBucket)sender);

				// Only the four argument types below are forwarded; any other bucket event is
				// dropped here.
				if (e is ScalarChangedInBucketEventArgs)
				{
					// First check for a generic ScalarScalarChangedInBucket event (with a ScalarId
					// that's specific)
					ScalarChangedInBucketEventArgs scalarScalarChangedInBucket = e as ScalarChangedInBucketEventArgs;
					Events.Changed(new ScalarChangedEventArgs(sbLocation, scalarScalarChangedInBucket.Id, scalarScalarChangedInBucket.Index));
				}
				else if (e is ScalarArrayAugmentedInBucketEventArgs)
				{
					// Otherwise check for specific ScalarArrayAugmentedInBucket
					ScalarArrayAugmentedInBucketEventArgs scalarArrayAugmentedInBucket = e as ScalarArrayAugmentedInBucketEventArgs;
					Events.Changed(new ScalarArrayAugmentedEventArgs(sbLocation, scalarArrayAugmentedInBucket.Id, scalarArrayAugmentedInBucket.Index));
				}
				else if (e is ScalarArrayDiminishedInBucketEventArgs)
				{
					// Otherwise check for specific ScalarArrayDiminishedInBucket
					ScalarArrayDiminishedInBucketEventArgs scalarArrayDiminishedInBucket = e as ScalarArrayDiminishedInBucketEventArgs;
					Events.Changed(new ScalarArrayDiminishedEventArgs(sbLocation, scalarArrayDiminishedInBucket.Id, scalarArrayDiminishedInBucket.Index, scalarArrayDiminishedInBucket.NumberRemoved));
				}
				else if (e is ScalarVisibilityChangedInBucketEventArgs)
				{
					ScalarVisibilityChangedInBucketEventArgs scalarVisibilityChanged = e as ScalarVisibilityChangedInBucketEventArgs;
					// Visibility changes are posted with the scalar id only, without a bucket
					// location.
					Events.Changed(new ScalarVisibilityChangedInPoolEventArgs{ScalarId = scalarVisibilityChanged.Id});
				}
			}
		}

		/// <summary>
		/// Creates a node for the given bucket, and associates a handler for the ScalarBucket's scalar changed from all events
		/// </summary>
		/// <param name="id">The ScalarBucket to wrap in the new ScalarBucketNode</param>
		/// <returns>A new ScalarBucketNode</returns>
		protected Node<ScalarBucket> CreateBucketNode(Guid id)
		{
			lock (_key)
			{
				// Every node created here is hooked to bucket_Changed and given the current
				// transaction manager before it is returned.
				ScalarBucket newBucket = new ScalarBucket(id);
				Node<ScalarBucket> newBucketNode = new Node<ScalarBucket>(newBucket);
				ConnectToBucket(newBucketNode);
				return newBucketNode;
			}
		}
		#endregion

		/// <summary>
		/// This is replaced by the transaction manager's Key whenever TransactionManager is
		/// assigned. The lock is re-entrant, so nested calls that lock it again on the same thread
		/// do not block.
		/// </summary>
		private object _key = new object();
		private Node<ScalarBucket> _main;
		private readonly ScalarBucketLocation _mainLocation;
		private TransactedEventsManager _events;
		private readonly List<ScalarLocation> _visibleScalars = new List<ScalarLocation>();
		private readonly List<ScalarLocation> _visibleNumericScalars = new List<ScalarLocation>();
		/// <summary>
		/// This is the pool's own id, separate from the root bucket's id. It is persisted after the
		/// tree and replaced when a version 2 stream is read.
		/// </summary>
		private Guid _id = Guid.NewGuid();

		/// <summary>
		/// Callers hold _key. Both lists are cleared and refilled on every call, in the
		/// breadth-first order of the enumerator. Each numeric entry is the same ScalarLocation
		/// instance as in _visibleScalars.
		/// </summary>
		private void RebuildVisibleList()
		{
			_visibleScalars.Clear();
			_visibleNumericScalars.Clear();
			foreach (ScalarBucket bucket in this)
			{
				ScalarBucketLocation location = GetLocation(bucket);
				foreach (Scalar scalar in bucket)
				{
					if (scalar.Visible)
					{
						ScalarLocation scalarLocation = new ScalarLocation(location, scalar.Id);
						_visibleScalars.Add(scalarLocation);
						if (scalar.IsNumeric)
						{
							_visibleNumericScalars.Add(scalarLocation);
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks the lock objects on all buckets to make sure they all point at the same
		/// object.
		/// </summary>
		/// <remarks>Used for troubleshooting deadlock issues.</remarks>
		/// <returns>True, if all lock objects are the same.</returns>
		public bool CheckLockObjects()
		{
			lock (_key)
			{
				bool passed = true;
				foreach (ScalarBucket bucket in this)
				{
					if (!bucket.CheckLockObjects(_key))
					{
						passed = false;
					}
				}

				return passed;
			}
		}

		private ITransactionManager _transactionManager;
		/// <summary>
		/// TransactionManager
		/// </summary>
		public ITransactionManager TransactionManager
		{
			get
			{
				lock (_key)
				{
					return _transactionManager;
				}
			}
			set
			{
				lock (_key)
				{
					// A null value always passes this test and is replaced by a new
					// TransactionManager, so the setter never leaves the manager null.
					if (_transactionManager != value || _transactionManager == null)
					{
						if (_transactionManager != null)
						{
							_transactionManager.OnStartTransaction -= OnStartTransaction;
							_transactionManager.OnEndTransaction -= OnEndTransaction;
						}
						_transactionManager = (value == null ? new TransactionManager() : value);
						// The lock object is taken from the transaction manager, so the pool and
						// every bucket given this manager lock on the same object.
						// CheckLockObjects compares each bucket's lock object with it.
						_key = _transactionManager.Key;
						// Event batching is brought into line with the new manager. It is opened
						// if the manager has a transaction running and closed if it has none.
						if (_transactionManager.TransactionActive && !_events.TransactionActive)
						{
							_events.StartTransaction();
						}
						else if (!_transactionManager.TransactionActive && _events.TransactionActive)
						{
							_events.EndTransaction();
						}
						_transactionManager.OnStartTransaction += OnStartTransaction;
						_transactionManager.OnEndTransaction += OnEndTransaction;
					}

					// Propagate the same manager to all the nodes.
					if (_main != null)
					{
						// This runs even when the manager is unchanged, so assigning the same
						// manager again re-applies it to every bucket.
						foreach (ScalarBucket bucket in this)
						{
							bucket.TransactionManager = _transactionManager;
						}
					}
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
		/// <summary>
		/// Save the ScalarPool to a fileName location in the legacy file format
		/// </summary>
		/// <param name="fileName">The location of the file to save the ScalarPool to</param>
		/// <returns>true once the ScalarPool has been written</returns>
		public bool WriteToFile(string fileName)
		{
			bool success;
			// FileMode.Create overwrites an existing file. The method returns true or throws; it
			// never returns false.
			using(FileStream outstream = new FileStream(fileName, FileMode.Create))
			using (BinaryWriter bw = new BinaryWriter(outstream))
			using (LegacyTriFileFormatWriter writer = new LegacyTriFileFormatWriter(bw, true))
			{
				Write(writer, null, null, null);
				success = true;
			}
			return success;
		}
		/// <summary>
		/// Read the ScalarPool from a fileName location
		/// </summary>
		/// <param name="fileName">The location of the ScalarPool to read</param>
		/// <returns>true if succeeds; false if fails for any reason</returns>
		public bool ReadFromFile(string fileName)
		{
			string errorMessage;
			return ReadFromFile(fileName, out errorMessage);
		}
		/// <summary>
		/// Read the ScalarPool from a fileName location
		/// </summary>
		/// <param name="fileName">The location of the ScalarPool to read</param>
		/// <param name="errorMessage">An error message in case the return value is false</param>
		/// <returns>true if succeeds; false if fails for any reason</returns>
		public bool ReadFromFile(string fileName, out string errorMessage)
		{
			errorMessage = null;
			bool success;
			FastSerializationLog log = new FastSerializationLog();
			// FileMode.Open throws if the file is missing. Only errors recorded in the log turn
			// into a false result with errorMessage set.
			using(FileStream fs = new FileStream(fileName, FileMode.Open))
			using (BinaryReader reader = new BinaryReader(fs))
			{
				FastRead(reader, log, null);
				success = !log.HasErrorsOrFatalErrors;
				if (!success)
				{
					errorMessage = log.ToString();
				}
			}
			return success;
		}

		/// <summary>
		/// Creates a ScalarBucket that contains a subset of the scalars from this ScalarPool
		/// </summary>
		/// <param name="ids">The list of scalar ids to subset</param>
		/// <returns>A ScalarBucket that contains a subset of the scalars from this ScalarPool</returns>
		public ScalarBucket CreateSubset(List<Guid> ids)
		{
			CheckParameter.ForNull(ids, "ids must not be null");
			ScalarBucket newBucket = new ScalarBucket();
			CreateSubset(ids, newBucket);
			return newBucket;
		}
		/// <summary>
		/// Places a subset of the scalars from this ScalarPool into the given ScalarBucket
		/// </summary>
		/// <param name="ids">The list of scalar ids to subset</param>
		/// <param name="bucket">The of the ScalarBucket to place the new subset into</param>
		public void CreateSubset(List<Guid> ids, ScalarBucket bucket)
		{
			CheckParameter.ForNull(ids, "ids must not be null");
			CheckParameter.ForNull(bucket, "bucket must not be null");
            foreach (Guid id in ids)
            {
                // Ids held by no bucket are skipped. Each copied scalar is added under the same id
                // and takes the values of the match FindNode finds first.
                Node<ScalarBucket> scalarNode = FindNode(id);
                if (scalarNode != null)
                {
                    bucket.Add(id);
                    bucket[id].CopyFrom(scalarNode.Data[id]);
                }
            }
		}


		/// <summary>
		/// Imports a subset of Scalars from a ScalarBucket into this resource pool.  The identity of the target
		/// Scalars of the scalar values are determined by a matching ScalarId's.  If matching ScalarId's are 
		/// not found in this ScalarPool, the scalars in the ScalarBucket will be ignored. 
		/// </summary>
		/// <param name="bucket"></param>
		public void ImportSubset(ScalarBucket bucket)
		{
			CheckParameter.ForNull(bucket, "bucket must not be null");
			foreach (Scalar scalar in bucket)
			{
				// Scalars with no counterpart in this pool are ignored, and no new scalars are
				// added.
				Node<ScalarBucket> scalarNode = FindNode(scalar.Id);

				if (scalarNode != null)
				{
					scalarNode.Data[scalar.Id].CopyFrom(scalar);
				}
			}
		}

		/// <summary>
		/// Returns a list of displayable scalars in the scalar pool. Duplicates of the
		/// list are filtered out.
		/// </summary>
		protected List<Guid> DisplayableScalarIds
		{
			get
			{
				// The Contains check keeps the first occurrence in breadth-first order and costs
				// time proportional to the list length for each scalar.
				List<Guid> guidList = new List<Guid>();
				foreach (ScalarBucket bucket in this)
				{
					foreach (Scalar scalar in bucket)
					{
						if (scalar.IsDisplayable)
						{
							if (!guidList.Contains(scalar.Id))
								guidList.Add(scalar.Id);
						}
					}
				}
				return guidList;
			}
		}

		#region ITransactionable Members

		/// <summary>
		/// StartTransaction()<br/>
		/// Marks the start of the display changed events transaction.<br/>
		/// </summary>
		/// <returns>Number of events in the transaction stack.</returns>
		/// <seealso cref="TransactionManager.StartTransaction()"/>
		/// <seealso cref="TransactionManager.StartTransaction(bool, int)"/>
		/// <seealso cref="TransactionManager.EndTransaction()"/>
		public int StartTransaction()
		{
			return _transactionManager.StartTransaction();
		}

		/// <summary>
		/// StartTransaction()<br/>
		/// Marks the start of the display changed events transaction.<br/>
		/// </summary>
		/// <param name="exceptionOnTimeout">True, if an exception should happen on monitor exception.</param>
		/// <param name="milliSeconds">The time out for monitor start.</param>
		/// <returns>Number of events in the transaction stack.</returns>
		/// <seealso cref="TransactionManager.StartTransaction()"/>
		/// <seealso cref="TransactionManager.StartTransaction(bool, int)"/>
		/// <seealso cref="TransactionManager.EndTransaction()"/>
		public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
		{
			return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
		}

		/// <summary>
		/// EndTransaction()<br/>
		/// Marks the end of the display changed events transaction.<br/>
		/// </summary>
		/// <returns>Number of events in the transaction stack.</returns>
		/// <seealso cref="TransactionManager.StartTransaction()"/>
		/// <seealso cref="TransactionManager.StartTransaction(bool, int)"/>
		/// <seealso cref="TransactionManager.EndTransaction()"/>
		public int EndTransaction()
		{
			return _transactionManager.EndTransaction();
		}

		#endregion


		#region ICloneable, IDeepCopyable, ICopyFrom, IEquatable Members

		/// <summary>
		/// Gets scalar pool's persistence ID.
		/// </summary>
		short ObjectTypeId => 8209;

        /// <summary>
		/// Fast writes the content of this ScalarPool
		/// </summary>
		void FastWriteContent(IWriter writer, EntityId entityId, object o)
		{
			// The node tree is written first, then the pool id; FastReadContent reads them back in
			// that order.
			FastWriteNodeAndChildren(writer, entityId, 0, _main, o);
			writer.WriteField(entityId, Fields.ScalarPoolId, _id);
		}

		/// <summary>
		/// Fast reads the content of this ScalarPool
		/// </summary>
		bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			CheckParameter.ForNull(reader, "The reader must not be null");
			// This creates a node that will be replaced ay FastReadNodeAndChildren() - no need to worry about the tansactionmanager
			// as that will be figured out out during FastReadNodeAndChildren 
			_main = CreateBucketNode(Guid.Empty);
			// This call will rely on FastRead - which could throw if a ScalarPool is asserted on _main.Data's TransactionManager
			bool success = FastReadNodeAndChildren(reader, log, _main, o);
			if (thisVersion > 1)
			{
				// Version 1 streams hold no pool id, so the id generated at construction is kept.
				_id = new Guid(reader.ReadBytes(16));
			}

			return success;
		}

		/// <summary>
		/// Fast writes a ScalarPool
		/// </summary>
		/// <param name="writer">The ScalarPool is written to this IWriter</param>
		/// <param name="entityId"></param>
		/// <param name="positionInParent">The position of the given node in its parent's collection</param>
		/// <param name="node">The ScalarPool node to be written</param>
		/// <param name="o"></param>
		/// <returns></returns>
		protected EntityId FastWriteNodeAndChildren(IWriter writer, EntityId entityId, int positionInParent, Node<ScalarBucket> node, object o)
		{
			lock (_key)
			{
				EntityId newEntityId = writer.GetNextEntityId();
				EntityId dataEntity = node.Data.Write(writer, o).Value;

				// Faster to write these fields directly in a legacy writer.
				writer.WriteField(newEntityId, Fields.ScalarBucket, dataEntity);
				// positionInParent is the index among all siblings, written only for the
				// TAIFormat2 target.
				writer.WriteField(newEntityId, Fields.PositionInParent, positionInParent, TargetFormatFlags.TAIFormat2);
				// This links the node to its parent entity; the root links to the entity passed to
				// FastWriteContent.
				writer.WriteField(entityId, Fields.ScalarBucketNode, newEntityId);

				// The child count is written only for the legacy format. FastReadNodeAndChildren
				// reads it with ReadInt32 right after the bucket, so the two must stay in step.
				writer.WriteLegacyFormatOnly(node.Children.Count);
				for (int i = 0; i < node.Children.Count; ++i)
				{
					this.FastWriteNodeAndChildren(writer, newEntityId, i, node.Children[i], o);
				}
				return newEntityId;
			}
		}
		/// <summary>
		/// Fast reads a ScalarPool
		/// </summary>
		/// <param name="reader">The ScalarPool is read from this IReader</param>
		/// <param name="log"></param>
		/// <param name="node">The ScalarPool node to be read</param>
		/// <param name="o"></param>
		/// <returns>True if the read was successful; false if it failed for any reason</returns>
		protected bool FastReadNodeAndChildren(BinaryReader reader, IFastSerializationLog log, Node<ScalarBucket> node, object o)
		{
			lock (_key)
			{
				CheckParameter.ForNull(reader, "The reader must not be null");
				// Existing children are dropped; the count read below decides how many are
				// rebuilt.
				node.Children.Clear();

				// This will throw if it the TransactionManager of the ScalarBucket being read from is a ScalarPool; the ScalarPool's TransactionManager
				// has not been asserted yet; it will be later officially if this is coming from a serialized ScalarPool
				bool success = node.Data.FastRead(reader, log, o);
				if (success)
				{
					int childrenCount = reader.ReadInt32();
					// Reading stops at the first child that fails, leaving the children read so
					// far attached.
					for (int i = 0; i < childrenCount && success; ++i)
					{
						Node<ScalarBucket> newNode = CreateBucketNode(Guid.Empty);
						node.Children.Add(newNode);
						success = FastReadNodeAndChildren(reader, log, newNode, o);
					}
				}
				return success;
			}
		}

        /// <summary>
        /// Persistence function to write object to stream.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            lock (_key)
            {
                // ObjectTypeId and Version here must match those FastRead passes to its read
                // helper.
                return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, this.Version, FastWriteContent);
            }
        }
        /// <summary>
        /// Persistence function to read in object from a stream.
        /// </summary>
        /// <returns>True, if successful, False otherwise.</returns>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (_key)
			{
				CheckParameter.ForNull(reader, "The reader must not be null");
				FastSerializationReadHelper helper = new FastSerializationReadHelper(ObjectTypeId, this.Version, FastReadContent);
				// The current tree is unhooked and disposed before FastReadContent replaces _main with a
				// new node.
				if (this.MainBucket != null) DisconnectFromBucket(_main);

				bool success = helper.Read(reader, log, this);
				return success;
			}
		}
		
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object context)
        {
            return this.FastRead(reader, log, context);
        }
		/// <summary>
		/// Version of the reader.
		/// </summary>
		byte Version => 2;
		/// <summary>
		/// Creates a deep copy of this ScalarPool
		/// </summary>
		/// <returns>The new ScalarPool</returns>
		public virtual object Clone()
		{
			lock (_key)
			{
				// The copy has its own TransactionManager and lock object, not this pool's.
				ScalarPool scalarPool = new ScalarPool();
				scalarPool.CopyFrom(this);
				return scalarPool;
			}
		}

		/// <summary>
		/// Copies all the values from a given ScalarPool into this, replacing this's ScalarBucket-Scalar tree structure - with that of
		/// the given ScalarPool; presumes this and the given ScalarPool are structurally equivalent
		/// </summary>
		/// <param name="o">The given ScalarPool</param>
		public virtual void CopyFrom(object o)
		{
			lock (_key)
			{
				CheckParameter.ForNull(o, "Can't copy from a null object");
				ScalarPool scalarPool = o as ScalarPool;
				CheckParameter.ForAsFailure(scalarPool, "Can't cast the object to be copied from to a ScalarPool");
				if (scalarPool != null)
				{
					// The old tree is unhooked and disposed. It is then replaced by a new root
					// with an empty id whose contents come from the copy.
					DisconnectFromBucket(_main);
					_main.Data.Dispose();
					_main = CreateBucketNode(Guid.Empty);
					CopyNodeAndChildrenTo(_main, scalarPool._main);
				}
			}
		}

		/// <summary>
		/// Copies all the values from this ScalarPool into the given ScalarPool, ignoring this' and the target given ScalarPool's
		/// structural equivalence or lack thereof
		/// </summary>
		/// <param name="o">The ScalarPool to be copied to</param>
		public void CopyScalarsTo(object o)
		{
			lock (_key)
			{
				CheckParameter.ForNull(o, "Can't copy from a null object");
				ScalarPool scalarPool = o as ScalarPool;
				CheckParameter.ForAsFailure(scalarPool, "Can't cast the object to be copied from to a ScalarPool");
				if (scalarPool != null)
				{
					// Buckets are matched by location. A bucket with no counterpart at the same
					// location in the target is skipped, and no target buckets are created.
					foreach (ScalarBucket bucket in this)
					{
						ScalarBucketLocation location = GetLocation(bucket);
						ScalarBucket compatibleScalarBucket = scalarPool.GetBucket(location);
						if (compatibleScalarBucket != null)
						{
							compatibleScalarBucket.Merge(bucket);
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies a tree specified by given the ScalarBucketNode to the given target ScalarBucketNode
		/// </summary>
		protected void CopyNodeAndChildrenTo(Node<ScalarBucket> targetNode, Node<ScalarBucket> node)
		{
			lock (_key)
			{
				CheckParameter.ForNull(targetNode, "targetNode");
				CheckParameter.ForNull(node, "node");
				targetNode.Data.CopyFrom(node.Data);
				int count = node.Children.Count;
				for (int i = 0; i < count; ++i)
				{
					Node<ScalarBucket> childNode = node.Children[i];
					Node<ScalarBucket> newChildNode = CreateBucketNode(Guid.Empty);
					// Each copy is attached to the target before its contents are copied, so
					// change events it raises during the copy can be resolved by GetLocation.
					targetNode.Children.Add(newChildNode);
					CopyNodeAndChildrenTo(newChildNode, childNode);
				}
			}
		}
		/// <summary>
		/// Removes the event bindings and destroys the objects in a node and all its children
		/// </summary>
		/// <param name="node">The node to deconstruct</param>
		protected void DisconnectFromBucket(Node<ScalarBucket> node)
		{
			lock (_key)
			{
				CheckParameter.ForNull(node, "node");
				// The handler and transaction manager are removed first. Children are processed
				// before this bucket is disposed.
				node.Data.Events.OnChangedUntransacted -= this.bucket_Changed;
				node.Data.TransactionManager = null;
				foreach (Node<ScalarBucket> childNode in node.Children)
				{
					DisconnectFromBucket(childNode);
				}
				node.Data.Dispose();
			}
		}

		/// <summary>
		/// Creates the event bindings and assigns TransactionManager in the ScalarBuckets in a node and all its children
		/// </summary>
		/// <param name="node">The node to connect</param>
		protected void ConnectToBucket(Node<ScalarBucket> node)
		{
			lock (_key)
			{
				CheckParameter.ForNull(node, "node must not be null");
				// The root is hooked before its children, and each bucket gets the pool's current
				// manager.
				node.Data.Events.OnChangedUntransacted += this.bucket_Changed;
				node.Data.TransactionManager = _transactionManager;
				foreach (Node<ScalarBucket> childNode in node.Children)
				{
					ConnectToBucket(childNode);
				}
			}
		}

		#endregion // ICloneable, IDeepCopyable, ICopyFrom, IEquatable Members

		#region IEnumerable Members

		/// <summary>
		/// Returns an enumerator that iterates breadth-first through the ScalarBuckets of the pool.
		/// </summary>
		/// <returns>An enumerator over all the ScalarBuckets of the pool.</returns>
		public IEnumerator<ScalarBucket> GetEnumerator()
		{
			lock (_key)
			{
				// The lock covers only creating the enumerator; the iteration itself runs without
				// holding _key.
				return _main.GetBreadthFirstEnumerator();
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion //IEnumerable Members

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Make sure any colateral listening are gone first.
				if (MainBucket != null)
				{
					// With external scalars only the root's handler is removed. The buckets are
					// neither disposed nor detached from their manager.
					if (UsesExternalScalars)
					{
						MainBucket.Events.OnChangedUntransacted -= this.bucket_Changed;
					}
					else
					{
						// Otherwise the whole tree is unhooked and disposed.
						DisconnectFromBucket(_main);
					}
				}

				if (_transactionManager != null)
				{
					_transactionManager.OnStartTransaction -= OnStartTransaction;
					_transactionManager.OnEndTransaction -= OnEndTransaction;
				}
			}
		}
		public bool UsesExternalScalars { get; set; }
		#endregion
	}
}
