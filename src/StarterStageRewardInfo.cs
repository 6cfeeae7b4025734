/*
 * Decides whether the starter clear reward can still be earned by comparing the current stage with
 * the highest rewarded stage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ServerData;
using ServerStatic;


/// <summary>
/// Starter package stage reward data setting strucutre
/// </summary>
public class StarterStageRewardInfo
{
	
	/// <summary>
	/// Returns the largest stage_num, or 0 with no rewards; rewards at 5, 10 and 20 give 20.
	/// </summary>
	private static int StarterClearRewardLastStage()
	{
		int lastReward = 0;
		List<StarterClearReward> rewardList = new List<StarterClearReward>(Statics.Instance.starter_clear_reward.Values);
		
		for(int i = 0; i < rewardList.Count; ++i)
		{
			if(rewardList[i].stage_num > lastReward)
			{
				lastReward = rewardList[i].stage_num;
			}
		}
				
		return lastReward;
	}
    
    public static bool CanGetStarterClearReward()
    {
		int currStage = 0;
		// An unparsable stage leaves currStage at 0.
		Int32.TryParse(ServerModel.Instance.stage_info.current_stage, out currStage);
		
		return currStage <= StarterClearRewardLastStage();
	}
	
}
