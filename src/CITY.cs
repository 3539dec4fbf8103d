/// <summary>
/// The cities of csCity's tables.
/// </summary>
public enum CITY
{
	COUNT = 20,
};
