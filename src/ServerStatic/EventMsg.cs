/*
 * Carries public fields only; item_ids and btn1 are stored unparsed.
 */
namespace ServerStatic
{
	public class EventMsg
	{
		public int id;

		public int event_id;

		public int msg_template;

		public string title;

		public string msg;

		public string btn1;

		public string item_ids;
    }
}
