/// <summary>
/// Game-wide enums for search direction, shield-loading length, sort screens, sort keys and
/// byte-sized turn-info kinds, plus a sharing-completion callback; only SearchTargetType is marked
/// Serializable.
/// </summary>
[System.Serializable]
public enum SearchTargetType
{
	Parents = 0,
	Children = 1,
}

/// <summary>
/// Both parameters have defaults, so invoking an instance with no arguments passes false and null.
/// </summary>
public delegate void ShareComplete(bool isSuccess = false, string msg = null);

public enum ShieldLoadingType
{
	Short = 1,
	Long = 2,
}

public enum SortFilteringMode
{
	None = 0,
	HeroList = 1,
	HeroCollection = 2,
	FriendList = 3,
}

public enum SortParameter
{
	None = 0,
	Favorite = 1,
	Level = 2,
	Rarity = 3,
	HeroAttribute = 4,
	Hp = 5,
	Attack = 6,
	Kizuna = 7,
	Combo = 8,
	GetAt = 9,
	Ability = 10,
	HeroGroup = 11,
	HeroNo = 12,
	Speed = 13,
	HeroCategory = 14,
	UserLoginDate = 15,
	UserRank = 16,
	Equipment = 17,
	ReflectAndPierce = 18,
}

public enum TurnInfoType : byte
{
	UPDATE = 0,
	EXECUTE = 1,
	TIMEOUT = 2,
}
