/*
 * Score record with string fields; dummy_index starts at -1 until assigned.
 */
using UnityEngine;

namespace ServerData
{
    public class FriendScore
    {
        public string user_id;
        public string score;
        public string imageName;

        public int dummy_index = -1;
    }
}
