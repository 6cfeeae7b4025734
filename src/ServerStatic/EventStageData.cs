/*
 * Holds stage settings with no methods; the three star score thresholds are separate integers, and
 * get_coin is a string rather than a number.
 */
namespace ServerStatic
{
    public class EventStageData
    {
        public int id;

        public int episode_number;

        public int stage_number;

        public int mission_type;

        public int mission_condition;

        public int turn_count;

        public int block_set_count;

        public int star_1_score;

        public int star_2_score;

        public int star_3_score;

	    public string get_coin;
    }
}
