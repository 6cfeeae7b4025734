/*
 * Holds public fields only; item_ids is unparsed text and rate a plain integer.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace ServerStatic
{
	public class RouletteReward
	{
        public int id;

        public int event_id;

        public int condition;

        public int img_sprite_index;

        public string name;

        public string item_ids;

        public int rate;
    }
}
