/*
 * Stores a string id with a string type and integer volume and loop.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace ServerStatic
{
	public class Sound
	{
		public string id;

		public string type;

		public int volume;

		public int loop;
    }
}
