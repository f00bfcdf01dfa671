/*
 * Declares saving and loading a layout, plus a parameterless Tick method.
 */
namespace CalroVex.Utils
{
  public interface IToolCntrl
  {
    //methods
    void SaveLayout();

    void LoadLayout();

    void Tick();
  }
}
