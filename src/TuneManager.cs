public class TuneManager
{
	/// <summary>
	/// Member names are sent as event names, so renaming one changes what the attribution service
	/// records.
	/// </summary>
	public enum Event_ID
	{
		registration,
		purchase,
		Pay_User,
		level1_clear,
		level5_clear,
		level10_clear,
		level15_clear,
		level20_clear,
		level25_clear,
		level30_clear,
	}

	public static void Init()
	{
		TuneSDK.Tune.Init("YOUR_TUNE_ADVERTISER_ID", "YOUR_TUNE_CONVERSION_KEY");
		MeasureSession();
	}

	/// <summary>
	/// 수익이 발생하지 않는 이벤트에 사용됨
	/// </summary>
	/// <param name="id"></param>
	public static void MeasureEvent(Event_ID id)
	{
		TuneSDK.Tune.MeasureEvent(id.ToString());
	}

	/// <summary>
	/// 결제 이벤트에 사용됨
	/// </summary>
	/// <param name="id"></param>
	/// <param name="revenue"></param>
	/// <param name="currency"></param>
	public static void MeasurePurhcaseEvent(Event_ID id, double revenue, string currency)
	{
		// Carries revenue and currency with the event, unlike MeasureEvent.
		TuneSDK.Tune.MeasureEvent (new TuneSDK.TuneEvent () 
		{
			name = id.ToString(),
			revenue = revenue,
			currencyCode = currency
		});
	}

	public static void MeasureSession()
	{
		TuneSDK.Tune.MeasureSession();
	}
}
