/*
 * Small time and file helpers: converting millisecond Unix timestamps to a UTC DateTime,
 * formatting the local time as text, and thin wrappers over File read and write.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GameService
{
	public class Misc
	{
		public Misc ()
		{}

		/// <summary>
		/// Adds the value as milliseconds to the UTC epoch, so 86400000 gives one day after the
		/// epoch.
		/// </summary>
		public static DateTime GetTimeFromUnixTimeStamp (double unixTimeStamp){
			DateTime sinceUnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			sinceUnixEpoch = sinceUnixEpoch.AddMilliseconds(unixTimeStamp); // the timestamp is given in milliseconds
			return sinceUnixEpoch;
		}

        public static string Now()
        {
            // The "u" pattern is yyyy-MM-dd HH:mm:ssZ, and Remove(19) drops the trailing Z; the
            // time stays local because "u" does not convert DateTime.Now to UTC.
            return DateTime.Now.ToString("u").Remove(19);
        }

        public static void FileWriteAllText(string path, string contents)
        {
            File.WriteAllText(path, contents);
        }

        public static string FileReadAllText(string path)
        {
            return File.ReadAllText(path);
        }
	


	}

}
