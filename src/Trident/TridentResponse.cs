namespace Trident
{
    /**
    * UserProfile 조회에 대한 콜백 메소드
    * @param isSuccess UserProfile 조회 결과
    * @param isCache UserProfile 조회 결과의 Cache 여부
    * @param userProfile UserProfile 정보
    * @param error 에러 정보
    */
    public delegate void GetUserProfileCallbackDelegate(bool isSuccess, bool isCache, UserProfile userProfile, Error error);

    /**
    * UserProfile 일괄 조회(UserProfile 목록 조회)에 대한 콜백 메소드
    * @param isSuccess UserProfile 조회 결과
    * @param isCache UserProfile 조회 결과의 Cache 여부
    * @param userProfileList UserProfile 목록
    * @param error 에러 정보
    */
    public delegate void GetUserProfilesCallbackDelegate(bool isSuccess, bool isCache, UserProfileList userProfileList, Error error);

    /**
    * currentUser 또는 특정 member의 순차 조회(다음 user , 또는 before user) 요청에 대한 콜백 메소드
    * @param isSuccess UserProfile 조회 결과
    * @param isCache UserProfile 조회 결과의 Cache 여부
    * @param graphProfileResponse UserProfile 목록 , 다음 리스트에서 이용할 수 있는 정보, 리턴된 UserProfile 리스트가 last page 인지 여부 정보
    * @param error 에러 정보
    */
    public delegate void GetPagingUserProfilesCallbackDelegate(bool isSuccess, bool isCache, GraphProfileResponse graphProfileResponse, Error error);
}
