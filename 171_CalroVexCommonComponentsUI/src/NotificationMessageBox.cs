namespace CalroVex.CommonComponents.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.LightListView;

/// <summary>
/// Summary description for NotificationMessageBox.
/// </summary>
public partial class NotificationMessageBox : Form
    {
    /// <summary>
    /// These lists are parallel: index i of each belongs to the same notification, and _count
    /// always equals their length. Every add, remove or clear must touch all of them together.
    /// </summary>
    readonly List<string> _title = new List<string>();
    readonly List<string> _message = new List<string>();
    readonly List<string> _content = new List<string>();
    readonly List<Bitmap> _image = new List<Bitmap>();
    readonly List<bool> _suppressOk = new List<bool>();
    readonly List<List<ushort>> _clearingCodes = new List<List<ushort>>();
    readonly List<bool> _viewed = new List<bool>();
    int _index = 0;
    int _count = 0;

    public NotificationMessageBox()
        {
        InitializeComponent();
        SendRequest = false;
        }

    public int Count
        {
        get { return _count; }
        }

    public bool SendRequest { get; set; }

    private void TAMessageBoxNoButtons_Load(object sender, EventArgs e)
        {
        ShowMessage();
        }

    private void buttonPrevious_Click(object sender, EventArgs e)
        {
        // There is no bounds check here. The button is only enabled while an earlier entry exists
        // (see UpdateNavigation).
        _index--;
        ShowMessage();
        if (SendRequest)
            {
            // The first element of NotificationDetail is an action code. This class sends 0 with a
            // new message, 1 on OK, 2 on next and 3 on previous.
            RequestCenter.RequestCenter.Manager.HandleRequest(
                new RequestCenter.Request { Facility = "ExternalDisplay", Command = "DisplayNotification", InfoEx = new Dictionary<string, object> { { "NotificationDetail", new object[] { 3, MessageBoxIcon.Information, "", "", "" } } } });
            }
        }

    private void buttonNext_Click(object sender, EventArgs e)
        {
        _index++;
        ShowMessage();
        if (SendRequest)
            {
            RequestCenter.RequestCenter.Manager.HandleRequest(
                new RequestCenter.Request { Facility = "ExternalDisplay", Command = "DisplayNotification", InfoEx = new Dictionary<string, object> { { "NotificationDetail", new object[] { 2, MessageBoxIcon.Information, "", "", "" } } } });
            }
        }

    private void buttonOk_Click(object sender, EventArgs e)
        {
        ClearMessages();
        Hide();
        // Try to hid the Notify_Button from the ExternalDisplay app.
        if (SendRequest) RequestCenter.RequestCenter.Manager.HandleRequest(
            new RequestCenter.Request { Facility = "ExternalDisplay", Command = "DisplayNotification", InfoEx = new Dictionary<string, object> { { "NotificationDetail", new object[] { 1, MessageBoxIcon.Information, "", "", "" } } } });
        }

    public void AddMessage(string title, string message, string content, MessageBoxIcon icon, List<ushort> clearingCodes)
        {
        _title.Add(title);
        _message.Add(message);
        _content.Add(content);
        _image.Add(GetBitmap(icon));
        _clearingCodes.Add(clearingCodes);
        // Any non-null clearing list, even an empty one, hides OK for the whole box. Such an entry
        // only goes away through CodeReceived or HideDialog, and an empty list never matches a
        // code.
        _suppressOk.Add(clearingCodes != null);
        _viewed.Add(false);
        _count++;
        // _index is left alone, so the entry already on screen stays shown and only the count and
        // buttons change. When the box was empty, the new entry is shown.
        if (_count == 1) ShowMessage();
        UpdateNavigation();
        Utils.Beeper.Beep();
        if (SendRequest)
            {
            RequestCenter.RequestCenter.Manager.HandleRequest(
                new RequestCenter.Request { Facility = "ExternalDisplay", Command = "DisplayNotification", InfoEx = new Dictionary<string, object> { { "NotificationDetail", new object[] { 0, icon, title, message, content } } } });
            }
        }

    /// <summary>
    /// Removes every entry whose clearing codes contain code; entries with null codes are never
    /// removed here. Returns true only when the box ends up empty, including when it was already
    /// empty before the call.
    /// </summary>
    public bool CodeReceived(ushort code)
        {
        bool anyCleared = false;

        //Go through the clearing codes backwards until they are all checked, allowing us to delete entries
        for (int i = _count - 1; i >= 0; i--)
            {
            if (_clearingCodes[i]?.Contains(code) != true)
                {
                continue;
                }

            _title.RemoveAt(i);
            _message.RemoveAt(i);
            _content.RemoveAt(i);
            _image[i].Dispose();
            _image.RemoveAt(i);
            _clearingCodes.RemoveAt(i);
            _suppressOk.RemoveAt(i);
            _viewed.RemoveAt(i);
            _count--;
            }

        //If there's anything left, show it
        if (_count > 0)
            {
            // The index is only clamped, not shifted. With 3 entries at _index 1, clearing entry 0
            // leaves _index 1 on what was entry 2.
            if (!(_index < _count))
                {
                //move to the last message available
                _index = _count - 1;
                }

            ShowMessage();
            UpdateNavigation();
            }
        else
            {
            //hide the box and signal to clear the icon
            _index = 0;
            Hide();
            anyCleared = true;
            }
        return anyCleared;
        }

    private void ShowMessage()
        {
        // Guards the empty box; in that case the labels keep their previous text.
        if (_index < _count)
            {
            Text = _title[_index];
            labelMessage.Text = _message[_index];
            labelContent.Text = _content[_index];
            pictureBoxIcon.Image = _image[_index];
            // OK stays disabled until every queued entry has been shown at least once.
            _viewed[_index] = true;
            }
        UpdateNavigation();
        }

    private void UpdateNavigation()
        {
        buttonNext.Visible = _count > 1;
        buttonPrevious.Visible = _count > 1;
        buttonOk.Visible = !_suppressOk.Contains(true);
        buttonOk.Enabled = !_viewed.Contains(false);
        buttonNext.Enabled = _index < _count - 1;
        buttonPrevious.Enabled = _index > 0;
        labelCount.Visible = _count > 1;
        // With 3 entries at _index 0 this reads "1/3". It is hidden while only one entry is
        // queued.
        labelCount.Text = string.Format("{0}/{1}", _index + 1, _count);
        }

    private void ClearMessages()
        {
        pictureBoxIcon.Image = null;
        foreach (Bitmap b in _image)
            {
            b.Dispose();
            }
        _index = 0;
        _count = 0;
        _title.Clear();
        _content.Clear();
        _message.Clear();
        _image.Clear();
        _clearingCodes.Clear();
        _suppressOk.Clear();
        _viewed.Clear();
        }

    // returns instance of enumerated message type
    private Bitmap GetBitmap(MessageBoxIcon icon)
        {
        try
            {
            switch (icon)
                {
                case MessageBoxIcon.Exclamation:
                    return SystemIcons.Warning.ToBitmap();
                case MessageBoxIcon.Information:
                    return SystemIcons.Information.ToBitmap();
                case MessageBoxIcon.Error:
                    return SystemIcons.Error.ToBitmap();
                default:
                    return SystemIcons.Exclamation.ToBitmap();
                }
            }
        catch (ArgumentException)
            {
            // Something really wrong here, but we don't want to crash the 
            // app because of an icon issue, so return a new blank image
            return new Bitmap(32, 32);
            }
        }

    /// <summary>
    /// Publicly accessible method to force the use of the "NEXT" button
    /// </summary>
    public void ShowNext()
        {
        // This checks against the list length, so it does nothing at the last entry. Unlike the
        // button, it sends no request to the external display.
        if (_title.Count > (_index + 1))
            {
            _index++;
            ShowMessage();
            }
        }

    /// <summary>
    /// Publicly accessible method to force the use of the "PREVIOUS" button
    /// </summary>
    public void ShowPrevious()
        {
        if (_index >= 1 && _title.Count > 1)
            {
            _index--;
            ShowMessage();
            }
        }

    /// <summary>
    /// Publically accessible to force the ok button to be pressed
    /// </summary>
    public void HideDialog()
        {
        // Same effect as OK, but no hide request is sent to the external display.
        ClearMessages();
        Hide();
        }
    }
