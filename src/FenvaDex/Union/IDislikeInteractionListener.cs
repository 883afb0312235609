namespace FenvaDex.Union {
    /// <summary>
    /// The listener for the dislike dialog.
    /// </summary>
    public interface IDislikeInteractionListener {
        /// <summary>
        /// A reason was chosen.
        /// </summary>
        void OnSelected(int position, string value);

        /// <summary>
        /// The dialog was closed with no reason.
        /// </summary>
        void OnCancel();
    }
}
