/*
 * Carries public fields only; index, option and script are strings, the rest integers, none
 * validated.
 */
using UnityEngine;

namespace ServerStatic
{
    public class IngameTutorial
    {
        public int id;

        public int type;

        public int stage_num;

        public int step;

        public string index;

        public string option;

        public int skip;

        public string script;

        public int character;
    }
}
