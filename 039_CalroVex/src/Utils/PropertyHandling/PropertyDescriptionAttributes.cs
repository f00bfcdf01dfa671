namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// The attributes of a property that its object can change while it is shown in a
    /// property grid: a DynamicAttributesProvider callback gets them with their current values
    /// and sets them from the object's state.
    /// </summary>
    public class PropertyDescriptionAttributes
    {
        public PropertyDescriptionAttributes(bool isBrowsable, bool isReadOnly)
        {
            IsBrowsable = isBrowsable;
            IsReadOnly = isReadOnly;
        }

        public bool IsBrowsable { get; set; }

        public bool IsReadOnly { get; set; }
    }
}
