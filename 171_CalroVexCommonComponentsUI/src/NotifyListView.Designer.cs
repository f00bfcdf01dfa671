using CalroVex.Common.LightListView;
namespace CalroVex.CommonComponents.UI;
/// <summary>
/// Summary description for LightListView.
/// </summary>
partial class NotifyListView : PrintableLightListView
    {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
        {
        this.components = new System.ComponentModel.Container ();
        }
    #endregion

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
        {
        if( disposing )
            {
            if (components != null) 
                components.Dispose();
            }
        base.Dispose( disposing );
        }
    }
