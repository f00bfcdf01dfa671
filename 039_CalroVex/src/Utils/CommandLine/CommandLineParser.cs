/*
 * Reads command line arguments into an options object by reflection. ParseArguments first collects
 * each public property carrying a BaseOptionAttribute, setting its default, and the first property
 * carrying ValueListAttribute. It then walks the arguments once, matching options by short or long
 * name and converting their text through SetValue. Errors from defaults, unknown names and bad
 * values go into one list, which decides the result and is copied into the options' ParsingErrors;
 * on failure GetUsage asks the options object for its own help text. FixCommandLineParameters is a
 * separate pass that rewrites a list in place before parsing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace CalroVex.Utils.CommandLine
{
  /// <summary>
  /// Fills an options object from command line arguments. Each property marked [Option] first gets
  /// its DefaultValue; "-s value", "-svalue", "--long value" and "--long=value" then set it (a bool
  /// option is a switch and takes no value). Arguments that are not options go to the property
  /// marked [ValueList]. An unknown option or a missing or unconvertible value makes parsing fail;
  /// the errors are kept in CommandLineOptionsBase.ParsingErrors and the usage text is written to
  /// the help writer.
  /// </summary>
  public class CommandLineParser : ICommandLineParser
  {
    private readonly CommandLineParserSettings _settings;

    public CommandLineParser()
      : this(new CommandLineParserSettings())
    {
    }

    public CommandLineParser(CommandLineParserSettings settings)
    {
      // A null settings object falls back to defaults, so _settings is never null and its
      // HelpWriter can be read without a check.
      _settings = settings ?? new CommandLineParserSettings();
    }

    /// <summary>
    /// Brings arguments to the form the parser reads: an argument written with "/" gets "--" in its
    /// place and is lowercased; every other argument is lowercased too, except the value that
    /// follows --serial or --type.
    /// </summary>
    public static void FixCommandLineParameters(List<string> arguments)
    {
      if (arguments == null)
      {
        return;
      }

      for (int idx = 0; idx < arguments.Count; ++idx)
      {
        string argument = arguments[idx];
        if (argument == null)
        {
          continue;
        }

        // Each '/' in the argument is replaced, so "/Type" becomes "--type".
        if (argument.Contains("/"))
        {
          arguments[idx] = argument.ToLower().Replace("/", "--");
        }
        else if ((idx < 1) || ((arguments[idx - 1] != "--serial") && (arguments[idx - 1] != "--type")))
        {
          arguments[idx] = argument.ToLower();
        }
      }
    }

    public bool ParseArguments(string[] args, object options)
    {
      return ParseArguments(args, options, _settings.HelpWriter);
    }

    public bool ParseArguments(string[] args, object options, TextWriter helpWriter)
    {
      if (args == null)
      {
        throw new ArgumentNullException("args");
      }

      if (options == null)
      {
        throw new ArgumentNullException("options");
      }

      var errors = new List<string>();
      var optionProperties = new List<KeyValuePair<PropertyInfo, BaseOptionAttribute>>();
      PropertyInfo valueListProperty = null;
      ValueListAttribute valueListAttribute = null;
      // Because of the continue, a property with an option attribute is never taken as the value
      // list, and any value-list property after the first is passed over.
      foreach (PropertyInfo property in options.GetType().GetProperties())
      {
        var option = Attribute.GetCustomAttribute(property, typeof(BaseOptionAttribute), true) as BaseOptionAttribute;
        if (option != null)
        {
          optionProperties.Add(new KeyValuePair<PropertyInfo, BaseOptionAttribute>(property, option));
          if (option.DefaultValue != null)
          {
            // Defaults go through the same conversion as typed values, so a default that cannot be
            // converted is reported as a parse error.
            SetValue(options, property, option.DefaultValue, errors);
          }

          continue;
        }

        var valueList = Attribute.GetCustomAttribute(property, typeof(ValueListAttribute), true) as ValueListAttribute;
        if (valueList != null && valueListProperty == null)
        {
          valueListProperty = property;
          valueListAttribute = valueList;
        }
      }

      IList values = null;
      if (valueListProperty != null)
      {
        // The list is created and assigned before the loop and then filled in place; ConcreteType
        // must be an IList with a parameterless constructor.
        values = (IList)Activator.CreateInstance(valueListAttribute.ConcreteType);
        valueListProperty.SetValue(options, values, null);
      }

      for (int i = 0; i < args.Length; i++)
      {
        string argument = args[i];
        // A null or empty string, a lone "-" or anything not starting with '-' is a plain value;
        // with no value-list property it is dropped without an error.
        if (string.IsNullOrEmpty(argument) || argument == "-" || argument[0] != '-')
        {
          if (values != null)
          {
            values.Add(argument);
          }

          continue;
        }

        bool isLong = argument.StartsWith("--", StringComparison.Ordinal);
        string name = argument.Substring(isLong ? 2 : 1);
        string inlineValue = null;
        if (isLong)
        {
          int equals = name.IndexOf('=');
          if (equals >= 0)
          {
            inlineValue = name.Substring(equals + 1);
            name = name.Substring(0, equals);
          }
        }
        else if (name.Length > 1)
        {
          // A short option longer than one letter carries its value inline: "-o5" gives name "o"
          // and value "5".
          inlineValue = name.Substring(1);
          name = name.Substring(0, 1);
        }

        PropertyInfo property = null;
        foreach (KeyValuePair<PropertyInfo, BaseOptionAttribute> pair in optionProperties)
        {
          string optionName = isLong ? pair.Value.LongName : pair.Value.ShortName;
          // Names compare case-sensitively and an empty name never matches, so a bare "--" is
          // reported as unknown.
          if (!string.IsNullOrEmpty(optionName) && string.Equals(optionName, name, StringComparison.Ordinal))
          {
            property = pair.Key;
            break;
          }
        }

        if (property == null)
        {
          errors.Add(string.Format(CultureInfo.InvariantCulture, "Unknown option '{0}'.", argument));
          continue;
        }

        // Only a bool with no inline value is a switch; "--verbose=false" or "-vfalse" goes
        // through conversion instead.
        if (property.PropertyType == typeof(bool) && inlineValue == null)
        {
          property.SetValue(options, true, null);
          continue;
        }

        string value = inlineValue;
        if (value == null)
        {
          if (i + 1 >= args.Length)
          {
            errors.Add(string.Format(CultureInfo.InvariantCulture, "Option '{0}' needs a value.", argument));
            continue;
          }

          // The next argument is consumed even if it starts with '-', so "--out -x" sets out to
          // "-x".
          value = args[++i];
        }

        SetValue(options, property, value, errors);
      }

      var optionsBase = options as CommandLineOptionsBase;
      if (optionsBase != null)
      {
        // The list is replaced rather than appended to, so it holds only the latest parse's
        // errors.
        optionsBase.ParsingErrors.Clear();
        optionsBase.ParsingErrors.AddRange(errors);
      }

      if (errors.Count == 0)
      {
        return true;
      }

      if (helpWriter != null)
      {
        string usage = GetUsage(options);
        if (usage != null)
        {
          helpWriter.Write(usage);
        }
      }

      return false;
    }

    private static void SetValue(object options, PropertyInfo property, object value, List<string> errors)
    {
      // The filter also catches a plain Exception wrapping a FormatException, as the numeric
      // TypeConverters throw; any other exception reaches the caller.
      try
      {
        // A value already of the property's type is assigned directly; text is converted with the
        // invariant culture, so "1.5" reads the same on every machine.
        if (value != null && !property.PropertyType.IsInstanceOfType(value))
        {
          TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);
          value = converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
        }

        property.SetValue(options, value, null);
      }
      catch (Exception ex) when (ex is NotSupportedException || ex is FormatException || ex is ArgumentException || ex.InnerException is FormatException)
      {
        errors.Add(string.Format(CultureInfo.InvariantCulture, "Bad value '{0}' for option '{1}'.", value, property.Name));
      }
    }

    private static string GetUsage(object options)
    {
      foreach (MethodInfo method in options.GetType().GetMethods())
      {
        // The first public method found that has HelpOptionAttribute, no parameters and a string
        // return gives the usage text; without one, nothing is written.
        if (Attribute.IsDefined(method, typeof(HelpOptionAttribute), true) && method.GetParameters().Length == 0 && method.ReturnType == typeof(string))
        {
          return (string)method.Invoke(options, null);
        }
      }

      return null;
    }
  }
}
