/*
 * Plain record of today_aType, endOfAType and last_checkIn strings.
 */
namespace ServerData
{
    public class LineAttendInfo
    {
        public string today_aType;
        public string endOfAType;
        public string last_checkIn;

        public LineAttendInfo()
        { }

    }
}
