namespace CalroVex.VideoCapture
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Globalization;
	using Utils;
	using CalroVex.Common.General.ModalDialogSentinel;
	using CalroVex.Common.General.ModalDialogSentinel.WinForms;
	using CalroVex.Common.VideoCapture;
	
	public partial class StoredImageControl : UserControl, IPointImageDisplayControl
	{
		private Image _image;
		private const int Threshold = 40;
		private bool _adjusting;

		public StoredImageControl()
		{
			InitializeComponent();
		}
		
		public int Brightness
		{
			get
			{
				return this.brightnessTrackBar.Value;
			}
			set 
			{
				// Values outside 0 to 100, the track bar range, are ignored. Neither setter
				// updates the value labels or the image.
				if (value >=0 && value <= 100)
					this.brightnessTrackBar.Value = value;
			}
		}
		
		public int Contrast
		{
			get
			{
				return this.contrastTrackBar.Value;
			}
			set
			{
				if (value >=0 && value <= 100)
					this.contrastTrackBar.Value = value;
			}
		}

        public IAppDoc ActiveDocument { get; set; }

		/// <summary>
		/// method to display the text strings
		/// </summary>
		/// <param name="text">string to be displayed</param>
		public void ShowInformationText(string text)
		{
			pictureBox.Visible = false;
			informationText.Text = text;
			informationText.Visible = true;
			this.viewSettingsCheckBox.Visible = false;
			this.panelBalance.Visible = false;
			this.Size = new Size(this.Width, informationText.Location.Y + informationText.Height + 5);
		}
	
		/// <summary>
		/// Method to display the images
		/// </summary>
		/// <param name="image">image to be displayed</param>
		/// <param name="pointNumber">number of image</param>
		public void ShowImage(Image image, int pointNumber)
		{
			this.SetImage(image);
			
			this.pictureBox.Visible = true;
			// pointNumber is zero-based, so 0 is shown as 1.
			string imageText = String.Format(Properties.Resources.ImageString, pointNumber + 1);
			informationText.Text = imageText;
			this.viewSettingsCheckBox.Visible = true;
			this.panelBalance.Visible = viewSettingsCheckBox.Checked;
			informationText.Visible = true;
			
			// With the balance panel hidden, the control ends where the panel starts, so the panel
			// is cut off.
			this.Size = viewSettingsCheckBox.Checked ? new Size(this.Width, panelBalance.Location.Y + panelBalance.Height + 5) : new Size(this.Width, panelBalance.Location.Y);
		}
		/// <summary>
		/// Method to set image to be modified and displayed
		/// </summary>
		private void SetImage(Image value)
		{
			_image = value;
			if (_image != null)
			{
				ApplyFilters();
				AdjustImageAspectRatio();
			}
			else 
			{
				pictureBox.Image = null;
			}
		}
		
		/// <summary>
		/// when the "Adjust Balance" check box is clicked, this method will be invoked
		/// </summary>
		void viewSettingsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			ShowOrHideBalance();
		}
		
		/// <summary>
		/// when invoked, the visibility of the balance control will be turned off or on
		/// </summary>
		private void ShowOrHideBalance() {
			this.panelBalance.Visible = viewSettingsCheckBox.Checked;
			if (viewSettingsCheckBox.Checked)
				this.Size = new Size(this.Width, panelBalance.Location.Y + panelBalance.Height + 5);
			else if (pictureBox.Visible)
				this.Size = new Size(this.Width, panelBalance.Location.Y);
			else this.Size = new Size(this.Width, informationText.Location.Y + informationText.Height + 5);
		}
		
		/// <summary>
		/// when the brightness track bar valueis changed, this method will be invoked
		/// </summary>
		void brightnessTrackBar_Scroll(object sender, EventArgs e)
		{
			//Show brightness value in label
			ShowBrightnessValue();
			//Apply filters
			ApplyFilters();
		}
		
		/// <summary>
		/// when the contrast track bar valueis changed, this method will be invoked
		/// </summary>
		void contrastTrackBar_Scroll(object sender, EventArgs e)
		{
			//Show contrast value in label
			ShowContrastValue();
			//Apply filters
			ApplyFilters();
		}
		
		/// <summary>
		/// Load method for StoredImageControl
		/// </summary>
		void StoredImageControl_Load(object sender, EventArgs e)
		{
			//Show brightness value in label
			ShowBrightnessValue();
			//Show contrast value in label
			ShowContrastValue();
			//Show or hide
			ShowOrHideBalance();
		}
		
		/// <summary>
		/// Method to display brightness value
		/// </summary>
		void ShowBrightnessValue() 
		{
			//the label that displays the brightness value is set to display the current brightness track bar value
			brightnessValue.Text = brightnessTrackBar.Value.ToString(CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Method to display contrast value
		/// </summary>
		void ShowContrastValue() 
		{
			//the label that displays the contrast value is set to display the current contrast track bar value
			contrastValue.Text = contrastTrackBar.Value.ToString(CultureInfo.CurrentCulture);
		}
		
		/// <summary>
		/// Method to apply filters to the image
		/// </summary>
		void ApplyFilters()
		{
			if (_image == null)
				// if there is no image - the method is exited
				return;
			
			// Filters work on a copy so _image keeps its original pixels. Each slider change then
			// starts from those pixels instead of adding to the last result. If the copy is not a
			// Bitmap, the shown image stays as it was.
			Bitmap tmpImage = _image.Clone() as Bitmap;			
			
			if (tmpImage == null)
				return;
			
			// contrast and brightness filters are applied on the cloned image (tmpImage)
			BitmapManipulator.ApplyFilters(tmpImage, contrastTrackBar.Value, brightnessTrackBar.Value);
			Image oldImage = pictureBox.Image;
			pictureBox.Image = tmpImage;
			if (oldImage != null && oldImage != _image)
				oldImage.Dispose();
			return;
		}
		
		/// <summary>
		/// reset button click event method
		/// </summary>
		void resetBalance_Click(object sender, EventArgs e)
		{
			// when this button is clicked, it will automatically reset the balance track bar values to 50%
			brightnessTrackBar.Value = 50;
			// Setting Value in code does not raise Scroll, so the labels and the image are
			// refreshed here.
			contrastTrackBar.Value = 50;
			ShowBrightnessValue();
			ShowContrastValue();
			ApplyFilters();
		}
		
		/// <summary>
		/// this method will computer new dimensions for image so it will look correct
		/// </summary>
		private  void AdjustImageAspectRatio() {
			// Resizing the picture box raises SizeChanged, which calls back into this method.
			// _adjusting stops that re-entry. A parent is required because its height changes too.
			if (this.Visible && !_adjusting && this.Parent != null) {
				_adjusting = true;
				// This is the target picture height for the current width. Example: width 400 and
				// ImageAspectRatio 0.75 give 300. With a 250 pixel box, diffSize below is 50.
				int maxPropW = (int) (pictureBox.Width * pictureBox.ImageAspectRatio);
				int diffSize = maxPropW - pictureBox.Height;
				// Height changes of 40 pixels or less leave the layout as it is, and so do targets
				// of 40 or less.
				if (Math.Abs(diffSize) > Threshold && maxPropW > Threshold) {
					// Parent, control, check box and balance panel all move by the same diffSize,
					// so the controls under the picture keep their distance from it.
					this.Parent.Size = new Size(this.Parent.Size.Width, Parent.Size.Height + diffSize);
					this.Size = new Size(this.Size.Width, this.Size.Height + diffSize);
					viewSettingsCheckBox.Location = new Point(viewSettingsCheckBox.Location.X, viewSettingsCheckBox.Location.Y + diffSize);
					panelBalance.Location = new Point(panelBalance.Location.X, panelBalance.Location.Y + diffSize);
					pictureBox.Size = new Size(pictureBox.Width, maxPropW);
				}
				_adjusting = false;
			}
		}
		
		/// <summary>
		/// Methos when image size change
		/// </summary>
		private void OnImageSizeChange(object sender, EventArgs e) {
			AdjustImageAspectRatio();
		}

		/// <summary>
		/// export button click event method
		/// </summary>
		private void exportImageButton_Click(object sender, EventArgs e)
		{
			if (pictureBox.Image != null)
			{
				// open the dialog for saving the files
				SaveFileDialog saveFileDialog = new SaveFileDialog();

				saveFileDialog.Filter = Properties.Resources.Export_Filters;

				using (var dialogWrapper = DialogWrapper.CreateFromCommonDialog(saveFileDialog))
				{
					string defaultFileName;
					int defaultFileIndex;

					var isImageGrayScale = BitmapManipulator.IsImageGrayScale(pictureBox.Image as Bitmap);

					if (isImageGrayScale)
					{
						defaultFileName = Properties.Resources.Export_DefaultBitmapFileName;
						// Index 4 selects the Bmp case of the switch below.
						defaultFileIndex = 4;
					}
					else
					{
						defaultFileName = Properties.Resources.Export_DefaultFileName;
						defaultFileIndex = 0;
					}

					var (res, (flt, name)) = dialogWrapper.ShowDialog(Utils.MainApp.App.MainForm,
																				  _ => {
																					_.FileName = defaultFileName;
																					_.FilterIndex = defaultFileIndex;
																				  }, 
																				  (result, _) => (_.FilterIndex, _.FileName),
																				  () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_VideoCapture_ModalDialogDefaultResultProvider>().VideoCapture_StoredImageControls_GetFilterIndexAndFileName(defaultFileIndex, defaultFileName));

					//I have to check the ok because otherwise  it goes to the end and saves a file.

					if (res == DialogResult.OK)
					{
						//the selected filter determines the output type

						ImageFormat format = ImageFormat.Jpeg;
						// The filter index must follow the order of entries in Export_Filters. Any
						// index not listed here, 0 and 1 included, keeps JPEG.
						switch (flt)
						{
							case (2):
								format = ImageFormat.Png;
								break;
							case (3):
								format = ImageFormat.Gif;
								break;
							case (4):
								format = ImageFormat.Bmp;
								break;
							case (5):
								format = ImageFormat.Tiff;
								break;
							case (6):
								format = ImageFormat.Wmf;
								break;
						}
						
						var success = false;
						try
						{
							// A gray-scale BMP is written from _image, without the brightness and
							// contrast settings. Every other case saves the adjusted image from
							// the picture box.
							if (isImageGrayScale && format.Equals(ImageFormat.Bmp))
							{
								BitmapManipulator.WriteGrayScaleBitmap(_image, name);
							}
							else
							{
								pictureBox.Image.Save(name, format);
							}
							success = true;
							
						}
						catch
						{
						}
						// Any exception from either write ends here and is reported only by this
						// message.
						if (!success) 
							TAMessageBox.Show(Properties.Resources.Export_FailedToSave, "CalroVex TRIOS", MessageBoxIcon.Information, "");		
					}
				}
			}
		}
		
		private void OnVisibleChanged(object sender, EventArgs e) {
			if (pictureBox.Visible) {
				AdjustImageAspectRatio();
			}
		}
	}
}
