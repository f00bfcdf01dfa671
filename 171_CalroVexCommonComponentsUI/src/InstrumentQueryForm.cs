/*
 * Builds a window with a query bar (start and end time pickers, a record limit, a filter box and a
 * Query button) above a details list. Each Query clears the list and refills it from the records
 * returned by IQueryNotifications. The Close button acts for both Enter and Escape.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.UI {
	/// <summary>
	/// Shows the notifications an instrument holds: Query asks the instrument for the records
	/// between the two times, at most the given count and narrowed by the filter text, and lists
	/// them with their time, type, code and message.
	/// </summary>
	public class InstrumentQueryForm : Form {
		/// <summary>
		/// May be null; RunQuery then only clears the list.
		/// </summary>
		private readonly IQueryNotifications queryNotifications;
		private readonly DateTimePicker startPicker;
		private readonly DateTimePicker endPicker;
		private readonly NumericUpDown limitUpDown;
		private readonly TextBox filterTextBox;
		private readonly ListView resultsListView;

		public InstrumentQueryForm(IQueryNotifications query) {
			queryNotifications = query;

			// The range starts as the day before the form was built, up to that moment.
			startPicker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "G", Value = DateTime.Now.AddDays(-1), Width = 160 };
			endPicker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "G", Value = DateTime.Now, Width = 160 };
			// The limit runs from 1 to 100000 and starts at 1000; RunQuery casts the decimal value
			// to int.
			limitUpDown = new NumericUpDown { Minimum = 1, Maximum = 100000, Value = 1000, Width = 80 };
			filterTextBox = new TextBox { Width = 160 };
			var queryButton = new Button { Text = "Query", AutoSize = true };
			queryButton.Click += (s, e) => RunQuery();

			var queryPanel = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
			queryPanel.Controls.AddRange(new Control[] { startPicker, endPicker, limitUpDown, filterTextBox, queryButton });

			resultsListView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
			resultsListView.Columns.Add("Time", 140);
			resultsListView.Columns.Add("Type", 90);
			resultsListView.Columns.Add("Code", 60);
			resultsListView.Columns.Add("Message", 400);

			var closeButton = new Button { Text = "Close", DialogResult = DialogResult.OK };
			var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
			buttonPanel.Controls.Add(closeButton);

			// WinForms docks the last-added control first. The bottom and top panels therefore
			// take their space, and the fill list gets what is left.
			Controls.Add(resultsListView);
			Controls.Add(queryPanel);
			Controls.Add(buttonPanel);
			AcceptButton = closeButton;
			CancelButton = closeButton;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(720, 420);
		}

		private void RunQuery() {
			// EndUpdate runs in finally, so it pairs with this call even on the early returns.
			resultsListView.BeginUpdate();
			try {
				// The list is cleared before the null checks, so a missing service or null result
				// leaves no stale rows.
				resultsListView.Items.Clear();
				if(queryNotifications == null) {
					return;
				}
				var records = queryNotifications.QueryNotificationsToStream(startPicker.Value, endPicker.Value, (int)limitUpDown.Value, filterTextBox.Text);
				if(records == null) {
					return;
				}
				foreach(var record in records) {
					// timeSent is read as DateTime ticks.
					var item = new ListViewItem(new DateTime(record.timeSent).ToString("G"));
					// A type number with no matching enum name is shown as the number itself.
					item.SubItems.Add(((global::CalroVex.Common.TAXmlRpcLib.NotifyRecord.NotificationType)record.notificationType).ToString());
					item.SubItems.Add(record.notificationNumber.ToString());
					item.SubItems.Add(record.message);
					resultsListView.Items.Add(item);
				}
			}
			finally {
				resultsListView.EndUpdate();
			}
		}
	}
}
