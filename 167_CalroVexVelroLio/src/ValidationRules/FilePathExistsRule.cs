/*
 * Validates a file path for WPF bindings. It checks the extension first and then, when
 * CheckFileExists is true, whether the file exists. The value may be the path string itself or a
 * BindingExpression. For a BindingExpression, the path is read by reflection from the property
 * that the binding path names on the bound object. Any other value fails.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Controls;
using System.Windows.Data;
using CalroVex.VelroLio.Properties;
using CalroVex.Utils;

namespace CalroVex.VelroLio.ValidationRules
{
    public class FilePathExistsRule : ValidationRule
    {
        /// <summary>
        /// Passed unchanged to FilePathHasMatchingExtension, which decides what counts as a match.
        /// </summary>
        public string Extension { get; set; } = string.Empty;
        /// <summary>
        /// When false, only the extension is checked, so a path to a file that does not exist still
        /// passes.
        /// </summary>
        public bool CheckFileExists { get; set; } = true;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            //Handles ValidationRules that directly naming the path
            var filePath = value as string;
            // A null value skips this branch. It is not a BindingExpression either, so it fails as
            // an unknown type.
            if (filePath != null)
            {
                switch (CheckForFile(filePath, Extension , CheckFileExists))
                {
                    case FileCheckEnum.DoesNotExist:
                        return new ValidationResult(false, CommonStrings.InvalidPath);
                    case FileCheckEnum.IncorrectExtension:
                        return new ValidationResult(false, CommonStrings.InvalidExtension);
                    case FileCheckEnum.Ok:
                        return new ValidationResult(true, null);
                    default:
                        // Not reached, since CheckForFile returns only the three values handled
                        // above.
                        throw new ArgumentOutOfRangeException();
                }
            }
            //Handles ValidationRules with name provided by the binding object.
            if (value is BindingExpression bindingExpression)
            {
                var dataItem = bindingExpression.DataItem;
                // With no bound object there is nothing to read, so the value is accepted.
                if (dataItem == null)
                {
                    return new ValidationResult(true, null);
                }                
                // Reflection below finds only a direct public property with exactly this name. A
                // dotted path such as "A.B" resolves to no property and fails.
                var property = bindingExpression.ParentBinding.Path.Path;
                if (property == null)
                {
                    return new ValidationResult(false, $@"Value is null");
                }
                // A missing property, a null value and a non-string value all give null here and
                // fail.
                filePath = dataItem.GetType().GetProperty(property)?.GetValue(dataItem, null) as string;
                if (filePath == null)
                {
                    return new ValidationResult(false, $@"Value is not a known type ");
                }

                switch (CheckForFile(filePath, Extension, CheckFileExists))
                {
                    case FileCheckEnum.DoesNotExist:
                        return new ValidationResult(false, CommonStrings.InvalidPath);
                    case FileCheckEnum.IncorrectExtension:
                        return new ValidationResult(false, CommonStrings.InvalidExtension);
                    case FileCheckEnum.Ok:
                        return new ValidationResult(true, null);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return new ValidationResult(false, $@"Value is not a known type ");
        }

        private enum FileCheckEnum
        {
            DoesNotExist,
            Ok,
            IncorrectExtension
        }
        /// <summary>
        /// The extension is checked before existence, so a missing file with the wrong extension
        /// reports IncorrectExtension. For example, a path ending in the wrong extension fails
        /// without the file system being checked.
        /// </summary>
        private FileCheckEnum CheckForFile(string filePath, string extension, bool checkFileExists)
        {
            if (!FileUtils.FilePathHasMatchingExtension(filePath, extension))
            {
                return FileCheckEnum.IncorrectExtension;
            }

            // File.Exists returns false instead of throwing for empty, malformed or inaccessible
            // paths, so those paths report DoesNotExist.
            if (checkFileExists && !File.Exists(filePath))
            {
                return FileCheckEnum.DoesNotExist;
            }

            return FileCheckEnum.Ok;
        }
    }
}
