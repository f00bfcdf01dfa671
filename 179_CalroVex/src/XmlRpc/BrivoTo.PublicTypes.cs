/*
 * Shared enums and interfaces of the XML-RPC layer.
 */
namespace CalroVex.XmlRpc
{
    #region Public Classes

    /// <summary>
    /// Each value is a distinct power of two, so values combine as bit flags. ACCY_21CFR is bit 30,
    /// and HIRES (8) sits below PCELL (16) in value.
    /// </summary>
    public enum AccessoryBitmap
    {
        ACCY_AUTOSAMPLER = 1,
        ACCY_MFC = 2,
        ACCY_MODULATED = 4,
        ACCY_PCELL = 16,
        ACCY_HIRES = 8,
        ACCY_HUMIDITY = 32,
        ACCY_21CFR = 1073741824,
    }

    /// <summary>
    /// Gives the same data as raw bytes or as floats.
    /// </summary>
    public interface IBytesConvert
    {
        byte[] Bytes { get; set; }
        float[] Floats { get; set; }
    }

    public delegate void ListChangedHandler(object sender, TAListChangedArgs e);

    public enum ProcedureState
    {
        Unknown = 0,
        Offline = 1,
        Common_Procdeure_State_Idle = 2,
        Common_Procdeure_State_Running = 3,
        Common_Procedrue_State_Hold = 4,
        Common_Procdeure_State_Complete = 5,
        Common_Procdeure_State_Incomplete = 6,
        Timeout = 7,
        Common_Procdeure_State_PostTest = 8,
        Common_Procdeure_State_PreTest = 9,
        Common_Procdeure_State_Setup = 10,
    }

    public enum TACommandType
    {
        TAGET_VALUE = 0,
        TASET_VALUE = 1,
    }

    /// <summary>
    /// Kinds of change to a list.
    /// </summary>
    public enum changTypes
    {
        Add = 0,
        Insert = 1,
        Removed = 2,
        Modified = 3,
        Cleared = 4,
    }

    #endregion
}
