/*
 * Describes one API call as an api name plus parameters keyed by EServerRequestParameter,
 * serialized as a JSON object with "args" and "api" entries.
 */
using UnityEngine;
using SimpleJSON;
using System.Collections.Generic;


namespace ServerData
{
    public class Batch
    {
        public string api;
        public string args;

        /// <summary>
        /// Stored by reference, so later changes the caller makes to the dictionary show up in each
        /// PublishToJsonClass result.
        /// </summary>
        private Dictionary<EServerRequestParameter, object> argDic;
        
        public Batch(string inApi, Dictionary<EServerRequestParameter, object> dic)
        {
            api = inApi;
            argDic = dic;
        }

        public JSONClass PublishToJsonClass()
        {
            JSONClass result = new JSONClass();
            JSONClass arg = new JSONClass();
             
            // Keys are the enum member names in lower case, values are their ToString, and null
            // values are left out entirely.
            foreach (EServerRequestParameter e in argDic.Keys)
            {
                if(argDic[e] != null)
                    arg.Add(e.ToString().ToLower(), argDic[e].ToString());
            }

            result.Add("args", arg);
            result.Add("api", api);

            return result;
        }

        public override string ToString()
        {
            return PublishToJsonClass().ToString();
        }
    }
}
