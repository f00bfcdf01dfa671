/*
 * Shows a configurable prompt window driven by key=value command-line arguments: description text,
 * font size and colors, an optional countdown, a video, and text pushed through a watched file.
 * The constructor parses the arguments once into commandLineDictionay, and every handler
 * afterwards reads its settings from that dictionary. A one-second DispatcherTimer counts down
 * from startOfDialog and can close the window at zero. A FileSystemWatcher re-reads the text file
 * on each change, and the file's content can also reset the countdown or close the window. Closing
 * through CloseDialog can report OK or cancel by writing a result file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace DialogWithTempAndVideoPrompt
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set when the window is constructed; the countdown measures wall-clock time from here,
        /// and a {TIMER RESET} in the update file moves it to the present.
        /// </summary>
        private DateTime startOfDialog = DateTime.Now;
        private TimeSpan timeOfDialog;
        private Dictionary<string, string> commandLineDictionay = new Dictionary<string, string>();

        DispatcherTimer dialogTimer;
        public MainWindow()
        {
            InitializeComponent();
            string[] cmdLineParts = Environment.GetCommandLineArgs();
            // Index 0 is the executable path, so parsing starts at 1.
            for (int i = 1; i < cmdLineParts.Length; i++)
            {
                string[] arg = cmdLineParts[i].Split('=');
                // Arguments with no '=' or with more than one '=' are ignored; keys are
                // lowercased, values keep their case.
                if (arg.Length == 2)
                    commandLineDictionay.Add(arg[0].ToLower(), arg[1]);
            }

            if (commandLineDictionay.ContainsKey("description"))
            {
                // The {DEGREE SIGN} token is replaced with the character here and in the update
                // file.
                description.Text = commandLineDictionay["description"].Replace("{DEGREE SIGN}", "°");
            }

            if (commandLineDictionay.ContainsKey("fontsize"))
            {
                // Only whole numbers from 1 to 299 are applied; anything else keeps the XAML size.
                if (int.TryParse(commandLineDictionay["fontsize"], out int size) && size > 0 && size < 300)
                {
                    description.FontSize = (double)size;
                    FileMonitorText.FontSize = (double)size;
                    TimerText.FontSize = (double)size;
                }
            }

            if (commandLineDictionay.ContainsKey("backcolor"))
            {
                // ColorConverter accepts named colors or hex forms such as #FF202020.
                this.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString(commandLineDictionay["backcolor"].ToString()));
                description.Background = Background;
                FileMonitorText.Background = Background;
                TimerText.Background = Background;
                topStack.Background = Background;
            }

            if (commandLineDictionay.ContainsKey("fontcolor"))
            {
                this.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString(commandLineDictionay["fontcolor"].ToString()));
                description.Foreground = Foreground;
                FileMonitorText.Foreground = Foreground;
                TimerText.Foreground = Foreground;
                // Replaces the window's pbarCircularStyle resource with altpbarCircularStyle
                // whenever a font color is given.
                Resources["pbarCircularStyle"] = Resources["altpbarCircularStyle"];
            }

            if (commandLineDictionay.ContainsKey("video"))
            {
                VideoButton.Visibility = Visibility.Visible;
            }

            if (commandLineDictionay.ContainsKey("textupdatefile"))
            {
                // Watching starts only if the file exists at startup; a file created later is
                // never picked up.
                if (File.Exists(commandLineDictionay["textupdatefile"]))
                    BeginFileWatching();
            }

            if (commandLineDictionay.ContainsKey("timer"))
            {
                bool timerSucceeded = false;
                if (commandLineDictionay["timer"].Contains(':'))
                {
                    string[] timeParts = commandLineDictionay["timer"].Split(':');
                    // Seconds may exceed 59, since TimeSpan normalizes: "1:90" becomes 2 minutes
                    // 30 seconds.
                    if (timeParts.Length == 2 && int.TryParse(timeParts[0], out int min) && int.TryParse(timeParts[1], out int sec))
                    {
                        TimerText.Visibility = Visibility.Visible;
                        timeOfDialog = new TimeSpan(0, min, sec);
                        dialogTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
                        dialogTimer.Tick += DialogTimer_Tick;
                        dialogTimer.Start();
                        timerSucceeded = true;
                        TimeProgressBar.Visibility = Visibility.Visible;

                        // Countdown mode removes the window's title bar and border.
                        this.WindowStyle = WindowStyle.None;
                        if (commandLineDictionay.ContainsKey("allowclose") && commandLineDictionay["allowclose"] == "false")
                        {
                            OKButton.Visibility = Visibility.Collapsed;
                        }
                    }
                }
                if (!timerSucceeded)
                    MessageBox.Show("Timer needs to be in format MM:SS");
            }

            if (commandLineDictionay.ContainsKey("allowclose") && commandLineDictionay["allowclose"] == "false")
            {
                OKButton.Visibility = Visibility.Collapsed;
            }

            if (commandLineDictionay.ContainsKey("cancelable") && commandLineDictionay["cancelable"] == "true")
            {
                CANCELButton.Visibility = Visibility.Visible;
            }

            // The bar is hidden when none of its three buttons is visible after the options above.
            if (OKButton.Visibility == Visibility.Collapsed &&
            VideoButton.Visibility == Visibility.Collapsed &&
            CANCELButton.Visibility == Visibility.Collapsed)
            {
                ButtonBar.Visibility = Visibility.Collapsed;
            }

            if (description.Text.Trim().Length == 0)
            {
                description.Visibility = Visibility.Collapsed;
            }

        }

        private void DialogTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first and restarting at the end keeps ticks from queuing while the handler
            // runs, and once time is up the timer stays stopped.
            dialogTimer.Stop();
            TimeSpan elapsed = DateTime.Now - startOfDialog;
            // Time left comes from the clock rather than from counting ticks, so late ticks do not
            // drift; e.g. a 1:00 timer after 15 seconds leaves 45.
            TimeSpan timeLeft = new TimeSpan(0, 0, (int)timeOfDialog.TotalSeconds - (int)elapsed.TotalSeconds);
            if (timeLeft.TotalSeconds > 0)
            {
                // Total minutes are used so long timers show 75:00 instead of wrapping at an hour.
                string niceFormat = string.Format("{0:00}:{1:00}", (int)timeLeft.TotalMinutes, timeLeft.Seconds);
                TimerText.Text = "Time Remaining " + niceFormat;
                double progressValue = timeOfDialog.TotalSeconds - timeLeft.TotalSeconds;
                // Percent elapsed, truncated: with 60 seconds total and 45 left, (60-45)/60*100 =
                // 25.
                TimeProgressBar.Value = (int)((float)progressValue / (float)timeOfDialog.TotalSeconds * 100d);
                dialogTimer.Start();
            }
            else
            {
                TimeProgressBar.Value = 100;
                TimerText.Text = "Time Remaining 00:00";
                // Closing happens unless exitonzero is exactly "false"; the extra one-second timer
                // lets the 100 and 00:00 values render first.
                if (!commandLineDictionay.ContainsKey("exitonzero") || commandLineDictionay["exitonzero"] != "false")
                {
                    DispatcherTimer closingTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
                    closingTimer.Tick += AllowUIToUpdateAndClose;
                    closingTimer.Start();
                }
            }
        }

        private void AllowUIToUpdateAndClose(object sender, EventArgs e)
        {
            // Going through CloseDialog means a cancelable dialog records "OKED" when time runs
            // out.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                CloseDialog();
            }));
        }

        private void BeginFileWatching()
        {
            if (File.Exists(commandLineDictionay["textupdatefile"]))
            {
                // Reads the file once right away so existing content shows before any change
                // event.
                updateTextFromFileMonitor();
                // Watches the file's directory filtered to its name; Changed fires on a
                // thread-pool thread, so OnChanged marshals to the UI thread.
                FileSystemWatcher watcher = new FileSystemWatcher
                {
                    Path = Path.GetDirectoryName(commandLineDictionay["textupdatefile"]),
                    Filter = Path.GetFileName(commandLineDictionay["textupdatefile"]),
                    NotifyFilter = NotifyFilters.LastAccess | NotifyFilters.LastWrite
                                    | NotifyFilters.FileName | NotifyFilters.DirectoryName,
                };
                watcher.Changed += OnChanged;
                watcher.EnableRaisingEvents = true;
            }
        }

        private void updateTextFromFileMonitor()
        {
            // Up to three read attempts 50 ms apart, for when the writer still holds the file; if
            // all fail, the shown text stays unchanged.
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    string allMonitorText = File.ReadAllText(commandLineDictionay["textupdatefile"]).Replace("{DEGREE SIGN}", "°");
                    // A trimmed, case-insensitive "close" empties the file and closes through
                    // Close, not CloseDialog, so no result file is written.
                    if (allMonitorText.Trim().Length == 0 || String.Compare(allMonitorText.Trim(), "close", true) == 0)
                    {
                        FileMonitorText.Visibility = Visibility.Collapsed;
                        if (String.Compare(allMonitorText.Trim(), "close", true) == 0)
                        {
                            File.WriteAllText(commandLineDictionay["textupdatefile"], "");
                            Close();
                            break;
                        }
                    }
                    else if (allMonitorText.StartsWith("{TIMER RESET}"))
                    {
                        startOfDialog = DateTime.Now;
                        allMonitorText = allMonitorText.Replace("{TIMER RESET}", "");
                    }
                    // The text block is touched only when the content differs from what is already
                    // shown.
                    if (allMonitorText != FileMonitorText.Text)
                    {
                        FileMonitorText.Text = allMonitorText;
                        FileMonitorText.Visibility = Visibility.Visible;
                    }
                    break;
                }
                catch
                {
                    Thread.Sleep(50);
                }
            }
        }

        private void NonRectangularWindowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void OnChanged(object source, FileSystemEventArgs e)
        {
            // FileSystemWatcher events arrive off the UI thread, and updating the text blocks
            // requires the dispatcher.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                updateTextFromFileMonitor();
            }));
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog();
        }

        private void CANCELButton_Click(object sender, RoutedEventArgs e)
        {
            CloseDialog(true);
        }

        private void VideoButton_Click(object sender, RoutedEventArgs e)
        {
            if (commandLineDictionay.ContainsKey("video") && File.Exists(commandLineDictionay["video"]))
            {
                // An absolute path is needed because the Uri constructor rejects relative paths.
                VideoPlayer.Source = new Uri(Path.GetFullPath(commandLineDictionay["video"]));
                VideoPlayer.Visibility = Visibility.Visible;
                VideoButton.Visibility = Visibility.Collapsed;
                OKButton.Visibility = Visibility.Collapsed;
                TimeProgressBar.Visibility = Visibility.Collapsed;
                TitleBar.Visibility = Visibility.Collapsed;

                // The player height is the primary screen height minus the text blocks shown above
                // it, so the maximized window fits without scrolling.
                double height = SystemParameters.PrimaryScreenHeight;
                this.SizeToContent = SizeToContent.Manual;
                this.WindowState = WindowState.Maximized;
                this.WindowStyle = WindowStyle.None;
                description.Margin = new Thickness(0);
                FileMonitorText.Margin = new Thickness(0);
                TimerText.Margin = new Thickness(0);
                // ActualHeight values come from the last layout pass, taken before the margin
                // changes above are laid out.
                VideoPlayer.Height = height - description.ActualHeight -
                    (FileMonitorText.Visibility == Visibility.Visible ? FileMonitorText.ActualHeight : 0) -
                    (TimerText.Visibility == Visibility.Visible ? TimerText.ActualHeight : 0);
            }
            else
                MessageBox.Show("Video path is not correct");
        }

        private void VideoPlayerMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click on the video closes the dialog unless allowclose is exactly "false"; Escape
            // follows the same rule.
            if (!commandLineDictionay.ContainsKey("allowclose") || commandLineDictionay["allowclose"] != "false")
            {
                CloseDialog();
            }
        }

        private void OnMediaEnded(object sender, RoutedEventArgs e)
        {
            // Loops the video by seeking to one second in and playing again.
            VideoPlayer.Position = new TimeSpan(0, 0, 1);
            VideoPlayer.Play();
        }

        private void OnWindowKeyDown(object sender, KeyEventArgs e)
        {
            if (!commandLineDictionay.ContainsKey("allowclose") || commandLineDictionay["allowclose"] != "false")
            {
                if (e.Key == Key.Escape)
                {
                    CloseDialog();
                }
            }
        }

        private void CloseDialog(bool Canceled = false)
        {
            // A result is written only when cancelable is "true" and dialogupdatefile is given:
            // "CANCELED" from the Cancel button, "OKED" from every other close path.
            if (commandLineDictionay.ContainsKey("cancelable") && commandLineDictionay["cancelable"] == "true" &&
                commandLineDictionay.ContainsKey("dialogupdatefile"))
            {
                File.WriteAllText(commandLineDictionay["dialogupdatefile"], Canceled ? "CANCELED" : "OKED");
            }
            this.Close();
        }
    }
}
