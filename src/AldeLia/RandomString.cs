/*
 * Builds a random string of the requested length, drawing each character independently from 62
 * ASCII letters and digits with Unity's Random.
 */
using UnityEngine;
using System.Text;


namespace AldeLia
{


    public class RandomString
    {
        private const string _charPool = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz" + "1234567890";


        public RandomString() { }


        public static string GetRandomString(uint inStringLegength)
        {
            // 랜덤 문자열 만들기
            StringBuilder _sb   = new StringBuilder();
            for (uint i = 0; i < inStringLegength; i++)
                _sb.Append(_charPool[Random.Range(0, _charPool.Length)]);
            return _sb.ToString();
        }


    }


}
