/*
 * Plain record for one part-time mission: its state, mission type and subtype, current progress
 * toward a target count, the reward's type, subtype and count, and its start and finish times.
 */
using UnityEngine;
using LitJson;
using System.ComponentModel.Design;
using LineMessageState = LineMessageManager.LineMessageState;
using MessageCheckCondition = LineMessageManager.MessageCheckCondition;

public class PartTimeData 
{
		public int id;
		public PartTimeManager.ParttimeState state;
		public PartTimeManager.MissionType type;
		public int sub;
		public int currentCount;
		public int targetCount;

		public int reward_type;
		public int reward_sub;
		public int reward_count;

		public double startTime;
		public double finishTime;
}
