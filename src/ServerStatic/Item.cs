/*
 * Holds one record plus a private condition value that is set and read only through accessor
 * methods, while IsPassive and IsAutoActive compare the public type field with eType codes.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
	public class Item
	{
		public int id;

		public int type;

		public string name;

		public string desc;

		public string gem_value;

		public int status;

		public int value;

        public int value_event_bonus;

		public string drop_value;

        public enum eType
        {
            PASSIVE = 1,
            AUTO_ACTIVE = 2,
            ACTIVE = 3
        } // 1 : 패시브, 2 자동발동, 3 : 선택발동

        /// <summary>
        /// Starts at 0 and changes only through SetConditionValue; it is not one of the public
        /// fields.
        /// </summary>
        int _conditionInt;

        public void SetConditionValue(int iValue) 	// 실제 효과 %로 주는 값
        { _conditionInt = iValue; }
        public int GetConditionInt() 
        { return _conditionInt; }
        /// <summary>
        /// Only type 1 passes here; type 3 (ACTIVE) has no matching check in this class.
        /// </summary>
        public bool IsPassive() 
        { return type == (int)eType.PASSIVE; } // 1
        public bool IsAutoActive() 
        { return type == (int)eType.AUTO_ACTIVE; } // 2
    }

}
