/*
 * Assigns zero-based numbers to languages, giving simplified and traditional Chinese separate
 * values.
 */
namespace Trident
{
	/** @name TRIDENT_LANGUAGE */
	public enum TridentLanguage
	{
		TridentEnglish = 0,
		TridentSpanish = 1,
		TridentJapanese = 2,
		TridentKorean = 3,
		TridentThai = 4,
		TridentChineseSimplified = 5,
		TridentChineseTraditional = 6
	}
}
