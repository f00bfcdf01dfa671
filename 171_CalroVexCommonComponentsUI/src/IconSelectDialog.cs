using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.UI {
	/// <summary>
	/// Lets the user pick one image of an image list; SelectedIcon is the index of the chosen
	/// image, and OK is taken only while an image is selected.
	/// </summary>
	public class IconSelectDialog : Form {
		private readonly ListView iconListView;
		private readonly Button okButton;
		private readonly Button cancelButton;

		public IconSelectDialog(ImageList images) {
			iconListView = new ListView {
				Dock = DockStyle.Fill,
				View = View.SmallIcon,
				MultiSelect = false,
				HideSelection = false,
				SmallImageList = images
			};
			for(int i = 0; i < images.Images.Count; i++) {
				iconListView.Items.Add(new ListViewItem(string.Empty, i) { Tag = i });
			}
			iconListView.SelectedIndexChanged += (s, e) => okButton.Enabled = iconListView.SelectedItems.Count > 0;
			iconListView.ItemActivate += (s, e) => {
				DialogResult = DialogResult.OK;
				Close();
			};

			okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false, Anchor = AnchorStyles.Right };
			cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
			var buttonPanel = new FlowLayoutPanel {
				Dock = DockStyle.Bottom,
				FlowDirection = FlowDirection.RightToLeft,
				AutoSize = true
			};
			buttonPanel.Controls.Add(cancelButton);
			buttonPanel.Controls.Add(okButton);

			Controls.Add(iconListView);
			Controls.Add(buttonPanel);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(240, 160);
		}

		/// <summary>
		/// -1 when no image is selected; setting an index outside the list clears the selection.
		/// </summary>
		public int SelectedIcon {
			get { return iconListView.SelectedItems.Count > 0 ? (int)iconListView.SelectedItems[0].Tag : -1; }
			set {
				iconListView.SelectedItems.Clear();
				if(value >= 0 && value < iconListView.Items.Count) {
					iconListView.Items[value].Selected = true;
				}
			}
		}
	}
}
