// Enums shared by the game scripts.
public enum UiMode { UM_WARNING, UM_INTRO, UM_TITLE, UM_MINIMAP, UM_LOBBY, UM_GAME, UM_RESULT }
/// <summary>
/// getText maps none to the English column; the other values are the text column indexes.
/// </summary>
public enum enumLanguage { korean = 0, english = 1, japanese = 2, none = 9999 }
public enum enumIAP { gem30, gem60, gem140, gem480, gem900, gem2000, gem225dc, gem900dc, gem2000dc }
public enum enumSound { dropTicket, getGold, dieMonster, dieUnit, getTicket }
/// <summary>
/// Starts at 1: UseSkill subtracts one for the CCommon.skill slot and adds one for the effect, so
/// ST_METEOR (1) gives enumEffect.meteor (2).
/// </summary>
public enum enumSkillType { ST_METEOR = 1, ST_ICEFIELD, ST_TORNADO }
public enum enumDifficulty { easy, normal, hard }
/// <summary>
/// The order is the index into CCommon.upgrade and into its max-level and price tables.
/// </summary>
public enum enumUpgrade { foodGrow, foodMax, goldGet, baseUp, bowTower }
public enum enumEffect { spear, curse, meteor, icefield, tornado, hit, heal }
/// <summary>
/// CGameMode adds offsets to Clear1World and HireKnight10000, so the order of these groups must
/// match world and unit indexes.
/// </summary>
public enum enumAchievement {
	Clear1World, Clear2World, Clear3World, Clear4World, Clear5World, Clear6World,
	Clear7World, Clear8World, Clear9World, Clear10World, Clear11World, Clear12World,
	HireKnight10000, HireArcher10000, HireDefender10000, HireDealer10000, HireHealer10000,
	HireSpearman10000, HireCannon10000, HireMage10000, KillMonster10000, KillBoss2000, GetStar108
}
public enum enumLeaderboard { highscores }
public enum enumGameCenterLeaderboardTimeSpan { today, week, allTime }
public enum enumGameCenterLeaderboardCollectionType { global, friend }
public enum GetRewardBtnState { Yet, Get, Done }
public enum RewardType { gem, gold }
