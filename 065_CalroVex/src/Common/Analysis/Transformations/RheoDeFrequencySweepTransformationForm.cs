/*
 * A dialog that lists dielectric frequencies as "n Hz" items in a multi-select list and, when OK
 * is clicked, records the positions of the selected items. OK stays disabled until something is
 * selected. All and None select or clear every item and set OK to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace CalroVex.Common.Analysis.Transformations
{
	public partial class RheoDeFrequencySweepTransformationForm : Form
	{
		public IEnumerable<int> SelectedFrequencyIndices { get; private set; }

		public RheoDeFrequencySweepTransformationForm(IEnumerable<double> frequencies)
		{
			InitializeComponent();

			// add the frequencies to the listbox
			var culture = Thread.CurrentThread.CurrentUICulture;

			foreach (var freq in frequencies)
				DeFreqsListBox.Items.Add(string.Format(culture, "{0} Hz", freq));

			// disable the ok button.
			buttonOk.Enabled = false;
		}

		private void ButtonOk_Click(object sender, EventArgs e)
		{
			// Positions follow the order of the frequencies given to the constructor, so a caller
			// can index its own frequency list with them.
			this.SelectedFrequencyIndices = from x in Enumerable.Range(0, DeFreqsListBox.Items.Count) where DeFreqsListBox.GetSelected(x) select x;
		}

		private void ButtonAll_Click(object sender, EventArgs e)
		{
			int count = DeFreqsListBox.Items.Count;
			for (int i = 0; i < count; i++)
				DeFreqsListBox.SetSelected(i, true);

			buttonOk.Enabled = true;
		}

		private void ButtonNone_Click(object sender, EventArgs e)
		{
			int count = DeFreqsListBox.Items.Count;
			for (int i = 0; i < count; i++)
				DeFreqsListBox.SetSelected(i, false);

			buttonOk.Enabled = false;
		}

		private void DeFreqsListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, so OK is enabled only while at least
			// one item is selected.
			buttonOk.Enabled = DeFreqsListBox.SelectedIndex >= 0;
		}
	}
}
