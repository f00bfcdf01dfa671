/*
 * Builds a table of image-and-text rows from a tagged string and disposes the images it loaded
 * when the panel is disposed. SetupUI first parses every ImageText section into an
 * ImageTextRowInformation value, then makes one row per value with an optional picture in column 0
 * and a label in column 1. GetPictureBox returns either a scaled PictureBox or a red error label,
 * so a bad image path still gives a row. A string with no Image tag skips the table logic and
 * becomes a single label.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CalroVex.CommonComponents.UI;


namespace Trios.PyThunkHelpers.UI
{
    public class ImageTextPanel : TableLayoutPanel
    {
        #region Init

        /// <summary>
        /// Builds the panel and lays out displayItems at once; the parameterless constructor leaves
        /// the panel empty until SetupUI is called.
        /// </summary>
        public ImageTextPanel(string displayItems)
        {
            InitializeComponent();
            SetupUI(displayItems);
        }

        public ImageTextPanel()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets up the user interface.
        /// </summary>
        /// <param name="displayItems">The items to display.</param>
        public void SetupUI(string displayItems)
        {
            Label prompt = new Label
            {
                AutoSize = true,
                TextAlign = ContentAlignment.MiddleLeft,
                ForeColor = SystemColors.HotTrack,
                Font = new System.Drawing.Font("Microsoft Sans Serif", 14f),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left
            };

            // The Image tag alone decides the mode, so a string with ImageText tags but no Image
            // tag is shown as one raw label, tags included.
            if (!displayItems.Contains("<Image>"))
            {
                prompt.Text = displayItems;
                this.Controls.Add(prompt, 0, 0);
            }
            else
            {
                // Both columns size to their content, so the picture column takes the width of the
                // widest picture or error label.
                ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));

                // Regex.Split keeps the text captured by the group, so
                // "<ImageText>A</ImageText><ImageText>B</ImageText>" gives "", "A", "", "B", ""
                // and the filter leaves A and B; any text between sections is kept as a piece of
                // its own.
                string[] imageTextPairs = Regex.Split(displayItems, "<ImageText>(.*?)</ImageText>")
                                               .Where(s => s != string.Empty)
                                               .ToArray();

                ImageTextRowInformation[] imageTextRowInformationArray = new ImageTextRowInformation[imageTextPairs.Length];
                
                for (int i = 0; i < imageTextPairs.Length; i++)
                {
                    string imageTextPair = imageTextPairs[i];

                    // Without Singleline the dot stops at a line break, so only an image path on a
                    // single line is found; width and text may span lines.
                    string imagePath  = Regex.Match(imageTextPair, @"(?<=\<Image>)(.*?)(?=\</Image>)"            ).Value;
                    string imageWidth = Regex.Match(imageTextPair, @"(?<=\<ImageWidth>)(.*?)(?=\</ImageWidth>)", RegexOptions.Singleline).Value;
                    // A piece with no Image tag, such as loose text between sections, is used
                    // whole as the row's text.
                    string text       = imageTextPair.Contains("<Image>") ? Regex.Match(imageTextPair, @"(?<=\<Text>)(.*?)(?=\</Text>)", RegexOptions.Singleline).Value
                                                                          : imageTextPair;

                    imageTextRowInformationArray[i] = new ImageTextRowInformation(imageTextPair, imagePath, imageWidth, text);
                }
                
                // Runs only after every piece is parsed, so no control is added while parsing is
                // still going on.
                for (int i = 0; i < imageTextPairs.Length; i++)
                {
                    ImageTextRowInformation imageTextRowInformation = imageTextRowInformationArray[i];
                    
                    // A row with empty source text gets neither a row style nor controls.
                    if (string.IsNullOrEmpty(imageTextRowInformation.Row)) { continue; }
                    
                    // The row just added is at index RowStyles.Count - 1, which both Controls.Add
                    // calls below use as the row number.
                    RowStyles.Add(new RowStyle(SizeType.AutoSize));

                    Control pictureBox = GetPictureBox(imageTextRowInformation.ImagePath, imageTextRowInformation.ImageWidth);
                    Label   label      = GetTextLabel(imageTextRowInformation.Text);

                    try
                    {
                        // A null picture, when the row has no image path, leaves column 0 of that
                        // row empty.
                        if (pictureBox != null) Controls.Add(pictureBox, 0, RowStyles.Count - 1);
                        Controls.Add(label, 1, RowStyles.Count - 1);
                    }
                    catch (Exception)
                    {
                        pictureBox.Dispose();
                        label.Dispose();
                    }
                }

                // Lets the panel grow to fit the rows added above.
                AutoSize = true;
            }
        }

        /// <summary>
        /// Returns null for no path, a PictureBox on success, or a Label describing the failure.
        /// The width falls back to 150 when ImageWidth is missing or not an integer.
        /// </summary>
        private Control GetPictureBox(string imagePath, string imageWidth)
        {
            if (string.IsNullOrEmpty(imagePath)) return null;

            if (!int.TryParse(imageWidth, out int width))
            {
                width = 150;
            }
            var imageSource = new PictureBox();

            try
            {
                imageSource.Image = Image.FromFile(imagePath);

                // The height keeps the image's aspect ratio: a 400 by 200 image at width 150 gives
                // ratio 0.5 and height 75.
                float imageRatio = ((float)imageSource.Image.Height) / ((float)imageSource.Image.Width);

                imageSource.Size = new Size(width, (int)(width * imageRatio));
                imageSource.SizeMode = PictureBoxSizeMode.Zoom;

                return imageSource;
            }
            catch (Exception ex)
            {
                // The error label below takes the failed picture's place in column 0.
                imageSource.Dispose();

                // Display a label stating the image file was not found or is not a valid file.
                var invalidImageLabel = new Label();
                try
                {
                    // A missing file picks the InvalidImageFilePath message and any other load
                    // failure picks InvalidImageFile; the path fills the format placeholder.
                    invalidImageLabel.Text = string.Format(ex is System.IO.FileNotFoundException ? Properties.Resources.InvalidImageFilePath : Properties.Resources.InvalidImageFile, imagePath);
                    invalidImageLabel.AutoSize = true;
                    invalidImageLabel.TextAlign = ContentAlignment.MiddleLeft;
                    invalidImageLabel.ForeColor = Color.Red;
                    invalidImageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f);
                    invalidImageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;

                    return invalidImageLabel;
                }
                catch (Exception)
                {
                    invalidImageLabel.Dispose();
                    throw;
                }
            }
        }

        /// <summary>
        /// Gives row text the same font, colour and anchor as the single-label prompt in SetupUI.
        /// </summary>
        private Label GetTextLabel(string message)
        {
            var label = new Label();

            try
            {
                label.AutoSize = true;
                label.TextAlign = ContentAlignment.MiddleLeft;
                label.ForeColor = SystemColors.HotTrack;
                label.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f);
                label.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;

                label.Text = message;

                return label;
            }
            catch (Exception)
            {
                label.Dispose();
                throw;
            }
        }

        #endregion

        #region Component Initialization

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Images from Image.FromFile keep their file open until disposed, so each child
            // PictureBox's image is released here before the base class disposes the controls.
            if (disposing)
            {
                foreach (PictureBox pictureBox in Controls.OfType<PictureBox>())
                {
                    pictureBox.Image?.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

        /// <summary>
        /// Holds one parsed row: the raw piece in Row, and the image path, width text and label
        /// text taken from it.
        /// </summary>
        private struct ImageTextRowInformation
        {
            public string Row       { get; }
            public string ImagePath { get; }
            public string ImageWidth{ get; }
            public string Text      { get; }

            public ImageTextRowInformation(string row, string imagePath, string imageWidth, string text)
            {
                Row = row;
                ImagePath = imagePath;
                ImageWidth = imageWidth;
                Text = text;
            }
        }
    }
}
