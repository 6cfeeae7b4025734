namespace Trident
{
	/// <summary>
	/// The range is -63760 to -63765, the block just below LCNotice's, with Unknown at its top.
	/// </summary>
	public enum IGNServiceError
	{

		/// <summary>
		/// 초기화 안됨
		/// </summary>
		IGNInitializedError = -63761,
		/// <summary>
		/// 네트워크 에러
		/// </summary>
		IGNNetworkError = -63762,

		/// <summary>
		/// 서버 응답
		/// </summary>
		IGNServerError = -63763,

		/// <summary>
		/// 파라매터 에러
		/// </summary>
		IGNParameterError = -63764,

		/// <summary>
		/// 데이터 없음
		/// </summary>
		IGNNoDataError = -63765,

		/// <summary>
		/// UnKnown error
		/// </summary>
		IGNUnknownError = -63760
	}
}
