/*
 * Holds profile strings for a user, plus a shortened form of my_word for display.
 */
using UnityEngine;
using AldeLia;

namespace ServerData
{
	public class LineUserProfile
	{
		public string name;
		public string my_word;
		public string img_url;
		public string img_url_ex;
		public string img_visible;
		public string changed_cnt;
		public string gender;
		public string etc;
		public string flag;

		/// <summary>
		/// Returns empty for a null or empty my_word; text longer than WORD_MAX_CHAR is cut to that
		/// length and "..." is appended.
		/// </summary>
		public string GetMyWord()
		{
			if (ExtensionMethod.IsNullOrEmpty(my_word))
			{
				return string.Empty;
			}

			if (my_word.Length > PopupProfile.WORD_MAX_CHAR)
			{
				return string.Format("{0}{1}", my_word.Substring(0, PopupProfile.WORD_MAX_CHAR), "...");
			}

			return my_word;
		}
	}
}
