/*
 * Pairs display text with a typed value; ToString returns the text, so a combo box shows it while
 * Value carries the data.
 */
namespace CalroVex.Rheology.AR.InstrumentARUI.Options
{
  public sealed class ValueComboBoxItem<T>
  {
    public readonly T Value;
    private readonly string _text;

    public ValueComboBoxItem ( string text , T value )
    {
      this.Value = value;
      this._text = text;
    }

    public override string ToString ()
    {
      return this._text;
    }
  }
}
