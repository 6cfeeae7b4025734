// Stand-in for the TUNE attribution SDK: sends nothing, logs each call.
using UnityEngine;

namespace TuneSDK
{
	public class TuneEvent
	{
		public string name;
		public double? revenue;
		public string currencyCode;
	}

	public static class Tune
	{
		public static void Init(string advertiserId, string conversionKey) { Debug.Log("[Tune] Init " + advertiserId); }
		public static void MeasureSession() { Debug.Log("[Tune] MeasureSession"); }
		public static void MeasureEvent(string eventName) { Debug.Log("[Tune] MeasureEvent " + eventName); }
		public static void MeasureEvent(TuneEvent tuneEvent) { Debug.Log("[Tune] MeasureEvent " + tuneEvent.name + " " + tuneEvent.revenue + " " + tuneEvent.currencyCode); }
	}
}
