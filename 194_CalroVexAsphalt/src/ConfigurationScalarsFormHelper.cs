/*
 * Keeps an editable copy of selected configuration scalars for a settings panel, binds form
 * controls to that copy, and writes changes back only when saved. InitializePanelHelper copies the
 * handler's scalars into LocalScalars once, builds the panel helper over the copy and subscribes
 * to its change events. ScalarsChanged moves each event onto the UI thread, records the changed
 * scalar ids and raises Changed. SaveSettingsIfChanged copies the local values back and saves the
 * recorded ids. Dispose unsubscribes and releases both the copy and the panel helper.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using static CalroVex.Utils.MainApp;
using System.Windows.Forms;
using CalroVex.Asphalt.Panels;

namespace CalroVex.Asphalt
{
	internal class ConfigurationScalarsFormHelper : IDisposable
	{
		public AsphaltConfigure Handler { get; set; }

		public WinFormScalarFormControlHelper ScalarPanelHelper { get; private set; }

		public ScalarHelper LocalScalars { get; set; }

		private List<Guid> ScalarIdsChanged { get; set; }

		private bool AlreadyDisposed { get; set; }

		public void InitializePanelHelper(Panel mainPanel, ScalarPool scalarPool, Control parent, ErrorProvider errorProvider, Guid[] scalarIds, bool keepTrailingZeroes = false)
		{
			if (Handler == null)
			{
				return;
			}

			//We create a local copy of all scalars, for the "cancel button to work", and only copy back on save
			if (LocalScalars == null)
			{
				// The copy is made only on the first call, so later calls rebind controls to the
				// same copy and keep edits not yet saved.
				LocalScalars = new ScalarHelper();
				LocalScalars.Copy(Handler.ConfigurationScalars, scalarIds);
			}

			//Setup the pane;
			ScalarPanelHelper?.Dispose();
			// Any earlier panel helper is disposed before it is replaced.
			ScalarPanelHelper = PanelHelper.InitializePanelHelper(mainPanel, LocalScalars.ScalarPool, parent, errorProvider, keepTrailingZeroes, true);

			if (ScalarPanelHelper != null)
			{
				// Removing the handler before adding it keeps repeated initialization from
				// attaching it twice, which would record every id twice and raise Changed twice.
				LocalScalars.ScalarPool.Events.OnChanged -= ScalarsChanged;
				LocalScalars.ScalarPool.Events.OnChanged += ScalarsChanged;
			}
		}

		private delegate void MultipleEventsDelegate(MultipleEventArgs e);

		public void SaveSettingsIfChanged()
		{
			// Nothing is saved until at least one change event has arrived or while any bound
			// control shows a validation error; the local edits stay pending.
			if (LocalScalars != null && ScalarIdsChanged != null && ScalarIdsChanged.Count > 0 && ScalarPanelHelper != null && ScalarPanelHelper.HasControlsInError == false)
			{
				LocalScalars.CopyBack(Handler.ConfigurationScalars);

				Handler.Save(ScalarIdsChanged);

				// Starting a new list means the next save sends only ids changed after this one.
				ScalarIdsChanged = new List<Guid>();
			}
		}

		public event EventHandler Changed;

		private void ScalarsChanged(object sender, MultipleEventArgs e)
		{
			// Changed event may originate from other threads so ensure invoke.
			if (App.InvokeRequiredForUI)
			{
				// Queues the one-argument overload on the UI thread with the same arguments and
				// returns, so the list and Changed are only touched there.
				App.BeginInvokeForUI(new MultipleEventsDelegate(ScalarsChanged), e);
				return;
			}

			ScalarsChanged(e);
		}

		private void ScalarsChanged(MultipleEventArgs e)
		{
			if (ScalarIdsChanged == null)
			{
				ScalarIdsChanged = new List<Guid>();
			}

			AddScalarsChangedToList(e);

			Changed?.Invoke(this, EventArgs.Empty);
		}

		public void AddScalarsChangedToList(MultipleEventArgs e)
		{
			using (Transaction transaction = Transaction.On(LocalScalars.ScalarPool))
			{
				for (int index = 0; index < e.Count; ++index)
				{
					Guid scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(e[index]);
					// Event entries that yield no scalar id are skipped.
					if (scalarId != Guid.Empty)
					{
						// The same id is added again each time that scalar changes, so the list
						// can hold duplicates.
						ScalarIdsChanged.Add(scalarId);
					}
				}
			}
		}

		#region IDisposable

		public void Dispose()
		{
			Dispose(true);
		}

		private void Dispose(bool isDisposing)
		{
			// The flag makes a second Dispose call do nothing.
			if (isDisposing && !AlreadyDisposed)
			{
				if (LocalScalars != null)
				{
					LocalScalars.ScalarPool.Events.OnChanged -= ScalarsChanged;
					LocalScalars.Dispose();
				}

				ScalarPanelHelper?.Dispose();

				AlreadyDisposed = true;
			}
		}

		#endregion IDisposable
	}
}
