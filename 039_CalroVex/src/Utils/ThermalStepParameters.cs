/*
 * Declares six step field indexes, 0 to 5: three boxes, then on/off, signal and sign fields.
 */
namespace CalroVex.Utils
{
  public enum ThermalStepParameters
  {
    Box1Value = 0,
    Box2Value = 1,
    Box3Value = 2,
    OnOffField = 3,
    SignalField = 4,
    SignField = 5,
  }
}
