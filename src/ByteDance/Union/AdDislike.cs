/*
 * Wraps an Android-side ad object and forwards dislike calls to it by Java method name, so each
 * string passed to Call must match a method on that object.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public sealed class AdDislike
    {

        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad)
        {
            this.ad = ad;
        }

        /// <summary>
        /// Show default dislike dialog.
        /// </summary>
        public void ShowDislikeDialog()
        {
            ad.Call("showDislikeDialog");
        }

        /// <summary>
        /// Set the dislike callback.
        /// </summary>
        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            // The listener is wrapped in a DislikeInteractionCallback before being handed to the
            // Java side.
            var callback = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", callback);
        }
    }
}
