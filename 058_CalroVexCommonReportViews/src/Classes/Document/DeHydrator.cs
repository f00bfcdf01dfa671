/*
 * Strips rendered content out of a report document while keeping the spots needed to rebuild it.
 * Tables are cleared and get their columns written back, text fields are emptied, and graph images
 * are swapped for 1x1 placeholders that keep the original ID, name, location and text position.
 * The public context overload runs these passes in order: tables, special fields, fields, then
 * images. Each pass that takes a dictionary or the image collection throws ArgumentNullException
 * on null input and InvalidCastException when txCommon is not also an IFormattedText. Table
 * clearing and formatting are handed to the injected manipulator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Classes.Blocks;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Classes.Document
{
	/// <summary>
	/// TEnumKeyword only serves the image pass, where it picks which block definitions are
	/// replaced. S is the keyword type of the context being dehydrated.
	/// </summary>
	internal class DeHydrator<TEnum, TEnumKeyword, S> : IDeHydration<TEnum, S>
		where TEnum : struct, IComparable, IFormattable, IConvertible
        where S : struct, IComparable, IFormattable, IConvertible
	{
		/// <summary>
		/// Insertion mode given to placeholder images that replace images inserted as characters.
		/// </summary>
		private const ImageInsertionMode PlaceholderCharacterInsertionMode = (ImageInsertionMode)131072;

		#region Properties

		private IManipulator<TEnum> Manipulator { get; }

		#endregion Properties

		public DeHydrator(
			IManipulator<TEnum> manipulator)
		{
			Manipulator = manipulator ?? throw new ArgumentNullException();
		}

		#region IDeHydration Implementation

		public virtual void DeHydrate(ICommonText txCommon, IReportContext<TEnum, S> context)
		{
			if (txCommon == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for txCommon");
			}
			if (context == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for context");
			}

			// Every dictionary is keyed by the block ID, which also matches the ID of the table,
			// text field or image in the document.
			DeHydrate(txCommon, context.Dictionary);
			DeHydrate(txCommon, context.SpecialFieldDictionary);
			DeHydrate(txCommon, context.FieldDictionary);
			DeHydrate(txCommon, context.Images);
		}

		protected virtual void DeHydrate(ICommonText txCommon, IReportDocumentImages<TEnum> images)
        {
            if (txCommon == null)
            {
                throw new ArgumentNullException("Caller passed null parameter for txCommon");
            }
            if (images == null)
            {
                throw new ArgumentNullException("Caller passed null parameter for images");
            }
			var textPart = txCommon as IFormattedText;
			if (textPart == null)
			{
				throw new InvalidCastException("cannot cast txCommon to IFormattedText");
			}
			var blocks = images.GetBlockDefinitions();

			for (var i = 0; i < blocks.Count; i++)
			{
                // Blocks that are not a BlockBaseDefinition with exactly these type arguments are
                // left untouched, image and all.
                var block = blocks[i] as BlockBaseDefinition<TEnum, TEnumKeyword>;
                if (block == null)
                {
                    continue;
                }
                // The image itself is not saved; a placeholder with the same ID, name and
                // position takes its place, and the graph is regenerated on hydration.
                var image = textPart.Images.GetItem(block.Id);
                if (image != null)
                {
                    // A 1x1 bitmap stands in for the graph, so only the placeholder's identity and
                    // position carry over.
                    System.Drawing.Image bitmap = new Bitmap(1, 1);
                    var tempImage = new TXTextControl.Image(bitmap)
                    {
                        ID = image.ID,
                        Name = image.Name
                    };
                    tempImage.Location = image.Location;
                    tempImage.InsertionMode = image.InsertionMode;
                    // All properties of the original are read before it is removed. Images
                    // inserted as characters get the placeholder insertion mode constant, and any
                    // other mode is reused as is.
                    textPart.Images.Add(tempImage, tempImage.Location, image.TextPosition,
                        tempImage.InsertionMode == ImageInsertionMode.AsCharacter
                            ? PlaceholderCharacterInsertionMode
                            : tempImage.InsertionMode);
                    textPart.Images.Remove(image);
                }
			}
		}

		#region Generic Versions

		/// <summary>
		/// Generic so one method serves both the special field and the field dictionaries, whose
		/// block types may differ.
		/// </summary>
		public virtual void DeHydrate<T>(ICommonText txCommon, IDictionary<Int32, IFieldBlock<T>> dictionary)
			where T : struct, IComparable, IFormattable, IConvertible
		{
			if (txCommon == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for txCommon");
			}
			if (dictionary == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for tables");
			}
			var textPart = txCommon as IFormattedText;
			if (textPart == null)
			{
				throw new InvalidCastException("cannot cast txCommon to IFormattedText");
			}

			// Each key is searched in every text part, so a matching field in any part is cleared.
			// The cost is keys times parts.
			foreach (var pair in dictionary)
			{
				// The foreach casts each element to IFormattedText, so an element of another type
				// throws. Null entries are skipped.
				foreach (IFormattedText p in txCommon.TextParts)
				{
					if (p == null)
					{
						continue;
					}
					var textField = p.TextFields.GetItem(pair.Key);
					if (textField != null)
					{
						DeHydrate(txCommon, textField);
					}
				}
			}
		}

		protected virtual void DeHydrate(ICommonText txCommon, TextField field)
		{
			// Only the shown text is emptied. The field and its ID stay in place so it can be
			// found again by ID.
			field.Text = "";
		}

		#endregion

		public virtual void DeHydrate(ICommonText txCommon, IDictionary<Int32, IBlock<TEnum>> dictionary)
		{
			if (txCommon == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for txCommon");
			}
			if (dictionary == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for tables");
			}

			var textPart = txCommon as IFormattedText;

			if (textPart == null)
			{
				throw new InvalidCastException("cannot cast txCommon to IFormattedText");
			}

			foreach (var pair in dictionary)
			{
				// Keys that have no table in the document are skipped silently.
				var table = textPart.Tables.GetItem(pair.Key);

				if (table != null)
				{
					DeHydrate(txCommon, table, dictionary);
				}
			}
		}

		public virtual void DeHydrate(ICommonText txCommon, Table table, IDictionary<Int32, IBlock<TEnum>> dictionary)
		{
			if (txCommon == null)
			{
				throw new ArgumentNullException("Caller passed null parameter for txCommon");
			}
			var textPart = txCommon as IFormattedText;
			if (textPart == null)
			{
				throw new InvalidCastException("cannot cast txCommon to IFormattedText");
			}

			// Clear first, then reapply the body cell format, then write back the block's Columns,
			// which Creator sets when it populates the table. A table whose ID is not a dictionary
			// key throws KeyNotFoundException, and a block that is not an ITableBlockDefinition
			// throws on the cast.
			Manipulator.Clear(txCommon, table);
			Manipulator.FormatBody(table, Manipulator.GetTableCellFormat(table));
			Manipulator.PopulateFields(txCommon, table, ((ITableBlockDefinition<TEnum>)dictionary[table.ID]).Columns);
		}

		#endregion IDeHydration Implementation
	}
}
