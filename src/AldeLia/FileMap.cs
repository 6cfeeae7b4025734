/*
 * Stores named values in one dictionary per value type (bools, numbers, strings, nested maps, int
 * lists and string lists) and turns them into a JSON object with one section per type and back
 * again. AsJson and Parse are the two halves of that round trip: AsJson writes each non-empty
 * dictionary under its section name plus a class_full_name entry. Parse clears the map, refills
 * it, and re-creates nested maps as instances of the type their class_full_name gives. WriteToFile
 * wraps the JSON in a length prefix, encrypts it with a key normalized to 32 characters by
 * SetSecretKey32, optionally compresses it and writes a CRC32 header; ReadFromFile undoes those
 * steps in reverse order. Load and Save run the same two methods with the path and secret given to
 * the constructor.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

using SimpleJSON;


namespace AldeLia
{


    public class FileMap
    {


        // Factory Pattern을 구현할 때 개수가 많아질 수 있어서 Class Factory를 따로 만들지 않고.
        // 축약된 방식으로 대신 사용.
        protected string _classFullName;


        /// <summary>
        /// Each value type has its own dictionary, so one key can live in several of them at once
        /// (for example "hp" as both an int and a string) without collision; each typed Has, Set,
        /// Get, Remove and Clear method touches only its own dictionary.
        /// </summary>
        protected Dictionary<string, bool>                _boolDic      = new Dictionary<string, bool>();
        protected Dictionary<string, int>                 _intDic       = new Dictionary<string, int>();
        protected Dictionary<string, uint>                _uintDic      = new Dictionary<string, uint>();
        protected Dictionary<string, long>                _longDic      = new Dictionary<string, long>();
        protected Dictionary<string, ulong>               _ulongDic     = new Dictionary<string, ulong>();
        protected Dictionary<string, float>               _floatDic     = new Dictionary<string, float>();
        protected Dictionary<string, double>              _doubleDic    = new Dictionary<string, double>();
        protected Dictionary<string, string>              _stringDic    = new Dictionary<string, string>();
        protected Dictionary<string, FileMap>             _fileMapDic   = new Dictionary<string, FileMap>();
        protected Dictionary<string, List<int>>           _intArrDic    = new Dictionary<string, List<int>>();
        protected Dictionary<string, List<string>>        _stringArrDic = new Dictionary<string, List<string>>();

        /// <summary>
        /// Path and secret used by Load and Save; both stay null unless the two-argument
        /// constructor supplies them.
        /// </summary>
        private string _filePath;
        private string _fileSecret;


        public FileMap()
        {
            // GetType returns the runtime type, so a subclass records its own full name, which
            // AsJson writes out and Parse uses to re-create it; path and secret stay null, so Load
            // and Save throw, while ReadFromFile and WriteToFile still work with explicit
            // arguments.
            _classFullName = this.GetType().FullName;
            _filePath   = null;
            _fileSecret = null;
        }

        /// <summary>
        /// Neither argument is checked here, so a null path or secret only surfaces as an exception
        /// when Load or Save runs.
        /// </summary>
        public FileMap(string inPath, string inSecret)
        {
            _classFullName = this.GetType().FullName;
            _filePath   = inPath;
            _fileSecret = inSecret;
        }

        /// <summary>
        /// Parse never sets _classFullName, so this constructor sets it from the runtime type as
        /// the other constructors do.
        /// </summary>
        public FileMap(string s)
        {
            _classFullName = this.GetType().FullName;
            // Parse clears every dictionary before filling, and path and secret remain null, so
            // Save and Load on a map built this way throw.
            Parse(s);
        }


        #region Has
        /// <summary>
        /// Get returns a default for a missing key, so these checks are the only way to tell a
        /// missing key from a stored false, 0, empty string or null.
        /// </summary>
        public bool HasBool(string key)
        {
            return _boolDic.ContainsKey(key);
        }

        public bool HasInt(string key)
        {
            return _intDic.ContainsKey(key);
        }

        public bool HasUInt(string key)
        {
            return _uintDic.ContainsKey(key);
        }

        public bool HasLong(string key)
        {
            return _longDic.ContainsKey(key);
        }

        public bool HasULong(string key)
        {
            return _ulongDic.ContainsKey(key);
        }

        public bool HasFloat(string key)
        {
            return _floatDic.ContainsKey(key);
        }

        public bool HasDouble(string key)
        {
            return _doubleDic.ContainsKey(key);
        }

        public bool HasString(string key)
        {
            return _stringDic.ContainsKey(key);
        }

        public bool HasFileMap(string key)
        {
            return _fileMapDic.ContainsKey(key);
        }

        public bool HasIntArray(string key)
        {
            return _intArrDic.ContainsKey(key);
        }

        public bool HasStringArray(string key)
        {
            return _stringArrDic.ContainsKey(key);
        }
        #endregion Has


        #region Set
        /// <summary>
        /// Each Set method inserts the key or overwrites the existing value, so setting the same
        /// key twice keeps the last value; a null key makes the dictionary lookup throw
        /// ArgumentNullException.
        /// </summary>
        public void SetBool(string key, bool value)
        {
            if (HasBool(key) == true)
                _boolDic[key] = value;
            else
                _boolDic.Add(key, value);
        }

        public void SetInt(string key, int value)
        {
            if (HasInt(key) == true)
                _intDic[key] = value;
            else
                _intDic.Add(key, value);
        }

        public void SetUInt(string key, uint value)
        {
            if (HasUInt(key) == true)
                _uintDic[key] = value;
            else
                _uintDic.Add(key, value);
        }

        public void SetLong(string key, long value)
        {
            if (HasLong(key) == true)
                _longDic[key] = value;
            else
                _longDic.Add(key, value);
        }

        public void SetULong(string key, ulong value)
        {
            if (HasULong(key) == true)
                _ulongDic[key] = value;
            else
                _ulongDic.Add(key, value);
        }

        public void SetFloat(string key, float value)
        {
            if (HasFloat(key) == true)
                _floatDic[key] = value;
            else
                _floatDic.Add(key, value);
        }

        public void SetDouble(string key, double value)
        {
            if (HasDouble(key) == true)
                _doubleDic[key] = value;
            else
                _doubleDic.Add(key, value);
        }

        public void SetString(string key, string value)
        {
            if (HasString(key) == true)
                _stringDic[key] = value;
            else
                _stringDic.Add(key, value);
        }

        public void SetFileMap(string key, FileMap value)
        {
            // Storing this map under one of its own keys would make AsJson recurse into itself, so
            // a direct self-reference is silently ignored.
            if(value == this)
            {
                return;
            }

            if (HasFileMap(key) == true)
                _fileMapDic[key] = value;
            else
                _fileMapDic.Add(key, value);
        }

        /// <summary>
        /// The list is stored by reference, not copied, so later changes the caller makes to it
        /// show up in this map and in what AsJson writes.
        /// </summary>
        public void SetIntArray(string key, List<int> value)
        {
            if (HasIntArray(key) == true)
                _intArrDic[key] = value;
            else
                _intArrDic.Add(key, value);
        }

        public void SetStringArray(string key, List<string> value)
        {
            if (HasStringArray(key) == true)
                _stringArrDic[key] = value;
            else
                _stringArrDic.Add(key, value);
        }
        #endregion Set


        #region Get
        /// <summary>
        /// A missing key yields a type default instead of throwing: false here, 0 for the numeric
        /// types, string.Empty for strings and null for maps and lists.
        /// </summary>
        public bool GetBool(string key)
        {
            return HasBool(key) == true ? _boolDic[key] : false;
        }

        public int GetInt(string key)
        {
            return HasInt(key) == true ? _intDic[key] : 0;
        }

        public uint GetUInt(string key)
        {
            return HasUInt(key) == true ? _uintDic[key] : 0;
        }

        public long GetLong(string key)
        {
            return HasLong(key) == true ? _longDic[key] : 0;
        }

        public ulong GetULong(string key)
        {
            return HasULong(key) == true ? _ulongDic[key] : 0;
        }

        public float GetFloat(string key)
        {
            return HasFloat(key) == true ? _floatDic[key] : 0.0f;
        }

        public double GetDouble(string key)
        {
            return HasDouble(key) == true ? _doubleDic[key] : 0.0;
        }

        public string GetString(string key)
        {
            return HasString(key) == true ? _stringDic[key] : string.Empty;
        }

        public FileMap GetFileMap(string key)
        {
            return HasFileMap(key) == true ? _fileMapDic[key] : null;
        }

        /// <summary>
        /// Returns the stored list itself, so changing it changes this map's contents.
        /// </summary>
        public List<int> GetIntArray(string key)
        {
            return HasIntArray(key) == true ? _intArrDic[key] : null;
        }

        public List<string> GetStringArray(string key)
        {
            return HasStringArray(key) == true ? _stringArrDic[key] : null;
        }
        #endregion Get


        #region Remove
        /// <summary>
        /// Removing a key that is not present does nothing.
        /// </summary>
        public void RemoveBool(string key)
        {
            _boolDic.Remove(key);
        }

        public void RemoveInt(string key)
        {
            _intDic.Remove(key);
        }

        public void RemoveUInt(string key)
        {
            _uintDic.Remove(key);
        }

        public void RemoveLong(string key)
        {
            _longDic.Remove(key);
        }

        public void RemoveULong(string key)
        {
            _ulongDic.Remove(key);
        }

        public void RemoveFloat(string key)
        {
            _floatDic.Remove(key);
        }

        public void RemoveDouble(string key)
        {
            _doubleDic.Remove(key);
        }

        public void RemoveString(string key)
        {
            _stringDic.Remove(key);
        }

        public void RemoveFileMap(string key)
        {
            _fileMapDic.Remove(key);
        }

        public void RemoveIntArray(string key)
        {
            _intArrDic.Remove(key);
        }

        public void RemoveStringArray(string key)
        {
            _stringArrDic.Remove(key);
        }
        #endregion Remove


        #region Clear
        public void ClearBool()
        {
            _boolDic.Clear();
        }

        public void ClearInt()
        {
            _intDic.Clear();
        }

        public void ClearUInt()
        {
            _uintDic.Clear();
        }

        public void ClearLong()
        {
            _longDic.Clear();
        }

        public void ClearULong()
        {
            _ulongDic.Clear();
        }

        public void ClearFloat()
        {
            _floatDic.Clear();
        }

        public void ClearDouble()
        {
            _doubleDic.Clear();
        }

        public void ClearString()
        {
            _stringDic.Clear();
        }

        public void ClearFileMap()
        {
            _fileMapDic.Clear();
        }

        public void ClearIntArray()
        {
            _intArrDic.Clear();
        }

        public void ClearStringArray()
        {
            _stringArrDic.Clear();
        }

        /// <summary>
        /// Empties every typed dictionary; Parse and ReadFromFile call it first, so loaded data
        /// replaces the earlier contents instead of merging with them.
        /// </summary>
        public void Clear()
        {
            ClearBool();
            ClearInt();
            ClearUInt();
            ClearLong();
            ClearULong();
            ClearFloat();
            ClearDouble();
            ClearString();
            ClearFileMap();
            ClearIntArray();
            ClearStringArray();
        }
        #endregion Clear


        /// <summary>
        /// Throws unless both path and secret came from the constructor; otherwise returns
        /// ReadFromFile's result, which is false when the file is missing, fails its checksum or
        /// any later step throws.
        /// </summary>
        public virtual bool Load()
        {
            if(_filePath == null || _fileSecret == null)
            {
                throw new Exception("Could not load: path or secret is NULL!!");
            }

            return ReadFromFile(_filePath, _fileSecret);
        }

        /// <summary>
        /// Same precondition as Load; the bool result of WriteToFile is not passed on to the
        /// caller.
        /// </summary>
        public virtual void Save()
        {
            if(_filePath == null || _fileSecret == null)
            {
                throw new Exception("Could not save: path or secret is NULL!!");
            }

            WriteToFile(_filePath, _fileSecret);
        }


        #region Json

        /// <summary>
        /// Builds a new JSON object on every read, so it reflects the current contents; a section
        /// whose dictionary is empty is left out entirely, which Parse handles with its ContainsKey
        /// checks.
        /// </summary>
        public JSONNode AsJson
        {
            get
            {
                JSONNode _node = JSONNode.Parse("{}");

                // Class Name
                _node["class_full_name"] = _classFullName ;

                // Indexing a missing key on a SimpleJSON object creates it when assigned, so the
                // "bool" section appears only once its first entry is written.
                foreach (string key in _boolDic.Keys)
                    _node["bool"][key].AsBool = _boolDic[key];

                foreach (string key in _intDic.Keys)
                    _node["int"][key].AsInt = _intDic[key];

                // uint, long and ulong values are written as decimal strings rather than JSON
                // numbers, so large values such as ulong.MaxValue keep every digit, which a
                // double-based JSON number would not; Parse reads them back with AsUInt, AsLong
                // and AsULong.
                foreach (string key in _uintDic.Keys)
                    _node["uint"][key] = _uintDic[key].ToString();

                foreach (string key in _longDic.Keys)
                    _node["long"][key] = _longDic[key].ToString();

                foreach (string key in _ulongDic.Keys)
                    _node["ulong"][key] = _ulongDic[key].ToString();

                foreach (string key in _floatDic.Keys)
                    _node["float"][key].AsFloat = _floatDic[key];

                foreach (string key in _doubleDic.Keys)
                    _node["double"][key].AsDouble = _doubleDic[key];

                foreach(string key in _stringDic.Keys)
                    _node["string"][key] = _stringDic[key];

                // Recursive: each nested map contributes its own object, including its own
                // class_full_name, which Parse needs to create the right type again.
                foreach (string key in _fileMapDic.Keys)
                    _node["file_map"][key] = _fileMapDic[key].AsJson;

                foreach(string key in _intArrDic.Keys)
                {
                    // A fresh JSONArray is assigned first so an empty list still produces an empty
                    // array under its key; each int is added in string form, and Parse turns it
                    // back with AsInt.
                    _node["intarr"][key] = new JSONArray();
                    for(int i = 0; i < _intArrDic[key].Count; i++)
                        _node["intarr"][key].Add(_intArrDic[key][i].ToString());
                }

                foreach(string key in _stringArrDic.Keys)
                {
                    _node["stringarr"][key] = new JSONArray();
                    for(int i = 0; i < _stringArrDic[key].Count; i++)
                        _node["stringarr"][key].Add(_stringArrDic[key][i]);
                }

                return _node;
            }
        }

        /// <summary>
        /// Replaces all contents and ignores the top-level class_full_name; sections are read in a
        /// fixed order, so an exception part way through (such as an unknown nested type) leaves
        /// the sections read before it filled.
        /// </summary>
        public void Parse(string s)
        {
            Clear();

            JSONNode _node = JSONNode.Parse(s);

            if (_node.ContainsKey("bool") == true)
                foreach (string key in _node["bool"].Keys)
                    _boolDic.Add(key, _node["bool"][key].AsBool);

            if (_node.ContainsKey("int") == true)
                foreach (string key in _node["int"].Keys)
                    _intDic.Add(key, _node["int"][key].AsInt);

            if (_node.ContainsKey("uint") == true)
                foreach (string key in _node["uint"].Keys)
                    _uintDic.Add(key, _node["uint"][key].AsUInt);

            if (_node.ContainsKey("long") == true)
                foreach (string key in _node["long"].Keys)
                    _longDic.Add(key, _node["long"][key].AsLong);

            if (_node.ContainsKey("ulong") == true)
                foreach (string key in _node["ulong"].Keys)
                    _ulongDic.Add(key, _node["ulong"][key].AsULong);

            if (_node.ContainsKey("float") == true)
                foreach (string key in _node["float"].Keys)
                    _floatDic.Add(key, _node["float"][key].AsFloat);

            if (_node.ContainsKey("double") == true)
                foreach (string key in _node["double"].Keys)
                    _doubleDic.Add(key, _node["double"][key].AsDouble);

            if (_node.ContainsKey("string") == true)
                foreach (string key in _node["string"].Keys)
                    _stringDic.Add(key, _node["string"][key].Value);

            if (_node.ContainsKey("file_map") == true)
            {
                Type _classType;
                FileMap _fileMap;
                foreach (string key in _node["file_map"].Keys)
                {
                    // Type.GetType with a plain full name finds only types in the calling assembly
                    // or mscorlib, so a FileMap subclass from another assembly is not found and
                    // raises the exception below.
                    _classType = Type.GetType(_node["file_map"][key]["class_full_name"].Value);
                    if (_classType == null || typeof(FileMap).IsAssignableFrom(_classType) == false)
                    {
                        throw new Exception(string.Format("Could not parse: \"{0}\" is not a FileMap type!!", _node["file_map"][key]["class_full_name"].Value));
                    }
                    // Activator.CreateInstance needs a public parameterless constructor on the
                    // subclass; the new child then parses its own object text recursively.
                    _fileMap = Activator.CreateInstance(_classType) as FileMap;
                    _fileMap.Parse(_node["file_map"][key].ToString());

                    _fileMapDic.Add(key, _fileMap);
                }
            }

            if (_node.ContainsKey("intarr") == true)
            {
                foreach (string key in _node["intarr"].Keys)
                {
                    // Each element goes through AsInt, which reads both the string elements AsJson
                    // writes and plain JSON numbers.
                    JSONArray _jsonArr = _node["intarr"][key].AsArray;
                    List<int> _list = new List<int>();
                    for(int i = 0; i < _jsonArr.Count; i++)
                    {
                        _list.Add(_jsonArr[i].AsInt);
                    }
                    _intArrDic.Add(key, _list);
                }
            }

            if (_node.ContainsKey("stringarr") == true)
            {
                foreach (string key in _node["stringarr"].Keys)
                {
                    JSONArray _jsonArr = _node["stringarr"][key].AsArray;
                    List<string> _list = new List<string>();
                    for (int i = 0; i < _jsonArr.Count; i++)
                    {
                        // The JSONNode element converts implicitly to its string value here.
                        _list.Add(_jsonArr[i]);
                    }
                    _stringArrDic.Add(key, _list);
                }
            }
        }
        #endregion Json


        #region Read / Write
        /// <summary>
        /// Normalizes any key to exactly 32 characters: shorter keys are repeated cyclically and
        /// longer ones cut to their first 32. Example: "abc" becomes "abc" ten times plus "ab" (30
        /// + 2 = 32 characters). WriteToFile and ReadFromFile both apply it, so the same raw key
        /// gives the same key for encryption and decryption.
        /// </summary>
        public static string SetSecretKey32(string inRawSecretkey)
        {
            if(inRawSecretkey.Length < 32)
            {
                StringBuilder _sb = new StringBuilder();
                _sb.Append(inRawSecretkey);
                int charCount = 0;
                while(_sb.Length < 32)
                {
                    // charCount walks the original key from its first character and wraps with the
                    // modulo, so the appended text continues the repetition.
                    _sb.Append(inRawSecretkey[charCount++ % inRawSecretkey.Length]);
                }
                return _sb.ToString();
            }

            else if(inRawSecretkey.Length > 32)
            {
                return inRawSecretkey.Substring(0, 32);
            }

            return inRawSecretkey;
        }

        /// <summary>
        /// File layout: a 1-byte compression flag, a 4-byte CRC32, a 4-byte data length, then the
        /// data. The data is the encrypted payload, compressed if requested, and the payload is a
        /// 4-byte JSON length followed by the UTF-8 JSON. Example: 100 bytes of JSON make a
        /// 104-byte payload before encryption, and the file has 9 header bytes before the data.
        /// </summary>
        public bool WriteToFile(string inFilePath, string inSecretKey, bool isCompression = false)
        {
            // ------------------------------------------------
            // Orz. 어쩔 수 없이 압축하는 여부를 둬서 호환될 수 있도록 해야함.
            // --------------------------------------------------

            MemoryStream     _memStream   = null;
            BinaryWriter     _memWriter   = null;
            FileStream       _fileStream  = null;
            BinaryWriter     _fileWriter  = null;

            try
            {
                string _gameFolder = Path.GetDirectoryName(inFilePath);
                // A bare file name has an empty directory part, so creation is skipped and the
                // file is written relative to the current working directory.
                if(!string.IsNullOrEmpty(_gameFolder) && !Directory.Exists(_gameFolder))
                {
                    Directory.CreateDirectory(_gameFolder);
                }

                _memStream   = new MemoryStream();
                _memWriter   = new BinaryWriter(_memStream, Encoding.UTF8);

                // Json에서 바이트로 변환
                byte[] _bytes = Encoding.UTF8.GetBytes(AsJson.ToString());

                // HDR에 json 크기 + json 쓰기
                _memWriter.Write(_bytes.Length);
                _memWriter.Write(_bytes);
                // Closing the writer flushes it and closes the MemoryStream, whose ToArray still
                // returns the written bytes after it is closed.
                _memWriter.Close();

                // 암호화
                byte[] _encryptBytes = AES.EncryptFromStream(_memStream.ToArray(), SetSecretKey32(inSecretKey));

                // 압축
                byte[] _compressedBytes = isCompression == false ? _encryptBytes : SYTARAZip.Compress(_encryptBytes, 0, _encryptBytes.Length);

                // FileMode.Create truncates an existing file, so an earlier save at this path is
                // overwritten.
                _fileStream  = new FileStream(inFilePath, FileMode.Create, FileAccess.Write);
                _fileWriter  = new BinaryWriter(_fileStream, Encoding.UTF8);

                // 체크섬 결과
                uint _checksumResult = CRC32.Encrypt(_compressedBytes);

                // 압축 여부, 체크섬 및 데이터 크기
                _fileWriter.Write(isCompression);
                // The checksum covers the bytes exactly as stored, after compression, which is
                // what ReadFromFile checks before it decompresses.
                _fileWriter.Write(_checksumResult);
                _fileWriter.Write(_compressedBytes.Length);
                _fileWriter.Write(_compressedBytes);
                _fileWriter.Close();
            }

            catch (IOException _e)
            {
                // Only IOException is caught and logged; the method then returns false so the
                // caller knows the write failed.
                SYTARADebug.Log(_e);
                return false;
            }

            finally
            {
                // Closing again here covers the exception path; closing an already closed writer
                // or stream has no further effect.
                if (_fileWriter != null) _fileWriter.Close();
                if (_fileStream != null)
                {
                    _fileStream.Close();
                    _fileStream.Dispose();
                }
                if (_memStream  != null)
                {
                    _memStream.Close();
                    _memStream.Dispose();
                }
            }


            return true;
        }

        /// <summary>
        /// Reverses WriteToFile: reads the header, checks the CRC32 over the stored bytes,
        /// decompresses if the flag is set, decrypts with the normalized key and parses the JSON.
        /// The map is cleared first, so it is left empty when the file is missing or the checksum
        /// does not match.
        /// </summary>
        public bool ReadFromFile(string inFilePath, string inSecretKey)
        {
            Clear();

            // 체크
            if (!File.Exists(inFilePath))
            {
                SYTARADebug.Log(string.Format("\"{0}\" file do not Exist.", inFilePath));
                return false;
            }

            BinaryReader _binReader = null;
            try
            {
                // HDR에서 체크섬, json 크기, json 읽기
                FileStream _fileStream  = new FileStream(inFilePath, FileMode.Open);
                _binReader  = new BinaryReader(_fileStream, Encoding.UTF8);

                bool _isCompression = _binReader.ReadBoolean();
                uint _checksum  = _binReader.ReadUInt32();
                int _bufferSize = _binReader.ReadInt32();
                // ReadBytes returns fewer bytes when the file is shorter than the stored length,
                // so a truncated file normally fails the checksum comparison.
                byte[] _buffer  = _binReader.ReadBytes(_bufferSize);

                // 같은지 체크섬 계산 후 체크 ( 안 맞으면 실패하고 나옴 )
                uint _checksumResult = CRC32.Encrypt(_buffer);
                // The checksum was computed on the line above, before decompression, because
                // WriteToFile computed it over the compressed bytes.
                _buffer = _isCompression == false ? _buffer : SYTARAZip.Decompress(_buffer, 0, _buffer.Length);
                if (_checksum != _checksumResult)
                {
                    return false;
                }

                // 파싱
                // Json에서 딕셔너리로(디폴트 값으로),
                byte[] _decriptDataArray = AES.DecryptFromStream(_buffer, SetSecretKey32(inSecretKey));
                // The decrypted bytes still start with the 4-byte length prefix written by
                // WriteToFile, which gives the length of the UTF-8 JSON that follows it.
                Parse(Encoding.UTF8.GetString(_decriptDataArray, 4, BitConverter.ToInt32(_decriptDataArray, 0)));
            }

            catch (Exception _e)
            {
                // Any exception, including the unknown-type exception from Parse, ends here and
                // turns into a false result.
                SYTARADebug.Log(_e);
                return false;
            }

            finally
            {
                // Closing the reader also closes the FileStream it wraps.
                if(_binReader != null) _binReader.Close();
            }

            return true;
        }
        #endregion Read / Write

    }


}
