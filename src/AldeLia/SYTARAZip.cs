/*
 * Compresses or decompresses a slice of a byte array in memory with SharpZipLib's BZip2 and
 * returns a new array. Both methods follow the same path: they read from a MemoryStream over the
 * slice, write into a growable MemoryStream, and copy the result out.
 */
using UnityEngine;

using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.BZip2;
using System.IO;

namespace AldeLia
{
	public class SYTARAZip
	{
		public SYTARAZip()
		{
		}

		public static byte[] Compress(byte[] inByteArr, int inOffset, int inSize)
		{
			MemoryStream inputStream = null;
			MemoryStream outputStream = null;

			byte[] returnValue = null;

			try
			{
				inputStream = new MemoryStream(inByteArr, inOffset, inSize);
				outputStream = new MemoryStream();

				BZip2.Compress(inputStream, outputStream, true, inSize);

				returnValue = outputStream.ToArray();
			}
			catch (IOException e)
			{
				// Only IOException is caught here; it is logged and null is returned, while other
				// exception types reach the caller.
				SYTARADebug.LogError(e);
			}
			finally
			{
				if (inputStream != null)
					inputStream.Close();

				if (outputStream != null)
					outputStream.Close();
			}

			return returnValue;
		}

		public static byte[] Decompress(byte[] inData, int inOffset, int inSize)
		{
			MemoryStream inputStream = null;
			MemoryStream outputStream = null;

			byte[] returnValue = null;

			try
			{
				inputStream = new MemoryStream(inData, inOffset, inSize);
				outputStream = new MemoryStream();

				BZip2.Decompress(inputStream, outputStream, true);

				// ToArray copies only the bytes that were written, not the stream's spare
				// capacity.
				returnValue = outputStream.ToArray();
			}
			catch (IOException e)
			{
				SYTARADebug.LogError(e);
			}
			finally
			{
				if (inputStream != null)
					inputStream.Close();

				if (outputStream != null)
					outputStream.Close();
			}

			return returnValue;
		}
	}
}
