// Stands in for the ByteDance.Union ad SDK (Pangle / TTAd Unity plugin): no Java and no video behind it.
using System;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>A feed ad backed by a Java ad object; subclasses forward their calls to <see cref="ad"/>.</summary>
    public class FeedAd
    {
        protected readonly AndroidJavaObject ad;

        protected FeedAd(AndroidJavaObject ad)
        {
            this.ad = ad;
        }
    }

    /// <summary>What an ad's dislike dialog would tell of the player's choice; with no Java side, nothing is told.</summary>
    public interface IDislikeInteractionListener
    {
    }

    /// <summary>
    /// The proxy handed to the Java side for a dislike dialog; there is no Java side, so nothing calls back.
    /// </summary>
    public sealed class DislikeInteractionCallback : AndroidJavaProxy
    {
        public DislikeInteractionCallback(IDislikeInteractionListener listener)
            : base("com.bytedance.sdk.openadsdk.TTAdDislike$DislikeInteractionCallback")
        {
        }

        public override string ToString() { return javaInterface; }
    }

    /// <summary>Told, in order, what happened to a rewarded video.</summary>
    public interface IRewardVideoAdListener
    {
        void OnAdShow();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
        void OnAdClose();
    }

    /// <summary>
    /// Rewarded video. The stand-in shows no video: it reports the video as shown, watched to the end
    /// (reward verified) and closed, in that order, at once, logging each step.
    /// </summary>
    public static class RewardVideoAd
    {
        /// <summary>Shows the rewarded video of ad slot <paramref name="codeId"/>; the reward name and
        /// amount are those the request carries, given back in OnRewardVerify.</summary>
        public static void Show(string codeId, IRewardVideoAdListener listener, string rewardName = "", int rewardAmount = 1)
        {
            if (listener == null) throw new ArgumentNullException(nameof(listener));
            Debug.Log("RewardVideoAd.Show(" + codeId + ")");
            Debug.Log("RewardVideoAd.OnAdShow(" + codeId + ")");
            listener.OnAdShow();
            Debug.Log("RewardVideoAd.OnRewardVerify(" + codeId + ", True, " + rewardAmount + ", " + rewardName + ")");
            listener.OnRewardVerify(true, rewardAmount, rewardName);
            Debug.Log("RewardVideoAd.OnAdClose(" + codeId + ")");
            listener.OnAdClose();
        }
    }
}
