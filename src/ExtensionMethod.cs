/*
 * Extension and static helpers for lenient number parsing, string shortening and escaping, moving
 * public fields to and from SimpleJSON nodes, MD5 hex digests, Transform tree searches, textured
 * quad meshes, and AES-backed Encode/Decode. The reflection helpers walk GetType().GetFields() and
 * switch on each field's TypeCode, so only string, float, int, bool and, when encoding, double
 * fields take part. DecodeTo uses ConvertClassString to spot a nested UserData field and recurse
 * into it, then passes the node to GameService.BaseEntity.Parse when the target is one. Both
 * CreateMesh overloads end in CreateMeshN.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Reflection;
using SimpleJSON;
using AldeLia;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Security.Policy;


public static class ExtensionMethod
{
    /// <summary>
    /// Returns 0 both for unparsable input and for the number 0, so callers can't tell them apart;
    /// TryParse follows the current culture's number format.
    /// </summary>
    public static float FloatValue(this string o)
    {
        float output = 0;
        if (float.TryParse(o, out output))
            return output;

        return 0;
    }

    /// <summary>
    /// Same rule as FloatValue for doubles: null, empty or unparsable text yields 0.
    /// </summary>
    public static double DoubleValue(this string o)
    {
        double output = 0;
        if (Double.TryParse(o, out output))
            return output;

        return 0;
    }

    /// <summary>
    /// Int32 form of the same lenient parse; text outside the Int32 range also fails TryParse and
    /// gives 0.
    /// </summary>
    public static int IntValue(this string o)
    {
        int output = 0;
        if (Int32.TryParse(o, out output))
            return output;

        return 0;
    }

    /// <summary>
    /// Strings longer than length become their first length-2 characters plus "...", one character
    /// longer than length: "abcdefghij" with the default 7 becomes "abcde...". Null and short
    /// strings come back unchanged.
    /// </summary>
    public static string Short(this string o , int length=7)
    {
        if (o != null && o.Length > length)
        {
            return o.Substring(0, length - 2) + "...";
        }
        return o;
    }

    /// <summary>
    /// Reads the string's bytes in the platform default encoding and converts them to UTF-16 bytes
    /// before turning them back into a string.
    /// </summary>
    public static string Unicode(this string o)
    {
        var unicodeBytes = Encoding.Default.GetBytes(o);

        var unicodeOutput = Encoding.Convert(Encoding.Default, Encoding.Unicode, unicodeBytes);

        return Encoding.Unicode.GetString(unicodeOutput);
    }

    /// <summary>
    /// Also treats the literal text "null" as empty, so that word counts as missing here and in
    /// every helper that calls this extension, such as ToInt, Decode and the exclusion check in
    /// EncodeToJsonClass.
    /// </summary>
    public static bool IsNullOrEmpty(this string str)
    {
        if(string.IsNullOrEmpty(str)){
            return true;
        }

        if (str == "null")
        {
            return true;
        }

        return false;
    }

    public static string UTF8(this string str)
    {
        StringBuilder sb = new StringBuilder();
        char[] charArray = str.ToCharArray(); 
        foreach (char c in charArray) {
            int cc = Convert.ToInt32(c);
            if (cc >= 32 && cc <= 126)
                sb.Append(c);
                 else
                 {
                     sb.Append("\\u");
                     sb.Append(cc.ToString("x4"));
                 }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Copies values from jsonNode into o's public fields by matching field name to key, returning
    /// false only when jsonNode is null. Fields not of type string, float, int or bool are left
    /// alone, apart from the UserData case below.
    /// </summary>
    public static bool DecodeTo<T>(this JSONClass jsonNode, ref T o)
    {
        if (jsonNode == null)
        {
            SYTARADebug.Log("Not JsonClass!!!");
            return false;
        }

        FieldInfo[] _fieldInfo = o.GetType().GetFields();
        foreach (FieldInfo fi in _fieldInfo)
        {
            switch (System.Type.GetTypeCode(fi.FieldType))
            {
                case TypeCode.String:
                    fi.SetValue(o, jsonNode[fi.Name].Value);
                    break;
                case TypeCode.Single:
                    fi.SetValue(o, jsonNode[fi.Name].AsFloat);
                    break;
                case TypeCode.Int32:
                    fi.SetValue(o, jsonNode[fi.Name].AsInt);
                    break;
                case TypeCode.Boolean:
                    fi.SetValue(o, jsonNode[fi.Name].AsBool);
                    break;
                // Only a field whose name converts to UserData (for example user_data) and whose
                // node is non-empty is filled. Its node text is parsed again as a JSONClass and
                // decoded into a new ServerData.UserData; other object fields stay untouched.
                case TypeCode.Object:
                    {
                        string tstr = ConvertClassString(fi.Name);
                        if (tstr == "UserData" && jsonNode[fi.Name].Count > 0)
                        {
                            ServerData.UserData data = new ServerData.UserData();
                            DecodeTo(JSONNode.Parse(jsonNode[fi.Name].ToString()) as JSONClass, ref data);

                            fi.SetValue(o, data);
                        }
                    }
                    break;
            }
        }

        // Runs after the field copy, so a BaseEntity target gets Parse on the same node once its
        // reflected fields are already set.
        var entity = o as GameService.BaseEntity;
        if (entity != null)
        {
            entity.Parse(jsonNode);
        }
        return true;
    }

    /// <summary>
    /// Turns snake_case into PascalCase. It upper-cases the first character and each character
    /// after an underscore and drops the underscores, so user_data gives "U", "ser", "D", "ata" =
    /// "UserData". Empty input gives an empty string.
    /// </summary>
    public static string ConvertClassString(string inValue)
    {
        string result = string.Empty;
        for (int i = 0; i < inValue.Length; i++)
        {
            if (i == 0)
            {
                result += inValue[i].ToString().ToUpper();
            }
            else if (inValue[i] == '_')
            {
                continue;
            }
            else
            {
                if (inValue[i - 1] == '_')
                {
                    result += inValue[i].ToString().ToUpper();
                }
                else
                {
                    result += inValue[i];
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Hashes the UTF-8 bytes and writes each of the 16 digest bytes as two lowercase hex digits,
    /// 32 characters in all.
    /// </summary>
    public static string MD5(this string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hash bytes to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // PadLeft keeps leading zeros: byte 0x0a prints as "a" and is padded to "0a".
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }

    /// <summary>
    /// Debug dump: the object's ToString on the first line, then one name:value line per public
    /// field.
    /// </summary>
    public static string Obj2String(this object o)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendFormat("{0}\n", o.ToString());
        FieldInfo[] _fieldInfo = o.GetType().GetFields();
        foreach (FieldInfo fi in _fieldInfo)
        {
            sb.AppendFormat("{0}:{1}\n", fi.Name, fi.GetValue(o));
        }

        return sb.ToString();
    }

    /// <summary>
    /// Encoding counterpart of DecodeTo. Each public string, float, double, int or bool field
    /// becomes a key named after the field, except the field named excludeProperty. Null strings
    /// are written as empty, and fields of other types are left out.
    /// </summary>
    public static JSONClass EncodeToJsonClass(this object o, string excludeProperty = null)
    {
        JSONClass result = new JSONClass();
        FieldInfo[] _fieldInfo = o.GetType().GetFields();
        foreach (FieldInfo fi in _fieldInfo)
        {
            if (!excludeProperty.IsNullOrEmpty() && fi.Name != null && fi.Name == excludeProperty)
            {
                continue;
            }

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
                case TypeCode.Double:
                    result[fi.Name].AsDouble = (double)fi.GetValue(o);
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

    /// <summary>
    /// Builds two lines, field names and then values in the same order, each entry followed by a
    /// tab and each line ending in a newline.
    /// </summary>
    public static string ToStringTab(this object o)
    {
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
    /// Returns empty for a null or empty list; otherwise puts delemiter between the elements'
    /// ToString results, so [1, 2, 3] gives "1,2,3".
    /// </summary>
    public static string Join(this ArrayList list, string delemiter = ",")
    {
        if (list == null || list.Count == 0) return string.Empty;
        StringBuilder sb = new StringBuilder();
        sb.Append(list[0].ToString());
        for (int i=1;i<list.Count;i++)
        {
            sb.Append(delemiter);
            sb.Append(list[i].ToString());
        }

        return sb.ToString();
    }

    /// <summary>
    /// Hands the work to string.Join; only a null array is caught here.
    /// </summary>
    public static string Join(this string[] list, string delemiter = ",")
    {
        if (list == null) return string.Empty;
        return string.Join(delemiter, list);
    }
    /// <summary>
    /// Five passes each swap every index in the first half with a random index in the second half.
    /// Random.Range excludes its upper bound, so with 7 items (half 3) the targets are 3–5 and the
    /// last item never moves. Lists of 0 or 1 items stay as they are.
    /// </summary>
    public static void ShuffleIntList(this object mono, ref List<int> list)
    {
        int half = list.Count / 2;
        int temp, tempIndex;
        for (int n = 0; n < 5; n++)
        {
            for (int i = 0; i < half; i++)
            {
                tempIndex = UnityEngine.Random.Range(0, half) + half;
                temp = list[i];
                list[i] = list[tempIndex];
                list[tempIndex] = temp;
            }
        }
    }

    /// <summary>
    /// Array form of ShuffleIntList, with the same five half-to-half swap passes.
    /// </summary>
    public static void ShuffleIntArray(this object mono, ref int[] list)
    {
        int half = list.Length / 2;
        int temp, tempIndex;
        for (int n = 0; n < 5; n++)
        {
            for (int i = 0; i < half; i++)
            {
                tempIndex = UnityEngine.Random.Range(0, half) + half;
                temp = list[i];
                list[i] = list[tempIndex];
                list[tempIndex] = temp;
            }
        }
    }

    //==============================================
    // 부모 Transfrom에 인자로 넘겨준 이름을 가진 chld transform을 찾아 넘겨준다
    //================================================
    public static Transform GetChildWith(this Transform gobj, string name)
    {
        return ShearchChildWith(gobj.transform, name);
    }
    /// <summary>
    /// Depth-first search in child order that also checks gT itself; returns the first match found,
    /// or null when none matches.
    /// </summary>
    public static Transform ShearchChildWith(Transform gT, string name)
    {
        if (gT.name == name)
            return gT;

        foreach (Transform child in gT)
        {
            if (child.name == name)
                return child;
            Transform findTransform = ShearchChildWith(child, name);
            if (findTransform != null)
                return findTransform;
        }
        return null;
    }
    //==============================================
    // 부모 Transfrom에 인자로 넘겨준 코맛을 가진 chld transform 들의 이름을 얻어낸다.
    //================================================
    public static string[] GetChildNames(this Transform gobj, string name)
    {
        // Collects names from gobj and every descendant that contain name, with each occurrence of
        // name removed and duplicates skipped: "btn_play" with "btn_" gives "play".
        ArrayList list = new ArrayList();
        ShearchChildNamesWith(ref list, gobj.transform, name);
        return list.ToArray(typeof(string)) as string[];
    }
    public static void ShearchChildNamesWith(ref ArrayList list, Transform gT, string name)
    {
        if (gT.name.Contains(name))
        {
            string replaceName = gT.name.Replace(name, string.Empty);
            if (!list.Contains(replaceName))
                list.Add(replaceName);
        }

        foreach (Transform child in gT)
        {
            ShearchChildNamesWith(ref list, child, name);
        }
    }
    /// <summary>
    /// The texture goes onto the material before the MeshFilter check, so a missing MeshFilter
    /// still leaves the new texture in place. The new mesh is a center-pivot quad of w by h units
    /// at scale 1.
    /// </summary>
    public static void SetTextureWithNewMesh(this Transform t, Texture2D texture, int w, int h)
    {
        t.GetComponent<Renderer>().material.mainTexture = texture;
        MeshFilter mf = t.GetComponent<MeshFilter>() as MeshFilter;
        if (mf == null)
        {
            Debug.LogWarning("[ Warning ] MeshFilter is Null");
            return;
        }
        mf.mesh = CreateMesh(texture, ExtensionMethod.MESH_PIVOT.CENTER,w,h,1);
    }

    /// <summary>
    /// Sizes the quad from the texture's pixel width and height, so scale turns pixels into units:
    /// a 200x100 texture at scale 0.01 gives a 2 by 1 quad.
    /// </summary>
    public static Mesh CreateMesh(this Texture2D tex, MESH_PIVOT pivot, float scale)
    {
        return CreateMeshN(tex, tex.width, tex.height, pivot, scale);
    }

    public static Mesh CreateMesh(this Texture2D tex, MESH_PIVOT pivot, float width, float height, float scale)
    {
        return CreateMeshN(tex, width, height, pivot, scale);
    }

    /// <summary>
    /// Builds a four-vertex quad ordered top-left, top-right, bottom-left, bottom-right, with
    /// triangles 0-1-2 and 2-1-3 wound clockwise as seen from negative z, which Unity renders as
    /// the front. The pivot sets the origin: Top at the middle of the top edge with the quad
    /// extending down by height, BOTTOM at the middle of the bottom edge, CENTER at the middle.
    /// Every vertex is multiplied by scale, and UV (0,1) on the top-left vertex keeps the image
    /// upright for every pivot.
    /// </summary>
    public static Mesh CreateMeshN(Texture2D tex, float width, float height, MESH_PIVOT pivot, float scale)
    {
        Mesh mesh = new Mesh();
        int[] indices = new int[]{
		0, 1, 2,
		2, 1, 3
		};
        float hw = width / 2.0f, hh = height / 2.0f;
        switch (pivot)
        {
            case MESH_PIVOT.Top:
                {
                    Vector3[] vertices = new Vector3[]{
                    new Vector3(-hw, 0, 0)*scale,
				    new Vector3(hw, 0, 0)*scale,
				    new Vector3(-hw, -height, 0)*scale,
				    new Vector3(hw, -height, 0)*scale
				};
                    mesh.vertices = vertices;
                }
                break;
            case MESH_PIVOT.BOTTOM:
                {

                    Vector3[] vertices = new Vector3[]{
                    new Vector3(-hw, height, 0)*scale,
				    new Vector3(hw, height, 0)*scale,
				    new Vector3(-hw, 0, 0)*scale,
				    new Vector3(hw, 0, 0)*scale
				};
                    mesh.vertices = vertices;
                }
                break;
            case MESH_PIVOT.CENTER:
                {
                    Vector3[] vertices = new Vector3[]{
                    new Vector3(-hw, hh, 0)*scale,
				    new Vector3(hw, hh, 0)*scale,
				    new Vector3(-hw, -hh, 0)*scale,
				    new Vector3(hw, -hh, 0)*scale
				};
                    mesh.vertices = vertices;
                }
                break;
        }
        Vector2[] uv = new Vector2[] {
            new Vector2(0, 1),
            new Vector2(1, 1),
            new Vector2(0, 0),
            new Vector2(1, 0)
        };
        mesh.uv = uv;
        mesh.triangles = indices;
        mesh.RecalculateNormals();
        mesh.Optimize();
        return mesh;
    }
    public enum MESH_PIVOT
    {
        Top,
        BOTTOM,
        CENTER
    }

    /// <summary>
    /// Same effect as dict[key] = value: replaces an existing entry or adds a new one, without
    /// throwing on a duplicate key.
    /// </summary>
    public static void AddOrAssign<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        if (dict.ContainsKey(key))
        {
            dict[key] = value;
        }
        else
        {
            dict.Add(key, value);
        }
    }

    /// <summary>
    /// Returns the component of type T already on the same GameObject, adding one only when none is
    /// found.
    /// </summary>
    public static T GetOrAddComponent<T>(this Component child) where T : Component
    {
        T result = child.GetComponent<T>();
        if (result == null)
        {
            result = child.gameObject.AddComponent<T>();
        }
        return result;
    }

    /// <summary>
    /// Trims, then turns every space into '+' before passing the text to AES.Decrypt. Null, empty,
    /// whitespace-only and the word "null" all give an empty string.
    /// </summary>
    public static string Decode(this string o)
    {
        if (!o.IsNullOrEmpty())
        {
            o = o.Trim();
            o = o.Replace(' ', '+');
            if (!string.IsNullOrEmpty(o))
            {
                return AES.Decrypt(o);
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Trims before AES.Encrypt and returns empty for null, empty, whitespace-only or "null" input.
    /// </summary>
    public static string Encode(this string o)
    {
        if (!o.IsNullOrEmpty())
        {
            o = o.Trim();
            if (!string.IsNullOrEmpty(o))
            {
                return AES.Encrypt(o);
            }
        }
        return string.Empty;
    }

    public static int ToInt(this string o)
    {
        int ret = 0;
        if(!o.IsNullOrEmpty())
        if (int.TryParse(o, out ret))
            return ret;

        return 0;
    }

    public static long ToLong(this string o)
    {
        long ret = 0;
        if (!o.IsNullOrEmpty())
        if (long.TryParse(o, out ret))
            return ret;

        return 0;
    }

    public static double ToDouble(this string o)
    {
        double ret = 0;
        if (!o.IsNullOrEmpty())
        if (double.TryParse(o, out ret))
            return ret;

        return 0;
    }

    /// <summary>
    /// Concatenates o followed by each argument in order.
    /// </summary>
    public static string AppendStr(this string o, params string[] args)
    {
        StringBuilder sb = new StringBuilder(o);
        for (int i = 0; i < args.Length; i++)
        {
            sb.Append(args[i]);
        }

        return sb.ToString();
    }


}
