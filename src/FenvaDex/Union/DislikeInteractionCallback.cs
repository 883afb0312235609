/*
 * Bridges a Java callback interface to C#. The proxy stands for the Java interface named in the
 * base call. When Java calls onSelected or onCancel, AndroidJavaProxy runs the C# method of the
 * same lowercase name, which passes the call on to the listener.
 */
namespace FenvaDex.Union {
    using UnityEngine;

    /// <summary>
    /// Hands the Java side's dislike callbacks to the listener.
    /// </summary>
    internal sealed class DislikeInteractionCallback : AndroidJavaProxy {
        private readonly IDislikeInteractionListener listener;

        public DislikeInteractionCallback(IDislikeInteractionListener listener)
            : base("com.fenvadex.union.AdDislike$DislikeInteractionCallback") {
            this.listener = listener;
        }

        public void onSelected(int position, string value) {
            this.listener.OnSelected(position, value);
        }

        public void onCancel() {
            this.listener.OnCancel();
        }
    }
}
