/*
 * A type converter that localizes the names of the given enum type using the application's
 * resource manager and resource culture.
 */
using System;
using System.Resources;
using CalroVex.Utils.PropertyHandling;

namespace Trios.PropertyConverters
{
  public class EuphylliaLocalizedEnumConverter : LocalizedEnumConverter
  {

    public EuphylliaLocalizedEnumConverter(Type type)
      : base(type, Properties.Resources.ResourceManager, Properties.Resources.Culture)
    { }
  }
}
