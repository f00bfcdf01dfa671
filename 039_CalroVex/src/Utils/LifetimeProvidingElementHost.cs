namespace CalroVex.Utils
{
    using System;
    using System.Windows;
    using System.Windows.Forms.Integration;
    using System.Windows.Media;

    /// <summary>
    /// Due to xaml data binding working the wrong way round, we cannot rely on an object having its binding removed
    /// data to inform it that it can stop actually working with its data.  Instead, this class can be used to 
    /// provide an indication within a dependency hierarchy of when the object binding to data has actually
    /// been removed - i.e. that the object will not ever have any data again.
    /// 
    /// To use this class, simple use this host as the WPF host instead of ElementHost as in the following:
    ///     ElementHost elementHost = new LifetimeProvidingElementHost();
    ///
    /// Once the object isn't being used any more you can check for the lifetime ending using the 
    /// CheckIfLifetimeEnded call.
    /// </summary>
    public sealed class LifetimeProvidingElementHost : ElementHost
    {
        /// <summary>
        /// This is a Dependency property used for tracking if the lifetime has ended.  It's attached to objects
        /// within the xaml hierarchy, so that once the lifetime has ended within the host, that can be detected.
        /// </summary>
        private static readonly DependencyProperty LifetimeEnded = 
            DependencyProperty.Register("LifetimeEnded", typeof (bool), typeof (LifetimeProvidingElementHost));

        /// <summary>
        /// Create the element host and hook the child changed events.
        /// </summary>
        public LifetimeProvidingElementHost()
        {
            // Every child swap, including the one made when the host sets its child, flows through
            // this handler.
            this.ChildChanged += this.DisposableDependencyObjectElementHost_ChildChanged;
        }

        /// <summary>
        /// Check if the lifetime has ended for the found dependency object.  This is determined by walking up the tree
        /// from the lifetime ended detection code inserted into the lifetimed objects within this host.  As soon as 
        /// the parent object has determined that their parent has gone then they mark their own lifetime appropriately.
        /// 
        /// When the lifetime bindings on the parent are removed, that is checked here.
        /// </summary>
        /// <param name="dependencyObject">Object that is contained within the host and whose lifetime is being checked.  The
        /// object that is passed in is checked and then the tree is walked up to find the lifetime detection marker within
        /// the lifetimed objects.</param>
        /// <returns>True if the lifetime has actually ended, false if it hasn't ended yet.</returns>
        /// <exception cref="ArgumentException">Thrown if dependencyObject has no ancestor carrying the lifetime marker.</exception>
        public static bool CheckIfLifetimeEnded(DependencyObject dependencyObject)
        {
            while (true)
            {
                // Only a locally set value counts, so the walk stops at the nearest ancestor that
                // the host marked.
                object lifetimeEndedAsObject = dependencyObject.ReadLocalValue(LifetimeEnded);
                if (lifetimeEndedAsObject is bool)
                {
                    bool lifetimeEnded = (bool) lifetimeEndedAsObject;
                    return lifetimeEnded;
                }

                // The visual parent is tried first and the logical parent used as a fallback, so
                // elements outside the visual tree are still walked.
                DependencyObject parent = VisualTreeHelper.GetParent(dependencyObject) ?? LogicalTreeHelper.GetParent(dependencyObject);
                if (parent == null)
                {
                    throw new ArgumentException("The provided component doesn't appear to have an ancestor which is a child of and instance of the LifetimeProvidingElementHost class");
                }

                dependencyObject = parent;
            }
        }

        /// <summary>
        /// Called when the child of the element host has been changed.  We use this event to insert the lifetime ended 
        /// detection code.  For the marked child we mark that the lifetime has ended, and for the new child we are hoping
        /// that its lifetime hasn't ended.  As soon as a child is inserted into the host we hope that it has its bindings
        /// bound into it and is potentially usable.
        /// </summary>
        /// <param name="sender">Host that's sending the message that the child has changed.</param>
        /// <param name="e">Event arguments for the element host, providing the previous and new children.</param>
        private void DisposableDependencyObjectElementHost_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            // Mark the child whose lifetime is ending either by a parent changing or the host being disposed.
            DependencyObject previousChildAsDependencyObject = e.PreviousChild as DependencyObject;
            // The outgoing child is marked as ended before the new child is marked as live.
            if (previousChildAsDependencyObject != null)
            {
                MarkChildAsLifetimeEnded(previousChildAsDependencyObject);
            }

            // mark the new child as lifetime not ended so that when the lifetime ends the dependency in the previous event handler
            // will trigger the lifetime ended detection code.
            DependencyObject child = this.Child;
            if (child != null)
            {
                // The new child is given an explicit false so CheckIfLifetimeEnded finds a local
                // value and stops at it.
                child.SetValue(LifetimeEnded, false);
            }
        }

        /// <summary>
        /// Bind a dependency property with the new value of true that the object will detect on its level of the tree
        /// and then report back to this level.
        /// </summary>
        /// <param name="child">Child of the host that is being marked as having ended whilst still attached to the host.
        /// This is detected in the case of host being disposed whilst still attached to a child, or when the child
        /// is swapped whilst the host still exists.</param>
        private static void MarkChildAsLifetimeEnded(DependencyObject child)
        {
            child.SetValue(LifetimeEnded, true);
        }

        /// <summary>
        /// Check if the lifetime has ended for the child of the host, when the host is being disposed from up on high.
        /// At this point there will be no ChildChanged event to clear down the lifetime due to child inserted.
        /// </summary>
        /// <param name="disposing">True if being disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // When the host is disposed there is no child change event, so the current child is
            // marked ended here, before base disposal.
            if (disposing)
            {
                // At this point just mark the child of this host as having ended its lifetime so that we can detect
                // through the xaml display hierarchy a lifetime is ending.
                DependencyObject child = Child;
                if (child != null)
                {
                    MarkChildAsLifetimeEnded(child);
                }
            }

            base.Dispose(disposing);
        }
    }
}
