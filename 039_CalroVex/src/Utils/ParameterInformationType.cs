/*
 * Marks a single value, or the start or end of a collection and its elements.
 */
namespace CalroVex.Utils
{
  public enum ParameterInformationType
  {
    Value = 0,
    CollectionStart = 1,
    CollectionEnd = 2,
    CollectionElementStart = 3,
  }
}
