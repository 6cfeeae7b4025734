/*
 * Plain record of string fields such as coin, heart, level, exp, win, lose, tie, pay_total and
 * last_paid. Numeric values stay as text, so readers convert them, for example with IntValue or
 * ToInt.
 */
namespace ServerData
{
    public class ExistAttr
    {
        public string id;

        public string coin;
        public string heart;

        public string heart_last_changed;

        public string level;

        public string exp;

        public string win;

        public string lose;

        public string tie;

        public string play_count;

        public string pay_total;

        public string last_paid;

        public string updated;

        public string cash;

        public ExistAttr()
        {}
    }

}
