// The game's shared enums (namespace E) and the two global ones, numbered as the tables, saves and CBaseUnit.IntToState use them.
namespace E
{
	public enum GAMESTATE
	{
		READY, TUTORIAL, SKIP, PLAY, PAUSED, JUMP, TIMEOUT, OVER, BOSS_APPEAR, BOSS_DEAD
	}

	public enum UNITSTATE
	{
		IDLE = 0, ATTACK = 1, ATTACK_2 = 2, ATTACK_3 = 3, GUARD = 4, COUNT_ATTACK = 5, DAMAGED = 6, DEAD = 7, TIME_OUT_DEAD = 8,
		SATTACK_1 = 9, SATTACK_2 = 10, SATTACK_3 = 11, PREATTACK = 12, PREATTACK2 = 13, PREATTACK3 = 14, STUN = 15,
		ATTACK_4 = 16, ATTACK_5 = 17, CRITICAL_1 = 18, CRITICAL_2 = 19, JUMPUP = 20, JUMPDOWN = 21, SKIPACTION = 22,
		ATTACK_6 = 23, ATTACK_7 = 24
	}

	public enum DIRECTION
	{
		LEFT, RIGHT
	}

	// Types below _END have a progress slot and a tier queue; the kinds after it are daily-only.
	public enum ACHIEVEMANT
	{
		PLAYCOUNT = 0, KILLCOUNTTOTAL, KILLCOUNTA, KILLCOUNTB, KILLCOUNTC, KILLCOUNTD, GOLDEARN, UPGRADECOUNT,
		GUNUNLOCK, SKILLSHOT, GUARD, JUSTGUARD, ADVIEW, _END, CREDIT, SUPERGUARD, KILLCOUNTE, MAX_ACHIVEMANT
	}

	public enum ACHIEVETYPE
	{
		NORMAL, DAILY
	}

	public enum REWARDTYPE
	{
		GOLD, GUN, COIN, COSTUME, MAX_REWARDTYPE
	}

	public enum STATSTYPE
	{
		ATK = 0, SPD = 1, DEF = 2
	}

	public enum UPGRADETYPE
	{
		NORMAL, SKILL
	}

	public enum SHOP
	{
		STATS, GUN, COSTUME
	}

	public enum UNLOCKTYPE
	{
		GOLD, IAP, PACKAGE, FREE
	}

	// NONE is what a costume row with no known unlockType keeps.
	public enum COSTUMETYPE
	{
		NONE, COIN, IAP, PACKAGE, FREE
	}

	public enum PASSIVETYPE
	{
		DAMAGE, DEFENCE, CIRICALRATE, JUSTGUARD, COUNTERDAMAGE, RELOAD, SPEEDAFTERJUST, FASTSKILLMOTION, CPDOWN, SKILLDMGUP, SHIELD, SPEED
	}

	// Rows of GLManager.saveDataTableList; LV_ATK, LV_SPD, LV_DEF are read as LV_ATK + 0/1/2.
	public enum NORMSAVE
	{
		HIGHSCORE = 0, COIN, LV_ATK, LV_SPD, LV_DEF, WEAPON, BGM, SFX, _END
	}

	// Rows of GLManager.costumeDataTableList; costume i owns row CIGARET + i.
	public enum COSTUMESAVE
	{
		ASHEN = 0, CURCOSTUMEID, CIGARET
	}
}

public enum LC_LANGUAGE
{
	KOREAN, ENGLISH
}

public enum LOCALPUSHTYPE
{
	BeforeMondayWeekResult, MondayWeekResult, DailyCheck, EnergyFull, BeforeThursdayWeekResult, ThursdayWeekResult, FinishCookieOven, FeedBackCookieOven
}
