using System;

namespace CalroVex.Utils.PropertyHandling
{
    /// <summary>
    /// A property of an object shown in a property grid was given a value outside its range;
    /// ObjectTitle names the object, so the message can say whose property it was.
    /// </summary>
    [Serializable]
    public class PropertyValueOutOfRangeException : ArgumentOutOfRangeException
    {
        public PropertyValueOutOfRangeException(string propertyName, object actualValue, string message, string objectTitle)
            : base(propertyName, actualValue, message)
        {
            ObjectTitle = objectTitle;
        }

        public string ObjectTitle { get; private set; }
    }
}
