/*
 * Wraps an Android Java ad object so Unity code can open its dislike dialog and register a
 * listener. The listener is wrapped in a DislikeInteractionCallback before it is passed to the
 * Java setDislikeInteractionCallback method.
 */
namespace FenvaDex.Union {
    using UnityEngine;

    /// <summary>
    /// Ad dislike button.
    /// </summary>
    public sealed class AdDislike {
        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad) {
            this.ad = ad;
        }

        /// <summary>
        /// Show dislike button.
        /// </summary>
        public void ShowDislikeDialog() {
            this.ad.Call("showDislikeDialog");
        }

        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener) {
            DislikeInteractionCallback call = new DislikeInteractionCallback(listener);
            this.ad.Call("setDislikeInteractionCallback", call);
        }
    }
}
