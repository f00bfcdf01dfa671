namespace CalroVex.Utils
{
    /// <summary>
    /// Use to count the number of shown modal forms.
    /// </summary>
    public class ModalFormCounter
    {
        private int ActiveModalFormCount { get; set; }

        /// <summary>
        /// True if there are any modal forms shown.
        /// </summary>
        public bool IsModalFormShown { get { return ActiveModalFormCount > 0; } }

        /// <summary>
        /// Call this from your message loop to indicate that a modal shown is being called.
        /// </summary>
        public void OnModalFormShown()
        {
            ++ActiveModalFormCount;
        }

        /// <summary>
        /// Call this from your message loop to indicate that a modal form was closed.
        /// </summary>
        public void OnModalFormClosed()
        {
            // Ignores an unmatched close. Otherwise the count could fall to -1, and the next show
            // would leave it at 0 with IsModalFormShown false.
            if (ActiveModalFormCount > 0)
                --ActiveModalFormCount;
        }
    }
}
