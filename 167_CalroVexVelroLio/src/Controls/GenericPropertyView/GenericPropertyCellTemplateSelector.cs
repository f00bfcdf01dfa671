/*
 * Chooses the editor template for one cell of the generic property view by looking up a named
 * DataTemplate resource from the container element. Simple types and enums get a text, checkbox,
 * combo or textbox template. Collections get a dictionary template chosen by whether the key and
 * value types are simple and whether the value type implements ICollection; other collections get
 * the list template. Everything else gets the object template. IsSimpleType is the shared test for
 * the property type and for the dictionary's type arguments, and FindResource throws when a key
 * cannot be found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Converters;

namespace CalroVex.VelroLio.Controls.GenericPropertyView
{
    internal class GenericPropertyCellTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = container as FrameworkElement;

            // Without a FrameworkElement there is nowhere to look up resources, so no template is
            // chosen.
            if (element == null)
                return null;

            if (item == null)
                return null;

            if (!(item is GenericPropertyWrapper))
                return null;

            var prop = item as GenericPropertyWrapper;
            // GetOnly is tested before the type, so a read-only bool or enum is shown as plain
            // text rather than a checkbox or combo.
            if (IsSimpleType(prop.PropertyType) || prop.IsEnum)
            {
                if (prop.GetOnly)
                {
                    return element.FindResource("TextOnly") as DataTemplate;
                }
                if (prop.PropertyType == typeof(bool))
                {
                    return element.FindResource("BoolCheckbox") as DataTemplate;
                }
                if (prop.IsEnum)
                {
                    return element.FindResource("EnumCombo") as DataTemplate;
                }
                return element.FindResource("TextBox") as DataTemplate;
            }
            if (prop.IsCollection)
            {
                // A value type such as List<int> matches here because it implements the
                // non-generic ICollection.
                Type[] collectionInterfaces = { typeof(ICollection) };

                if (prop.IsDictionary)
                {
                    // Assumes the dictionary type is generic with the key as its first argument
                    // and the value as its second, e.g. Dictionary<string, List<int>>.
                    var keyType = prop.PropertyType.GetGenericArguments()[0];
                    var valueType = prop.PropertyType.GetGenericArguments()[1];

                    // Dictionary<string, List<int>> gives DictionaryListSimpleKey;
                    // Dictionary<string, SomeClass> gives DictionarySimpleKey.
                    if (IsSimpleType(keyType) && !IsSimpleType(valueType))
                    {
                        if (valueType.GetInterfaces().Any(t => collectionInterfaces.Any
                            (i => i == t || (t.IsGenericType && i == t.GetGenericTypeDefinition()))))
                        {
                            return element.FindResource("DictionaryListSimpleKey") as DataTemplate;
                        }

                        return element.FindResource("DictionarySimpleKey") as DataTemplate;
                    }
                    if (!IsSimpleType(keyType) && IsSimpleType(valueType))
                    {
                        return element.FindResource("Dictionary") as DataTemplate;
                    }
                    if (!IsSimpleType(keyType) && !IsSimpleType(valueType))
                    {
                        if (valueType.GetInterfaces().Any(t => collectionInterfaces.Any
                            (i => i == t || (t.IsGenericType && i == t.GetGenericTypeDefinition()))))
                        {
                            return element.FindResource("DictionaryList") as DataTemplate;
                        }

                        return element.FindResource("Dictionary") as DataTemplate;
                    }
                }
                
                // A dictionary whose key and value are both simple matches none of the branches
                // above and also lands here.
                return element.FindResource("List") as DataTemplate;
            }
            
            return element.FindResource("Object") as DataTemplate;
        }

        /// <summary>
        /// A type is simple if it is primitive, exactly one of the listed types, or
        /// Nullable&lt;T&gt; of a simple T. For example, int? recurses to int, which is primitive.
        /// The list compares exact types, so a concrete enum type does not match the typeof(Enum)
        /// entry and reaches the enum templates through prop.IsEnum instead.
        /// </summary>
        public static bool IsSimpleType(Type type)
        {
            return
               type.IsPrimitive
               || new List<Type> {
                   typeof(Enum),
                   typeof(String),
                   typeof(Decimal),
                   typeof(Single),
                   typeof(int),
                   typeof(double),
                   typeof(DateTime),
                   typeof(DateTimeOffset),
                   typeof(TimeSpan),
                   typeof(Guid)
               }.Contains(type)
               || Convert.GetTypeCode(type) != TypeCode.Object
               || (type.IsGenericType
                   && type.GetGenericTypeDefinition() == typeof(Nullable<>)
                   && IsSimpleType(type.GetGenericArguments()[0]))
               ;
        }
    }
}
