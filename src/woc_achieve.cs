/*
 * Gathers achievement identifiers as string constants under the same field names as achivement,
 * with each value carrying a WOC_ prefix.
 */
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Because every field name matches achivement, code can switch between the two sets by changing
/// only the class name.
/// </summary>
public static class woc_achieve {
		/// <summary>
		/// As const fields, these values are compiled into callers, so editing one means rebuilding
		/// the code that uses it.
		/// </summary>
		public const string achievement_easter = "WOC_ACHIEVEMENT_ID_EASTER";
		public const string achievement_moscow = "WOC_ACHIEVEMENT_ID_MOSCOW";
		public const string achievement_phnom_penh = "WOC_ACHIEVEMENT_ID_PHNOM_PENH";
		public const string achievement_london = "WOC_ACHIEVEMENT_ID_LONDON";
		public const string achievement_barcelona = "WOC_ACHIEVEMENT_ID_BARCELONA";
		public const string achievement_seoul = "WOC_ACHIEVEMENT_ID_SEOUL";
		public const string achievement_sydney = "WOC_ACHIEVEMENT_ID_SYDNEY";
		public const string achievement_newyork = "WOC_ACHIEVEMENT_ID_NEWYORK";
		public const string achievement_athens = "WOC_ACHIEVEMENT_ID_ATHENS";
		public const string achievement_istanbul = "WOC_ACHIEVEMENT_ID_ISTANBUL";
		public const string achievement_tokyo = "WOC_ACHIEVEMENT_ID_TOKYO";
		public const string achievement_las_vegas = "WOC_ACHIEVEMENT_ID_LAS_VEGAS";
		public const string achievement_beijing = "WOC_ACHIEVEMENT_ID_BEIJING";
		public const string achievement_paris = "WOC_ACHIEVEMENT_ID_PARIS";
		public const string achievement_taj_mahal = "WOC_ACHIEVEMENT_ID_TAJ_MAHAL";
		public const string achievement_la = "WOC_ACHIEVEMENT_ID_LA";
		public const string achievement_roma = "WOC_ACHIEVEMENT_ID_ROMA";
		public const string achievement_rio = "WOC_ACHIEVEMENT_ID_RIO";
		public const string achievement_cairo = "WOC_ACHIEVEMENT_ID_CAIRO";
		public const string achievement_ayutthaya = "WOC_ACHIEVEMENT_ID_AYUTTHAYA";
}
