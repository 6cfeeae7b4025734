using UnityEngine;
using System;
using System.IO;
using System.Collections;

public class FileManager
{
    public static bool DirectoryExists(string path)
    {
#if UNITY_WEBPLAYER
        return true;
#else
        return Directory.Exists(path);
#endif
    }

    public static void DirectoryCreateDirectory(string path)
    {
#if UNITY_WEBPLAYER
		return;
#else
        Directory.CreateDirectory(path);
#endif
    }

    public static void FileWriteAllBytes(string path, byte[] contents)
    {
#if UNITY_WEBPLAYER
		
#else
        File.WriteAllBytes(path, contents);
#endif
    }

    public static bool FileExists(string path)
    {
#if UNITY_WEBPLAYER
        return true;
#else
        return File.Exists(path);
#endif
    }
    public static void FileWriteAllText(string path, string contents)
    {
#if UNITY_WEBPLAYER
		
#else
        File.WriteAllText(path, contents);
#endif
    }
    public static string FileReadAllText(string path)
    {
#if UNITY_WEBPLAYER
        return "";
#else
        return File.ReadAllText(path);
#endif
    }

    public static string[] FileReadAllLine(string path)
    {
#if UNITY_WEBPLAYER
        return null;
#else
        return File.ReadAllLines(path);
#endif

    }

    public static byte[] FileReadAllBytes(string path)
    {
#if UNITY_WEBPLAYER
        return null;
#else
        return File.ReadAllBytes(path);
#endif

    }

    public static byte[] FileOpenRead(string path)
    {
        byte[] data = null;
#if !UNITY_WEBPLAYER
        FileStream file = File.Open(path, FileMode.Open);
        data = new byte[file.Length];
        file.Read(data, 0, data.Length);
        file.Close();
#endif
        return data;
    }

    public static BinaryWriter GetBinaryWriter(string path)
    {
        BinaryWriter Writer = null;
#if !UNITY_WEBPLAYER
        Writer = new BinaryWriter(File.Open(path, FileMode.Create), System.Text.Encoding.UTF8);
#endif
        return Writer;
    }
    public static BinaryReader GetBinaryReader(string path)
    {
        BinaryReader Reader = null;
#if !UNITY_WEBPLAYER
        Reader = new BinaryReader(File.Open(path, FileMode.Open));
#endif
        return Reader;
    }
    public static TextWriter GetStreamWriter(string path)
    {
        TextWriter Writer = null;
#if !UNITY_WEBPLAYER
        Writer = new StreamWriter(File.Open(path, FileMode.Create), System.Text.Encoding.UTF8);
#endif
        return Writer;
    }
    public static TextReader GetStreamReader(string path)
    {
        TextReader Reader = null;
#if !UNITY_WEBPLAYER
        Reader = new StreamReader(File.Open(path, FileMode.Open));
#endif
        return Reader;
    }
    public static void WriteBinaryByteArray(string path, ArrayList byteArray_List)
    {
#if !UNITY_WEBPLAYER
        BinaryWriter writer = GetBinaryWriter(path);
        foreach (byte[] byteArray in byteArray_List)
        {
            writer.Write(byteArray);
        }
        writer.Close();
#endif
    }
    public static void WriteBinaryByteArray(string path, byte[] byteArray)
    {
#if !UNITY_WEBPLAYER
        BinaryWriter writer = GetBinaryWriter(path);
        writer.Write(byteArray);
        writer.Close();
#endif
    }
    public static void WriteTextObject(string path, System.Object obj)
    {
#if !UNITY_WEBPLAYER
        TextWriter writer = GetStreamWriter(path);
        writer.Write(obj);
        writer.Close();
#endif
    }
    public static void DeleteFile(string path)
    {
#if !UNITY_WEBPLAYER
        if (FileExists(path))
            File.Delete(path);
#endif
    }

    public static void Copy(string pathA, string pathB)
    {
#if !UNITY_WEBPLAYER
        if (FileExists(pathB))
        {
            File.Delete(pathB);
        }
        File.Copy(pathA, pathB);
#endif
    }
}

public class PathManager
{
	
	public static void SetInt(string key)
	{
	}

    /// <summary>
    /// 사용자 데이터
    /// 예)캐릭 정보
    /// </summary>
    /// <returns></returns>
    public static string GetDocumentsPath()
    {
        string path = Application.persistentDataPath;

        return path;
    }

    /// <summary>
    /// 어플리케이션 경로
    /// </summary>
    /// <returns></returns>
    public static string GetAppPath()
    {
        string path = string.Format("{0}/../../Documents", Application.dataPath);
        path = string.Format("{0}", Application.persistentDataPath);
        return path;
    }
}
