/*
 * Holds per-stage score, play time, star count and clear reward strings.
 */
using UnityEngine;

namespace ServerData
{
	public class Stage
	{
		public string score;
		public string play_time;
		public string star_cnt;
		public string cl_rwd_normal;
		public string cl_rwd_hard;
		public string cl_rwd_very_hard;
	}
}
