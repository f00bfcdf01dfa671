namespace CalroVex.InstrumentARUI.Panels.Microscope
{
    /// <summary>
    /// Icons of the microscope file list, by index in the files control's image list
    /// (0 disk_blue.png, 1 nav_plain_red.png). NoImage draws no icon.
    /// </summary>
    public enum ImageFileListViewImageIndex
    {
        NoImage = -1,
        Recording = 0,
        Playing = 1
    }
}
