/*
 * Holds a slot's status, slot number, animal friend id, tm and mktm strings.
 */
using UnityEngine;

namespace ServerData
{
	public class SlotInfo
	{
		public string status;
		public string slot_num;
		public string animal_friends_id;
		public string tm;
		public string mktm;
	}
}
