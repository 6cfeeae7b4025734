/*
 * Stores public fields only; reward is raw text and grade_per an integer, neither checked.
 */
using Newtonsoft.Json;

namespace ServerStatic
{
    public class EventStageReward
    {
        public int id;

        public int event_id;

        public int grade_num;

        public int grade_per;

        public string grade_name;

        public string reward;
    }
}
