/*
 * Serializable friend record whose user_data field is the one nested object that
 * ExtensionMethod.DecodeTo decodes.
 */
using System;
using UnityEngine;

namespace ServerData
{
    [System.Serializable]
    public class Friend
    {
        public string user_id;
        public string inv_cv;
        public string invite_cnt;

        public UserData user_data;
        
        public string player_id;

        public Friend()
        {

        }
    }
}
