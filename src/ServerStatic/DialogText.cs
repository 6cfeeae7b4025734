using Newtonsoft.Json;

namespace ServerStatic
{
	/// <summary>
	/// 게임 대사를 라인당 1개씩 정의합니다. (몬스터 대사 미포함)
	/// </summary>
	public class DialogText
	{
        /// <summary>
        /// Belongs to a dialog set through set_num and shows under condition and condition_value.
        /// </summary>
        public int id;
        public int set_num;
        public int condition;
        public int condition_value;
        public string img_body;
        public string img_face;
        public string face_pos;
        public int position;
        public string text;
    }
}
