using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Interfaces;
using Unity;

namespace CalroVex.Common.ReportViews.Classes.Document
{
	/// <summary>
	/// In a document, maintains synchronization between a set of adapters and a set of view blocks.
	/// </summary>
	/// <typeparam name="TEnum">Type inheriting from Enum representing the columns in a table</typeparam>
	/// <typeparam name="S">Type inheriting from Enum representing the names of fields</typeparam>
	internal class ReportContext<TEnum, S>:IDisposable, IReportContext<TEnum, S>
		where TEnum: struct, IComparable, IFormattable, IConvertible
		where S: struct, IComparable, IFormattable, IConvertible
	{
		/// <summary>
		/// A dependency injection container. Supports recursive construction and auto-
		/// garbage collection.
		/// </summary>
		private IUnityContainer Container { get; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="container">dependency injection container</param>
		public ReportContext(IUnityContainer container)
		{
			// Every collection comes from the container, so their implementation and whether they
			// are shared are set by its registrations.
			Container = container ?? throw new ArgumentNullException();
			Dictionary = Container.Resolve<IDictionary<int, IBlock<TEnum>>>();
			DictionaryClosed = Container.Resolve<IList<int>>();
			FieldDictionary = Container.Resolve<IDictionary<int, IFieldBlock<TEnum>>>();
			SpecialFieldDictionary = Container.Resolve<IDictionary<int, IFieldBlock<S>>>();
			TableLists = Container.Resolve<IList<ITableListBlock<TEnum>>>();
			// Images are resolved by the named registration short_ctor, not the default one.
			Images = Container.Resolve<IReportDocumentImages<TEnum>>("short_ctor");
			GraphAdapters = Container.Resolve<IList<IGraphAdapter<TEnum>>>();
			IsDirty = Container.Resolve<INotifyingAccessor<bool>>();
		}

		/// <summary>
		/// Dictionary mapping ids from a document to IBlocks containing an adapter
		/// that has the same id.
		/// </summary>
		public IDictionary<int, IBlock<TEnum>> Dictionary { get; protected set; }

		/// <summary>
		/// List of missing Ids for the table blocks.
		/// </summary>
		public IList<int> DictionaryClosed { get; protected set; }

		/// <summary>
		/// Map of Text Field Ids and Field Blocks used to update the contents of those text fields.
		/// </summary>
		public IDictionary<int, IFieldBlock<TEnum>> FieldDictionary { get; protected set; }

		/// <summary>
		/// FieldBlocks which do not connect to Adapters.  Used to delete FieldBlocks of Subtext parts
		/// </summary>
		public IDictionary<int, IFieldBlock<S>> SpecialFieldDictionary { get; protected set; }

		/// <summary>
		/// List of ITableListBlocks which track table list adapters and where tables belonging to
		/// a list of tables appear in the document.
		/// </summary>
		public IList<ITableListBlock<TEnum>> TableLists { get; protected set; }

		/// <summary>
		/// Storage for images, indexed by view (Id gotten from ReportAdapter.AdditionalId)
		/// creates an active image for each adapter it sees
		/// </summary>
		public IReportDocumentImages<TEnum> Images { get; set; }

		/// <summary>
		/// List of IGraphAdapters is kept up to date, and this list is used to look for graphs which
		/// have been added to the data.
		/// </summary>
		public IList<IGraphAdapter<TEnum>> GraphAdapters { get; }

		/// <summary>
		/// Service to keep track of whether any changes are detected to the document being
		/// modified.
		/// </summary>
		public INotifyingAccessor<bool> IsDirty { get; }

		/// <summary>
		/// Clears all blocks from their dictionaries, which has a side effect of clearing blocks in the documents
		/// report, that is, tables, graphs, fields, and the words associated with the fields.
		/// </summary>
		public void ClearDictionaries()
		{
			// The table dictionary is cleared first, then special fields, then fields; each is
			// locked and its blocks disposed before clearing.
			ClearDictionary(Dictionary);
			ClearDictionary(SpecialFieldDictionary);
			ClearDictionary(FieldDictionary);
		}

		/// <summary>
		/// Lock and clear a dictionary, disposing of any disposable objects in the dictionary
		/// </summary>
		/// <typeparam name="T">Type of object in the dictionary (block of some type)</typeparam>
		/// <param name="dictionary">The dictionary object to be cleared.</param>
		private void ClearDictionary<T>(IDictionary<int, T> dictionary)
		{
			lock(dictionary)
			{
				// Disposing does not change the key set, so iterating Keys here is allowed; Clear
				// runs only after the loop ends.
				foreach(int key in dictionary.Keys)
				{
					if(dictionary[key] is IDisposable disposable)
					{
						disposable.Dispose();
					}
				}
				dictionary.Clear();
			}
		}

		/// <summary>
		/// Lock and dispose both dictionaries
		/// </summary>
		public void Dispose()
		{
			// Only the table dictionary is locked while disposing; field blocks, graph adapters
			// and images are disposed unlocked, and entries are disposed but not cleared.
			lock(Dictionary)
			{
				foreach(int key in Dictionary.Keys)
				{
					if(Dictionary[key] is IDisposable disposable)
					{
						disposable.Dispose();
					}
				}
			}

			foreach(int key in FieldDictionary.Keys)
			{
				if(FieldDictionary[key] is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}

			foreach(int key in SpecialFieldDictionary.Keys)
			{
				if(SpecialFieldDictionary[key] is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}

			foreach(IGraphAdapter<TEnum> gba in GraphAdapters)
			{
				if(gba is IDisposable disposable)
				{
					disposable.Dispose();
				}
			}

			(Images as IDisposable).Dispose();
		}
	}
}
