/*
 * Describes one property of a JSON export as a name plus a delegate that tries to write it through
 * a JsonTextWriter, along with required and read-form flags. The three constructors accept the
 * name as a string, a Keyword or an IField, and all of them funnel into the string constructor.
 * Constants holds two string variables, each with a fixed Guid and a name taken from resources.
 */
using System;
using Immutable2;
using Newtonsoft.Json;
using CalroVex.CommonComponents.General.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Common.JsonExport
{

    public static partial class JsonWriter
    {
    }

    /*
     * A class that encapsulates the ability to write a property to a JSON object.
     */
    internal sealed class PropertyDescriptor
    {
        public readonly string PropertyName;

        /// <summary>
        /// Takes the writer, a string and a context dictionary, and returns whether it wrote the
        /// property together with the dictionary to carry forward.
        /// </summary>
        public readonly Func<JsonTextWriter, string, IImmutableDictionary, (bool Handled, IImmutableDictionary RemainingContext)> TryWriteProperty;

        public readonly bool Required;

        /// <summary>
        /// Marks a property whose value is written in the form a reader of the export reads.
        /// </summary>
        public readonly bool RenderForReading;

        /// <summary>
        /// Marker set by the code that made the descriptor, for example JsonWriter.Exclude for a
        /// property whose value is absent.
        /// </summary>
        public object Tag;

        /// <summary>
        /// Stores the arguments unchanged; both flags default to false.
        /// </summary>
        public PropertyDescriptor(string propertyName, Func<JsonTextWriter, string, IImmutableDictionary, (bool Handled, IImmutableDictionary RemainingContext)> tryWriteProperty, bool required = false, bool renderForReading = false)
        {
            PropertyName = propertyName;
            TryWriteProperty = tryWriteProperty;
            Required = required;
            RenderForReading = renderForReading;
        }

        /// <summary>
        /// Uses the keyword's Name as the property name.
        /// </summary>
        public PropertyDescriptor(Keyword propertyName, Func<JsonTextWriter, string, IImmutableDictionary, (bool Handled, IImmutableDictionary RemainingContext)> tryWriteProperty, bool required = false, bool renderForReading = false) : this(propertyName.Name, tryWriteProperty, required, renderForReading) { }
        /// <summary>
        /// Casts the field's KeyInstance explicitly to Keyword and then uses the Keyword overload.
        /// </summary>
        public PropertyDescriptor(IField propertyName, Func<JsonTextWriter, string, IImmutableDictionary, (bool Handled, IImmutableDictionary RemainingContext)> tryWriteProperty, bool required = false, bool renderForReading = false) : this((Keyword)propertyName.KeyInstance, tryWriteProperty, required, renderForReading) { }
        /// <summary>
        /// Yields only the name, writer and Required, so a three-part deconstruction works while
        /// RenderForReading and Tag are left out.
        /// </summary>
        public void Deconstruct(out string propertyName, out Func<JsonTextWriter, string, IImmutableDictionary, (bool Handled, IImmutableDictionary RemainingContext)> tryWriteProperty, out bool required)
        {
            propertyName = this.PropertyName;
            tryWriteProperty = this.TryWriteProperty;
            required = this.Required;
        }
    }

    internal static class Constants
    {
        /// <summary>
        /// Each variable is fixed by its Guid, so that value must stay as it is.
        /// </summary>
        public static readonly Variable ProcedureStepIdVariable = new Variable(
            VariableType.String,
            new Guid("91a99aef-a8ca-4a66-97a0-8c021d1c62c7")
        )
        {
            Name = Resources.ProcedureStepId
        };

        public static readonly Variable ResultsStepIdVariable = new Variable(VariableType.String, new Guid("159ad79f-4359-42a7-b83d-0f9680fda036"))
        {
            Name = Resources.ResultsStepId
        };
    }
}
