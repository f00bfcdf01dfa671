namespace CalroVex.CommonComponents.UI
{
    /// <summary>
    /// The kind of script a script document holds.
    /// </summary>
    public enum ScriptDocumentType
    {
        Blockly,
    }
}
