/*
 * Holds a reward either as a type and amount given directly or as a native reward pointer. When
 * the pointer is non-zero, each getter reads through Externs; otherwise it returns the stored
 * values.
 */
using System;
using VelneDor.Common;
using UnityEngine;

namespace VelneDor.Platforms.iOS
{
    public class RewardItemClient : IRewardItemClient
    {
        private readonly string mRewardType;
        private readonly int mAmount;
        IntPtr mRewardItem;

        public RewardItemClient(string rewardType, int amount) {
            mRewardType = rewardType;
            mAmount = amount;
        }

        public RewardItemClient(IntPtr rewardItem) {
            mRewardItem = rewardItem;
        }

        public string GetRewardType() {
            return mRewardItem == IntPtr.Zero? mRewardType: Externs.TXADGetRewardItemType(mRewardItem);
        }

        public int GetAmount() {
            return mRewardItem == IntPtr.Zero? mAmount: Externs.TXADGetRewardItemAmount(mRewardItem);
        }
    }
}
