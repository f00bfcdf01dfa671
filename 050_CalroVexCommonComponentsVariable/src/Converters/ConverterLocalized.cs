/*
 * Carries one converter's name plus one language's description for XML exchange.
 * ConverterCollection.UpdateText uses Name to find the converter and stores Description under the
 * given language.
 */
namespace CalroVex.CommonComponents.Variables.Converters
{
    #region Using directives

    using System;
    using System.Xml.Serialization;

    #endregion

    [XmlRoot("Converter")]
    public class ConverterLocalized
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor.
        /// </summary>
        public ConverterLocalized()
        {
        }

        public ConverterLocalized(Converter converter)
        {
            this.Name = converter.Name;
            // Takes the text for the language active at the time of the call.
            this.Description = converter.Description;
        }

        public ConverterLocalized(ConverterLocalized source)
        {
            this.Name = source.Name;
            this.Description = source.Description;
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public override string ToString()
        {
            return "Name " + this.Name + " Description " + this.Description;
        }
    }
}
