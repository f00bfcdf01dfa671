// Stand-in for WMPLib / AxWMPLib (the Windows Media Player ActiveX control and its type
// library): a plain control that takes a media URL, keeps the play state the calls move it
// through and raises the state and key events; it decodes and shows no video (it paints the
// file name). The player object without a window plays WAV sound files.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Media;
using System.Threading;
using System.Windows.Forms;

namespace WMPLib
{
    /// <summary>Play states, with the numbers the player reports in its events.</summary>
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPlaying = 3,
        wmppsReady = 10,
    }

    public interface IWMPControls
    {
        void play();
        void stop();
    }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(int NewState);

    /// <summary>The player without a window. It plays WAV files; for other media it goes back
    /// to stopped at once.</summary>
    public class WindowsMediaPlayer
    {
        private readonly object _sync = new object();
        private readonly PlayerControls _controls;
        private string _url = string.Empty;
        private SoundPlayer _sound;
        private WMPPlayState _playState = WMPPlayState.wmppsUndefined;

        public WindowsMediaPlayer()
        {
            _controls = new PlayerControls(this);
        }

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;

        /// <summary>Setting a media file starts it, as the player does with auto start on.</summary>
        public string URL
        {
            get => _url;
            set
            {
                _controls.stop();
                _url = value ?? string.Empty;
                if (_url.Length > 0)
                    _controls.play();
            }
        }

        public WMPPlayState playState => _playState;

        public IWMPControls controls => _controls;

        private void SetState(WMPPlayState state)
        {
            lock (_sync)
            {
                if (_playState == state)
                    return;
                _playState = state;
            }
            PlayStateChange?.Invoke((int)state);
        }

        private sealed class PlayerControls : IWMPControls
        {
            private readonly WindowsMediaPlayer _player;

            public PlayerControls(WindowsMediaPlayer player)
            {
                _player = player;
            }

            public void play()
            {
                if (_player._url.Length == 0)
                    return;
                var sound = new SoundPlayer(_player._url);
                lock (_player._sync)
                    _player._sound = sound;
                _player.SetState(WMPPlayState.wmppsPlaying);
                new Thread(() =>
                {
                    try
                    {
                        sound.PlaySync();
                    }
                    catch (Exception)
                    {
                        // Not a WAV file, or no sound device: nothing is played.
                    }
                    lock (_player._sync)
                    {
                        if (_player._sound != sound)
                            return;
                        _player._sound = null;
                    }
                    // When the sound ends, the state goes straight to stopped; the real player
                    // reports wmppsMediaEnded first.
                    _player.SetState(WMPPlayState.wmppsStopped);
                }) { IsBackground = true, Name = "WindowsMediaPlayer" }.Start();
            }

            public void stop()
            {
                SoundPlayer sound;
                lock (_player._sync)
                {
                    sound = _player._sound;
                    _player._sound = null;
                }
                if (sound == null)
                    return;
                sound.Stop();
                _player.SetState(WMPPlayState.wmppsStopped);
            }
        }
    }
}

namespace AxWMPLib
{
    using WMPLib;

    public class _WMPOCXEvents_PlayStateChangeEvent
    {
        public int newState;

        public _WMPOCXEvents_PlayStateChangeEvent(int newState)
        {
            this.newState = newState;
        }
    }

    public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);

    public class _WMPOCXEvents_KeyPressEvent
    {
        public short nKeyAscii;

        public _WMPOCXEvents_KeyPressEvent(short nKeyAscii)
        {
            this.nKeyAscii = nKeyAscii;
        }
    }

    public delegate void _WMPOCXEvents_KeyPressEventHandler(object sender, _WMPOCXEvents_KeyPressEvent e);

    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        private string _url = string.Empty;
        private WMPPlayState _playState = WMPPlayState.wmppsUndefined;
        private readonly PlayerControls _controls;

        public AxWindowsMediaPlayer()
        {
            _controls = new PlayerControls(this);
            SetStyle(ControlStyles.ResizeRedraw, true);
            BackColor = Color.Black;
            ForeColor = Color.White;
        }

        public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
        public event _WMPOCXEvents_KeyPressEventHandler KeyPressEvent;

        /// <summary>The saved ActiveX state of the designer; kept as given.</summary>
        [Browsable(false)]
        public AxHost.State OcxState { get; set; }

        /// <summary>Setting a media file starts it, as the player does with auto start on.</summary>
        public string URL
        {
            get => _url;
            set
            {
                _url = value ?? string.Empty;
                Invalidate();
                if (_url.Length == 0)
                    SetState(WMPPlayState.wmppsUndefined);
                else
                    SetState(WMPPlayState.wmppsPlaying);
            }
        }

        public WMPPlayState playState => _playState;

        /// <summary>
        /// Only stored in this stub; setting it on the real control switches playback to full
        /// screen.
        /// </summary>
        public bool fullScreen { get; set; }

        public IWMPControls Ctlcontrols => _controls;

        /// <summary>Releases the media.</summary>
        public void close()
        {
            _url = string.Empty;
            SetState(WMPPlayState.wmppsUndefined);
            Invalidate();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            KeyPressEvent?.Invoke(this, new _WMPOCXEvents_KeyPressEvent((short)e.KeyChar));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_url.Length == 0)
                return;
            TextRenderer.DrawText(e.Graphics, Path.GetFileName(_url), Font, ClientRectangle, ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        private void SetState(WMPPlayState state)
        {
            if (_playState == state)
                return;
            _playState = state;
            PlayStateChange?.Invoke(this, new _WMPOCXEvents_PlayStateChangeEvent((int)state));
        }

        private sealed class PlayerControls : IWMPControls
        {
            private readonly AxWindowsMediaPlayer _player;

            public PlayerControls(AxWindowsMediaPlayer player)
            {
                _player = player;
            }

            public void play()
            {
                if (_player._url.Length > 0)
                    _player.SetState(WMPPlayState.wmppsPlaying);
            }

            public void stop()
            {
                if (_player._playState != WMPPlayState.wmppsUndefined)
                    _player.SetState(WMPPlayState.wmppsStopped);
            }
        }
    }
}
