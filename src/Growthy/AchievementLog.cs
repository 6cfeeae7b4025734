/*
 * Holds one achievement, quest or mission log entry and serializes it into a flat SimpleJSON
 * object of string values. The JSON takes L_SVR and L_CDT from the arguments and L_ULV from
 * LogManager at serialization time, not from the fields of the same names.
 */
using SimpleJSON;

namespace Growthy
{
    #region Achievement Log
    public class AchievementLog
    {
        public enum ETag
        {
            None,
            ACHIEVEMENT,
            QUEST,
            MISSION,
        }

        public enum EArlt
        {
            None,
            SUCCESS,
            FAIL,
        }

        private string L_SVR = string.Empty;
        public string L_ULV = string.Empty;
        private string L_CAT = string.Empty;
        public string L_ANM = string.Empty;

        public ETag L_TAG;
        public EArlt L_ARLT;
        private string L_CDT = string.Empty;

        public string JSONstringify(string svr, string cdt)
        {
            var jsonStr = new JSONClass();
            jsonStr.Add("L_TAG", L_TAG.ToString());
            jsonStr.Add("L_SVR", svr);
            jsonStr.Add("L_ULV", LogManager.GetUserLevel());
            jsonStr.Add("L_CAT", L_CAT);
            jsonStr.Add("L_ANM", L_ANM);
            // Enums are written by name, for example SUCCESS, not by number.
            jsonStr.Add("L_ARLT", L_ARLT.ToString());
            jsonStr.Add("L_CDT", cdt);
            return jsonStr.ToString();
        }
    }
    #endregion
}
