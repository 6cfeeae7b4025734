/*
 * Holds one URL per supported language and manages the localized text table that GetText reads.
 * The table lives in the static s_locale, so every instance shares it and the last load wins.
 * SetLocale parses downloaded JSON into that table and writes it to a documents-path file named by
 * fileName.MD5(). LoadFromLocal reads that file back or, when it is absent, a bundled Resources
 * text asset. ChangeUserLocaleTo picks a URL for a language, loads it through
 * Statics.Instance.locale and records the language only when the load succeeds.
 */
using SimpleJSON;
using AldeLia;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ServerStatic
{
    public class LocaleUrl
    {
        private const string __LANG__ = "__LANG__";
        private const string __VERSION__ = "__VERSION__";

        public string ko;
        public string ja;
        public string en;
        public string zh_trad;
        public string th;

        /// <summary>
        /// Shared by all instances; while it is null, GetText echoes keys back unchanged.
        /// </summary>
        static JSONClass s_locale = null;

        public void SetLocale(string url, string jsonText)
        {
            // An array payload is wrapped as {"data": [...]} so it parses as an object, and each
            // element's key and data become one entry; e.g. [{"key":"OK","data":"OK!"}] gives
            // s_locale["OK"] = "OK!". An empty jsonText makes this index throw.
            if (jsonText[0] == '[')
            {
                s_locale = new JSONClass();
                jsonText = "{ \"data\": " + jsonText + " }";
                JSONNode node = JSONClass.Parse(jsonText);
                JSONNode dataNode = (node as JSONClass)["data"];
                var arr = dataNode.AsArray;
                for (int i = 0; i < arr.Count; i++)
                {
                    s_locale.Add((string)arr[i].AsObject["key"], arr[i].AsObject["data"]);
                }
            }
            else
            {
                JSONNode node = JSONClass.Parse(jsonText);
                // A top-level value that is not an object leaves the previous s_locale in place,
                // and that older table is what SaveToLocal then writes; if none was loaded yet,
                // s_locale stays null.
                if (node as JSONClass != null)
                    s_locale = node as JSONClass;
            }

            SaveToLocal(url);
        }

        /// <summary>
        /// Falls back to en both for unknown languages and for a language whose URL is empty. The
        /// language choice reaches PlayerPrefs only when the load succeeds, so a failed switch
        /// leaves the stored choice untouched.
        /// </summary>
        public bool ChangeUserLocaleTo(string lang)
        {
            string url;
            switch (lang)
            {
                case "ko":
                    url = ko;
                    break;
                case "ja":
                    url = ja;
                    break;
                case "zh-Hant":
                    url = zh_trad;
                    break;
                case "th":
                    url = th;
                    break;
                default:
                    url = en;
                    break;
            }

            if (url.IsNullOrEmpty())
                url = en;

            bool isChanged = Statics.Instance.locale != null && Statics.Instance.locale.LoadFromLocal(url);

            if (isChanged == false)
                return false;

            PlayerPrefs.SetString(PopupLanguage.USER_LANG, lang);

            return true;
        }

        /// <summary>
        /// Uses the same file-name and MD5 derivation as LoadFromLocal, so a saved table is found
        /// again; s_locale must be non-null here.
        /// </summary>
        public void SaveToLocal(string url)
        {
            string fileName = GetFileName(url);
            string savePath = string.Format("{0}/{1}", PathManager.GetDocumentsPath(), fileName.MD5());
            s_locale.SaveToFile(savePath);
        }

        private void RemoveFile(string fileName)
        {
            SYTARADebug.Log(string.Format("{0} 이 포함된 모든 파일을 Statics에서 제거합니다", fileName));
            var basePath = string.Format("{0}/Resources/Statics", Application.dataPath);
            DirectoryInfo directory = new DirectoryInfo(basePath);
            string[] extensions = { ".txt", ".meta" };
            var inFiles = directory.GetFiles().Where(f => extensions.Contains(f.Extension.ToLower())).ToArray();
            foreach (var inFile in inFiles)
            {
                if (inFile.Name.Contains("Statics"))
                    continue;

                if (inFile.Name.Contains(fileName))
                {
                    File.Delete(string.Format("{0}/{1}", basePath, inFile.Name));
                }
            }
        }

        /// <summary>
        /// Prefers the saved file and only falls back to the bundled asset at Resources path
        /// Statics/ plus the file name when that file does not exist. A missing asset returns false
        /// and keeps the current table, but content that is not a JSON object sets s_locale to null
        /// and returns false.
        /// </summary>
        public bool LoadFromLocal(string url)
        {
            string fileName = GetFileName(url);
            var savePath = string.Format("{0}/{1}", PathManager.GetDocumentsPath(), fileName.MD5());
            if (File.Exists(savePath) == false)
            {
                var text = Resources.Load<TextAsset>(string.Format("Statics/{0}", fileName));
                if (text == null)
                    return false;

                s_locale = JSONClass.Parse(text.text) as JSONClass;
            }
            else
            {
                s_locale = JSONNode.LoadFromFile(savePath) as JSONClass;
            }

            return s_locale != null;
        }

        string GetFileName(string url)
        {
            if (url.IsNullOrEmpty())
                return string.Empty;

            // Keeps what follows the last "locale/" and turns dots into underscores; e.g.
            // "a/locale/ja.json" gives "ja_json". Without "locale/", LastIndexOf is -1 and the
            // first 6 characters are removed instead.
            return url.Remove(0, url.LastIndexOf("locale/") + 7).Replace(".", "_");
        }

        /// <summary>
        /// Unlike ChangeUserLocaleTo, this returns the stored URL as is, which may be null or
        /// empty, and gives en for any unknown language.
        /// </summary>
        public string GetUrlForUserSelection(string inLanguage)
        {
            switch (inLanguage)
            {
                case "ko":
                    return ko;
                case "ja":
                    return ja;
                case "zh-Hant":
                    return zh_trad;
                case "th":
                    return th;
                case "en":
                    return en;
                default:
                    return en;
            }
        }

        public string GetUrl()
        {
            // Uses the device language, not the user's saved choice; every Chinese variant,
            // simplified included, maps to zh_trad.
            SystemLanguage language = Application.systemLanguage;
            switch (language)
            {
                case SystemLanguage.Korean:
                    return ko;
                case SystemLanguage.Japanese:
                    return ja;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return zh_trad;
                case SystemLanguage.Thai:
                    return th;
                default:
                    return en;
            }
        }

        /// <summary>
        /// With no table loaded or a key missing from it, the key itself is returned, so
        /// untranslated keys show as their own text; a null key gives an empty string.
        /// </summary>
        public string GetText(string key)
        {
            if (key == null)
                return string.Empty;

            // 캐시 데이터가 없는 경우
            if (s_locale == null)
            {
                return key;
            }
            else
            {
                // 로케일 파일에 키값이 없다고 NULL을 리턴하지 않는다.
                if (s_locale.ContainsKey(key) == false)
                {
                    return key;
                }
                else
                {
                    return s_locale[key];
                }
            }
        }
    }
}
