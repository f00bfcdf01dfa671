/*
 * A Freezable whose only state is the Data dependency property, an object value that starts as
 * null.
 */
using System.Windows;
namespace CalroVex.MercuryDscViews.Controls
{   
    public class BindingProxyMultiKCellAuto : Freezable
    { 
	/// <summary>
	/// Freezable calls this when it clones, so it returns a fresh instance of this same type.
	/// </summary>
	protected override Freezable CreateInstanceCore()
	{
		return new BindingProxyMultiKCellAuto();
	} 
	
	public object Data
	{
		get { return GetValue(DataProperty); }
		set { SetValue(DataProperty, value); }
	} 
    
	public static readonly DependencyProperty DataProperty =
	DependencyProperty.Register("Data", typeof(object), typeof(BindingProxyMultiKCellAuto), new UIPropertyMetadata(null));
    }        
}
