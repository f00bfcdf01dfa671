/*
 * Holds no state or behavior, only a parameterless constructor.
 */
namespace CalroVex.CommonComponents.TartUI.WPFControls
{
  public class FormXamlHelper
  {

    #region Constructors

    public FormXamlHelper()
    {
    }

    #endregion // eof Constructors

  }
}
