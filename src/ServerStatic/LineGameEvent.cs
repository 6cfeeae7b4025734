using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ServerStatic
{
	/// <summary>
	/// Event record from the server; events are looked up by name and by the os value "google".
	/// </summary>
	public class LineGameEvent
	{
        public int id;

        public int event_static_id;

        public string name;

        public string country;

        public int tz;

        public string condition_value;

        public string os;

        public string c_ver;

        public int chk_ver_type;

        public string start_at;

        public string finish_at;

        public string updated;

        public string sub;

        /// <summary>
        /// Member names must equal the event name field, since lookups use ToString() of the
        /// member.
        /// </summary>
        public enum EventID
        {
            crystal_first_double_event = 0,     // 신규회원 보너스 
            crystal_30_bonus_event = 1,         // 30 보너스 제공 이벤트
            crystal_double_event = 2,           // event_crystal_double, Line Game Mobile Initial Benefit
            event_stage_treasure = 3,           // 별보물찾기
            event_special_gacha = 4,            // 특수 뽑기  ???
            ready_item_sale_event = 5,          // 부스터 아이템 10%만 지불 이벤트
            ingame_item_sale_event = 6,         // 인게임 아이템 50%만 지불 이벤트
            event_gacha_rate_up = 7,            // 뽑기 확률 증가 이벤트
            gacha_item_sale_event = 8,          // 인게임 아이템 50%만 지불 이벤트
            combine_item_sale_event = 9,        // 조합하기 50%만 지불 이벤트
            upgrade_item_sale_event = 10,       // 강화하기 30%만 지불 이벤트 
            send_one_get_one_heart_event = 11,  // 하트 선물하면 하트 보내준다
            invite_gem_event = 12,              // 친구 초대
            time_event = 13,                    // 시간 이벤트 
            event_title_image = 14              // 오늘의 특가 이벤트 ???
        }

        /// <summary>
        /// Names here are also matched against the name field through ToString().
        /// </summary>
        public enum FloatingEventID
        {
            event_heart25_package = 0,
            event_heart50_package = 1
        }

        /// <summary>
        /// 유효한 이벤트인지 판정한다.
        /// </summary>
        public bool IsVaild()
        {
            // 초기버전에는 Android 이벤트만 처리한다
            if (os != "google") return false;

            if (LineGameEvent.IsValidCountry(country) != true) return false;
            if (LineGameEvent.IsValidTime(start_at, finish_at) != true) return false;
            if (LineGameEvent.IsValidVersion(chk_ver_type, c_ver) != true) return false;

            return true;
            
        }

        /// <summary>
        /// 하나의 이벤트 데이터 항목이 유효한지 점검한다.
        /// </summary>
        private static bool ValidateEvent(LineGameEvent eventData, string sub = "")
        {
            if (eventData == null) return false;
            if (sub != string.Empty && eventData.sub != sub) return false;
            if (LineGameEvent.IsValidCountry(eventData.country) != true) return false;
            if (LineGameEvent.IsValidTime(eventData.start_at, eventData.finish_at) != true) return false;
            if (LineGameEvent.IsValidVersion(eventData.chk_ver_type, eventData.c_ver) != true) return false;
            if (LineGameEvent.IsValidVersion(eventData.chk_ver_type, eventData.c_ver) != true) return false;
            return true;
        }

        /// <summary>
        /// 이벤트 식별 id가 아직 활성 상태로 등록되어 있는지 확인한다.
        /// </summary>
        /// <param name="inId">이벤트 식별 id</param>
        public static bool IsValid(LineGameEvent.EventID inId)
        {
            LineGameEvent eventData = LineGameEvent.GetEventData(inId);
            return ValidateEvent(eventData);
        }

        /// <summary>
        /// 이벤트 식별 id가 아직 활성 상태로 등록되어 있는지 확인한다.
        /// </summary>
        /// <param name="inId">이벤트 식별 id</param>
        public static bool IsValid(LineGameEvent.FloatingEventID inId)
        {
            LineGameEvent eventData = LineGameEvent.GetEventData(inId);
            return ValidateEvent(eventData);
        }

        /// <summary>
        /// 이벤트 식별 id가 가리키는 이벤트 데이터가 유효한지 확인한다.
        /// </summary>
        public static LineGameEvent IsValidEventData(LineGameEvent.EventID inId, string sub)
        {
            List<LineGameEvent> eventList = LineGameEvent.GetEventDataWithNameList(inId.ToString());
            for(int i = 0; i < eventList.Count; i++)
            {
                LineGameEvent eventData = eventList[i];
                if (eventData == null) continue;
                bool result = LineGameEvent.ValidateEvent(eventData, sub);
                if (result) return eventData;
            }
            return null;
        }

        /// <summary>
        /// 이벤트 식별id 로 해당 이벤트 데이터를 조회한다.
        /// </summary>
        /// <param name="inId">이벤트 식별 id</param>
        public static LineGameEvent GetEventData(LineGameEvent.EventID inId)
        {
            LineGameEvent dataValue = LineGameEvent.GetEventDataWithName(inId.ToString());
            return dataValue;
        }

        /// <summary>
        /// 이벤트 식별id로 해당 이벤트 데이터를 조회한다.
        /// </summary>
        /// <param name="inId">이벤트 식별 id</param>
        public static LineGameEvent GetEventData(LineGameEvent.FloatingEventID inId)
        {
            LineGameEvent dataValue = LineGameEvent.GetEventDataWithName(inId.ToString());
            return dataValue;
        }

        /// <summary>
        /// Every google row with this name, in dictionary order.
        /// </summary>
        public static List<LineGameEvent> GetEventDataWithNameList(string inName)
        {
            List<LineGameEvent> events = new List<LineGameEvent>(Statics.Instance.line_game_event.Values);

            List<LineGameEvent> m_events = new List<LineGameEvent>();

            string order = null;
            order = "google";
            
            for (int i = 0; i < events.Count; ++i)
            {
                if (events[i].name == inName && events[i].os == order)
                {
                    m_events.Add(events[i]);
                }
            }
            return m_events;
        }

        /// <summary>
        /// 이벤트 이름으로 해당 이벤트 데이터를 조회한다. os 항목에서 google 용 항목만 조회한다.
        /// </summary>
        /// <param name="inName">이벤트 명칭</param>
        public static LineGameEvent GetEventDataWithName(string inName)
        {
            // 특정 구글 이벤트 데이터만 보고 판단하기로 한다.
            LineGameEvent dataValue = null;
            List<LineGameEvent> events = new List<LineGameEvent>(Statics.Instance.line_game_event.Values);
            string order = null;
            order = "google";

            for(int i = 0; i < events.Count; ++i)
            {
                if(events[i].name == inName && events[i].os == order)
                {
                    dataValue = events[i];
                    break;
                }
            }

            return dataValue;
        }

        /// <summary>
        /// 국가정보를 근거로 이벤트 데이터가 유효한지 판단한다.
        /// </summary>
        /// <param name="inCountry">이벤트 데이터가 지원하는 국가 코드</param>
        public static bool IsValidCountry(string inCountry)
        {
            // An empty list or an unknown user country always fails.
            if (inCountry.IsNullOrEmpty() || Sns.Instance.coreInfo.country.IsNullOrEmpty()) return false;

            if (inCountry.Contains("ALL"))
            {
                if (inCountry.Contains(Sns.Instance.coreInfo.country)) return false;
            }
            else
            {
                if (inCountry.Contains(Sns.Instance.coreInfo.country) == false) return false;
            }

            return true;
        }

        /// <summary>
        /// 지정된 시간과 이벤트 유효 기간을 근거로 이벤트 데이터가 유효한지 판단한다.
        /// </summary>
        /// <param name="inStartTime">이벤트 유효 시작 시간</param>
        /// <param name="inFinishTime">이벤트 유효 종료 시간</param>
        public static bool IsValidTime(string inStartTime, string inFinishTime)
        {
            // KO_JP time set to -1
            bool isValidationPassed1 = SyncTimeUtil.IsPassedTime(inStartTime, SyncTimeUtil.TimeZoneFactor.KO_JP) && SyncTimeUtil.IsPassedTime(inFinishTime, SyncTimeUtil.TimeZoneFactor.KO_JP) != true;
            return isValidationPassed1;
        }

        /// <summary>
        /// App의 버전체크 조건에 적합한 이벤트 데이터인지 판단한다.
        /// </summary>
        /// <param name="inType">버전체크 조건 종류</param>
        /// <param name="inVersion">비교할 앱 버전</param>
        public static bool IsValidVersion(int inType, string inVersion)
        {
            if (inType == 1)
            {
                // 최소버전 조건
                if(Config.CompareVersion(inVersion) != -1) return true;
            }
            else
            {
                // 기타 조건
                if (Config.CompareVersion(inVersion) == inType) return true;
            }
            return false;
        }
    }
}
