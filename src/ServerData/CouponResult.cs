/*
 * Plain record of result, msg, reward, count and event_id strings, without an explicit
 * constructor.
 */
using UnityEngine;

namespace ServerData
{
    public class CouponResult
    {
        public string result;
        public string msg;

        public string reward;
        public string count;

        public string event_id;
    }
}
