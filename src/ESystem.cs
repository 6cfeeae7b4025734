/*
 * Holds two public string constants, market_url_ios and market_url_aos.
 */
using UnityEngine;

public class ESystem
{
    public const string MARKET_URL_IOS = "market_url_ios";
    public const string MARKET_URL_AOS = "market_url_aos";
}
