/*
 * Gathers achievement identifiers as public string constants, one per named achievement, in a
 * static class with no state or methods.
 */
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Being const, each value is copied into every call site at compile time, so changing one means
/// rebuilding the code that reads it.
/// </summary>
public static class achivement {
		/// <summary>
		/// Field names match those in woc_achieve one for one, while the values here lack its WOC_
		/// prefix.
		/// </summary>
		public const string achievement_easter = "ACHIEVEMENT_ID_EASTER";
		public const string achievement_moscow = "ACHIEVEMENT_ID_MOSCOW";
		public const string achievement_phnom_penh = "ACHIEVEMENT_ID_PHNOM_PENH";
		public const string achievement_london = "ACHIEVEMENT_ID_LONDON";
		public const string achievement_barcelona = "ACHIEVEMENT_ID_BARCELONA";
		public const string achievement_seoul = "ACHIEVEMENT_ID_SEOUL";
		public const string achievement_sydney = "ACHIEVEMENT_ID_SYDNEY";
		public const string achievement_newyork = "ACHIEVEMENT_ID_NEWYORK";
		public const string achievement_athens = "ACHIEVEMENT_ID_ATHENS";
		public const string achievement_istanbul = "ACHIEVEMENT_ID_ISTANBUL";
		public const string achievement_tokyo = "ACHIEVEMENT_ID_TOKYO";
		public const string achievement_las_vegas = "ACHIEVEMENT_ID_LAS_VEGAS";
		public const string achievement_beijing = "ACHIEVEMENT_ID_BEIJING";
		public const string achievement_paris = "ACHIEVEMENT_ID_PARIS";
		public const string achievement_taj_mahal = "ACHIEVEMENT_ID_TAJ_MAHAL";
		public const string achievement_la = "ACHIEVEMENT_ID_LA";
		public const string achievement_roma = "ACHIEVEMENT_ID_ROMA";
		public const string achievement_rio = "ACHIEVEMENT_ID_RIO";
		public const string achievement_cairo = "ACHIEVEMENT_ID_CAIRO";
		public const string achievement_ayutthaya = "ACHIEVEMENT_ID_AYUTTHAYA";
}
