// Stand-in for the Infragistics WinForms selection contracts (Infragistics.Win): a control that
// selects items (ISelectionManager) asks its filter for the strategy of an item, and the strategy
// says whether a selection may have gaps.
namespace Infragistics.Win
{
    /// <summary>An item a control can select: a grid row, cell or column.</summary>
    public interface ISelectableItem
    {
        bool Selected { get; set; }
    }

    public interface ISelectionStrategy
    {
        bool IsDiscontiguousAllowed { get; }
    }

    public interface ISelectionStrategyFilter
    {
        ISelectionStrategy GetSelectionStrategy(ISelectableItem item);
    }

    /// <summary>The control that owns the selection.</summary>
    public interface ISelectionManager
    {
    }

    /// <summary>Extended (shift/ctrl) selection; ctrl adds separate items unless a subclass forbids it.</summary>
    public class SelectionStrategyExtended : ISelectionStrategy
    {
        public SelectionStrategyExtended(ISelectionManager manager)
        {
            Manager = manager;
        }

        protected ISelectionManager Manager { get; private set; }

        public virtual bool IsDiscontiguousAllowed
        {
            get { return true; }
        }
    }
}
