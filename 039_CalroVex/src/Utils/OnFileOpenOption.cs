namespace CalroVex.Utils
{
    /// <summary>
    /// An OnFileOpen value as a list item: shown by its name.
    /// </summary>
    public class OnFileOpenOption
    {
        public OnFileOpenOption(OnFileOpen value)
        {
            EnumValue = value;
        }

        public OnFileOpen EnumValue { get; }

        public override string ToString()
        {
            return EnumValue.ToString();
        }
    }
}
