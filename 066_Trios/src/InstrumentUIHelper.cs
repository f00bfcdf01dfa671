using System;
using System.Collections;
using Divelements.SandRibbon;

namespace Trios {

	/// <summary>
	/// This class helps merge ribbon controls supplied by the instrument software into the main ribbon and remove them again.
	/// </summary>
	/// <remarks>
	/// Controls added to the main ribbon are tracked so they can be removed when disconnecting from the instrument.
	/// </remarks>
	public class InstrumentUIHelper : IComparer
	{
		readonly Divelements.SandRibbon.Ribbon _ribbon1;

		public bool IsRibbonAdditionsEmpty
		{
			get
			{
				return _ribbonAdditions.Count == 0;
			}
		}

		//-----------------------------------------------------------------------------------
		// Adds a new list to hold ribbon additions that need to be removed when disconnecting from the instrument.
		//-----------------------------------------------------------------------------------
		readonly System.Collections.Generic.List<object> _ribbonAdditions = new System.Collections.Generic.List<object>();
		
		//-----------------------------------------------------------------------------------------		
		/// <summary>
		/// Initializes a new instance of the <see cref="InstrumentUIHelper"/> class.
		/// </summary>
		/// <param name="ribbonIn">The ribbon in.</param>
		/// <param name="statBarIn">The stat bar in.</param>
		/// <param name="clickHandlerIn">The click handler in.</param>
		public InstrumentUIHelper(Divelements.SandRibbon.Ribbon ribbonIn, Divelements.SandRibbon.StatusBar statBarIn, EventHandler clickHandlerIn)
		{
			_ribbon1 = ribbonIn;
		}
		public void RemoveRibbonAdditions()
		{
			if (_ribbonAdditions.Count > 0)
			{
				// Walking backwards undoes additions newest first, so items merged into a chunk or
				// tab are removed before that chunk or tab, and RemoveAt(ii) does not shift the
				// entries still to be visited.
				for (int ii = _ribbonAdditions.Count - 1; ii >= 0; ii--) //Remove the controls in reverse order so if we have to delete a StripLayout, we know the Items are empty first.
				{
					if (_ribbonAdditions[ii] is RibbonTab)
					{
						_ribbon1.Tabs.Remove(_ribbonAdditions[ii] as Divelements.SandRibbon.RibbonTab);
						(_ribbonAdditions[ii] as Divelements.SandRibbon.RibbonTab).Dispose();
					}
					else if (_ribbonAdditions[ii] is MenuItem)
					{
						// A menu item may have no parent, so only its removal from a parent is
						// guarded; Dispose runs in either case.
						if ((_ribbonAdditions[ii] as Divelements.SandRibbon.MenuItem).ParentItem != null)
							(_ribbonAdditions[ii] as Divelements.SandRibbon.MenuItem).ParentItem.Items.Remove(_ribbonAdditions[ii] as Divelements.SandRibbon.MenuItem);
						(_ribbonAdditions[ii] as Divelements.SandRibbon.MenuItem).Dispose();
					}
					else if (_ribbonAdditions[ii] is Divelements.SandRibbon.ButtonGroup)
					{
						(_ribbonAdditions[ii] as Divelements.SandRibbon.ButtonGroup).ParentItem.Items.Remove(_ribbonAdditions[ii] as Divelements.SandRibbon.ButtonGroup);
						(_ribbonAdditions[ii] as Divelements.SandRibbon.ButtonGroup).Dispose();
					}
					else if (_ribbonAdditions[ii] is Divelements.SandRibbon.WidgetBase)
					{
						(_ribbonAdditions[ii] as Divelements.SandRibbon.WidgetBase).ParentItem.Items.Remove(_ribbonAdditions[ii] as Divelements.SandRibbon.WidgetBase);
						(_ribbonAdditions[ii] as Divelements.SandRibbon.WidgetBase).Dispose();
					}
					_ribbonAdditions.RemoveAt(ii);
				}
			}
		}

		#region -----------------------------------Ribbon Stuff

		//-------------------------------------------------------------------------------------------
		private Divelements.SandRibbon.RibbonTab GetTab(Object tag, Divelements.SandRibbon.Ribbon ribbon)
		//-------------------------------------------------------------------------------------------
		{
			// A match is made on the Tag's ToString() text, not on reference equality. With
			// duplicate tags the last match wins, and a null tag never matches.
			Divelements.SandRibbon.RibbonTab tabTemp = null;
            if (tag != null)
			{
				string tagStr = tag.ToString();
				foreach (Divelements.SandRibbon.RibbonTab tab in ribbon.Tabs)
				{
					if (tab.Tag != null)
					{
						if (tab.Tag.ToString() == tagStr)
						{
							tabTemp = tab;
						}
					}
				}
			}
		
			return tabTemp;
		}

		//-------------------------------------------------------------------------------------------
		private Divelements.SandRibbon.RibbonChunk GetChunk(Object tag, Divelements.SandRibbon.RibbonTab tab)
		//-------------------------------------------------------------------------------------------
		{
			Divelements.SandRibbon.RibbonChunk chunkTemp = null;
            if (tag != null)
			{
				string tagStr = tag.ToString();
				foreach (Divelements.SandRibbon.RibbonChunk chunk in tab.Chunks)
				{
					if (chunk.Tag != null)
					{
						if (chunk.Tag.ToString() == tagStr)
						{
							chunkTemp = chunk;
						}
					}
				}
			}
			return chunkTemp;
			
		}

		//-------------------------------------------------------------------------------------------
		private WidgetBase GetItem(Object tag, Divelements.SandRibbon.WidgetCollection items)
		//-------------------------------------------------------------------------------------------
		{
			Divelements.SandRibbon.WidgetBase itemTemp = null;

            if (tag != null)
			{
				string tagStr = tag.ToString();
				foreach (Divelements.SandRibbon.WidgetBase item in items)
				{
					if (item.Tag != null)
					{
						if (item.Tag.ToString() == tagStr)
						{
							itemTemp = item;
						}
					}
				}
			}
			return itemTemp;
		}
		
		
		//-------------------------------------------------------------------------------------------
		private void MergeItems(Divelements.SandRibbon.WidgetBase providerItem, Divelements.SandRibbon.WidgetCollection hostItems)
		//-------------------------------------------------------------------------------------------
		{
			WidgetBase hostItem = GetItem(providerItem.Tag, hostItems);
			if (hostItem == null)  // host doesn't have this item, so just add it
			{
				hostItems.Add(providerItem);
				_ribbonAdditions.Add(providerItem);
			}
			else //host does have the item, so handle each case differently
			{
				if (providerItem is StripLayout)
				{
					if (hostItem is StripLayout)
					{
						// Only strip layouts are merged recursively, and only when both sides are
						// strip layouts. A matching tag of any other kind leaves the host item as
						// it is and drops the provider item.
						System.Collections.Generic.List<WidgetBase> providerChildren = new System.Collections.Generic.List<WidgetBase>();
						foreach (WidgetBase item in (providerItem as StripLayout).Items)
							providerChildren.Add(item);
						foreach (WidgetBase item in providerChildren)
						{
							MergeItems(item, (hostItem as StripLayout).Items);
						}
					}
				}
				else if (providerItem is Button)
				{
					//Replace the host control with the provider control
					Divelements.SandRibbon.WidgetCollection parentWidgets = hostItem.ParentItem.Items;
					// The provider button takes the host button's slot so the position within its
					// parent stays the same. The replaced host button is not tracked and is not
					// put back by RemoveRibbonAdditions.
					int index = parentWidgets.IndexOf(hostItem);
					parentWidgets.Remove(hostItem);
					parentWidgets.Insert(index, providerItem);
				}
			}
		}
		//-------------------------------------------------------------------------------------------
		/// <summary>
		/// Merges the ribbons from the Instrument software to the main ribbon.
		/// </summary>
		/// <param name="instrumentRibbon">The ribbon from the interrogated instrument.</param>
		public void MergeRibbons(Divelements.SandRibbon.Ribbon instrumentRibbon)
		//-------------------------------------------------------------------------------------------
		{
			if (instrumentRibbon != null)
			{
				// Layout is suspended so the ribbon lays out once after all tabs have been merged
				// and sorted.
				_ribbon1.SuspendLayout();
				// The instrument tabs are copied into a list first because adding a tab to the
				// main ribbon takes it out of instrumentRibbon.Tabs, which would change the
				// collection while it is being enumerated.
				System.Collections.Generic.List<Divelements.SandRibbon.RibbonTab> tabs = new System.Collections.Generic.List<Divelements.SandRibbon.RibbonTab>();
				foreach (Divelements.SandRibbon.RibbonTab tabInstr in instrumentRibbon.Tabs)
				{
					tabs.Add(tabInstr);
				}
				for (int ii = 0; ii < tabs.Count; ii++)
				{
					Divelements.SandRibbon.RibbonTab tabInstr = tabs[ii];
					Divelements.SandRibbon.RibbonTab tabProvider = GetTab(tabInstr.Tag, _ribbon1);

					if (tabProvider == null) //provider doesn't have the tab, so just add it.
					{
						_ribbon1.Tabs.Add(tabInstr);
						_ribbonAdditions.Add(tabInstr);
					}
					else //provider does have the tab so add each chunk.
					{
						System.Collections.Generic.List<object> chunksInstr = new System.Collections.Generic.List<object>();
						foreach (object chunk in tabInstr.Chunks)
							chunksInstr.Add(chunk);
						for (int jj = 0; jj < chunksInstr.Count; jj++)
						{
							Divelements.SandRibbon.RibbonChunk chunkInstr = chunksInstr[jj] as Divelements.SandRibbon.RibbonChunk;
							if (chunkInstr != null)
							{

								Divelements.SandRibbon.RibbonChunk chunkProvider = GetChunk(chunkInstr.Tag, tabProvider);
								if (chunkProvider == null) //provider doesn't have this chunk, so just add it.
								{
									// A new chunk is tracked as a whole, so its items need no
									// tracking of their own; removing the chunk takes them with
									// it.
									tabProvider.Chunks.Add(chunkInstr);
									_ribbonAdditions.Add(chunkInstr);
									chunkInstr.Visible = true;
								}
								else  //provider does have the chunk, so add each control if the provider doesn't have it. 
								{
									int itemCount = (chunkInstr as Divelements.SandRibbon.ParentWidgetBase).Items.Count;
									int pos = 0;
									for (int kk = 0; kk < itemCount; kk++)
									{
										// Items is read at pos, which advances only when the item
										// stays behind, because adding the item to the host
										// re-parents it, taking it out of the instrument chunk's
										// Items; indexing by kk would skip every other item.
										// itemCount is fixed before the loop for the same reason.
										int countBefore = (chunkInstr as Divelements.SandRibbon.ParentWidgetBase).Items.Count;
										Divelements.SandRibbon.WidgetBase itemInstr = (chunkInstr as Divelements.SandRibbon.ParentWidgetBase).Items[pos];
										MergeItems(itemInstr, chunkProvider.Items);
										if ((chunkInstr as Divelements.SandRibbon.ParentWidgetBase).Items.Count == countBefore)
											pos++;
									}
									// For a chunk that already exists, the instrument's caption
									// overrides the host's.
									chunkProvider.Text = chunkInstr.Text;
								}
							}
						}
					}
				}
				// Adding tabs appends them at the end, so the tabs are put back in TabIndex order
				// before layout resumes.
				SortRibbon();
				_ribbon1.ResumeLayout(true);
			}
		}

		//-------------------------------------------------------------------------------------------
		// Here we need to sort the ribbon tabs as they get reordered by adding them.
		//-------------------------------------------------------------------------------------------
		public void SortRibbon()
		//-------------------------------------------------------------------------------------------
		{
			ArrayList tempItems = new ArrayList();
			foreach (Divelements.SandRibbon.RibbonTab tab in _ribbon1.Tabs)
				tempItems.Add(tab);
			_ribbon1.Tabs.Clear();

			// ArrayList.Sort is not stable, so tabs with equal TabIndex can end up in any order
			// among themselves.
			tempItems.Sort(this);
			foreach (Divelements.SandRibbon.RibbonTab tab in tempItems)
				_ribbon1.Tabs.Add(tab);
		}

		//-------------------------------------------------------------------------------------------
		public int Compare(Object x, Object y)
		//-------------------------------------------------------------------------------------------
		{
			int compare = 0;
			// Any pair that is not two tabs compares as equal.
			if ((x is RibbonTab) && (y is RibbonTab))
			{
				if ((x as RibbonTab).TabIndex < (y as RibbonTab).TabIndex)
					compare = -1;
				else if ((x as RibbonTab).TabIndex > (y as RibbonTab).TabIndex)
					compare = 1;
			}

			return compare;
		}
        #endregion
	}
}
