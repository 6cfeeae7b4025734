/*
 * Holds byte arrays in memory in a scrambled form under random string keys. Create registers an
 * empty SecurityValue under a fresh key, Set scrambles data into it, Get rebuilds and checks it,
 * and Remove drops it. Callers share one dictionary through the instance that it() creates on
 * first use.
 */
using UnityEngine;

using System.Collections.Generic;	//Dictionary

namespace AldeLia
{
	public class SecurityStorage
	{
		public class SecurityValue
		{
			short _beginCursor;
			short _direction;
			int _byteSize;
			uint _checksum = uint.MaxValue;

			/// <summary>
			/// Each stored byte is split into four bit groups, kept in four rows of the same
			/// column; the array grows to the data length but never shrinks.
			/// </summary>
			byte[,] _seperatedValueList = new byte[4, 8];
			byte[] _masks = new byte[4];

			public SecurityValue()
			{
			}

			public void SetValue(byte[] inData)
			{
				//save data size
				_byteSize = inData.Length;
				if (_seperatedValueList.GetLength(1) < _byteSize)
					_seperatedValueList = new byte[4, _byteSize];

				//gen random value for masking
				GenerateUniqueMask();

				//Seed random value for Begin Cursor Position and Cursor Direction
				_beginCursor = (short)Random.Range(0, _byteSize);
				_direction = (Random.Range(0, 2) == 1) ? (short)1 : (short)-1;

				//gen checksum for secured data
				_checksum = CRC32.Encrypt(inData);

				// masking
				for (int inputCursor = 0; inputCursor < _byteSize; inputCursor++)
				{
					// The cursor walks the columns from a random start in a random direction, and
					// the range fix keeps it inside. Example: size 4, start 1, direction -1 visits
					// columns 1, 0, 3, 2, so each byte gets a column of its own.
					int originCursor = _beginCursor + _direction * inputCursor;

					//Range Fix
					if (originCursor < 0)
						originCursor += _byteSize;
					else if (originCursor >= _byteSize)
						originCursor %= _byteSize;

					//Get Original Value's FlipBit(Data Security)
					byte originValue = (byte)~inData[inputCursor];

					for (int i = 0; i < 4; i++)
					{
						// Adding i and taking the remainder by 4 gives four different rows, so no
						// part overwrites another.
						int storageCursor = (originCursor + i) % 4;


						byte value = (byte)(originValue & _masks[i]);

						_seperatedValueList[storageCursor, originCursor] = value;
					}


				}

			}

			public byte[] GetValue()
			{
				byte[] orgValue = new byte[_byteSize];

				for (int inputCursor = 0; inputCursor < _byteSize; inputCursor++)
				{
					//원본 Cursor Position 를 다른 Cursor Direction 에 의해 얻어옴.
					int originCursor = _beginCursor + _direction * inputCursor;

					//Range Fix
					if (originCursor < 0)
						originCursor += _byteSize;
					else if (originCursor >= _byteSize)
						originCursor %= _byteSize;

					//OriginValue Buffer ( From four 4bit Buf To 1Byte Normal Buf )
					byte orgValueTemp = 0x00;

					//Unmasking
					for (int i = 0; i < 4; i++)
					{
						int _originCursor = (originCursor + i) % 4;

						// The four masks share no bits and together cover all eight, so OR-ing the
						// parts rebuilds the flipped byte whatever order the rows are read in.
						orgValueTemp |= _seperatedValueList[_originCursor, originCursor];

					}

					//Get OriginValue's FlipBit(Data UNSecurity)
					orgValue[inputCursor] = (byte)~orgValueTemp;

				}

				// When the checksum does not match, the value is replaced by zeros of the same
				// length, stored again and returned.
				if (_checksum != CRC32.Encrypt(orgValue))
				{
					byte[] original = new byte[_byteSize];

					for (int i = 0; i < _byteSize; i++)
						original[i] = 0;

					SetValue(original);
					return original;
				}
				else
				{
					return orgValue;
				}
			}

			void GenerateUniqueMask()
			{
				// Example: shifter 5 gives masks 0x00, 0x05, 0xAA and 0x50, which OR to 0xFF.
				int shifter = Random.Range(1, 16);

				byte maskOrigin = System.BitConverter.GetBytes(shifter)[0];

				_masks[0] = (byte)(maskOrigin & 0xAA);
				_masks[1] = (byte)(maskOrigin & 0x55);
				_masks[2] = (byte)(~maskOrigin & 0xAA);
				_masks[3] = (byte)(~maskOrigin & 0x55);
			}
		}

		const uint MAX_RANDOM_STRING_KEY_LENGTH = 8;

		private Dictionary<string, SecurityValue> _valueDic = new Dictionary<string, SecurityValue>();

		static SecurityStorage _instance;

		public SecurityStorage()
		{
		}

		public static SecurityStorage it()
		{
			if (_instance == null)
			{
				_instance = new SecurityStorage();
			}

			return _instance;
		}

		string GetRandomString(uint stringLegength)
		{
			string random;

			do
			{
				// Draws again until the key is not already in the dictionary, so Create never
				// hands out a key that is in use.
				random = RandomString.GetRandomString(stringLegength);
			}
			while (_valueDic.ContainsKey(random));

			return random;
		}

		//======generation SecurityString
		public string Create()
		{
			string randomKey = GetRandomString(MAX_RANDOM_STRING_KEY_LENGTH);

			_valueDic.Add(randomKey, new SecurityValue());

			return randomKey;
		}

		public void Set(string inSecurityKey, byte[] inData)
		{
			// Set and Remove ignore unknown keys, and Get returns null for them.
			if (_valueDic.ContainsKey(inSecurityKey))
				_valueDic[inSecurityKey].SetValue(inData);
		}

		public byte[] Get(string inSecurityKey)
		{
			if (_valueDic.ContainsKey(inSecurityKey))
				return _valueDic[inSecurityKey].GetValue();
			else
				return null;
		}

		public void Remove(string inSecurityKey)
		{
			if (_valueDic.ContainsKey(inSecurityKey))
				_valueDic.Remove(inSecurityKey);
		}
	}
}
