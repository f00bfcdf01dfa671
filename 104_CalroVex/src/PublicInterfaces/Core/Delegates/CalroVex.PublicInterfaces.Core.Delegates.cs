/// <summary>
/// A generic event handler delegate for delivering an event object.
/// </summary>
/// <typeparam name="T">The type of event to be delivered.</typeparam>
/// <param name="sender">The object delivering notification.</param>
/// <param name="e">The event object to be delivered.</param>
namespace CalroVex.PublicInterfaces.Core.Delegates
{
	/// <summary>
	/// The event type T is not bound to EventArgs, so any object can be delivered.
	/// </summary>
	public delegate void GenericEventHandler<T>(object sender, T e);
}
