using System;
using System.Windows;
using System.Threading.Tasks;
using System.Threading;
using System.ComponentModel;
using System.Windows.Controls;
using CalroVex.Utils;
using System.IO;
using CalroVex.Common.RenmeDor.BatchProcessing;

namespace Trios.BatchProcessing
{
	/// <summary>
	/// This window is used to run batch processing with progress feedback
	/// </summary>
	public partial class BatchProcessingProgressView : Window, IBatchProcessingProgressUI
	{
		private readonly IPerformBatchProcessing _businessLogic;
		private bool _enableStopButton;
		private const int _filePathMaxWidth = 60;

		public bool EnableStopButton
		{
			get => _enableStopButton;
			set
			{
				_enableStopButton = value;
				// Property setters marshal onto the window's dispatcher because they are called
				// from the worker thread.
				StopButton.Dispatcher.Invoke(() => { StopButton.IsEnabled = _enableStopButton; });
			}
		}

		public string FileDescriptionLabel
		{
			get => _fileDescriptionLabel;
			set
			{
				_fileDescriptionLabel = value;
				FileDescriptionLabelControl.Dispatcher.Invoke(() =>
				{
					FileDescriptionLabelControl.Content = _fileDescriptionLabel;
				});
			}
		}

		public bool Cancel { get; set; } = false;
		private string _fileDescriptionLabel = " ";
		private bool doneConsumer = false;     //ON-12418

		public BatchProcessingProgressView(IPerformBatchProcessing businessLogic)
		{
			InitializeComponent();
			Cancel = false;
			_businessLogic = businessLogic;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			ShowAndStartOperation();
		}

		/// <summary>
		///	Update the progress line to the next file and estimated time to completion
		/// </summary>
		/// <param name="path"></param>
		/// <param name="percent"></param>
		/// <param name="timeSeconds"></param>
		public void UpdateUI(string path, int percent, double timeSeconds)
		{
			// If the file path is too long, then get the file name without the extension by truncating the string.
			// When there's no extension, the string is copied.
			string shortFileName = Path.GetFileName(path);
			// Names over 60 characters are cut to the first 56 characters of the name without
			// extension plus "...", giving at most 59 characters; the extension is dropped.
			if (shortFileName.Length > _filePathMaxWidth)
				shortFileName = Path.GetFileNameWithoutExtension(path).Substring(0, Math.Min(56, Path.GetFileNameWithoutExtension(path).Length)) + "...";

			FileLabel.Dispatcher.Invoke(() =>
			{
				FileLabel.Content = shortFileName;
				if (double.IsNaN(timeSeconds))
					EstTimeLabel.Content = Trios.Properties.Resources.UnknownString;
				else
					EstTimeLabel.Content = ((int)(timeSeconds + 0.5)).ToString() + " " + Trios.Properties.Resources.seconds;
				PercentLabel.Content = percent.ToString() + "%";
				ProgressBarControl.Value = percent;
			});
			// The short pause after each update gives the UI thread time to render before the
			// worker continues.
			Thread.Sleep(100);       //ON-12905
		}

		/// <summary>
		/// Set cancel flag in case the user wants to stop the process and change button label to indicate process is stopping.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Cancel = true;
			FileLabel.Dispatcher.Invoke(() => FileLabel.Content = Trios.Properties.Resources.StoppingProcess);
		}

		/// <summary>
		/// Starts the batch on a worker thread, then blocks in ShowDialog; when the work ends the
		/// worker marks the window done and closes it on the UI thread.
		/// </summary>
		private void ShowAndStartOperation()
		{
			Task.Factory.StartNew(() => 
			{
				try
				{
					_businessLogic.PerformTask(this);
				}
				finally
				{
					Dispatcher.Invoke(new Action(() =>       //ON-12418
					{
						doneConsumer = true;
						Close();
					}));
				}
			});
			ShowDialog();
		}

		/// <summary>
		/// A user close only requests a stop and keeps the window open; only the close issued after
		/// the work finishes really closes it.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)   //ON-12418
		{
			if (doneConsumer)                                  //Close this window when the consumer wants to close. No questions asked.
			{
				base.OnClosing(e);
				return;
			}

			Cancel = true;                                     //Otherwise canel when the user changes his mind.
			e.Cancel = true;
			base.OnClosing(e);
			FileLabel.Dispatcher.Invoke(() => FileLabel.Content = Trios.Properties.Resources.StoppingProcess);
		}
	}
}
