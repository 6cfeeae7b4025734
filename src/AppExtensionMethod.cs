/*
 * String helpers for display text: lookup of translated text with format arguments, markup and
 * cleanup, and choice of Korean particles. Locale looks the key up through Statics.Instance.locale
 * when both exist and falls back to the key itself. The other lookup helpers route through Locale,
 * and ConvertPostPosition uses it to fetch each particle.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class AppExtensionMethod
{
	/// <summary>
	/// Lookup table for ConvertPostPosition: a token takes its first listed particle only when the
	/// character before it appears in this string.
	/// </summary>
	public const string postposition = "2459가갸거겨고교구규그기개걔게계과괘궈궤괴귀긔까꺄꺼껴꼬꾜꾸뀨끄끼깨꺠께꼐꽈꽤꿔꿰꾀뀌끠나냐너녀노뇨누뉴느니내냬네녜놔놰눠눼뇌뉘늬다댜더뎌도됴두듀드디대댸데뎨돠돼둬뒈되뒤듸따땨떠>뗘또뚀뚜뜌뜨띠때떄떼뗴똬뙈뚸뛔뙤뛰띄라랴러려로료루류르리래럐레례롸뢔뤄뤠뢰뤼릐마먀머며모묘무뮤므미매먜메몌뫄뫠뭐뭬뫼뮈믜바뱌버벼보뵤부뷰브비배뱨베볘봐봬붜붸뵈뷔븨빠뺘뻐뼈뽀뾰뿌쀼쁘삐빼뺴뻬뼤뽜뽸뿨쀄뾔쀠쁴사샤서셔소쇼수슈스시새섀세셰솨쇄숴쉐쇠쉬싀싸쌰써쎠쏘쑈쑤쓔쓰씨쌔썌쎄쎼쏴쐐쒀쒜쐬쒸씌아야어여오요우유으이애얘에예와왜워웨외위의자쟈저져조죠주쥬즈지재쟤제졔좌좨줘줴죄쥐즤짜쨔쩌쪄쪼쬬쭈쮸쯔찌째쨰쩨쪠쫘쫴쭤쮀쬐쮜쯰차챠처쳐초쵸추츄츠치채챼체쳬촤쵀춰췌최취츼카캬커켜코쿄쿠큐크키캐컈케켸콰쾌쿼퀘쾨퀴킈타탸터텨토툐투튜트티태턔테톄톼퇘퉈퉤퇴튀틔파퍄퍼펴포표푸퓨프피패퍠페폐퐈퐤풔풰푀퓌픠하햐허혀호효후휴흐히해햬헤혜화홰훠훼회휘희";

	public static string Locale(this string o, params object[] opts)
	{
		string localeString = o;

		if (Statics.Instance != null && Statics.Instance.locale != null)
		{
			localeString = Statics.Instance.locale.GetText(o);
		}

		// The looked-up text is used as a format string, so unmatched braces in it make
		// string.Format throw.
		return string.Format(localeString, opts);
	}

	// The same lookup, called on an ELocale value or under other names.
	public static string Locale(this ELocale o, params object[] opts) { return o.ToString().Locale(opts); }
	public static string msg(this ELocale o, params object[] opts) { return o.ToString().Locale(opts); }
	public static string msg(this string o, params object[] opts) { return o.Locale(opts); }
	public static string With(this string o, params object[] args) { return string.Format(o, args); }
	public static void Log(this string o) { AldeLia.SYTARADebug.Log(o); }
	public static System.Collections.Hashtable Hash(this object[] o) { return SYTARACommon.Hash(o); }

	public static string RemoveEmoji(this string inputString)
	{
		// Removes characters in the Other categories (control, format, surrogate, private use,
		// unassigned) and enclosing marks; removing surrogates strips every character outside the
		// Basic Multilingual Plane, which covers most emoji.
		return Regex.Replace(inputString, @"[\p{C}\p{Me}]", string.Empty);
	}


	public static string SetTextColor(this string o, string colorCodeWithoutSharp)
	{
		// Example: "Hi".SetTextColor("FF0000") gives "<color=#FF0000>Hi</color>".
		return string.Format("<color=#{0}>{1}</color>", colorCodeWithoutSharp, o);
	}

	public static string ConvertPostPosition(this string str)
    {
		

        int pIndex = 0;
		// Only the character before the last occurrence decides the particle, but Replace then
		// swaps every occurrence of the token for that one choice.
		pIndex = str.LastIndexOf("[ro_euro]");

        if (pIndex != -1)
        {
            if (postposition.LastIndexOf(str[pIndex - 1]) != -1)
            {
				// Example: in "사과[ro_euro]" the character before the token is '과', which appears
				// in the table, so the KR_RO text is used.
				str = str.Replace("[ro_euro]", "KR_RO".Locale());

            }
            else
            {
				str = str.Replace("[ro_euro]", "KR_EURO".Locale());
            }
        }

		pIndex = str.LastIndexOf("[i_ga]");

        if (pIndex != -1)
        {
            if (postposition.LastIndexOf(str[pIndex - 1]) != -1)
            {
				str = str.Replace("[i_ga]", "KR_GA".Locale());

            }
            else
            {
				str = str.Replace("[i_ga]", "KR_I".Locale());
            }
        }

		pIndex = str.LastIndexOf("[eun_neun]");

        if (pIndex != -1)
        {
            if (postposition.LastIndexOf(str[pIndex - 1]) != -1)
            {
				str = str.Replace("[eun_neun]", "KR_NEUN".Locale());

            }
            else
            {
				str = str.Replace("[eun_neun]", "KR_EUN".Locale());
            }
        }

		pIndex = str.LastIndexOf("[eul_reul]");

        if (pIndex != -1)
        {
            if (postposition.LastIndexOf(str[pIndex - 1]) != -1)
            {
				str = str.Replace("[eul_reul]", "KR_REUL".Locale());

            }
            else
            {
				str = str.Replace("[eul_reul]", "KR_EUL".Locale());
            }
        }

		pIndex = str.LastIndexOf("[wa_gwa]");

        if (pIndex != -1)
        {
            if (postposition.LastIndexOf(str[pIndex - 1]) != -1)
            {
				str = str.Replace("[wa_gwa]", "KR_WA".Locale());

            }
            else
            {
				str = str.Replace("[wa_gwa]", "KR_GWA".Locale());
            }
        }

        return str;
    }
}
