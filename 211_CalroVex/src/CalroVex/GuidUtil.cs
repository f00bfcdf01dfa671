/*
 * Turns a qualified name such as ScalarIds.Name into a Guid by looking up a public static field on
 * RheologyScalarIds or ScalarIds and parsing that field's value as Guid text. Every failure is
 * logged and returns the default tuple, which is false with an empty Guid.
 */
using System;
using System.Linq;
using System.Reflection;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex
{
	namespace Utils
	{

		namespace AresG2ProcToG3 
		{
			public static class GuidUtil
			{
				/// <summary>
				/// Splitting on dots must give exactly two parts. Input such as Stress, with one
				/// part, or A.B.C, with three parts, is logged with the indirection message. An
				/// unknown first part, such as Foo.Bar, is logged as an unsupported type.
				/// </summary>
				public static (bool found, Guid) FindScalarAndCreateGuid(string guidName)
				{
					(bool, Guid) createdGuid = default;

					string[] splitNames = guidName.Split('.');
					if (splitNames.Count() == 2)
					{
						switch (splitNames[0])
						{
							// Type RheologyScalarIds contains type specific scalars like Stress, FN etc
							case nameof(RheologyScalarIds):
								createdGuid = CreateGuid(typeof(RheologyScalarIds), splitNames[0], splitNames[1]);
								break;
							// Type ScalarIds contains general scalars that are used for all types
							case nameof(ScalarIds):
								createdGuid = CreateGuid(typeof(ScalarIds), splitNames[0], splitNames[1]);
								break;
							// Only RheologyScalarIds and ScalarIds are supported
							default:
								ConverterLog.LogError($"{splitNames[0]} is not a supported type for Scalar Guid's. Type must be RheologyScalarIds or ScalarIds.");
								break;
						}
					}
					else
					{
						ConverterLog.LogError($"{guidName} has too many levels of indirection. One level of indirection is supported at this time");
					}

					return createdGuid;
				}

				/// <summary>
				/// The field value is turned into a string and parsed by the Guid constructor,
				/// which throws when the text is not a valid Guid. The type argument is used only
				/// in the error message.
				/// </summary>
				public static (bool found, Guid) CreateGuid(Type typeToSearch, string type, string guidName)
				{
					(bool, Guid) createdGuid = default;

					FieldInfo field = typeToSearch.GetFields(BindingFlags.Static | BindingFlags.Public).FirstOrDefault(x => x.Name == guidName);

					if (field != null)
					{
						var value = field.GetValue(null);
						createdGuid.Item2 = new Guid(Convert.ToString(value));
						createdGuid.Item1 = true;
					}
					else
					{
						ConverterLog.LogError($"{guidName} does not exist in type {type}");
					}
					return createdGuid;
				}
			}
		}
	}
}
