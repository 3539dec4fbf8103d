/*
 * Keeps a fixed list of achievement identifiers as compile-time string constants in one static
 * class, so other code can name an achievement by field instead of repeating the literal.
 */
namespace telmevo
{
  /// <summary>
  /// As const fields, these values are copied into any code that uses them when it compiles, so
  /// changing a string here means rebuilding that code too.
  /// </summary>
  public static class gpgsid
  {
    /// <summary>
    /// Each value is distinct, and each field name is its value's suffix after ACHIEVEMENT_ID_ in
    /// lower case; new entries should keep both rules.
    /// </summary>
    public const string achievement_easter="ACHIEVEMENT_ID_EASTER";
    public const string achievement_moscow="ACHIEVEMENT_ID_MOSCOW";
    public const string achievement_phnom_penh="ACHIEVEMENT_ID_PHNOM_PENH";
    public const string achievement_london="ACHIEVEMENT_ID_LONDON";
    public const string achievement_barcelona="ACHIEVEMENT_ID_BARCELONA";
    public const string achievement_seoul="ACHIEVEMENT_ID_SEOUL";
    public const string achievement_sydney="ACHIEVEMENT_ID_SYDNEY";
    public const string achievement_newyork="ACHIEVEMENT_ID_NEWYORK";
    public const string achievement_athens="ACHIEVEMENT_ID_ATHENS";
    public const string achievement_istanbul="ACHIEVEMENT_ID_ISTANBUL";
    public const string achievement_tokyo="ACHIEVEMENT_ID_TOKYO";
    public const string achievement_las_vegas="ACHIEVEMENT_ID_LAS_VEGAS";
    public const string achievement_beijing="ACHIEVEMENT_ID_BEIJING";
    public const string achievement_paris="ACHIEVEMENT_ID_PARIS";
    public const string achievement_taj_mahal="ACHIEVEMENT_ID_TAJ_MAHAL";
    /// <summary>
    /// Short names such as la still follow that rule, matching the suffix LA exactly.
    /// </summary>
    public const string achievement_la="ACHIEVEMENT_ID_LA";
    public const string achievement_roma="ACHIEVEMENT_ID_ROMA";
    public const string achievement_rio="ACHIEVEMENT_ID_RIO";
    public const string achievement_cairo="ACHIEVEMENT_ID_CAIRO";
    public const string achievement_ayutthaya="ACHIEVEMENT_ID_AYUTTHAYA";
  }
}
