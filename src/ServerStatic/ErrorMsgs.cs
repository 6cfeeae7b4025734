using System;

namespace ServerStatic
{
    /// <summary>
    /// Error message record; type holds an ErrorMsgs.Type value that chooses how the error is
    /// shown.
    /// </summary>
    public class ErrorMsgs
    {
        /// <summary>
        /// The members are stored as plain ints in type, so their order sets the numbers and must
        /// not be changed.
        /// </summary>
        public enum Type
        {
            NONE,

            PASS,

            SHOWPOPUP_RETRY,		    // 재시도 팝업

            SHOWPOPUP_CONFIRM,		    // 확인 팝업

            GOTO_TITLE,				    // 타이틀로 가는 팝업

            EXIT_GAME,				    // 강제 종료 팝업

            MIN_CLIENT_UPDATE,		    // 최소 클라이언트 업데이트 팝업

            BLACK_LIST_USER,            // 불량 유저 메시지

            EXIT_OR_TITLE,              // 비정상 접근시 나타나는 메시지
        }

        public int code;
        public string msg;
        public int type;
    }
}
