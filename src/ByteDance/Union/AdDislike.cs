/*
 * Wraps a Java ad object so Unity code can open its dislike dialog and register a dislike listener
 * through a proxy callback.
 */
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 广告物料的点击弹窗
    /// </summary>
    public sealed class AdDislike
    {

        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad)
        {
            this.ad = ad;
        }

        public void ShowDislikeDialog()
        {
            ad.Call("showDislikeDialog");
        }

        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            // The listener is never handed to Java directly; only this wrapper object is passed.
            DislikeInteractionCallback proxy = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", proxy);
        }
    }
}
