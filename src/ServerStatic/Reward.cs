/*
 * Parses reward text made of comma-separated entries, each holding three colon-separated numbers
 * read as type, sub-type and count. Reward caches its parsed array, so later calls return the
 * first result whatever text they pass. The RewardData struct parses one entry and falls back to
 * all zeros when the text is null or has fewer than three parts, and ParseItemIDs builds an array
 * by feeding each comma entry to that constructor.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace ServerStatic
{
    public class Reward
    {
        /// <summary>
        /// Null until the first GetRewardData call, then returned by every later call.
        /// </summary>
        protected RewardData[] _rewardData;
        public Reward()
        {
        }

	    public RewardData[] GetRewardData(string itemIds)
	    {
            if (_rewardData != null)
        	    return _rewardData;

            // Unlike RewardData's constructor, nothing here checks part counts, so an entry with
            // fewer than three parts makes str[1] or str[2] throw; e.g. "2:0:500" fills type 2,
            // sub 0 and count 500.
            string[] itemStrs = itemIds.Split(new char[] { ',' });
            _rewardData = new RewardData[itemStrs.Length];

            for (int i = 0; i < _rewardData.Length; i++)
            {
                string[] str = itemStrs[i].Split(new char[] { ':' });
                _rewardData[i].reward_type = str[0].IntValue();
                _rewardData[i].reward_sub = str[1].IntValue();
                _rewardData[i].reward_count = str[2].IntValue();
            }

            return _rewardData;
	    }
    }
}

public struct RewardData
{
    public enum ERewardType
    {
        CASH = 1,
        COIN = 2,
        ITEM = 3,
        HEART = 5
    }

    public int reward_type;
    public int reward_count;
    public int reward_sub;

    public RewardData(string obj)
    {
        if(obj == null)
        {
            reward_type = 0;
            reward_sub = 0;
            reward_count = 0;
            return;
        }

        string[] str = obj.Split(new char[] { ':' });
        // Parts beyond the third are ignored; e.g. "1:0:50" gives type 1 (CASH) with count 50.
        if(str.Length < 3)
        {
            reward_type = 0;
            reward_sub = 0;
            reward_count = 0;    
        }
        else
        {
            reward_type = str[0].IntValue();
            reward_sub = str[1].IntValue();
            reward_count = str[2].IntValue();
        }
    }

    /// <summary>
    /// Only CASH, COIN and HEART have names, with CASH shown as CRYSTAL; ITEM and unknown types
    /// give an empty string.
    /// </summary>
    public string name
    {
        get
        {
            switch ((ERewardType)reward_type)
            {
                case ERewardType.CASH:
                    return "CRYSTAL";
                case ERewardType.COIN:
                    return "COIN";
                case ERewardType.HEART:
                    return "HEART";
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// A null input throws; an empty string yields one all-zero entry, because it splits into a
    /// single part with too few colons.
    /// </summary>
    public static RewardData[] ParseItemIDs(string item_ids)
    {
        string[] item_infos = item_ids.Split(',');
        RewardData[] result = new RewardData[item_infos.Length];
        for (int i = 0; i < result.Length; ++i)
            result[i] = new RewardData(item_infos[i]);
        return result;
    }
}
