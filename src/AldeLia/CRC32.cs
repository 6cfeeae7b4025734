using System;


namespace AldeLia
{


    public class CRC32
    {


        static uint[] _table;


        public CRC32() { }


        /// <summary>
        /// The standard CRC-32 (polynomial 0xEDB88320, reflected, initial and final value
        /// 0xFFFFFFFF) of the bytes.
        /// </summary>
        public static uint Encrypt(byte[] data)
        {
            if (_table == null)
            {
                uint[] _newTable = new uint[256];
                for (uint i = 0; i < 256; i++)
                {
                    // Entry 1 of the table comes out as 0x77073096.
                    uint _c = i;
                    for (int k = 0; k < 8; k++)
                        _c = (_c & 1) != 0 ? 0xEDB88320u ^ (_c >> 1) : _c >> 1;
                    _newTable[i] = _c;
                }
                _table = _newTable;
            }

            // The ASCII bytes "123456789" give 0xCBF43926, and an empty array gives 0.
            uint _crc = 0xFFFFFFFFu;
            for (int i = 0; i < data.Length; i++)
                _crc = _table[(_crc ^ data[i]) & 0xFF] ^ (_crc >> 8);
            return _crc ^ 0xFFFFFFFFu;
        }

    }


}
