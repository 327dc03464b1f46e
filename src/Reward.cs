/*
 * A plain data holder: a reward type and amount, a times count and an optional callback, all set
 * by the constructor.
 */
using System;
using UnityEngine;


public class Reward {

    public RewardType mRewardType;

    public double mCount;

    public int mTimes;

    public Action getCallback;

    public Reward(RewardType rewardType,double count,int rocketTimes = 0,Action callback = null)
    {
        mRewardType = rewardType;
        mCount = count;
        mTimes = rocketTimes;
        getCallback = callback;
    }
}
