namespace Trident
{
    /// <summary>
    /// Codes run from -63744 to -63749, with Unknown at the top of the range. Keep new codes inside
    /// this block so they stay apart from IGN's block.
    /// </summary>
    public enum LCNoticeServiceError
    {
        /// <summary>
        /// 초기화 안됨
        /// </summary>
        LCNoticeInitializedError = -63745,
        /// <summary>
        /// 네트워크 에러
        /// </summary>
        LCNoticeNetworkError = -63746,

        /// <summary>
        /// 서버 응답
        /// </summary>
        LCNoticeServerError = -63747,

        /// <summary>
        /// 파라매터 에러
        /// </summary>
        LCNoticeParameterError = -63748,

        /// <summary>
        /// 데이터 없음
        /// </summary>
        LCNoticeNoDataError = -63749,

        /// <summary>
        /// UnKnown error
        /// </summary>
        LCNoticeUnknownError = -63744
    }
}
