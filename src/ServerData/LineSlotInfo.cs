/*
 * Plain record of status, slot_num, animal_friends_id, tm and mktm strings, without an explicit
 * constructor.
 */
using UnityEngine;

namespace ServerData
{
    public class LineSlotInfo
    {
        public string status;
        public string slot_num;
        public string animal_friends_id;
        public string tm;
        public string mktm;
    }

}
