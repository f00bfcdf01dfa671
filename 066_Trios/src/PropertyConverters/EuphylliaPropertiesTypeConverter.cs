/*
 * Supplies the strings for the base localized property converter by looking them up in the
 * application's resources under the resource culture.
 */
using System.Text;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;

namespace Trios.PropertyConverters
{
  public class EuphylliaPropertiesTypeConverter : LocalizedPropertiesTypeConverter
  {
    protected override string GetString(string stringName)
    {
      string unicodeString =
        Properties.Resources.ResourceManager.GetString(stringName, Properties.Resources.Culture);

      if (unicodeString == null)
      {
        // A missing resource name "Foo" gives the visible text "nullstr - Foo" instead of null.
        unicodeString = "nullstr - " + stringName;
      }

      return unicodeString;
    }
  }
}
