using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
	/// <summary>
	/// Implements a list view item that displays an image/video file.
	/// </summary>
	internal class ImageFileListViewItem : ListViewItem, IDisposable
	{
		private void UpdateItem()
		{
			this.Text = this.FileDefinition.ToString();

			// The first update adds the type and date columns, and later updates rewrite columns 1
			// and 2 in place. This only works while nothing else adds sub-items.
			if (this.SubItems.Count == 1)
			{
				this.SubItems.Add(this.FileDefinition.GetFileTypeText());
				this.SubItems.Add(this.FileDefinition.FileDateTime.ToString(System.Globalization.CultureInfo.CurrentCulture));
			}

			else
			{
				this.SubItems[1].Text = this.FileDefinition.GetFileTypeText();
				this.SubItems[2].Text = this.FileDefinition.FileDateTime.ToString(System.Globalization.CultureInfo.CurrentCulture);
			}

			this.ImageIndex = this.RequiredImageIndex;

			// Preserve any existing tooltip text and append the filename properly decovered by whether the filename is unique.
			string newToolTip = this.FileDefinition.ToolTipText;
			string appendFileText = string.Empty;
			// Tooltip rule: an original file shows its own name unless it is temporary, a
			// temporary MPG file shows its associated file's name, and every other association
			// shows its own name.
			if (FileDefinition.FileAssociation == ImageFileInformation.ImageFileAssociation.OriginalFile)
			{
				// If we are a temporary file, don't append the filename.
				if (!this.FileDefinition.IsTemporaryFile)
				{
					appendFileText = this.FileDefinition.FileName;
				}
			}

			else if (FileDefinition.FileAssociation == ImageFileInformation.ImageFileAssociation.TemperaryMpgFile)
			{
				appendFileText = this.FileDefinition.AssociatedFileName;
			}

			// Otherwise, append the filename for any other file that isn't associated with another file...
			else
			{
				appendFileText = this.FileDefinition.FileName;
			}

			if (!string.IsNullOrEmpty(appendFileText))
			{
				// A line break is only inserted between existing tooltip text and the file name,
				// never before the name alone.
				if (newToolTip.Length > 0)
				{
					newToolTip += "\r\n";
				}

				newToolTip += appendFileText;
			}

			this.ToolTipText = newToolTip;
		}

		private int RequiredImageIndex
		{
			get
			{
				// Recording takes precedence over playing. Without a file definition, or for any
				// other state, no icon is shown.
				if (this.FileDefinition != null)
				{
					// If we're recording, the recording image.
					if (FileDefinition.IsRecording)
						return (int)ImageFileListViewImageIndex.Recording;
					
					// If this is a temporary file that is an original file, the playing image.
					else if (FileDefinition.IsTemporaryFile && (this.FileDefinition.FileAssociation == ImageFileInformation.ImageFileAssociation.OriginalFile))
						return (int)ImageFileListViewImageIndex.Playing;
				}

				// In other cases, no image is needed...
				return (int)ImageFileListViewImageIndex.NoImage;
			}
		}

		public ImageFileListViewItem(ImageFileInformation fileDefinition)
		{
			CheckParameter.ForNull(fileDefinition, "The file definition must not be null.");
			this.FileDefinition = fileDefinition;
			// This subscription keeps the item reachable from the file definition until Dispose
			// removes it.
			this.FileDefinition.ContentsUpdated += FileDefinition_ContentsUpdated;

			this.UpdateItem();
		}

		/// <summary>
		/// Gets the file information associated with the item.
		/// </summary>
		public ImageFileInformation FileDefinition { get; private set; }

		#region Event handler/methods

		private void FileDefinition_ContentsUpdated(object sender, ImageFileContentsEventArgs e)
		{
			// If an invoke is required to access the UI, this must have come from a non-UI thread like the MultiPageTiffFile event.
			// In this case, don't stall the caller; get the UI processing as soon as possible.
			if (CalroVex.Utils.MainApp.App.InvokeRequiredForUI)
			{
				// BeginInvoke returns at once, so the raising thread is not blocked while the item
				// is redrawn.
				CalroVex.Utils.MainApp.App.BeginInvokeForUI((NoParametersDelegate)this.UpdateItem, new object[0]);
			}

			else
			{
				this.UpdateItem();
			}
		}
		#endregion Event handlers/methods


		protected virtual void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				// Un-register from the file definition events.
				if (this.FileDefinition != null)
				{
					this.FileDefinition.ContentsUpdated -= this.FileDefinition_ContentsUpdated;
				}
			}
		}

		#region NoParametersDelegate

		private delegate void NoParametersDelegate();

		#endregion NoParametersDelegate

		#region IDisposable implementation

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}}
