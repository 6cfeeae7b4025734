/*
 * Static reflection helpers that move an object's public fields to and from SimpleJSON nodes,
 * string dictionaries and two-line tab-separated text. Each one walks GetType().GetFields(), and
 * the typed ones switch on TypeCode, so only string, float, int and bool fields are converted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;
using System.Reflection;
using System.Text;

public class JsonParseObject
{
    /// <summary>
    /// Same mapping as ExtensionMethod.EncodeToJsonClass, except that double fields are skipped and
    /// no field can be excluded.
    /// </summary>
    public static JSONClass EncodeToJsonClass(object o)
    {
        JSONClass result = new JSONClass();
        FieldInfo[] _fieldInfo = o.GetType().GetFields();
        foreach (FieldInfo fi in _fieldInfo)
        {
            switch (System.Type.GetTypeCode(fi.FieldType))
            {
                case TypeCode.String:
                    string tStr = fi.GetValue(o) as string;
                    if (tStr != null)
                    {
                        result[fi.Name] = tStr;
                    }
                    else
                    {
                        result[fi.Name] = string.Empty;
                    }
                    break;
                case TypeCode.Single:
                    result[fi.Name].AsFloat = (float)fi.GetValue(o);
                    break;
                case TypeCode.Int32:
                    result[fi.Name].AsInt = (int)fi.GetValue(o);
                    break;
                case TypeCode.Boolean:
                    result[fi.Name].AsBool = (bool)fi.GetValue(o);
                    break;
            }
        }

        return result;
    }

    public static Dictionary<string, string> EncodeToDictionary(object o)
    {
        // Every public field gets an entry, but only string fields keep their value: the cast with
        // "as string" yields null for other types, so they map to an empty string.
        Dictionary<string,string> result = new Dictionary<string,string>();
        FieldInfo[] _fieldInfo = o.GetType().GetFields();
        foreach (FieldInfo fi in _fieldInfo)
        {
            string tStr = fi.GetValue(o) as string;
            result.Add(fi.Name, tStr != null ? tStr : string.Empty);
        }

        return result;
    }

    public static string ToStringTab(object o)
    {
        // Same two-line layout as ExtensionMethod.ToStringTab.
        StringBuilder sb = new StringBuilder();
        ArrayList alist = new ArrayList();
        foreach (FieldInfo fi in o.GetType().GetFields())
        {
            sb.Append(fi.Name);
            sb.Append("\t");
            alist.Add(fi.GetValue(o));
        }
        
        sb.Append("\n");
        for (int i = 0; i < alist.Count; i++)
        {
            sb.Append(alist[i]);
            sb.Append("\t");
        }

        sb.Append("\n");

        return sb.ToString();
    }

    /// <summary>
    /// textLine[0] holds tab-separated field names and textLine[1] the matching values, and o is
    /// filled in place. Duplicate names throw from Dictionary.Add, a row with fewer values than
    /// names throws on values[i], and a public field with no matching column throws
    /// KeyNotFoundException. Number and bool columns use Parse, so bad text throws FormatException.
    /// </summary>
    public static object ParseFromTsv(string[] textLine, object o)
    {
        string[] keys = textLine[0].Split('\t');
        string[] values = textLine[1].Split('\t');

        Dictionary<string, string> dic = new Dictionary<string, string>();
        for (int i = 0; i < keys.Length; i++)
        {
            dic.Add(keys[i], values[i]);
        }

        foreach (FieldInfo fi in o.GetType().GetFields())
        {
            string value = dic[fi.Name];
            switch (System.Type.GetTypeCode(fi.FieldType))
            {
                case TypeCode.String:
                    fi.SetValue(o, value);
                    break;
                case TypeCode.Single:
                    fi.SetValue(o, float.Parse(value));
                    break;
                case TypeCode.Int32:
                    fi.SetValue(o, int.Parse(value));
                    break;
                case TypeCode.Boolean:
                    fi.SetValue(o, bool.Parse(value));
                    break;
            }
        }

        return 0;
    }
}
