/*
 * Holds the game's shared vocabulary and helpers: enums and constants that mirror server codes,
 * prefab, atlas and UI indices, plus static functions that format numbers and times, build
 * localized task and info texts, price instant completion in gold, walk and rebuild NGUI
 * hierarchies, split codes by their digits and ask the server about kingdom names. One Common
 * component acts as a singleton set up in Awake, which also records the device memory size and
 * caps the frame rate; EnableBtn is the only public helper that runs on that instance. Most
 * helpers read game tables through ScriptManager.sInstance, player state through
 * GameData.sGameData and texts through Localization, so those must be loaded before the helpers
 * are called. Several helpers split codes with integer division and compare them as numeric
 * ranges, so renumbering enum members changes their results.
 */
#define ENABLE_LOG

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Text;
using Boomlagoon.JSON;

public class Common : MonoBehaviour
{
	/// <summary>
	/// Filled from Application.version in Awake, so it stays empty until the first Common wakes.
	/// </summary>
	public static string version = string.Empty;
	/// <summary>
	/// Order matters: LANGUAGE_NUMBER columns follow it, so (int)language + 12 gives the craft-name
	/// column, e.g. EN (2) reads column 14. GetKosLanguage maps the localization code onto these
	/// members.
	/// </summary>
	public enum LANGUAGE
	{
		KR,	// 한국어
		JP,	// 일본어
		EN,	// 영어
		ZH_HANS, // 중국어 간체
		ZH_HANT, // 중국어 번체
	}

	/// <summary>
	/// Picks the layout in ConvertSecToTimeString; both layouts drop the day part when the duration
	/// is under a day.
	/// </summary>
	public enum CONVERT_SEC_TYPE
	{
		TYPE1, // 0d 00:00:00
		TYPE2, // 0d 00:00
	}

	/// <summary>
	/// Values match what GetInvenCode returns; material_event (6) lies above NUM_INVEN_CODE (5), so
	/// it is outside any range bounded by NUM_INVEN_CODE.
	/// </summary>
	public enum INVEN_CODE
	{
		equipment = 1,
		consumable = 2,
		material = 3,
		orb = 4,
		NUM_INVEN_CODE = 5,
		material_event = 6,	// the forge's event-material tab (reads the material inventory)
	}

	public enum CHAT_TYPE
	{
		OTHERS = 0,
		MINE = 1,
		ALLIANCE = 2,
		SYSTEM = 99,
	}

	/// <summary>
	/// Every member has an explicit value, with 44 and 45 unassigned; casting one of those numbers
	/// yields an unnamed enum value rather than an error.
	/// </summary>
	public enum MAIL_MOD
	{
		TOP = 0,
		SHOGUN = 1,
		BATTLE = 2,
		ROYALBOOK = 3,
		RESOURCE = 4,
		ELIMINATED = 5,
		EVENT = 6,
		EVENT_RESULT = 7,
		EVENT_REWARD = 8,
		BANDIT = 9,
		RESOURCE_SUPPORT = 10,
		TROOPS_INFO = 11,
		SANCTUARY = 12,

		SCOUT_POWER_INFO = 13,
		SCOUT_AF_INFO = 14,
		SCOUT_SHOGUN_INFO = 15,
		SCOUT_BURN_EFFECT_INFO = 16,
		SCOUT_VIP_INFO = 17,
		SCOUT_RESOURCE_INFO = 18,
		SCOUT_BUILDING_INFO = 19,
		SCOUT_KINGDOM = 20,

		TILE_OBJECT_RESULT = 21,
		BATTLE2 = 22,
		TROOPS_INFO2 = 23,
		SANCTUARY_RESULT = 24,
		EVENT_TOWER = 25,
		TOWER_RESULT = 26,
		TOWER_REWARD = 27,
		SANCTUARY_EVENT = 28,
		EVENT_EMPEROR = 29,
		RESOURCE_OBJECT = 30,
		COLLECT_RESOURCES = 31,
		COLLECT_MATERIALS = 32,
		COLLECT_TROOPS = 33,
		SUBDUE_REWARD = 34,

		TROOPS_INFO3 = 35,
		SCOUT_BUFF_LIST = 36,
		SCOUT_SF_INFO = 37,
		SCOUT_SANCTUARY = 38,
		SCOUT_SANCTUARY_AF = 39,
		SCOUT_CAMP = 40,
		SCOUT_RESOURCE = 41,
		SCOUT_BATTLE_TOWER = 42,
		BATTLE_SITUATION_REPORT = 43,
		ROYAL_BOOK_REPORT = 46
	}

	/// <summary>
	/// ARCHIVED is 99, not the next number after SYSTEM, so it cannot be reached by counting up
	/// from the other types.
	/// </summary>
	public enum MAIL_TYPE
	{
		NORMAL = 0,
		REPORT = 1,
		SENT = 2,
		SYSTEM = 3,
		ARCHIVED = 99,
	}

	public enum MAIL_STATE
	{
		NORMAL = 0,
		READ = 1,
		DELETED = 99,
	}

	/// <summary>
	/// Implicit members count on from the previous explicit one: BATTLE_REPORT to EVENT_REPORT are
	/// 1 to 4, COLLET_REPORT restarts at 6, and the run after it gives 7, 8 and 9, with
	/// ROYAL_BOOK_REPORT at 10; 5 has no name.
	/// </summary>
	public enum MAIL_SUB_TYPE
	{
		NORMAL = 0,
		BATTLE_REPORT,
		SCOUT_REPORT,
		SUBDUE_REPORT,
		EVENT_REPORT,
		COLLET_REPORT = 6,
		BATTLE_BIGLOSE_REPORT,
		RESOURCE_SUPPORT_REPORT,
		BATTLE_SUPPORT_REPORT,

		ROYAL_BOOK_REPORT
	}

	/// <summary>
	/// Explicit values at 31, 56 and 90 skip 30, 55 and 89, and three aliases share 101, 102 and
	/// 103 with the member just above them. MAX ends up as 109, one past POPUP_INFO. Adding a
	/// member in the middle shifts every implicit value after it, so the trailing number comments
	/// would stop matching.
	/// </summary>
	public enum UI_ID
	{
        GROUND = 0,					// 0
        FARM,						// 1
        CASTLE,						// 2
		POPUP_CHANGE_KINGDOM_NAME,	// 3
		POPUP_ALREADY_WORK,			// 4
		POPUP_NOT_AVAILABLE,		// 5
		POPUP_UPGRADE_ERROR,		// 6
		STORAGE,					// 7
		WALL,						// 8
		WATCHTOWER,					// 9
		HALLOFWAR,					// 10
		MARKET,						// 11
		BANK,						// 12
		PRESET,						// 13
		ACADEMY,					// 14
		MAIL,						// 15
		CHAT,						// 16
		ALLIANCE,					// 17
		POPUP_WT_TROOPS_DETAIL,		// 18
		POPUP_ALLIANCE_LEAVE,		// 19
		POPUP_ALLIANCE_DISMISS,		// 20
		PROFILE,					// 21
		SETTING,					// 22
		POPUP_SCOUT,				// 23
		POPUP_RESOURCE_SUPPORT,		// 24
		QUEST,						// 25
		POPUP_QUEST_INFO,			// 26
		PANEL_ITEM,					// 27
		COLLECTION,					// 28
		NEW_USER,					// 29
		BARRACK = 31,				// 31
		FAVORITE,					// 32
		READY_TO_MARCH,				// 33 
		FORGE,						// 34
		ARMORY,						// 35
		SHOGUN,						// 36
		TREASURE,					// 37
		BATTLE_MONITOR,				// 38
		GOLDSHOP,					// 39
		VIP,						// 40
		RESOURCESHOP,				// 41
		RANKING,					// 42
		ITEM_FOR_USE,				// 43
		PANEL_ITEM_GAIN,			// 44
		PANEL_RALLY,				// 45
		PANEL_LOCK_GROND,			// 46
		POPUP_RESOURCE_OBJ,			// 47
		POPUP_BANDIR_OBJ,			// 48
		POPUP_SANCTUARY_OBJ,		// 49
		PANEL_SANCTUARY,			// 50
		PANEL_EVENT,				// 51
		POPUP_EMPTY_TILE,			// 52
		PANEL_MARCH,				// 53
		POPUP_TROOPS_INFO,			// 54
		POPUP_BOOSTERS_DETAIL = 56,	// 56
		POPUP_TROOPS_DETAIL,		// 57
		POPUP_USER_MANAGE,			// 58
		POPUP_EQUIPMENT_INFO,		// 59
		POPUP_CHANGE_SHOGUN_NAME,	// 60
		PANEL_ALLIANCE_PROFILE,		// 61
		POPUP_CHANGE_PROFILE_COMMENT,	// 62
		POPUP_ALLIANCE_SET_AUTH,		// 63
		POPUP_REWARD_LIST,			// 64
		PANEL_WORLD_MAP,			// 65
		POPUP_BOOSTER_LIST,			// 66
		POPUP_EDIT_QUICK_SOT,		// 67
		POPUP_MY_KINGDOM,			// 68
		POPUP_OTHER_KINGDOM,		// 69
		POPUP_ALLIANCE_KINGDOM,		// 70
		POPUP_CHOOSE_PRESET,		// 71
		POPUP_BOARD_POP,			// 72
		PANEL_INNER_GROUND,			// 73
		POPUP_LEVELUP,				// 74
		SHOGUN_MENU,				// 75
		POPUP_RECONNECT,			// 76
		POPUP_SANCTUARY_TOWER_OBJ,	// 77
		POPUP_NOTICE,				// 78
		PANEL_BUILDCHANGE,			// 79
		PANEL_BURNING,				// 80
		POPUP_MATERIAL_INFO,		// 81
		POPUP_ORB_INFO,				// 82
		POPUP_CONFIRM_ALL_USE,		// 83
		POPUP_SET_TRAP,				// 84
		POPUP_RESOURCE_OBJ_IN_WORK,	// 85
		POPUP_CHANGE_EMPIRE_NAME,	// 86
		POPUP_CAMPING_OBJ,			// 87
		POPUP_WITHDRAW,				// 88
		POPUP_SUPPLY_ITEM = 90,		// 90
		POPUP_SELECT_ALLIANCE_MARK,	// 91
		POPUP_CONFIRM_SELECT_AMOUNT,// 92
		POPUP_SCOUT_TROOPS,			// 93
		POPUP_SCOUT_TRAPS,			// 94
		POPUP_SCOUT_SHOGUN,			// 95
		PANEL_SANCTUARY_TOWER,		// 96
		POPUP_SCOUT_SANCTUARY_TROOPS,	// 97
		POPUP_TROOP_ABILITY_INFO,	//98
		PANEL_HOSPITAL,				// 99,
		POPUP_TRAP_ABILITY_INFO,		//100
		POPUP_CUSTOM_POPUP,			//101
		POPUP_CONFIRM = POPUP_CUSTOM_POPUP,	// 101, the prefab carrying UIPopUpConfirm
		POPUP_ALLIANCE_POPUP1,			//102
		POPUP_TUTORIAL_PANEL2 = POPUP_ALLIANCE_POPUP1,	// 102, UIPopUpAllianceTutorial (OK)
		POPUP_ALLIANCE_POPUP2,			//103
		POPUP_TUTORIAL_PANEL3 = POPUP_ALLIANCE_POPUP2,	// 103, UIPopUpAllianceTutorial (OK/cancel)
		POPUP_ALLIANCE_TUTORIAL,			//104
		PANEL_SERIALCODE_ITEM,			// 105
		POPUP_EVENT_INFORMATION_COLLECT,	//106	
		POPUP_WEEKLY_EVENT_QUEST_REWARDS,	// 107
		POPUP_INFO,					// 108, the prefab carrying UIPopUpInfo

		MAX
	}

	/// <summary>
	/// Members reuse the GAME_OBJECT prefab numbering; four take their value straight from
	/// GAME_OBJECT members and the rest are literal numbers in the same range.
	/// </summary>
	public enum UIITEM_ID
	{
		AlItemBan1 = GAME_OBJECT.ALL_ITEM_BAN_1,
		AlItemBan2 = GAME_OBJECT.ALL_ITEM_BAN_2,
		AlItemBanClear1 = GAME_OBJECT.ALL_ITEM_BAN_CLEAR_1,
		AlItemBanClear2 = GAME_OBJECT.ALL_ITEM_BAN_CLEAR_2,
		AlItemSupport = 56,
		AlItemShop = GAME_OBJECT.ALL_ITEM_SHOP,
		AlItemMessage = 58,
		AlItemShrine = 59,
	}

	/// <summary>
	/// Indices into KOSResources.sKOSResources.gameObjects, as ShowBuildingInfo does with
	/// ITEM_FRAME_INFO. Explicit values leave gaps at 3, 6, 21 to 31, 60 to 69, 108 and 116, and
	/// the trailing comments record the numbers some implicit members reach.
	/// </summary>
	public enum GAME_OBJECT
	{
		CLASS_CARD = 0,
		COUNTRY_CARD,
		SHOGUN_CARD,
		ITEM_PROFILE = 4,
		ITEM_PROFILE_HELP,
		BAR_FRAM_INFO = 7,
		ITEM_FRAME_INFO,
		PANEL_SKILL_ICON,
		PROGRESS_BAR_TASK,
		PANEL_ABLITY,
		PANEL_EQUIPMENT,
		PANEL_ORB_HORLDER,
		PANEL_ORB_DETAIL,
		BAR_REQUIRE_BUILDING,
		BAR_REQUIRE_RESOUCE,
		BAR_UPGRADE_BONUS,
		LABEL_KINGDOM_NAME,
		PANEL_FAVORITE_ITEM,
		PANEL_FAVORITE_ITEM_MAIL,

		ITEM_AF = 32,
		ITEM_CASTLE_DETAIL_INFO,
		ITEM_CASTLE_INFO,
		ITEM_SF,
		ITEM_SF_USED,
		PANEL_ARAM,
		ITEM_CHAT_LOG,
		ITEM_MY_CHAT_LOG,
		PANEL_RESEARCH_ICON,
		ITEM_MAIL,					// 41
		ITEM_SMALL_CHAT_LOG,
		ITEM_ALLIANCE,
		ITEM_ALLIANCE_MEMBER,
		ITEM_ALLIANCE_REQUEST_MEMBER,
		ITEM_ALLIANCE_INVITE,
		ITEM_ALLIANCE_INVITE_REQUST,
		ITEM_ALLIANCE_MEMBER_IN_MARKET,
		ITEM_QUEST,					// 49
		ITEM_COLLECTION,
		ITEM_CHAT_SHOGUN,
		ALL_ITEM_BAN_1,				// 52
		ALL_ITEM_BAN_2,				// 53
		ALL_ITEM_BAN_CLEAR_1,
		ALL_ITEM_BAN_CLEAR_2,
		ALL_ITEM_MESSAGE,
		ALL_ITEM_SHOP,
		ALL_ITEM_SHRINE,
		ALL_SUPPORT,

		ITEM_CHAT_ROOM = 70,
		ITEM_CHAT_SHOGUN_SETTING,
		ITEM_CHAT_INVEN_SLOT,		// 72
		ICON_ALLIANCE_MARK,			// 73
		A_ITEM_GIFT,				// 74
		ITEM_HALL_OF_WAR,			// 75
        ITEM_ENTRY,					// 76,
        BTN_ENTRY,					// 77
        ITEM_EVENT,					// 78
        PANEL_ITEM_WITH_COUNT,		// 79,
        ITEM_NOBLE_TITLE,			// 80
		ITEM_SANCTUARY_APPOINT,		// 81
		ITEM_RANKING,
		ITEM_GUILD_RANKING,			// 83
		ITEM_BOOSTER_DETAIL,
		ITEM_TROOPS_DETAIL,			// 85
		ITEM_TROOPS_SUPPORT,		// 86
		ITEM_TOTAL,

		BTN_RETURN = 88,			// 88
		BTN_EQUIPMENT_SERIES,		// 89

		PANEL_FORGE_EQUIPMENT_2 = 90,
		ITEM_ALLIANCE_MEMBER_FOR_CHANGE_LEADER = 91,
		ITEM_ALLIANCE_MEMBER_FOR_INVITE,
		ITEM_ALLIANCE_MEMBER_FOR_BAN,
		ITEM_ALLIANCE_LIST_FOR_BAN,
		ITEM_PLAYER_FOR_SEARCH,		// 95
		ITEM_EVENT_POINT,
		BTN_MARCH_SLOT,
		ITEM_ALLIANCE_SHOP_ITEM,
		ITEM_ALLIANCE_SHOP_HISTORY,
		BAR_REQUIRE_RESEARCH,		// 100
		ITEM_VIP_INFO,				// 101
		ITEM_BOOSTER,				// 102
		ITEM_TRAP,					// 103
		PANEL_BUILDING_TOP,			// 104
		PANEL_NEED,					// 105
		PANEL_DETAIL,				// 106
		ITEM_EVENT_RULER,			// 107
		PANEL_INVEN_SLOT_2 = 109,	// 109
		ITEM_EQUIPMENT_ABLITY,		// 110
		BAR_REQUIRE_SKILL_POINT,	// 111
		BAR_REQUIRE_SKILL_DATA,		// 112
		BAR_REQUIRE_UNLOCK,			// 113
		ITEM_USER_FOR_BAN,			// 114
		ITEM_CELL_CHAT_BLOCK_LOG,	// 115

		MAX = 117,
	}

	/// <summary>
	/// CENTER is 99, well outside the four compass values 0 to 3.
	/// </summary>
	public enum DIRECTION_CODE
	{
		EAST = 0,
		WEST,
		SOUTH,
		NORTH,
		CENTER = 99
	}

	/// <summary>
	/// Eight-digit codes: inner buildings run from 40100101 to 40100118 and outer ones from
	/// 40100202 to 40100212, with INNER_GROUND and GROUND as the bases just below each run.
	/// isInnerGround and isOuterGround test numeric ranges over these values, so their order is
	/// part of the contract.
	/// </summary>
	public enum BUILDING_CODE
	{
		NULL						= 0,		// no building
		INNER_GROUND				= 40100100,
		//내성
		CASTLE						= 40100101, //성	
		ACADEMY						= 40100102, //학문소
		BANK						= 40100103, //은행
		STORAGE						= 40100104, //창고
		TREASURE_HOUSE				= 40100105, //보물고
		GODDNESS					= 40100106, //수호목
		CAMP						= 40100107, //야영장
		BARRACK_INFANTRY			= 40100108, //보병대
		BARRACK_ARCHERY				= 40100109, //궁병대
		BARRACK_CAVALRY				= 40100110, //기병대
		BARRACK_ASSASSIN			= 40100111, //자객대
		WORKSHOP					= 40100112, //기술소
		WATCHTOWER					= 40100113, //감시탑
		MARKET						= 40100114, //시장
		HALLOFWAR					= 40100115, //전쟁의 전당
		ARMORY						= 40100116, //갑옷소
		WALL						= 40100117, //방벽
		HOSPITAL					= 40100118,
		GROUND						= 40100201,
		//외성
		FARM						= 40100202, //식량창고
		WELL						= 40100203, //물창고
		LUMBERCAMP					= 40100204, //벌목소
		QUARRY						= 40100205, //채석소
		IRONMINE					= 40100206, //철창고
		SILVERMINE					= 40100207, //은창고
		GOLDMINE					= 40100208, //금창고
		PRESET						= 40100209, //진
		LOCK_GROUND1				= 40100210,
		LOCK_GROUND2				= 40100211,
		LOCK_GROUND3				= 40100212,
	}

	/// <summary>
	/// Index into GameData.kingdomData (the enterKingdom reply).
	/// </summary>
	public enum KINGDOM_IDX
	{
		KINGDOM_USER = 1,
	}

	/// <summary>
	/// Index into the kingdom user row kingdomData[KINGDOM_USER].
	/// </summary>
	public enum KINGDOM_USER_IDX
	{
		RESOURCE = 2,
		TOTAL_POWER = 3,
		GOLD = 5,
	}

	/// <summary>
	/// Index into KOSResources gameObjects.
	/// </summary>
	public enum PREFAB_IDX
	{
		CHAT_ITEM = GAME_OBJECT.ITEM_SMALL_CHAT_LOG,
	}

	/// <summary>
	/// Unread chat slots in GameData.mNewChat (slot 2 counts private rooms "p#", slot 3 group rooms "c#").
	/// </summary>
	public enum CHAT_SLOT_TYPE
	{
		COUNT = 4,
	}

	/// <summary>
	/// The top menu type under which the menu does not refresh its task bar (UIMgrTopMenu.GetTopType()).
	/// </summary>
	public static class EMPIRE_TYPE
	{
		public const UIMgrTopMenu.TOP_TYPE KINGDOM_TYPE = UIMgrTopMenu.TOP_TYPE.NO;
	}

	/// <summary>
	/// Tutorial steps compared with UIMgrTutorial.mStep.
	/// </summary>
	public static class TUTORIAL
	{
		public const UIMgrTutorial.STEP INIT_EMPIRE = UIMgrTutorial.STEP.INIT_EMPIRE;
	}

	public enum BATTLE_RESULT
	{
		CRUCIAL_VICTORY = 0,	// 대승리
		CRUCIAL_DEFEAT,			// 대패배
		VICTORY,				// 승리
		DEFEAT,					// 패배
	}

	public enum ALLIANCE_STATE
	{
		PENDING = 0,
		LIVE	= 1,
		DELETED = 2
	}

	public enum ALLIANCE_MEMBER_STATE
	{
		/// <summary>
		/// invalid is -1, below every other state.
		/// </summary>
		invalid	= -1,
		request = 0,
		member	= 1,
		left	= 99
	}

	public enum QUEST_STATE
	{
		ACCEPTED	= 1,
		COMPLETED	= 2,
	}

	public enum REWARD_TYPE
	{
		EVENT = 1,
		BINGO_QUEST,
		GENERAL_QUEST
	}

	/// <summary>
	/// The hundreds digit groups the kinds by name: 1xx kingdom, 2xx sanctuary, 3xx terrain, 4xx
	/// bandit, 5xx resource, 6xx tower, 7xx camping, 8xx desert. lake_6 is 312 and lake_7 is 314,
	/// so 313 has no name.
	/// </summary>
	public enum TILE_TYPE
	{
		empty = 0,
		kingdom = 101,
		sanctuary_1 = 201,
		sanctuary_2 = 202,
		sanctuary_3 = 203,
		sanctuary_safe		= 211,
		sanctuary_restrict	= 212,
		forest_1	= 301,
		lake_1		= 302,
		mountain	= 303,
		forest_2	= 304,
		forest_3	= 305,
		forest_4	= 306,
		forest_5	= 307,
		lake_2		= 308,
		lake_3		= 309,
		lake_4		= 310,
		lake_5		= 311,
		lake_6		= 312,
		lake_7		= 314,
		lake_8		= 315,
		lake_9		= 316,
		bandit_1	= 401,
		bandit_2	= 402,
		bandit_3	= 403,
		resource_1		= 501, //food
		resource_2		= 502, //water
		resource_3		= 503, //wood
		resource_4		= 504, //stone
		resource_5		= 505, //iron
		resource_6		= 506, //silver
		resource_7		= 507, //gold
		sanctuary_tower	= 601,
		camping			= 701,
		desert_1		= 801,
	}

	/// <summary>
	/// Members without a value count on from the one before, so each run depends on its order:
	/// TROOP_HP_1 at 44 runs through CONSUME_ALL at 83, and inserting a member inside such a run
	/// shifts every later code in it. The ANTI_*_SUBDUE runs from 271 to 300 are tested as ranges
	/// by isAntiBanditSubdue, and ConvertAbilityCode returns the *_PRODUCE codes.
	/// </summary>
	public enum ABILITY_CODE
	{
		BOOST_SHOGUN_STAMINA_MAX = 1,
		BOOST_SHOGUN_STAMINA_CONSUMPTION = 3,
		BOOST_SHOGUN_STAMINA_RECOVERY = 4,
		SPEED_UP_BUILDING = 10,
		SPEED_UP_TRAIN_TRAP,
		SPEED_UP_TRAIN_TROOP,
		SPEED_UP_RESEARCH,
		SPEED_UP_CRAFT,
		SPEED_UP_ROYALBOOK_UPGRADE,
		MAX_TRAIN_TROOP,
		NUM_TRAIN_TRAP,
		FOOD_PRODUCE = 23,
		WATER_PRODUCE,
		WOOD_PRODUCE,
		STONE_PRODUCE,
		IRON_PRODUCE,
		SILVER_PRODUCE,
		COLLECT_RESOURCE_SPEED = 30,
		COLLECT_GOLD_SPEED = 32,
		TROOP_CARRY,
		ATTACK_MARCH_SPEED = 34,
		BANDIT_MARCH_SPEED = 35,
		COLLECT_MARCH_SPEED = 36,
		RESOURCE_SUPPORT_SPEED = 37,
		TROOP_SPEED = 38,
		MAX_MARCH_ATTACK_TROOPS_RATE,
		MAX_MARCH_COLLECT_TROOPS_RATE = 41,
		MAX_MARCH_TROOPS_RATE = 43,
		TROOP_HP_1 = 44,
		TROOP_HP_2,
		TROOP_HP_3,
		TROOP_HP_4,
		TROOP_HP,
		TROOP_ATTACK_POWER_1,
		TROOP_ATTACK_POWER_2,
		TROOP_ATTACK_POWER_3,
		TROOP_ATTACK_POWER_4,
		TROOP_ATTACK_POWER,
		TROOP_DEFENCE_POWER_1,
		TROOP_DEFENCE_POWER_2,
		TROOP_DEFENCE_POWER_3,
		TROOP_DEFENCE_POWER_4,
		TROOP_DEFENCE_POWER,
		CONSUME1,
		CONSUME1_1,
		CONSUME1_2,
		CONSUME1_3,
		CONSUME1_4,
		CONSUME1_5,
		CONSUME2,
		CONSUME2_1,
		CONSUME2_2,
		CONSUME2_3,
		CONSUME2_4,
		CONSUME2_5,
		CONSUME3,
		CONSUME3_1,
		CONSUME3_2,
		CONSUME3_3,
		CONSUME3_4,
		CONSUME3_5,
		CONSUME4,
		CONSUME4_1,
		CONSUME4_2,
		CONSUME4_3,
		CONSUME4_4,
		CONSUME4_5,
		CONSUME_ALL,
		TRAP_HP_1 = 92,
		TRAP_HP_2,
		TRAP_HP_3,
		TRAP_HP_4,
		TRAP_HP,
		TRAP_ATTACK_POWER_1,
		TRAP_ATTACK_POWER_2,
		TRAP_ATTACK_POWER_3,
		TRAP_ATTACK_POWER_4,
		TRAP_ATTACK_POWER,
		TRAP_DEFENCE_POWER_1,
		TRAP_DEFENCE_POWER_2,
		TRAP_DEFENCE_POWER_3,
		TRAP_DEFENCE_POWER_4,
		TRAP_DEFENCE_POWER,
		INCREASE_TIME_SF = 111,
		ADD_SHOGUN_EXP = 129,
		POWER = 130,
		MAX_TRAIN_INFANTRY = 132,
		MAX_TRAIN_ARCHERY,
		MAX_TRAIN_CAVALRY,
		MAX_TRAIN_ASSASSIN,
		KINGDOM_SHIELD = 189,
		KINGDOM_FOG,
		KINGDOM_SHIELD_SCOUT,
		VIP_ACTIVE = 196,
		RECOVER_SHOGUN_STAMINA = 197,
		CHANGE_SHOGUN,
		CHANGE_SHOGUN_NAME = 200,
		RESET_SKILL,
		CHANGE_NATION = 203,
		CHANGE_KINGDOM_NAME = 205,
		CHANGE_ALLIANCE_NAME,
		CHNAGE_ALLIANCE_EMBLEM,
		AUTH_CREATE_ALLIANCE,
		MOVE_BUILDING = 210,
		TELEPORT_EMPIRE,
		TELEPORT_EXPERT,
		TELEPORT_RANDOM = 214,
		ADD_VIP_POINT,
		ADD_FOOD,
		ADD_WATER,
		ADD_WOOD,
		ADD_STONE,
		ADD_IRON,
		ADD_SILVER,
		REGEN_ROYALBOOK = 223,
		NUM_BOOKMARK = 224,
		QUEST_BINGO_PRODUCE = 227,
		QUEST_VIP_PRODUCE,
		QUEST_ALLIANCE_PRODUCE,
		EXPAND_MATERIAL_INVENTORY_SLOT = 261,
		EXPAND_EQUIP_INVENTORY_SLOT,
		CALL_SF = 266,
		SUBDUE_ATTACK_POWER = 270,
		ANTI_BANDIT_SUBDUE_1 = 271,
		ANTI_BANDIT_SUBDUE_2,
		ANTI_BANDIT_SUBDUE_3,
		ANTI_BANDIT_SUBDUE_4,
		ANTI_BANDIT_SUBDUE_5,
		ANTI_BANDIT_SUBDUE_6,
		ANTI_BANDIT_SUBDUE_7,
		ANTI_BANDIT_SUBDUE_8,
		ANTI_BANDIT_SUBDUE_9,
		ANTI_BANDIT_SUBDUE_10 = 280,
		ANTI_MOUNTAIN_BANDIT_SUBDUE_1 = 281,
		ANTI_MOUNTAIN_BANDIT_SUBDUE_2,
		ANTI_MOUNTAIN_BANDIT_SUBDUE_3,
		ANTI_MOUNTAIN_BANDIT_SUBDUE_4,
		ANTI_MOUNTAIN_BANDIT_SUBDUE_5,
		ANTI_MOUNTAIN_BANDIT_SUBDUE_6,
		ANTI_MOUNTAIN_BANDIT_SUBDUE_7,
		ANTI_MOUNTAIN_BANDIT_SUBDUE_8,
		ANTI_MOUNTAIN_BANDIT_SUBDUE_9,
		ANTI_MOUNTAIN_BANDIT_SUBDUE_10 = 290,
		ANTI_PIRATES_SUBDUE_1 = 291,
		ANTI_PIRATES_SUBDUE_2,
		ANTI_PIRATES_SUBDUE_3,
		ANTI_PIRATES_SUBDUE_4,
		ANTI_PIRATES_SUBDUE_5,
		ANTI_PIRATES_SUBDUE_6,
		ANTI_PIRATES_SUBDUE_7,
		ANTI_PIRATES_SUBDUE_8,
		ANTI_PIRATES_SUBDUE_9,
		ANTI_PIRATES_SUBDUE_10 = 300,
		SPEED_UP_TRAIN_TROOP_INFANTRY = 319,
		MAX_TRAIN_INFANTRY_BOOST,
		SPEED_UP_TRAIN_TROOP_ARCHERY = 322,
		MAX_TRAIN_CAVALRY_BOOST,
		SPEED_UP_TRAIN_TROOP_CAVALRY = 325,
		MAX_TRAIN_ARCHERY_BOOST,
		SPEED_UP_TRAIN_TROOP_ASSASSIN = 328,
		MAX_TRAIN_ASSASSIN_BOOST,
		NUM_MARCH_SLOT = 334,
		BOOSTER_AF,
		WT_1 = 385,
		WT_2,
		WT_3,
		WT_4,
		WT_5,
		WT_6,
		WT_7,
		WT_8,
		WT_9,
		WT_10 = 394,
		FREE_TIME,
		RESOURCE_SUPPORT_TAX = 397,
		MAX_SUPPORT_CARRY,
		MAX_MARCH_TROOPS = 400,
		MAX_DEF_AF,
		MATERIAL_INVENTORY_SLOT,
		EQUIP_INVENTORY_SLOT = 403,
		RATE_1DAY,
		MIN_DEPOSIT_1DAY,
		MAX_DEPOSIT_1DAY,
		RATE_7DAY,
		MIN_DEPOSIT_7DAY,
		MAX_DEPOSIT_7DAY,
		RATE_14DAY,
		MIN_DEPOSIT_14DAY,
		MAX_DEPOSIT_14DAY,
		RATE_30DAY,
		MIN_DEPOSIT_30DAY,
		MAX_DEPOSIT_30DAY,
		GOLD_PRODUCE = 416,
		SF_POWER = 419,
		MAX_WALL_TROOPS_SUPPORT = 426,
		BATTLE_RESULT = 435,
		MARCH_TIME_REDUCE = 436,
		BURN_EFFECT_1 = 450,
		BURN_EFFECT_2,
		BURN_EFFECT_3,
		BURN_EFFECT_4,
		WT_11 = 454,
		WT_12,
		WT_13,
		WT_14,
		WT_15,
		WT_16,
		WT_17,
		WT_18,
		WT_19,
		WT_20,
		WT_21,
		WT_22,
		WT_23,
		WT_24 = 467,
		WT_29 = 472,
		HOSPITAL_CURE_BEDS = 478,
		HOSPITAL_CURE_SPEED,
		ALLIANCE_SUPPORT_LIMIT = 480 //연맹 영지 최대 지원수
	}

	public enum BARRIERTYPE
	{
		NONE = 0,
		BARRIER_LEVEL1 = 1,
		BARRIER_LEVEL2,
		BARRIER_FOG,
	}

	/// <summary>
	/// Sparse codes; EVENT_TYPE.SANCTUARY repeats the value 30 of sanctuary.
	/// </summary>
	public enum EVENT_CODE
	{
		personal = 1,
		bandit = 2,
		alliance = 5,
		empire = 6,
		timelimit = 7,
		sanctuary = 30,
		tower = 40,
		weekly = 50,
	}

	public enum KINGDOM_STATE
	{
		NORMAL = 0,
		BARRIER,
		FOG,
		SMALL_FIRE,
		BIG_FIRE,
		SMOKE
	}

	public enum FIRE_TYPE
	{
		NONE,
		SMALL_FIRE,
		BIG_FIRE
	}

	public enum BINGO_CATEGORY
	{
		BINGO = 1,
		VIP,
		ALLIANCE,
	}

	public enum ATTACK_TYPE
	{
		KINGDOM_ATTACK,
		KINGDOM_SUPPORT,
		RALLY_START,
		RALLY_JOIN_ATTACK,
		COLLECT,
		SANCTUARY_ATTACK,
		SANCTUARY_RALLY_ATTACK,
		BANDIT_ATTACK,
		CAMPING_OCCUPTY,
		SANCTUARY_SUPPORT,
		TOWER_ATTACK,
		TOWER_SUPPORT,
		SANCTUARY_ATTACK_NORULER,
		TOWER_ATTACK_NORULER,
		RALLY_JOIN_DEFENSE,
		TROOP_ATTACK,
		SUPPORT_WALL,
		SANCTUARY_RALLY_ATTACK_NORULER,
		SANCTUARY_RALLY_JOIN_ATTACK,
		SANCTUARY_RALLY_JOIN_ATTACK_NORULER
	}

	public enum BM_STATE
	{
		NONE,			// 별도 그림 표시되지 않음
		MARCH,			// 재뢰지로 행군중.
		ATTACK,			// 플레이어가 공격자, 공격 대상 유저를 결정하지 않은 상태.
		DEFENCE,		// 플레이어가 방어자, 공격 대상 유저는 양측이 결정한 상태.
		ATTACKING_WIN,	// 공격중인데 이김.
		ATTACKING_LOSE,	// 공격중인데 짐.
		WIN,			// 플레이어가 방어자일 떄 이김.
		LOSE,			// 플레이어가 방어자일때 짐.
	}

	/// <summary>
	/// Matches the outer slots of POSITION_CODE: twelve OUTER_GROUND slots plus nine LOCK_GROUND
	/// slots, 21 in all.
	/// </summary>
	public static int MAX_OUTER_BUILDING = 21;	// 외성 건물
	public static int MAX_INNER_BUILDING = 17;  // 내성 건물

	/// <summary>
	/// Set by the first Common to wake; GetInstance returns it, and it is null until then.
	/// </summary>
	public static Common sCommon = null; 

	public Common() { }

	public enum CHAT_ROOM_MEMBER_STATE
	{
		OWNER = 1,
		MANAGER = 2,
		MEMBER = 3,
		NO_CHAT = 4,
		NO_VIEW = 5,
	}

	public enum CHAT_SYSTEM_CATEGORY
	{
		JOIN_USER = 1,
		EXIT_USER,
		BLOCK_USER_ROOM,
		BLOCK_USER_PRIVATE,
		UNBLOCK_USER_PRIVATE,
	}

	/// <summary>
	/// Plain data holder for one chat line, with no behaviour of its own.
	/// </summary>
	public class CHAT_LOG_DATA
	{
		public string		roomID;
		public string		name;	
		public string		chat;	
		public int			shogunCode;
		public CHAT_TYPE	chatType;
		public string		lang;
		public string		originChat;
		public long			kingdomID;
		public long			diffTime;
		public int			chatID;
	}



	/// <summary>
	/// Applied to Application.targetFrameRate in Awake.
	/// </summary>
	private const int TARGET_FRAME_RATE	= 30;

	public const string ITEM_STATE_LOCKED = "item_locked";

	public enum ITEM_STATE
	{
		UNEQUIPPED	= 1,
		EQUIPPED	= 2
	}

	public const int DUMMY_KINGDOMID = 999999;
	public const int DUMMY_KINGDOM_POWER = 1130;
	public const int DUMMY_KINGDOM_SHOGUN_CODE = 61;

	public const int MAP_WIDTH = 600;	// kingdom map width
	public const int MAP_HEIGHT = 800;	// kingdom map height
	public const int MAP_SECTION_SIZE = 20; // map section size
	public const int MAP_MARGIN = 15;

	public const int c_max_stream_size = 5;

	//서버와 약속한 코드
	public enum EVENT_STATE
	{
		WAIT = 1,
		LIVE = 2,
		/// <summary>
		/// PROGRESS is an alias of LIVE, so both names compare equal and a switch cannot list both
		/// as separate cases.
		/// </summary>
		PROGRESS = LIVE,
		FINISHED = 99,
	}

	/// <summary>
	/// The kind of an event row's [1] (the event codes of EVENT_CODE).
	/// </summary>
	public enum EVENT_TYPE
	{
		SANCTUARY = 30,
	}

	/// <summary>
	/// READY_TO_MARCH modes (its mParam) beside the literal ones (0 attack, 1 troops support, 2 rally,
	/// 4 collect, 6/17 sanctuary rally, 15 attack a march).
	/// </summary>
	public enum MARCH_MODE
	{
		MARCH_MODE_JOIN_ATTACK = 5,
		MARCH_MODE_OCCUPY = 7,
		MARCH_MODE_RESERVE = 8,
	}

	/// <summary>
	/// READY_TO_MARCH mode for attacking the march in GameData.mTargetMarchID (as the literal 15).
	/// </summary>
	public enum SQUAD_TYPE
	{
		OCCUPY = 15,
	}

	/// <summary>
	/// What ITEM_FOR_USE speeds up (its mParam, an ability code).
	/// </summary>
	public enum ITEM_TARGET
	{
		ITEM_TARGET_MARCH = ABILITY_CODE.MARCH_TIME_REDUCE,
	}

	public enum MARCH_TYPE
	{
		MARCH_TYPE_ATTACK = 1,
		MARCH_TYPE_SCOUT = 2,
		MARCH_TYPE_RESOURCE_SUPPORT = 3,
		MARCH_TYPE_TROOPS_SUPPORT = 4,
		MARCH_TYPE_RALLY = 5,
		MARCH_TYPE_CAMPING = 6,
		MARCH_TYPE_BANDIT = 7,
		MARCH_TYPE_COLLECT = 8,
	}

	public enum MARCH_STATE
	{
		MARCH_TO_TARGET = 1,
		WORK = 2,
		MARCH_TO_HOME = 3,
		MARCH_TO_RALLY = 4,
		RALLY = 5,
		RALLY_TO_TARGET_LEADER = 6,
		RALLY_TO_TARGET = 7,
		FINISH = 99,
	}

	public enum MARCH_RETURN_REASON
	{
		CANCEL = 0, 
		TELEPORT = 1,
		FRIEND = 2,
		EVENT = 3,
	}

	public enum RALLY_STATE
	{
		READY_TO_RALLY = 0, 
		MARCH_TO_TARGET = 1,
		FINISH = 99,
	}

        /// <summary>
        /// Base codes ending in 00; GetTrapType strips a concrete trap code's last two digits to
        /// land on one of these.
        /// </summary>
        public enum TRAP_TYPE
	{
		ANTI_INFANTRY	= 50200100,
		ANTI_ARCHERY	= 50200200,
		ANTI_CAVALRY	= 50200300,
		ANTI_ASSASSIN	= 50200400,
	}

	/// <summary>
	/// Each class has a base ending in 00 and tiers T1 to T5 at base + 1 to base + 5, e.g.
	/// ARCHERY_T3 is 50100203. GetTroopType, GetTroopLevel and GetTroopTier split codes by this
	/// layout, and the task converters switch on the base codes as worker codes.
	/// </summary>
	public enum TROOP_TYPE
	{
		INFANTRY	= 50100100,
		INFANTRY_T1, 
		INFANTRY_T2, 
		INFANTRY_T3, 
		INFANTRY_T4, 
		INFANTRY_T5,
		ARCHERY		= 50100200,
		ARCHERY_T1, 
		ARCHERY_T2, 
		ARCHERY_T3, 
		ARCHERY_T4, 
		ARCHERY_T5,
		CAVALRY		= 50100300,
		CAVALRY_T1, 
		CAVALRY_T2, 
		CAVALRY_T3, 
		CAVALRY_T4, 
		CAVALRY_T5,
		ASSASSIN	= 50100400,
		ASSASSIN_T1, 
		ASSASSIN_T2, 
		ASSASSIN_T3, 
		ASSASSIN_T4, 
		ASSASSIN_T5
	}

	public enum WEEKLY_EVENT_TYPE
	{
		QUEST = 1,
		COLLECT = 2
	}

	public enum SITE_CODE
	{
		NONE = 0,
		GUEST = 1,
		EMAIL = 2,
	}

	public enum ITEM_CODE
	{
		GOLD						= 10100009,
		SKILL_POINT					= 10100013,
		ROYALBOOK					= 10100014,
		CHANGE_NATION				= 10101083,
		CHANGE_KINGDOM_NAME			= 10101085,
		CHANGE_SHOGUN_NAME			= 10101080,
		CHANGE_SHOGUN				= 10101078,
		CHANGE_SHOGUN_FACE			= 10101079,
		TELEPORT_EMPIRE				= 10101091,
		TELEPORT_EXPERT				= 10101092,
		TELEPORT_RANDOM				= 10101094,
		EXPAND_MATERIAL_INVENTORY_SLOT	= 10101193,
		EXPAND_EQUIP_INVENTORY_SLOT		= 10101194,
		ADD_SHOGUN_EXP					= 10101071,
		RECOVER_SHOGUN_STAMINA			= 10101072,
		AUTH_CREATE_ALLIANCE			= 10101088,
		CHANGE_ALLIANCE_NAME			= 10101086,
		CHNAGE_ALLIANCE_EMBLEM			= 10101087,
		MOVE_BUILDING					= 10101090,
		RESET_SKILL						= 10101081,
		CALL_SF							= 10101198,
		REGEN_ROYALBOOK					= 10101155,
	}

	public enum ITEM_ICON_ID
	{
		GOLD_TESTAMENT	= 10101157, //금서
		ADVANCED_BUILD	= 10101158, //신속건설책
		BOOKMARK        = 10101156, //책갈피
	}

	public enum EQUIP_SLOT
	{
		WEAPON = 0,
		SHIELD,
		HELM,
		ARMOR, 
		LEG,
		ACCESSORY,
		WEATHERED = 97,
		EVENT = 98,
		NONE = 99,
	}

	// Forge: codes the forge passes (ability code of the speed-up items; the slot-expansion item).
	public enum CONSUMABLE
	{
		ACCELERATER_JOB_10 = ABILITY_CODE.SPEED_UP_BUILDING,
		EXPAND_SEAL = ITEM_CODE.EXPAND_MATERIAL_INVENTORY_SLOT,
	}

	// Kind of an event craft row (its [1]).
	public enum CRAFT_COL_KEY
	{
		COMPOSE_ITEM = 1,
	}

	// Columns of the per-language names in an event craft row, in LANGUAGE order.
	public enum LANGUAGE_NUMBER
	{
		Weekly_Event_CraftName_KOR = 12,
		Weekly_Event_CraftName_JPN,
		Weekly_Event_CraftName_ENG,
		Weekly_Event_CraftName_SCH,
		Weekly_Event_CraftName_TCH,
	}

	// Equipment grades are 1-based; four of one grade compose into one of the next.
	public enum EQUIP_GRADE
	{
		NORMAL = 1,
		RARE = 4,
	}

	public enum VIP_LEVEL
	{
		LV5 = 5,
	}

	public enum ROYALBOOK_STATE
	{
		LIVE = 0,
		STOLEN,
		BURNNED,
	}

	public enum SF_STATE
	{
		LOCKED = 0,
		EMPTY = 1,
		ACTIVE = 2,
	}

	public enum BUFF_TYPE
	{
		BUFF = 1,
		DEBUFF = 2
	}

	/// <summary>
	/// DAY_7, DAY_14 and DAY_30 are 2, 3 and 4, positions in order rather than day counts.
	/// </summary>
	public enum DEPOSIT_TYPE
	{
		DAY_1 = 1,
		DAY_7,
		DAY_14,
		DAY_30,
	}

	public enum PAID_TYPE
	{
		NONE,
		UNDER_15,
		UNDER_20,
		OVER_20,
	}

	/// <summary>
	/// GetGoldPackageBannerName maps each member to a banner sprite; a value not listed there falls
	/// back to the green banner.
	/// </summary>
	public enum PACKAGE_TYPE
	{
		NONE = 0,
		RESOURCE,
		INTERNAL_AFFAIRS,
		WAR_MARCH,
		TRESURE,
		MATERIAL,
		EVENT,
		OTHER = 99
	}

	public enum CDN_ADDRESS
	{
		LOCAL = 0,
		DEVELOP,
		RELEASE
	}

	/// <summary>
	/// IsAppsFlyer compares Network.sNetwork.host with RELEASE.
	/// </summary>
	public enum GS_ADDRESS
	{
		LOCAL = 0,
		TEMP_0,
		TEMP_1,
		TEMP_2,
		TEMP_3,
		SELSAZA_DEV,
		QA,
		DMI_DEV,
		RELEASE_BACK,
		RELEASE
	}

	public enum STEAL_ROYALBOOK_STATE
	{
		SHIPPING = 0,
		STEAL,
		BURN,
		FREE,
		BACK,
		REGEN,
	}

	/// <summary>
	/// Slot codes of the kingdom grounds: inner slots 101 to 116, outer slots 201 to 212, then
	/// three lock grounds of three slots each, LOCK_GROUND1_1 at 213 through LOCK_GROUND3_3 at 221.
	/// The isLockGround overloads for positions test these as ranges.
	/// </summary>
	public enum POSITION_CODE
	{
		INNER_GROUND		= 100,
        INNER_GROUND1		= 101,
		INNER_GROUND2,
		INNER_GROUND3,
		INNER_GROUND4,
		INNER_GROUND5,
		INNER_GROUND6,
		INNER_GROUND7,
		INNER_GROUND8,
		INNER_GROUND9,
		INNER_GROUND10,
		INNER_GROUND11,
		INNER_GROUND12,
		INNER_GROUND13,
		INNER_GROUND14,
		INNER_GROUND15,
		INNER_GROUND16,
		OUTER_GROUND		= 200,
        OUTER_GROUND1		= 201,
		OUTER_GROUND2,
		OUTER_GROUND3,
		OUTER_GROUND4,
		OUTER_GROUND5,
		OUTER_GROUND6,
		OUTER_GROUND7,
		OUTER_GROUND8,
		OUTER_GROUND9,
		OUTER_GROUND10,
		OUTER_GROUND11,
		OUTER_GROUND12,
		LOCK_GROUND1_1,
		LOCK_GROUND1_2,
		LOCK_GROUND1_3,
		LOCK_GROUND2_1,
		LOCK_GROUND2_2,
		LOCK_GROUND2_3,
		LOCK_GROUND3_1,
		LOCK_GROUND3_2,
		LOCK_GROUND3_3,
    }

	/// <summary>
	/// Resource order passed to GameData.sGameData.GetResource; GetCostForResource maps each member
	/// to its ADD_* ability code.
	/// </summary>
	public enum RES_IDX
	{
		FOOD = 0,
		WATER,
		WOOD,
		STONE,
		IRON,
		SILVER,
	}

	public enum RESEARCH_CODE
	{
		BANDITS = 30103005,
		MOUNTAIN_BANDITS,
		PIRATES_BANDITS,
	}

	/// <summary>
	/// Besides shogun classes, the Show*Info formatters compare ability Type values against these
	/// numbers to choose how a reward is printed.
	/// </summary>
	public enum CLASS_CODE
	{
		INFANTRY = 1,
		ARCHERY = 2,
		CAVALRY = 3,
		ASSASSIN = 4
	}

	public enum DEVICE_TYPE
	{
		Unity = 0,
        iOS,
        Android,
	}

	public static List<Sprite> mSprite = new List<Sprite>();

	/// <summary>
	/// Device RAM in megabytes from SystemInfo.systemMemorySize, set in Awake; until then it is 0,
	/// which isLowMemoryDevice reports as low memory.
	/// </summary>
	public static int SYSTEM_MEMORY_SIZE;

	public readonly static int CBT_BUILD_MAX_LEVEL = 20;

	public readonly static int MIN_PASSWORD_LENGTH = 5;

	/// <summary>
	/// Default before any language is chosen; GetKosLanguage derives a LANGUAGE from
	/// Localization.language.
	/// </summary>
	public static Common.LANGUAGE kos_language = Common.LANGUAGE.JP;

	public static string pushRegistrationID = string.Empty;
	public static string adsRegistrationID	= string.Empty;

	public const string c_kos_site_code		= "kos_cbt_site_code_1";
	public const string c_kos_site_uid		= "kos_cbt_site_uid_1";
	public const string c_kos_site_passwd	= "kos_cbt_site_passwd_1";

	/// <summary>
	/// The second set of key names is the first set with a _tmp suffix.
	/// </summary>
	public const string c_kos_site_code2	= "kos_cbt_site_code_1_tmp";
	public const string c_kos_site_uid2		= "kos_cbt_site_uid_1_tmp";
	public const string c_kos_site_passwd2	= "kos_cbt_site_passwd_1_tmp";	

	public const string c_kos_language		= "c_kos_cbt_language_1";
	public const string c_kos_asset_bundle	= "c_kos_asset_bundle_1";
	public const string c_kos_trans			= "c_kos_cbt_trans_1";
	public const string c_kos_quick_slot	= "c_kos_cbt_quick_slot_1";

	public const string c_kos_tutorial			= "kos_cbt_site_tutorial_1";

	/// <summary>
	/// Kingdom names: ASCII letters, digits and the symbols &amp; % . _ - # + * only, 3 to 13
	/// characters, the same bounds IsLimitOverKingdomName checks.
	/// </summary>
	public const string c_kos_text_validation_kingdom_name		= @"^[a-zA-Z\d\&%._\-#\+\*]+$";
	public const int c_kos_text_min_kingdom_name				= 3;
	public const int c_kos_text_max_kingdom_name				= 13;

	/// <summary>
	/// Shogun names: ASCII letters and digits only, 3 to 12 characters.
	/// </summary>
	public const string c_kos_text_validation_shogun_name		= @"^[a-zA-Z\d]+$";
	public const int c_kos_text_min_shogun_name					= 3;
	public const int c_kos_text_max_shogun_name					= 12;

	/// <summary>
	/// Alliance codes share the kingdom-name character set but allow only 3 to 5 characters.
	/// </summary>
	public const string c_kos_text_validation_alliance_code	= @"^[a-zA-Z\d\&%._\-#\+\*]+$";
	public const int c_kos_text_min_alliance_code				= 3;
	public const int c_kos_text_max_alliance_code				= 5;

	/// <summary>
	/// Besides ASCII letters, digits and the same symbols, this accepts the Hangul Jamo,
	/// compatibility Jamo, extended Jamo and syllable blocks, CJK punctuation, Hiragana, Katakana,
	/// halfwidth and fullwidth forms, CJK ideographs, two star signs, the arrows U+2190 to U+2195
	/// and U+203B.
	/// </summary>
	public const string c_kos_text_validation_alliance_name	= @"^[a-zA-Z\u1100-\u11FF\u3130-\u318F\uA960-\uA97F\uAC00-\uD7AF\u3000-\u303F\u3040-\u309F\u30A0-\u30FF\uFF00-\uFFEF\u4E00-\u9FAF\u2605-\u2606\u2190-\u2195\u203B\d\&%._\-#\+\*]+$";
	public const int c_kos_text_min_alliance_name				= 5;
	public const int c_kos_text_max_alliance_name				= 12;

	/// <summary>
	/// Same character set as alliance names, with a length range of 0 to 18.
	/// </summary>
	public const string c_kos_text_validation_comment			= @"^[a-zA-Z\u1100-\u11FF\u3130-\u318F\uA960-\uA97F\uAC00-\uD7AF\u3000-\u303F\u3040-\u309F\u30A0-\u30FF\uFF00-\uFFEF\u4E00-\u9FAF\u2605-\u2606\u2190-\u2195\u203B\d\&%._\-#\+\*]+$";
	public const int c_kos_text_min_comment						= 0;
	public const int c_kos_text_max_comment						= 18;

	public const string PP_KEY_HELPSHIFT_ID = "pp_key_helpshift_id";

	/// <summary>
	/// ConvertStrJson writes this marker in place of each backslash and ConvertJsonStr turns it
	/// back into one, so any text that already contains these four letters comes back with a
	/// backslash in their place.
	/// </summary>
	public const string BackSlashReplace	= "BKLS";

	public static string textDigest			= "kos_text_digest";
	public static string specDigest			= "kos_spec_digest";

	public static string[] nationCodes = {"jp","us","ca","kr", "af", "al", "dz", "ad", "ao", "ag", "ar", "am", "au", "at", "az", "bs", "bh", "bd", "bb", "by", "be", "bz", "bj", "bt", "bo", "ba", "bw", "br", "bf", "bi", "kh", "cm", "cv", "cf", "td", "cl", "cn", "km", "bn", "bg", "ci", "hr", "cu", "cz", "cd", "tl", "dk", "dj", "dm", "do", "ec", "eg", "sv", "gq", "er", "ee", "et", "fj", "fi", "fr", "ga", "gm", "ge", "de", "gh", "gr", "gd", "gt", "gn", "gw", "gy", "ht", "hn", "hk", "hu", "is", "in", "id", "ir", "iq", "ie", "il", "it", "jm", "jo", "kz", "ke", "ls", "ki", "xk", "kw", "kg", "la", "lv", "lb", "lr", "mo", "mg", "mw", "my", "mv", "ml", "mt", "ly", "li", "lt", "lu", "mk", "mh", "mr", "mu", "mx", "fm", "md", "mc", "mn", "me", "ma", "mz", "mm", "na", "nr", "np", "nl", "nz", "ni", "ne", "ng", "no", "pk", "pw", "pa", "pg", "py", "pe", "ph", "pl", "pt", "pr", "qa", "ro", "ru", "cr", "cg", "cy", "rw", "kn", "lc", "vc", "ws", "sm", "st", "sa", "sn", "rs", "sc", "sl", "sg", "sk", "si", "sb", "so", "za", "es", "lk", "sd", "om", "sr", "sz", "se", "ch", "sy", "tw", "tj", "tz", "th", "tg", "to", "tt", "tn", "tr", "tm", "tv", "ug", "ua", "ae", "gb", "uy", "uz", "vu", "ve", "vn", "ye", "zm", "zw"};

	/// <summary>
	/// Base names without extension, the form ReadScriptFile takes; it adds .json only when reading
	/// from persistent storage.
	/// </summary>
	public static List<string> scriptFiles = new List<string> (){		
		"db_skill",
		"db_equipment",
		"db_ability",
		"db_orb",
		"db_building_data",
		"db_unit_data",
		"db_research",
		"db_bingo_quest",
		"db_quest",
		"db_quest_normal",
		"db_shogun",
		"db_special_force",
		"db_item",
		"db_material",
		"db_resource",
		"db_bandit",
		"db_bandit_attack_reward",
		"db_bandit_clear_reward",
		"build_level_Struct",
		"db_event_point_1",
		"db_event_point_2",
		"db_event_point_3",
		"db_event_point_4",
		"db_event_point_5",
		"db_event_point_6",
		"db_event_point_7",
		"db_event_reward_1_1",
		"db_event_reward_1_2",
		"db_event_reward_2_1",
		"db_event_reward_2_2",
		"db_event_reward_5_1",
		"db_event_reward_5_2",
		"db_event_reward_6_1",
		"db_event_reward_6_2",
		"db_event_reward_7_1",
		"db_event_reward_7_2",
		"db_titles",
		"db_series",
		"db_alliance_shop",
		"db_vip",
		"db_shogun_abil",
		"db_bandit_401",
		"db_bandit_402",
		"db_bandit_403",
		"db_royalbook",
		"db_event_reward_4_1",
		"db_event_reward_4_2",
		"db_gold_package",
		"db_item_package",
		"db_alliance_gift",
		"db_alliance_level",
		"db_bingo_reward",
		"db_vip_login",
		"db_stealbook",
		"db_sanctuary",
		"db_burnbook",
		"db_event_item_trade",
		"db_system_gift",
		"db_flags",
	};

	//아틀라스 이름 (UI에 추가시 아래에 추가)
	public static Dictionary<KOSResources.UI_ATLAS, string> atlasNameMap = new Dictionary<KOSResources.UI_ATLAS, string>() {
		{KOSResources.UI_ATLAS.AT_RESEARCH,"at_research"},
		{KOSResources.UI_ATLAS.AT_RESEARCH_2,"at_research"},
		{KOSResources.UI_ATLAS.AT_TROOPS_1,"at_troops_1"},
		{KOSResources.UI_ATLAS.AT_TROOPS_2,"at_troops_2"},
		{KOSResources.UI_ATLAS.AT_COMPACT_UI,"at_CompactUI"},
		{KOSResources.UI_ATLAS.AT_COMPACT_UI_2,"at_CompactUI2"},
		{KOSResources.UI_ATLAS.AT_COMPACT_UI_3,"at_CompactUI3"},
		{KOSResources.UI_ATLAS.AT_QUEST,"at_quest"},
		{KOSResources.UI_ATLAS.AT_QUEST_ALPHABET,"at_quest_alphabet"},
		{KOSResources.UI_ATLAS.AT_COMPACT_UI_NO_ALPHA,"at_CompactUI_noAlpha"},
		{KOSResources.UI_ATLAS.AT_EQUIPMENT,"at_equipment"},
		{KOSResources.UI_ATLAS.AT_MATERIAL,"at_material"},
		{KOSResources.UI_ATLAS.AT_RESEARCH_1,"at_research_1"},
		{KOSResources.UI_ATLAS.AT_TRAP,"at_trap"},
		{KOSResources.UI_ATLAS.AT_GOLD_SHOP,"at_GoldShop"},
		{KOSResources.UI_ATLAS.AT_ORB,"at_orb"},
		{KOSResources.UI_ATLAS.AT_ALLIANCE_MARK,"at_alliance_mark"},
		{KOSResources.UI_ATLAS.AT_ITEMS,"at_items"},
		{KOSResources.UI_ATLAS.AT_SHOGUN,"at_shogun"},
		{KOSResources.UI_ATLAS.AT_ERROR_UI,"at_ErrorUI"},
		{KOSResources.UI_ATLAS.AT_COMPACT_SANCTUARY,"at_CompactSanctuary"},
	};

	/// <summary>
	/// Returns the asset name registered in atlasNameMap, or an empty string for an atlas id
	/// without an entry; AT_RESEARCH and AT_RESEARCH_2 resolve to the same name.
	/// </summary>
	public static string GetAtlasName(KOSResources.UI_ATLAS id)
	{
		if( atlasNameMap.ContainsKey(id) )
			return atlasNameMap[id];
		
		return string.Empty;
	}
	/// <summary>
	/// Returns the instance set in Awake, or null before the first Common wakes.
	/// </summary>
	public static Common GetInstance()
	{
		return sCommon;
	}

	public static bool isLocalData { get; set;}
	public static bool isRelease { get; set; }
	public static bool isGameMaster { get; set; }

	public static bool isCbt = false;
	public static bool isCBT()
	{
		return isCbt;
	}

	public static bool isBtlMonitor { get; set; }

	#region unity system

	void Update()
	{
	}

	void Awake()
	{
		// Set before the singleton check, so a duplicate also writes it, with the same value.
		version = Application.version;

		// Keeps a single Common: a later copy destroys its own GameObject and returns before
		// touching the shared state below.
		if (sCommon)
		{
			Destroy(gameObject); 
			return;
		}

		sCommon = this;

		// In megabytes; isLowMemoryDevice treats 1024 or less as low.
		SYSTEM_MEMORY_SIZE = SystemInfo.systemMemorySize;

		// Caps rendering at TARGET_FRAME_RATE, 30 frames per second.
		Application.targetFrameRate = TARGET_FRAME_RATE;
	}
	#endregion

	/// <summary>
	/// Looks only among the direct children of parent, or along a slash-separated path of names;
	/// returns null when parent is null or nothing matches.
	/// </summary>
	public static GameObject FindChildObject(GameObject parent, string childName)
	{
		if (parent == null)
		{
			return null;
		}

		Transform childT = parent.transform.FindChild(childName);
		if (childT == null)
		{
			return null;
		}

		return childT.gameObject;
	}
	
	/// <summary>
	/// Walks one name per level, each a direct child of the previous match, e.g. (panel, "Top",
	/// "Label") finds panel/Top/Label. The first missing step returns null, and an empty name list
	/// returns parent itself.
	/// </summary>
	public static GameObject FindChildObject(GameObject parent, params string[] childName)
	{
		if (parent == null)
		{
			return null;
		}
		
		Transform childT = parent.transform;
		
		for (int i = 0; i < childName.Length; i++)
		{
			string name = childName[i];
			
			Transform nextT = childT.FindChild(name);
			
			if (nextT == null)
			{
				return null;
			}
			
			childT = nextT;
		}
		
		return childT.gameObject;
	}

	/// <summary>
	/// Direct children only, in transform order; go must not be null.
	/// </summary>
	public static List<GameObject> GetChildren(GameObject go)
	{
		List<GameObject> children = new List<GameObject>();
		foreach (Transform tr in go.transform)
		{
			children.Add(tr.gameObject);
		}
		
		return children;
	}

	/// <summary>
	/// Depth-first, pre-order search of target and its descendants for the first transform with
	/// this name. root is skipped even when its own name matches, so a search never returns the
	/// node it started from.
	/// </summary>
	static Transform FindTransformDontRoot(Transform root, Transform target, string name)
	{
		if (target == null)
		{
			return null;
		}
		
		if (target.name == name && root != target)
		{
			return target;
		}

		for (int i = 0; i < target.childCount; i++)
		{
			Transform ret = FindTransformDontRoot(root, target.GetChild(i), name);

			if (ret != null)
			{
				return ret;
			}
		}

		return null;
	}

	/// <summary>
	/// Resolves names one after another: each is first tried as a direct child of the current node
	/// and only if that fails searched anywhere below it. Example: FindTransform(t, "UITable")
	/// returns a direct child named UITable if there is one, else the first descendant with that
	/// name. Each match becomes the start for the next name, and a failed step returns null at
	/// once.
	/// </summary>
	public static Transform FindTransform(Transform target, params string[] name)
	{
		for (int i = 0; i < name.Length; i++)
		{
			Transform childT = target.FindChild(name[i]);
			
			if (childT != null)
			{
				target = childT;
			}
			else
			{
				// The current node is passed as root, so a name equal to the node's own name still
				// searches deeper instead of matching itself.
				target = FindTransformDontRoot(target, target, name[i]);
				if (target == null)
				{
					break;
				}
			}
		}

		return target;
	}

	/// <summary>
	/// Starts at the parent, so child itself is never returned even if its name matches.
	/// </summary>
	public static Transform FindParent(Transform child, string name)
	{
		if (child == null)
		{
			return null;
		}

		Transform tr = child;

		// The parent is checked after each step up, so once the root's parent turns out to be null
		// the loop ends and null is returned.
		while (tr != null)
		{
			tr = tr.parent;
			if (tr && tr.name == name)
			{
				return tr;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Also starts at the parent of child, so child's own component is not considered.
	/// </summary>
	public static T FindParent<T>(Transform child) where T : UnityEngine.Component
	{
		if (child == null)
		{
			return null;
		}
		
		Transform tr = child;
		
		while (tr != null)
		{
			tr = tr.parent;
			
			// tr becomes null once past the root, so GetComponent is only called on real parents.
			T script = tr ? tr.GetComponent<T>() : null;
			
			if (tr && script != null)
			{
				return script;
			}
		}
		
		return null;
	}

	//http post 를 위해 사용하는 첨자들은 unity에서 지원 안함
	public static string ConvertJsonStr(string inStr)
	{
		// Undoes JSON escapes: carriage-return escapes are dropped, the n, f, b, t, quote and
		// slash escapes become their characters, and BackSlashReplace becomes a backslash. The
		// doubled forms with two backslashes before r or n are replaced before the single ones;
		// the other order would leave a stray backslash behind. The marker is restored last so a
		// restored backslash is never read as the start of another escape.
		inStr = inStr.Replace("\\\\r", string.Empty).Replace("\\r", string.Empty);
		inStr = inStr.Replace("\\\\n", "\n").Replace("\\n", "\n");
		inStr = inStr.Replace("\\f", "\f");
		inStr = inStr.Replace("\\b", "\b");
		inStr = inStr.Replace("\\t", "\t");
		inStr = inStr.Replace("\\\"", "\"");
		inStr = inStr.Replace("\\/", "/");
		inStr = inStr.Replace(BackSlashReplace, "\\");

		return inStr;
	}

	/// <summary>
	/// Inverse of ConvertJsonStr for text sent out: backslashes become BackSlashReplace first, so
	/// the escape backslashes added afterwards are not replaced again; then quotes, control
	/// characters and slashes get JSON escapes. Example: text with a real backslash between a and b
	/// becomes aBKLSb, and a line break becomes a backslash followed by n. Carriage returns do not
	/// survive a round trip, because ConvertJsonStr drops their escapes.
	/// </summary>
	public static string ConvertStrJson(string content)
	{
		content = content.Replace("\\", BackSlashReplace);
		content = content.Replace("\"", "\\\"");
		content = content.Replace("\r", "\\r");
		content = content.Replace("\n", "\\n");
		content = content.Replace("\f", "\\f");
		content = content.Replace("\b", "\\b");
		content = content.Replace("\t", "\\t");
		content = content.Replace("/", "\\/");

		return content;
	}

	public static string ToLiteral(string input)
	{
		return JsonUtility.ToJson(input);
	}

	/// <summary>
	/// Two decimals, except that zero prints as a bare 0; the plus prefix includes a space.
	/// Example: 12.5 gives "+ 12.50%", 0 gives "+ 0%", and (3, false, false) gives "3.00".
	/// </summary>
	public static string ConvertRateNumber(double rate, bool addPercent = true, bool addPlus = true)
	{
		string convRate;

		if (rate == 0)
		{
			convRate = "0";
		}
		else
		{
			convRate = string.Format("{0:0.00}", rate);
		}

		if (addPlus)
		{
			convRate = "+ " + convRate;
		}

		if (addPercent)
		{
			convRate += "%";
		}

		return convRate;
	}

	/// <summary>
	/// The #,# format prints nothing for zero, so zero returns "0" up front; otherwise 1234567
	/// gives 1,234,567 with the current culture's group separator.
	/// </summary>
	public static string ConvertCommaNumber(long value)
	{
		if (value == 0)
		{
			return "0";
		}

		return value.ToString("#,#");
	}

	/// <summary>
	/// Keeps up to two decimals and drops trailing zeros: 1234.5 gives 1,234.5 and 2.0 gives 2.
	/// </summary>
	public static string ConvertCommaNumber(double value)
	{
		if (value == 0)
		{
			return "0";
		}
		
		return value.ToString("#,0.##");
	}

	/// <summary>
	/// Abbreviates with K, M, B, T, P or E and two truncated decimals. Each branch divides by a
	/// hundredth of its unit to get the two decimal digits, prints none when they are 00 and pads a
	/// leading zero below 10. Example: 1,234,567 is 123 hundredths of a million, 123 mod 100 = 23,
	/// so 1.23M; 1,050,000 gives 1.05M, 2,000,000 gives 2M, and 1,239,999 still gives 1.23M because
	/// nothing is rounded. Values under 1000, negatives included, print in full.
	/// </summary>
	public static string ConvertResource(long res)
	{
		if (res >= 1000000000000000000) // <E>
		{
			if (( (res / 10000000000000000) % 100 ) == 0)
			{
				return ((int) (res / 1000000000000000000)) + "E";
			}
			else if (((res / 10000000000000000) % 100) < 10)
			{
				return ((int)(res / 1000000000000000000)) + ".0" + ((int)(res / 10000000000000000) % 100) + "E";
			}
			else
			{
				return ((int)(res / 1000000000000000000)) + "." + ((int)(res / 10000000000000000) % 100) + "E";
			}
		}
		else if (res >= 1000000000000000) // <P>
		{
			if (((res / 10000000000000) % 100) == 0)
			{
				return ((int)(res / 1000000000000000)) + "P";
			}
			else if (((res / 10000000000000) % 100) < 10)
			{
				return ((int)(res / 1000000000000000)) + ".0" + ((int)(res / 10000000000000) % 100) + "P";
			}
			else
			{
				return ((int)(res / 1000000000000000)) + "." + ((int)(res / 10000000000000) % 100) + "P";
			}
		}
		else if (res >= 1000000000000) // <T>
		{
			if (((res / 10000000000) % 100) == 0)
			{
				return ((int)(res / 1000000000000)) + "T";
			}
			else if (((res / 10000000000) % 100) < 10)
			{
				return ((int)(res / 1000000000000)) + ".0" + ((int)(res / 10000000000) % 100) + "T";
			}
			else
			{
				return ((int)(res / 1000000000000)) + "." + ((int)(res / 10000000000) % 100) + "T";
			}
		}
		else if (res >= 1000000000) // <B>
		{
			if (((res / 10000000) % 100) == 0)
			{
				return ((int)(res / 1000000000)) + "B";
			}
			else if (((res / 10000000) % 100) < 10)
			{
				return ((int)(res / 1000000000)) + ".0" + ((int)(res / 10000000) % 100) + "B";
			}
			else
			{
				return ((int)(res / 1000000000)) + "." + ((int)(res / 10000000) % 100) + "B";
			}
		}
		else if (res >= 1000000) // <M>
		{
			if (((res / 10000) % 100) == 0)
			{
				return ((int)(res / 1000000)) + "M";
			}
			else if (((res / 10000) % 100) < 10)
			{
				return ((int)(res / 1000000)) + ".0" + ((int)(res / 10000) % 100) + "M";
			}
			else
			{
				return ((int)(res / 1000000)) + "." + ((int)(res / 10000) % 100) + "M";
			}
		}
		else if (res >= 1000) // <K>
		{
			if (((res / 10) % 100) == 0)
			{
				return ((int)(res / 1000)) + "K";
			}
			else if (((res / 10) % 100) < 10)
			{
				return ((int)(res / 1000)) + ".0" + ((int)(res / 10) % 100) + "K";
			}
			else
			{
				return ((int)(res / 1000)) + "." + ((int)(res / 10) % 100) + "K";
			}
		}
		else
		{
			return res.ToString();
		}
	}

	/// <summary>
	/// lTime counts minutes: the thresholds are a year (525600), 30 days (43200), a day (1440) and
	/// an hour (60). The chosen step puts the whole units, from integer division, into the {1} slot
	/// of a localized text. Example: 3000 minutes is over 1440, so 3000 / 1440 = 2 fills key 1017.
	/// A value equal to a threshold drops to the next smaller unit, so exactly 60 shows as 60 in
	/// the last text.
	/// </summary>
	public static string ConvertLastVisitString(long lTime)
	{
		if (lTime > 525600) //! 365일 이후 접속
		{
			string retVal = Localization.Get("1015");
			retVal = retVal.Replace("{1}", Mathf.FloorToInt(lTime / 525600).ToString ());
			return retVal;
		}
		else if (lTime > 43200) //! 30일 이후 접속
		{
			string retVal = Localization.Get("1016");
			retVal = retVal.Replace("{1}", Mathf.FloorToInt(lTime / 43200).ToString ());
			return retVal;
		}
		else if (lTime > 1440) //! 1일 이후 접속
		{
			string retVal = Localization.Get("1017");
			retVal = retVal.Replace("{1}", Mathf.FloorToInt(lTime / 1440).ToString ());
			return retVal;
		}
		else if (lTime > 60) //! 1시간 이후 접속
		{
			string retVal = Localization.Get("1018");
			retVal = retVal.Replace("{1}", Mathf.FloorToInt(lTime / 60).ToString ());
			return retVal;
		}
		else
		{
			string retVal = Localization.Get("1019");
			retVal = retVal.Replace("{1}", lTime.ToString ());
			return retVal;
		}
	}

	/// <summary>
	/// Splits seconds into days, hours, minutes and seconds and zero-pads all but the days.
	/// Example: 90061 is 1 day, 1 hour, 1 minute and 1 second, giving "1d 01:01:01", or "1d 01:01"
	/// with TYPE2. Under a day both types give hh:mm:ss, and negative input is clamped to
	/// "00:00:00".
	/// </summary>
	public static string ConvertSecToTimeString(long lTime, CONVERT_SEC_TYPE type = CONVERT_SEC_TYPE.TYPE1)
	{
		if (lTime < 0)
		{
			lTime = 0;
		}
		
		// Hours and minutes subtract the larger units already counted instead of using modulo;
		// either way they hold the remainder within the day and the hour.
		int		day			= (int)(lTime / (24 * 3600));
		int 	hour 		= (int)((lTime / 3600)) - (day * 24);
		int 	minute 		= (int)((lTime / 60)) - hour * 60 - day * 24 * 60;
		int 	second 		= (int)(lTime % 60);
		
		string	dayString	= string.Empty;
		string	hourString	= string.Empty;
		string	minString	= string.Empty;
		string	secString	= string.Empty;
		
		// Both day branches produce the same unpadded text, so days are never zero-padded.
		if (day >= 10)
		{
			dayString	= day.ToString();
		}
		else if (day > 0)
		{
			dayString = day.ToString();
		}
		else
		{
			dayString	= string.Empty;
		}
		
		if (hour >= 10)
		{
			hourString	= hour.ToString();
		}
		else
		{
			hourString	= "0" + hour.ToString();
		}
		
		if (minute >= 10)
		{
			minString	= minute.ToString();
		}
		else
		{
			minString	= "0" + minute.ToString();
		}
		
		if (second >= 10)
		{
			secString	= second.ToString();
		}
		else
		{
			secString	= "0" + second.ToString();
		}

		if (day == 0)
		{
			return hourString + ":" + minString + ":" + secString;
		}
		else if (type == CONVERT_SEC_TYPE.TYPE2 && day > 0)
		{
			return dayString + "d" + " " + hourString + ":" + minString;
		}
		else
		{
			return dayString + "d" + " " + hourString + ":" + minString + ":" + secString;
		}	
	}

	/// <summary>
	/// Maps a resource building to its production ability; any other building falls back to
	/// FOOD_PRODUCE, so the result alone does not tell a farm from a non-resource building.
	/// </summary>
	public static ABILITY_CODE ConvertAbilityCode(BUILDING_CODE	buildingCode)
	{
		ABILITY_CODE	retVal	= ABILITY_CODE.FOOD_PRODUCE;
		
		switch(buildingCode)
		{
		case BUILDING_CODE.FARM:
			retVal = ABILITY_CODE.FOOD_PRODUCE;
			break;
		case BUILDING_CODE.WELL:
			retVal = ABILITY_CODE.WATER_PRODUCE;
			break;
		case BUILDING_CODE.LUMBERCAMP:
			retVal = ABILITY_CODE.WOOD_PRODUCE;
			break;
		case BUILDING_CODE.QUARRY:
			retVal = ABILITY_CODE.STONE_PRODUCE;
			break;
		case BUILDING_CODE.IRONMINE:
			retVal = ABILITY_CODE.IRON_PRODUCE;
			break;
		case BUILDING_CODE.SILVERMINE:
			retVal = ABILITY_CODE.SILVER_PRODUCE;
			break;
		case BUILDING_CODE.GOLDMINE:
			retVal = ABILITY_CODE.GOLD_PRODUCE;
			break;
		}
		
		return retVal;
	}
	
	#region 텍스트 출력용 함수

	/// <summary>
	/// Plain text, not localized: (3, 120, 45) gives "E:3 X:120 Y:45".
	/// </summary>
	public static string ConvertLocation(int empireCode, int x, int y)
	{
		return "E:" + empireCode + " X:" + x + " Y:" + y;
	}

	/// <summary>
	/// Fills the {1} and {2} slots of localized text 3912 with the two names.
	/// </summary>
	public static string ConvertBattleSupportReport(string name1, string name2)
	{
		string retVal = Localization.Get("3912");
		retVal = retVal.Replace("{1}", name1);
		retVal = retVal.Replace("{2}", name2);

		return retVal;
	}

	/// <summary>
	/// Name_code is read as a number here, unlike the string read in ConvertTrapNameKey; the task
	/// converters turn it into a string before the lookup.
	/// </summary>
	public static int ConvertTroopNameKey(int troopCode)
	{
		var unit = ScriptManager.sInstance.GetUnit(troopCode);
		return unit["Name_code"].Int;
	}

	public static string ConvertTrapNameKey(int trapCode)
	{
		var unit = ScriptManager.sInstance.GetUnit(trapCode);
		return unit["Name_code"].Str;
	}

	/// <summary>
	/// Always reads the level-1 row of the research.
	/// </summary>
	public static string ConvertResearchNameKey(int researchCode)
	{
		JSONObject 	researchData = ScriptManager.sInstance.GetResearch(researchCode, 1);
		return researchData["Name_Code"].Str;
	}

	/// <summary>
	/// Always reads the level-1 row of the building.
	/// </summary>
	public static string ConvertBuildingNameKey(int buildingCode)
	{
		JSONObject 	buildingData = ScriptManager.sInstance.GetBuilding(buildingCode, 1);
		return buildingData["Name_code"].Str;
	}

	public static string ConvertEquipmentNameKey(int equipmentCode, int level = 1)
	{
		JSONObject 	equipmentData = ScriptManager.sInstance.GetEquipment(equipmentCode, level);
		return equipmentData["Name_code"].Str;
	}

	/// <summary>
	/// Resource buildings map to fixed icon names and the preset to its own picture; the listed
	/// inner buildings and lock grounds use icon_ plus their code. Every other code, including
	/// NULL, GODDNESS, CAMP and both ground bases, gets icon_40100201.
	/// </summary>
	public static string GetBuildingSpriteName(int buildingCode)
	{
		BUILDING_CODE code = (BUILDING_CODE)buildingCode;

		switch(code)
		{		
		case BUILDING_CODE.FARM:
			return "icon_40100202";
		case BUILDING_CODE.WELL:
			return "icon_40100203";
		case BUILDING_CODE.LUMBERCAMP:
			return "icon_40100204";
		case BUILDING_CODE.QUARRY:
			return "icon_40100205";
		case BUILDING_CODE.IRONMINE:
			return "icon_40100206";
		case BUILDING_CODE.SILVERMINE:
			return "icon_40100207";
		case BUILDING_CODE.GOLDMINE:
			return "icon_40100208";
		case BUILDING_CODE.PRESET:            
			return "pic427000_2";
		case BUILDING_CODE.CASTLE:
		case BUILDING_CODE.ACADEMY:
		case BUILDING_CODE.BANK:
		case BUILDING_CODE.STORAGE:
		case BUILDING_CODE.TREASURE_HOUSE:
		case BUILDING_CODE.BARRACK_INFANTRY:
		case BUILDING_CODE.BARRACK_ARCHERY:
		case BUILDING_CODE.BARRACK_CAVALRY:
		case BUILDING_CODE.BARRACK_ASSASSIN:
		case BUILDING_CODE.WORKSHOP:
		case BUILDING_CODE.WATCHTOWER:
		case BUILDING_CODE.MARKET:
		case BUILDING_CODE.HALLOFWAR:
		case BUILDING_CODE.ARMORY:
		case BUILDING_CODE.WALL:
		case BUILDING_CODE.HOSPITAL:
		case BUILDING_CODE.LOCK_GROUND1:
		case BUILDING_CODE.LOCK_GROUND2:
		case BUILDING_CODE.LOCK_GROUND3:
			return "icon_" + buildingCode;
		default:
			return "icon_40100201";
		}		
	}

	/// <summary>
	/// Appends an icon variant number to the base sprite name. Most buildings take it from
	/// ScriptManager's GetBuildStruct for the previous level, floored at 1, so levels 1 and 2 both
	/// ask for 1. The hospital uses fixed steps instead: levels 1 to 4 give 1, 5 to 9 give 3, 10 to
	/// 19 give 5 and 20 to 29 give 7, so a level-12 hospital gives icon_40100118_5.
	/// </summary>
	public static string GetBuildingIconName(int buildingCode, int buildingLevel)
	{
		string assetName	= GetBuildingSpriteName(buildingCode);

		int	iconNumber	= 0;

		if (buildingCode == (int)BUILDING_CODE.HOSPITAL)
		{
			if (1 <= buildingLevel && buildingLevel < 5)
			{
				iconNumber = 1;
			}
			else if (5 <= buildingLevel && buildingLevel < 10)
			{
				iconNumber = 3;
			}
			else if (10 <= buildingLevel && buildingLevel < 20)
			{
				iconNumber = 5;
			}
			else if (20 <= buildingLevel && buildingLevel < 30)
			{
				iconNumber = 7;
			}
			else if (buildingLevel <= 30)
			{
				iconNumber = 9;
			}
		}
		else
		{
			iconNumber					= ScriptManager.sInstance.GetBuildStruct(Mathf.Max(1, buildingLevel - 1));
		}

		return assetName + "_" + iconNumber;
	}

	/// <summary>
	/// Only a string of the form $$key$$ is localized: the key is the text between the markers, and
	/// array entries fill {1}, {2} and so on in order. An entry that is itself $$key$$ is localized
	/// before it is inserted, and null entries are skipped, leaving their slot as is. Example:
	/// "$$abc$$" with ["x", "$$def$$"] gives the text of abc with {1} = x and {2} = the text of
	/// def. Any other string comes back unchanged.
	/// </summary>
	public static string ConvertLocal(string str, JSONArray arr)
	{
		string retVal = str;
		
		if (str.IndexOf("$$") == 0 && str.LastIndexOf("$$") == (str.Length - 2))
		{
			string localKey = str.Substring(2, str.Length - 4);
			string local = Localization.Get(localKey);
			
			if (arr.Length > 0)
			{
				for (int i = 0; i < arr.Length; i++)
				{
					string value = arr[i].Str;
					
					if (value == null)
					{
						continue;
					}
					
					if (value.IndexOf("$$") == 0 && value.LastIndexOf("$$") == (value.Length - 2))
					{
						string localValueKey = value.Substring(2, value.Length - 4);
						value = Localization.Get(localValueKey);
					}
					
					local = local.Replace("{" + (i + 1) + "}", value);
				}
			}
			
			retVal = local;
		}

		return retVal;
	}

	/// <summary>
	/// Returns the language codes GetKosLanguage understands; generic Chinese counts as Simplified,
	/// and every unlisted system language falls back to English.
	/// </summary>
	public static string GetDefaultLanguage()
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Korean:
			return "ko";
		case SystemLanguage.Japanese:
			return "ja";
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
			return "zh-Hans";
		case SystemLanguage.ChineseTraditional:
			return "zh-Hant";
		case SystemLanguage.English:
			return "en";
		default:
			return "en";
		}
	}

	#endregion

	#region Object Sort & Managing Method

	/// <summary>
	/// For each object, finds a node named UITable (a direct child first, then any descendant) and
	/// repositions its UITable component; objects without one are skipped.
	/// </summary>
	public static void UpdateTable(params GameObject[] go)
	{
		foreach (GameObject tObject in go)
		{
			Transform tableTransform = FindTransform(tObject.transform, "UITable");
			if (tableTransform != null)
			{
				UITable table = tableTransform.gameObject.GetComponent<UITable>();

				if (table != null)
				{
					table.Reposition();
				}
			}
		}
	}

	/// <summary>
	/// Only flags the table's scroll view to reset its position the next time it is enabled;
	/// nothing moves now.
	/// </summary>
	public static void UpdateTableScrollview(params GameObject[] go)
	{
		foreach (GameObject tObject in go)
		{
			Transform tableTransform = FindTransform(tObject.transform, "UITable");
			if (tableTransform != null)
			{
				UITable table = tableTransform.gameObject.GetComponent<UITable>();
				
				if (table != null)
				{
					if(table.Panel != null)
					{
						UIScrollView scrollView = table.Panel.GetComponent<UIScrollView>();
						scrollView.afterOnEnableResetPosition = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Reparents the children under the table with worldPositionStays false, so they keep their
	/// local values; the table is not repositioned, which is left to UpdateTable. Nothing happens
	/// when go has no UITable.
	/// </summary>
	public static void AddTableChild(GameObject go, params GameObject[] child)
	{
		Transform tableTransform = FindTransform(go.transform, "UITable");
		if (tableTransform != null)
		{
			UITable table = tableTransform.gameObject.GetComponent<UITable>();
			
			if (table != null)
			{
				for (int i = 0; i < child.Length; i++)
				{
					child[i].transform.SetParent(table.transform, false);
				}
			}
		}
	}

	/// <summary>
	/// Destroys every child of each object's UITable node.
	/// </summary>
	public static void DeleteTableChild(params GameObject[] go)
	{
		foreach (GameObject tObject in go)
		{
			Transform tableTransform = FindTransform(tObject.transform, "UITable");
			NGUITools.DestroyChildren(tableTransform);
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so enumerating the transform while destroying
	/// is fine, but the children still count as present until then.
	/// </summary>
	public static void DeleteAllChildren(GameObject go)
	{
		foreach (Transform child in go.transform)
		{
			GameObject.Destroy (child.gameObject);
		}
	}

	/// <summary>
	/// Uses only the first UIGrid and the first UIScrollView below each object, inactive ones
	/// included. The grid is enabled before Reposition, and the scroll view is reset after it so it
	/// measures the new layout.
	/// </summary>
	public static void UpdateGrid(params GameObject[] go)
	{
		foreach (GameObject tObject in go)
		{
			UIGrid[] tempUIGrid = tObject.GetComponentsInChildren<UIGrid>(true);
			if (tempUIGrid.Length > 0)
			{
				tempUIGrid[0].enabled = true;
				tempUIGrid[0].Reposition();
			}
			
			UIScrollView[] tempUIScrollView = tObject.GetComponentsInChildren<UIScrollView>(true);
			if (tempUIScrollView.Length > 0)
				tempUIScrollView[0].ResetPosition();
		}
	}

	/// <summary>
	/// Parents each child under the first UIGrid found, inactive ones included; the grid is not
	/// repositioned here.
	/// </summary>
	public static void AddGridChild(GameObject go, params GameObject[] child)
	{
		UIGrid[] tempUIGrid = go.GetComponentsInChildren<UIGrid>(true);
		if (tempUIGrid.Length > 0)
		{
			for (int i = 0; i < child.Length; i++)
			{
				child[i].transform.SetParent(tempUIGrid[0].transform, false);
			}
		}
	}
	
	public static void DeleteGridChild(params GameObject[] go)
	{
		foreach (GameObject tObject in go)
		{
			UIGrid[] tempUIGrid = tObject.GetComponentsInChildren<UIGrid>(true);

			if (tempUIGrid.Length > 0)
			{
				List<Transform> tempChildList = tempUIGrid[0].GetChildList();
				for (int i = 0; i < tempChildList.Count; i++)
				{
					// Unparenting and removing from the grid come before Destroy because Destroy
					// only takes effect at frame end; otherwise the grid would still list and lay
					// out the dying children during this frame.
					tempChildList[i].gameObject.transform.SetParent(null);
					tempUIGrid[0].RemoveChild(tempChildList[i]);
					UnityEngine.Object.Destroy(tempChildList[i].gameObject);
				}
			}
		}
	}

	/// <summary>
	/// Requests repositioning of the first UIReuseGrid with NotRestrict false and resets the first
	/// scroll view. UpdateReuseGridNotReset sets NotRestrict true and leaves the scroll position
	/// alone.
	/// </summary>
	public static void UpdateReuseGrid(params GameObject[] go)
	{
		foreach (GameObject tObject in go)
		{
			UIReuseGrid[] tempUIReuseGrid = tObject.GetComponentsInChildren<UIReuseGrid>(true);
			if (tempUIReuseGrid.Length > 0)
			{
				tempUIReuseGrid[0].repositionNow = true;
				tempUIReuseGrid[0].NotRestrict = false;
			}
			
			UIReuseScrollView[] tempUIScrollView = tObject.GetComponentsInChildren<UIReuseScrollView>(true);
			if (tempUIScrollView.Length > 0)
				tempUIScrollView[0].ResetPosition();
		}
	}

	public static void UpdateReuseGridNotReset(params GameObject[] go)
	{
		
		foreach (GameObject tObject in go)
		{
			UIReuseGrid[] tempUIReuseGrid = tObject.GetComponentsInChildren<UIReuseGrid>(true);
			if (tempUIReuseGrid.Length > 0)
			{
				tempUIReuseGrid[0].repositionNow = true;
				tempUIReuseGrid[0].NotRestrict = true;
			}
		}
	}
	
	//맨뒤에 아이템을 추가한다.(데이터는 제대로 인식, 재조정은 개발자가 스스로 해줘야 한다.)
	public static void AddReuseGridChild(GameObject go, params IReuseCellData[] child)
	{
		UIReuseGrid[] tempUIReuseGrid = go.GetComponentsInChildren<UIReuseGrid>(true);
		if (tempUIReuseGrid.Length > 0)
		{
			for (int i = 0; i < child.Length; i++)
			{
				tempUIReuseGrid[0].AddItem(child[i]);
			}
		}
	}

	public static void InsertReuseGridChild(GameObject go, int index, params IReuseCellData[] child)
	{
		UIReuseGrid[] tempUIReuseGrid = go.GetComponentsInChildren<UIReuseGrid>(true);
		if (tempUIReuseGrid.Length > 0)
		{
			for (int i = 0; i < child.Length; i++)
			{
				tempUIReuseGrid[0].InsertItem(index, child[i]);
			}
		}
	}
	
	//자식을 모두 지운다.
	public static void DeleteReuseGridChild(params GameObject[] go)
	{
		foreach (GameObject tObject in go)
		{
			UIReuseGrid[] tempUIReuseGrid = tObject.GetComponentsInChildren<UIReuseGrid>(true);
			if (tempUIReuseGrid.Length > 0)
			{
				tempUIReuseGrid[0].ClearItem();
			}
		}
	}

	//notresetgrid
	public static void DeleteReuseNotresetGridChild(params GameObject[] go)
	{
		// Differs from DeleteReuseGridChild only in passing false to ClearItem.
		foreach (GameObject tObject in go)
		{
			UIReuseGrid[] tempUIReuseGrid = tObject.GetComponentsInChildren<UIReuseGrid>(true);
			if (tempUIReuseGrid.Length > 0)
			{
				tempUIReuseGrid[0].ClearItem(false);
			}
		}
	}
	
	//데이터 추가 후 리스트를 만든다.
	public static void InitReuseGridData(UIReuseGrid.Func func, params GameObject[] go)
	{
		foreach (GameObject tObject in go)
		{
			UIReuseGrid[] tempUIReuseGrid = tObject.GetComponentsInChildren<UIReuseGrid>(true);
			if (tempUIReuseGrid.Length > 0)
			{
				tempUIReuseGrid[0].InitData(func);
			}
		}
	}

	// 버튼을 껏다 켰다 해준다.
	public void EnableBtn(GameObject go, bool isActive)
	{
		// An instance method because this MonoBehaviour hosts the coroutine; static code reaches
		// it through GetInstance().
		StartCoroutine(DoEnableBtn(go, isActive));
	}

	/// <summary>
	/// Sets the collider at once, waits one frame, then deactivates and reactivates the object so
	/// its components run OnDisable and OnEnable again. The object is checked again after the wait
	/// because it may have been destroyed in the meantime.
	/// </summary>
	IEnumerator DoEnableBtn(GameObject go, bool isActive)
	{
		if (go)
		{
			go.transform.GetComponent<Collider>().enabled = isActive;
		}
		
		yield return null;

		if (go)
		{
			go.SetActive(false);
			go.SetActive(true);
		}
	}
	#endregion

	/// <summary>
	/// base_mapping is indexed by level directly, so level must be a valid index into it.
	/// </summary>
	public static string GetBaseAsset(int level)
	{
		return "base_" + KOSResources.sKOSResources.base_mapping[level];
	}

	/// <summary>
	/// Takes the digits above the last five: 60112345 / 100000 = 601 gives equipment, 602 gives
	/// material and 603 gives orb; every other prefix counts as consumable.
	/// </summary>
	public static INVEN_CODE GetInvenCode(int itemCode)
	{
		int type = Mathf.FloorToInt(itemCode / 100000);

		if(type == 601)
			return INVEN_CODE.equipment;
		else if(type == 602)
			return INVEN_CODE.material;
		else if(type == 603)
			return INVEN_CODE.orb;
		else
			return INVEN_CODE.consumable;
	}

	/// <summary>
	/// workerCode picks the text: a building code, a troop type base code, 1000,
	/// Const.WORKER_CODE.CRAFT_EQUIPMENT (2000) or WORKER_CODE.PMASTER_1 (5000). For 1000, value is a
	/// position code looked up in dicGrounds, and the text shows the next level, BuildingLevel + 1.
	/// Missing grounds, PMASTER_1 and unknown codes return an empty string.
	/// </summary>
	public static string ConvertTaskToString(int workerCode, int jobCode, long value)
	{
		string 	retVal		= string.Empty;

		switch (workerCode)
		{
		case (int)BUILDING_CODE.WALL:
			{
				retVal = Localization.Get(ConvertTrapNameKey(jobCode)) + " " + ConvertCommaNumber(value) + " " + Localization.Get("539");
			}
			break;
		case (int)BUILDING_CODE.TREASURE_HOUSE:
			{
				// For the treasure house, jobCode carries the level shown, not value.
				retVal = Localization.Get("30")
					+ " Lv." + jobCode + " " + Localization.Get("293");
			}
			break;
		case (int)BUILDING_CODE.ACADEMY:
			{
				// For research, value is the level shown.
				retVal = Localization.Get(ConvertResearchNameKey(jobCode) )
					+ " Lv." + value + " " + Localization.Get("373");
			}
			break;
		case (int)TROOP_TYPE.INFANTRY:
		case (int)TROOP_TYPE.ARCHERY:
		case (int)TROOP_TYPE.CAVALRY:
		case (int)TROOP_TYPE.ASSASSIN:
			{
				// ConvertTroopNameKey returns a number, which becomes the string key here.
				retVal = Localization.Get(ConvertTroopNameKey(jobCode).ToString()) + " " + ConvertCommaNumber(value) + " " + Localization.Get("1705");
			}
			break;
		case (int)BUILDING_CODE.HOSPITAL:
			{
				// Ignores jobCode and value; the count comes from
				// GameData.sGameData.GetCureTroopsValue().
				retVal = Localization.Get("4157") + " " + ConvertCommaNumber(GameData.sGameData.GetCureTroopsValue());
			}
			break;
		case 1000:
			{
				if (UIMgrKingdom.Instance.dicGrounds.ContainsKey((int)value) == false)
				{
					Debug.LogWarning("(ConvertTaskToString) UIMgrKingdom.Instance.dicGrounds is not contains key: " + value.ToString ());
					break;
				}

				KingdomGround ground = UIMgrKingdom.Instance.dicGrounds[(int)value];

				// The first slot of each lock ground shows text 473 without a level.
				if (value == (int)POSITION_CODE.LOCK_GROUND1_1 || value == (int)POSITION_CODE.LOCK_GROUND2_1 || value == (int)POSITION_CODE.LOCK_GROUND3_1)
				{
					retVal = Localization.Get(ConvertBuildingNameKey(jobCode))
						+ " " + Localization.Get("473");
				}
				else if (ground.BuildingLevel == 0)
				{
					// Level 0 uses text 469 and higher levels 293; both show the level after the
					// current one, so a new building reads Lv.1.
					retVal = Localization.Get(ConvertBuildingNameKey(jobCode))
						+ " Lv." + (ground.BuildingLevel + 1) + " " + Localization.Get("469");
				}
				else
				{
					retVal = Localization.Get(ConvertBuildingNameKey(jobCode))
						+ " Lv." + (ground.BuildingLevel + 1) + " " + Localization.Get("293");
				}
			}
			break;
		case (int)Const.WORKER_CODE.CRAFT_EQUIPMENT:
			retVal = Localization.Get(ConvertEquipmentNameKey(jobCode, 1)) + " " + Localization.Get("539");
			break;
		case (int)WORKER_CODE.PMASTER_1:
			break;
		}

		return retVal;
	}

	/// <summary>
	/// Same layout as ConvertTaskToString, except that the 1000 case shows the level argument as
	/// given, with no dicGrounds lookup and no + 1, and the hospital line shows a fixed literal
	/// followed by value instead of a localized key and the cure count.
	/// </summary>
	public static string ConvertSupportTaskToString(int workerCode, int jobCode, int value, int level = 0)
	{
		string retVal = string.Empty;
		
		switch (workerCode)
		{
		case (int)BUILDING_CODE.WALL:
			{
				retVal = Localization.Get(ConvertTrapNameKey(jobCode)) + " " + ConvertCommaNumber(value) + " " + Localization.Get("539");
			}
			break;
		case (int)BUILDING_CODE.TREASURE_HOUSE:
			{
				retVal = Localization.Get("30")
					+ " Lv." + jobCode + " " + Localization.Get("293");
			}
			break;
		case (int)BUILDING_CODE.ACADEMY:
			{
				retVal = Localization.Get(ConvertResearchNameKey(jobCode) )
					+ " Lv." + value + " " + Localization.Get("373");
			}
			break;
		case (int)TROOP_TYPE.INFANTRY:
		case (int)TROOP_TYPE.ARCHERY:
		case (int)TROOP_TYPE.CAVALRY:
		case (int)TROOP_TYPE.ASSASSIN:
			{
				retVal = Localization.Get(ConvertTroopNameKey(jobCode).ToString()) + " " + ConvertCommaNumber(value) + " " + Localization.Get("1705");
			}
			break;
		case (int)BUILDING_CODE.HOSPITAL:
			{
				retVal = "負傷兵治療中" + ConvertCommaNumber(value);
			}
			break;
		case 1000:
			{
				if (value == (int)POSITION_CODE.LOCK_GROUND1_1 || value == (int)POSITION_CODE.LOCK_GROUND2_1 || value == (int)POSITION_CODE.LOCK_GROUND3_1)
				{
					retVal = Localization.Get(ConvertBuildingNameKey(jobCode))
						+ " " + Localization.Get("473");
				}
				else if (level == 0)
				{
					retVal = Localization.Get(ConvertBuildingNameKey(jobCode))
						+ " Lv." + level + " " + Localization.Get("469");
				}
				else
				{
					retVal = Localization.Get(ConvertBuildingNameKey(jobCode))
						+ " Lv." + level + " " + Localization.Get("293");
				}
			}
			break;
		case (int)Const.WORKER_CODE.CRAFT_EQUIPMENT:
			retVal = Localization.Get(ConvertEquipmentNameKey(jobCode, 1)) + " " + Localization.Get("539");
			break;
		case (int)WORKER_CODE.PMASTER_1:
			break;
		}

		return retVal;
	}

	/// <summary>
	/// Returns null, not an empty string, for WORKER_CODE.PMASTER_1, for unknown codes and for missing grounds.
	/// </summary>
	public static string ConvertTaskToSpriteName(int workerCode, int jobCode, int value)
	{
		string	spriteName	= null;

		switch (workerCode)
		{
		case (int)BUILDING_CODE.ACADEMY:
			JSONObject research = ScriptManager.sInstance.GetResearch(jobCode, value);
			// For research, value selects the level row whose Asset is used.
			spriteName = research["Asset"].Str;
			break;
		case (int)BUILDING_CODE.TREASURE_HOUSE:
			spriteName = "icon_work_" + workerCode;
			break;
		case (int)TROOP_TYPE.INFANTRY:
		case (int)TROOP_TYPE.ARCHERY:
		case (int)TROOP_TYPE.CAVALRY:
		case (int)TROOP_TYPE.ASSASSIN:
			{
				// Troop workers use the troop code's class and tier, e.g. 50100203 gives
				// troop_2_3.
				spriteName = GetTroopSpriteName(jobCode);
			}
			break;
		case (int)BUILDING_CODE.WALL:
			{
				var unit = ScriptManager.sInstance.GetUnit (jobCode);
				spriteName = unit["Asset"].Str;
			}
			break;
		case 1000:
			{
				if (UIMgrKingdom.Instance.dicGrounds.ContainsKey(value) == false)
				{
					Debug.LogWarning("(ConvertTaskToSpriteName) UIMgrKingdom.Instance.dicGrounds is not contains key: " + value.ToString ());
					break;
				}

				KingdomGround ground = UIMgrKingdom.Instance.dicGrounds[value];
				if (value == (int)POSITION_CODE.LOCK_GROUND1_1 || value == (int)POSITION_CODE.LOCK_GROUND2_1 || value == (int)POSITION_CODE.LOCK_GROUND3_1)
				{
					spriteName = "icon_" + jobCode;
				}
				else
				{
					spriteName = "icon_" + jobCode;
				}
			}
			break;
		case (int)Const.WORKER_CODE.CRAFT_EQUIPMENT:
			{
				spriteName = "icon_" + jobCode;
			}
			break;
		case (int)WORKER_CODE.PMASTER_1:
			break;
		}
	
		return spriteName;
	}

	/// <summary>
	/// Returns null for WORKER_CODE.PMASTER_1, for unknown codes and for missing grounds.
	/// </summary>
	public static UIAtlas ConvertTaskToAtlas(int workerCode, int jobCode, int value)
	{
		UIAtlas	retVal	= null;

		switch (workerCode)
		{
		case (int)BUILDING_CODE.ACADEMY:
			JSONObject 	research = ScriptManager.sInstance.GetResearch(jobCode, value);
			// The atlas name comes from the research row's Atlas column, so it has to name an
			// atlas KOSResources can find.
			retVal = KOSResources.sKOSResources.GetAtlas(research["Atlas"].Str);
			break;
		case (int)BUILDING_CODE.TREASURE_HOUSE:
			retVal = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_COMPACT_UI);
			break;
		case (int)TROOP_TYPE.INFANTRY:
		case (int)TROOP_TYPE.ARCHERY:
		case (int)TROOP_TYPE.CAVALRY:
		case (int)TROOP_TYPE.ASSASSIN:
			{
				retVal = KOSResources.sKOSResources.GetTroopAtlas(jobCode);
			}
			break;
		case (int)BUILDING_CODE.WALL:
			{
				retVal = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_TRAP);
			}
			break;
		case 1000:
			{
				if (UIMgrKingdom.Instance.dicGrounds.ContainsKey(value) == false)
				{
					Debug.LogWarning("(ConvertTaskToAtlas) UIMgrKingdom.Instance.dicGrounds is not contains key: " + value.ToString ());
					break;
				}

				KingdomGround ground = UIMgrKingdom.Instance.dicGrounds[value];

				if (value == (int)POSITION_CODE.LOCK_GROUND1_1 || value == (int)POSITION_CODE.LOCK_GROUND2_1 || value == (int)POSITION_CODE.LOCK_GROUND3_1)
				{
					retVal = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_ITEMS);
				}
				else
				{
					retVal = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_ITEMS);
				}
			}
			break;
		case (int)Const.WORKER_CODE.CRAFT_EQUIPMENT:
			{
				retVal = KOSResources.sKOSResources.GetAtlas(KOSResources.UI_ATLAS.AT_EQUIPMENT);
			}
			break;
		case (int)WORKER_CODE.PMASTER_1:
			break;
		}
		
		return retVal;
	}

	/// <summary>
	/// Fills {1}, {2} and so on in order with values, without the $$ handling of the JSONArray
	/// overload; placeholders without a value stay in the text.
	/// </summary>
	public static string ConvertLocal(string key, params string[] values)
	{
		string retVal = Localization.Get(key);
		for (int i = 0; i < values.Length; i++)
		{
			string value = values[i];
			retVal = retVal.Replace("{" + (i + 1) + "}", value);
		}

		return retVal;
	}

	/// <summary>
	/// Builds a path to filename in a per-platform folder. On iOS, dataPath ends in /Data, so
	/// dropping its last five characters gives the app bundle, whose parent holds Documents. On
	/// Android it is the parent of persistentDataPath; elsewhere the parent of dataPath, which in
	/// the editor is the project folder above Assets.
	/// </summary>
	public static string pathForDocumentsFile(string filename)
	{
		string path;

		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
			path = path.Substring(0, path.LastIndexOf('/'));

			return System.IO.Path.Combine(System.IO.Path.Combine(path, "Documents"), filename);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			path = Application.persistentDataPath;
			path = path.Substring(0, path.LastIndexOf('/'));

			return System.IO.Path.Combine(path, filename);
		}
		else
		{
			path = Application.dataPath;
			path = path.Substring(0, path.LastIndexOf('/'));

			return System.IO.Path.Combine(path, filename);
		}
	}

	//x, y값은 일정 범위구간이며(0~599, 0~799)
	//섹션은 0~29(1~30) 입니다.
	//총 섹션 30 * 40
	public static int GetEmpireFieldSection(int x, int y)
	{
		// Sections are MAP_SECTION_SIZE (20) by 20 cells, numbered from 1 row by row with 30 per
		// row: x 45, y 65 gives 3 * 30 + 2 + 1 = 93. The literal 30 is MAP_WIDTH / MAP_SECTION_SIZE
		// and must change with them. Results are clamped to 1..1200, the 30 * 40 sections of a 600
		// by 800 map.
		int retVal = Mathf.FloorToInt(y / MAP_SECTION_SIZE) * 30 + Mathf.FloorToInt(x / MAP_SECTION_SIZE) + 1;
		
		if (retVal <= 0)
		{
			retVal = 1;
		}
		else if (retVal > 1200)
		{
			retVal = 1200;
		}
		
		return retVal;
	}

	/// <summary>
	/// Looks up the title row and returns its localized name.
	/// </summary>
	public static string GetEmpireTitle( int titleCode )
	{
		JSONObject titleData = ScriptManager.sInstance.GetTitle(titleCode);
		return Localization.Get(titleData["Name_Code"].Str);
	}

	/// <summary>
	/// Rebuilds the per-level list under sprInfoBG: old children go, then one ITEM_FRAME_INFO row
	/// per level from 1 to 30 lists that level's rewards, and UpdateGrid lays them out. A building
	/// row is expected for each of the 30 levels.
	/// </summary>
	public static void ShowBuildingInfo(Common.BUILDING_CODE buildingCode, GameObject sprInfoBG, int currentLevel)
	{
		NGUITools.DestroyChildren(sprInfoBG.transform);

		for (int i = 1; i <= 30; i++)
		{
			JSONObject 	building	= ScriptManager.sInstance.GetBuilding((int)buildingCode, i);
			// 보상 표시
			string		retVal		= string.Empty;
			int			reward		= 0;
			float		rewardValue		= 0f;
			
			// Slots 1 to 15 read Reward_code_n and Reward_value_n; slot 16 shows the building's
			// Power as a POWER reward when the row has one, and otherwise reads the sixteenth
			// reward pair.
			for (int rewardIndex = 1; rewardIndex <= 16; rewardIndex++)
			{
				if (rewardIndex == 16 && building["Power"] != null)
				{
					reward			= (int)ABILITY_CODE.POWER;
					rewardValue			= building["Power"].Int;
				}
				else
				{
					reward = building["Reward_code_" + rewardIndex].Int;
					rewardValue = (float)building["Reward_value_" + rewardIndex].Number;
				}
				
				if (reward != 0)
				{
					JSONObject	ability = ScriptManager.sInstance.GetAbility(reward);
					
					// Entries are joined with /, which is placed before every reward from slot 2
					// on.
					if (1 < rewardIndex)
					{
						retVal += "/";
					}
					
					retVal += Localization.Get(ability["Name_code"].Str);
					
					// Formatting follows the ability's Type: type 2 with value 1 shows the name
					// alone, types 2 and 4 add a colon before the value, the others "+ ", and
					// types 1 and 4 end with %. Example: a type-1 ability worth 5 reads "name+
					// 5%".
					if (ability["Type"].Int == (int)Common.CLASS_CODE.ARCHERY && rewardValue == 1)
					{
						continue;
					}
					else if (ability["Type"].Int == (int)Common.CLASS_CODE.ARCHERY || ability["Type"].Int == (int)Common.CLASS_CODE.ASSASSIN)
					{
						retVal += ":";
					}
					else
					{
						retVal += "+ ";
					}
					
					retVal += Common.ConvertCommaNumber(rewardValue);
					
					if (ability["Type"].Int == (int)Common.CLASS_CODE.INFANTRY || ability["Type"].Int == (int)Common.CLASS_CODE.ASSASSIN)
					{
						retVal += "%";
					}
				}
			}

			// Each row is anchored left and right to the menu root, so it stretches across the
			// menu's width.
			GameObject frameInfo	= MonoBehaviour.Instantiate(KOSResources.sKOSResources.gameObjects[(int)GAME_OBJECT.ITEM_FRAME_INFO]);
			
			frameInfo.transform.SetParent(sprInfoBG.transform, false);
			frameInfo.GetComponent<UIWidget>().leftAnchor.target		= UIMgrMenu.Instance.gameObject.transform;
			frameInfo.GetComponent<UIWidget>().rightAnchor.target		= UIMgrMenu.Instance.gameObject.transform;
			GameObject bar											= Common.FindChildObject (frameInfo, "bar");
			UILabel labelTitle 										= Common.FindChildObject (frameInfo, "labelFarm").GetComponent<UILabel> ();
			UILabel labelText 										= Common.FindChildObject (frameInfo, "FarmAmount").GetComponent<UILabel> ();
			
			// Only the row for currentLevel gets the bar and yellow labels; a currentLevel outside
			// 1 to 30 highlights none.
			if (i == currentLevel)
			{
				bar.SetActive(true);
				labelTitle.color										= new Color32 (255, 240, 0, 255);
				labelText.color											= new Color32 (255, 240, 0, 255);
			}
			else
			{
				bar.SetActive(false);
				labelTitle.color										= new Color32 (255, 255, 255, 255);
				labelText.color											= new Color32 (255, 255, 255, 255);
			}
			
			labelTitle.text 										= i.ToString ();
			labelText.text 											= retVal;
		}
		
		Common.UpdateGrid (sprInfoBG);
	}

	/// <summary>
	/// Same row layout as ShowBuildingInfo, but levels run up to the MaxLevel of the level-1
	/// research row, there are four ability slots with the fourth replaced by Power when present,
	/// and entries are joined with commas.
	/// </summary>
	public static void ShowResearchInfo(int researchCode, GameObject sprInfoBG, int currentLevel)
	{
		NGUITools.DestroyChildren(sprInfoBG.transform);
		
		JSONObject 	research	= ScriptManager.sInstance.GetResearch(researchCode, 1);
		int			maxLevel	= research["MaxLevel"].Int;
		
		for (int i = 1; i <= maxLevel; i++)
		{
			JSONObject	researchData	= ScriptManager.sInstance.GetResearch(researchCode, i);
			// 보상 표시
			string		retVal			= string.Empty;
			int			reward			= 0;
			int			rewardValue			= 0;
			
			for (int rewardIndex = 1; rewardIndex <= 4; rewardIndex++)
			{
				if (rewardIndex == 4 && researchData["Power"] != null)
				{
					reward				= (int)ABILITY_CODE.POWER;
					rewardValue				= researchData["Power"].Int;
				}
				else
				{
					reward = researchData["Ability_" + rewardIndex].Int;
					rewardValue = researchData["Value_" + rewardIndex].Int;
				}
				
				if (reward != 0)
				{
					JSONObject	ability = ScriptManager.sInstance.GetAbility(reward);
	
					if (1 < rewardIndex)
					{
						retVal += ",";
					}
					
					retVal += Localization.Get(ability["Name_code"].Str);
					
					if (ability["Type"].Int == (int)Common.CLASS_CODE.ARCHERY && rewardValue == 1)
					{
						continue;
					}
					else if (ability["Type"].Int == (int)Common.CLASS_CODE.ARCHERY || ability["Type"].Int == (int)Common.CLASS_CODE.ASSASSIN)
					{
						retVal += ":";
					}
					else
					{
						retVal += "+ ";
					}
					
					retVal += Common.ConvertCommaNumber(rewardValue);
					
					if (ability["Type"].Int == (int)Common.CLASS_CODE.INFANTRY || ability["Type"].Int == (int)Common.CLASS_CODE.ASSASSIN)
					{
						retVal += "%";
					}
				}
			}
			
			GameObject frameInfo	= MonoBehaviour.Instantiate(KOSResources.sKOSResources.gameObjects[(int)GAME_OBJECT.ITEM_FRAME_INFO]);
			
			frameInfo.transform.SetParent(sprInfoBG.transform, false);
			frameInfo.GetComponent<UIWidget>().leftAnchor.target		= UIMgrMenu.Instance.gameObject.transform;
			frameInfo.GetComponent<UIWidget>().rightAnchor.target		= UIMgrMenu.Instance.gameObject.transform;
			
			GameObject bar											= Common.FindChildObject (frameInfo, "bar");
			UILabel labelTitle 										= Common.FindChildObject (frameInfo, "labelFarm").GetComponent<UILabel> ();
			UILabel labelText 										= Common.FindChildObject (frameInfo, "FarmAmount").GetComponent<UILabel> ();

			
			if (i == currentLevel)
			{
				bar.SetActive(true);
				labelTitle.color										= new Color32 (255, 240, 0, 255);
				labelText.color											= new Color32 (255, 240, 0, 255);
			}
			else
			{
				bar.SetActive(false);
				labelTitle.color										= new Color32 (255, 255, 255, 255);
				labelText.color											= new Color32 (255, 255, 255, 255);
			}
			
			labelTitle.text 										= i.ToString ();
			labelText.text 											= retVal;
		}
		
		Common.UpdateGrid (sprInfoBG);
	}

	/// <summary>
	/// Same as ShowResearchInfo, reading skill rows through GetSkillData instead of research rows.
	/// </summary>
	public static void ShowSkillInfo(int skillCode, GameObject sprInfoBG, int currentLevel)
	{
		NGUITools.DestroyChildren(sprInfoBG.transform);
		
		JSONObject 	skill	= ScriptManager.sInstance.GetSkillData(skillCode, 1);
		int			maxLevel	= skill["MaxLevel"].Int;
		
		for (int i = 1; i <= maxLevel; i++)
		{
			JSONObject	skillData	= ScriptManager.sInstance.GetSkillData(skillCode, i);
			// 보상 표시
			string		retVal			= string.Empty;
			int			reward			= 0;
			int			rewardValue			= 0;
			
			for (int rewardIndex = 1; rewardIndex <= 4; rewardIndex++)
			{
				if (rewardIndex == 4 && skillData["Power"] != null)
				{
					reward				= (int)ABILITY_CODE.POWER;
					rewardValue				= skillData["Power"].Int;
				}
				else
				{
					reward = skillData["Ability_" + rewardIndex].Int;
					rewardValue = skillData["Value_" + rewardIndex].Int;
				}
				
				if (reward != 0)
				{
					JSONObject	ability = ScriptManager.sInstance.GetAbility(reward);
					
					if (1 < rewardIndex)
					{
						retVal += ",";
					}
					
					retVal += Localization.Get(ability["Name_code"].Str);
					
					if (ability["Type"].Int == (int)Common.CLASS_CODE.ARCHERY && rewardValue == 1)
					{
						continue;
					}
					else if (ability["Type"].Int == (int)Common.CLASS_CODE.ARCHERY || ability["Type"].Int == (int)Common.CLASS_CODE.ASSASSIN)
					{
						retVal += ":";
					}
					else
					{
						retVal += "+ ";
					}
					
					retVal += Common.ConvertCommaNumber(rewardValue);
					
					if (ability["Type"].Int == (int)Common.CLASS_CODE.INFANTRY || ability["Type"].Int == (int)Common.CLASS_CODE.ASSASSIN)
					{
						retVal += "%";
					}
				}
			}
			
			GameObject frameInfo	= MonoBehaviour.Instantiate(KOSResources.sKOSResources.gameObjects[(int)GAME_OBJECT.ITEM_FRAME_INFO]);
			
			frameInfo.transform.SetParent(sprInfoBG.transform, false);
			frameInfo.GetComponent<UIWidget>().leftAnchor.target		= UIMgrMenu.Instance.gameObject.transform;
			frameInfo.GetComponent<UIWidget>().rightAnchor.target		= UIMgrMenu.Instance.gameObject.transform;
			
			GameObject bar											= Common.FindChildObject (frameInfo, "bar");
			UILabel labelTitle 										= Common.FindChildObject (frameInfo, "labelFarm").GetComponent<UILabel> ();
			UILabel labelText 										= Common.FindChildObject (frameInfo, "FarmAmount").GetComponent<UILabel> ();
			
			if (i == currentLevel)
			{
				bar.SetActive(true);
				labelTitle.color										= new Color32 (255, 240, 0, 255);
				labelText.color											= new Color32 (255, 240, 0, 255);
			}
			else
			{
				bar.SetActive(false);
				labelTitle.color										= new Color32 (255, 255, 255, 255);
				labelText.color											= new Color32 (255, 255, 255, 255);
			}
			
			labelTitle.text 										= i.ToString ();
			labelText.text 											= retVal;
		}
		
		Common.UpdateGrid (sprInfoBG);
	}
	
	/// <summary>
	/// Gold to finish the next building level at once: lock grounds always price their level-1 row,
	/// other buildings the row for buildingLevel + 1. The row's Time is shortened by the
	/// SPEED_UP_BUILDING booster and then priced by GetInstantGold, which also deducts VIP free
	/// time.
	/// </summary>
	public static int GetBuildingInstantGold(BUILDING_CODE buildingCode, int buildingLevel)
	{
		JSONObject building = null;
		
		if (isLockGround(buildingCode))
		{
			building = ScriptManager.sInstance.GetBuilding((int)buildingCode, 1);
		}
		else
		{
			building = ScriptManager.sInstance.GetBuilding((int)buildingCode, buildingLevel + 1);
		}
		
		int totalTime = GameData.sGameData.ApplyBooster(building["Time"].Int, Common.ABILITY_CODE.SPEED_UP_BUILDING);
				
		int instantCost = GetInstantGold(totalTime, true);
		int taskGoldCost = 0;
		int gold = instantCost + taskGoldCost;
		
		return gold;
	}

	/// <summary>
	/// Prices the next royal book level; if that row or its Time is missing, the exception is
	/// caught and the time becomes 0, which GetInstantGold prices at its minimum of 5.
	/// </summary>
	public static int GetRoyalBookInstantGold(int level)
	{
		JSONObject	royalBook = ScriptManager.sInstance.GetRoyalBook(level + 1);
		int			totalTime = 0;
		
		try {
			totalTime = GameData.sGameData.ApplyBooster(royalBook["Time"].Int, Common.ABILITY_CODE.SPEED_UP_ROYALBOOK_UPGRADE);
		} catch {
			totalTime = 0;
		}
		
		int instantCost = GetInstantGold(totalTime, true);
		int taskGoldCost = 0;
		int gold = instantCost + taskGoldCost;
		
		return gold;
	}

	/// <summary>
	/// Returns 0 when there is no row for researchLevel + 1; otherwise prices that row's boosted
	/// Time.
	/// </summary>
	public static int GetResearchInstantGold(int researchCode, int researchLevel)
	{
		JSONObject research = ScriptManager.sInstance.GetResearch(researchCode, researchLevel + 1);
		if (research == null)
		{
			return 0;
		}

		int totalTime = GameData.sGameData.ApplyBooster(research["Time"].Int, Common.ABILITY_CODE.SPEED_UP_RESEARCH);

		int instantCost = GetInstantGold(totalTime, true);
		int taskGoldCost = 0;
		int gold = instantCost + taskGoldCost;
		
		return gold;
	}

	/// <summary>
	/// The troop booster is a rate: total time is the per-troop Time times numTroop, reduced by
	/// that fraction. Example: Time 10, 100 troops and a rate of 0.2 give 1000 * 0.8 = 800 seconds
	/// before pricing. The float result is truncated to whole seconds.
	/// </summary>
	public static int GetTroopInstantGold(int troopCode, int numTroop, ABILITY_CODE troopAbilityCode)
	{
		JSONObject troop = ScriptManager.sInstance.GetUnit(troopCode);
		if (troop == null)
		{
			return 0;
		}

		float boosterRate = GameData.sGameData.ApplyTroopBooster(troopAbilityCode);

		float totalTime = troop["Time"].Int * numTroop;
		float boostedTime = totalTime * (1 - boosterRate);
		int instantCost = GetInstantGold((int)boostedTime, true);

		int taskGoldCost = 0;

		int gold = instantCost + taskGoldCost;

		return gold;
	}

	/// <summary>
	/// Applies SPEED_UP_TRAIN_TRAP to the whole batch time and prices it with VIP free time
	/// deducted, as the default argument does.
	/// </summary>
	public static int GetTrapInstantGold(int trapCode, int numTrap)
	{
		JSONObject trap = ScriptManager.sInstance.GetUnit(trapCode);
		if (trap == null)
		{
			return 0;
		}
		
		int totalTime = GameData.sGameData.ApplyBooster(trap["Time"].Int * numTrap, Common.ABILITY_CODE.SPEED_UP_TRAIN_TRAP);

		return GetInstantGold(totalTime);
	}

	/// <summary>
	/// Prices a duration in gold by covering it with speed-up items from GetJitanItemDescList in
	/// list order: each item is used as many whole times as fit, then any remainder is rounded up
	/// in units of the last item. Example: with items (3600 s, 20) then (60 s, 1) and 3700 s, the
	/// first covers 3600 for 20, the second 60 for 1, and the last 40 s take one more 60 s item, 22
	/// in all. Durations of 0 or less, including those cancelled out by VIP free time, cost 5, and
	/// no result is below 5.
	/// </summary>
	public static int GetInstantGold(int totalTime, bool vipFreeTime = true)
	{
		if (vipFreeTime && GameData.sGameData.IsVIPActive())
		{
			totalTime = Mathf.Max(0, totalTime - GameData.sGameData.GetFreeTime());
		}

		if (totalTime <= 0)
		{		
			return 5;
		}
		
		int instantCost = 0;
		
		// List order decides which items are tried first, and the last entry also prices the
		// leftover.
		List<KeyValuePair<string, JSONValue>> jitanItemDescList = ScriptManager.sInstance.GetJitanItemDescList();
		
		foreach (var item in jitanItemDescList)
		{                        
			JSONObject jitanItemDesc = item.Value.Obj;
			int baseCost = jitanItemDesc["Cost"].Int;
			int time = jitanItemDesc["Value_1"].Int;
			
			while (time <= totalTime)
			{
				totalTime -= time;
				instantCost += baseCost;
			}

			if (0 >= totalTime)
			{
				break;
			}
		}
		
		var lastItem = jitanItemDescList[jitanItemDescList.Count - 1];
		JSONObject lastItemDesc = lastItem.Value.Obj;
		int lastBaseCost = lastItemDesc["Cost"].Int;
		int lastTime = jitanItemDescList[jitanItemDescList.Count - 1].Value.Obj["Value_1"].Int;
		
		while (0 < totalTime)
		{
			totalTime -= lastTime;
			instantCost += lastBaseCost;
		}
		
		instantCost = Mathf.Max(5, instantCost);
		return instantCost;
	}

	/// <summary>
	/// Gold to buy the shortfall of one resource: need minus what the player holds, and no
	/// shortfall costs 0. The scan keeps the last item whose first ability adds this resource and
	/// stops at the first whose amount exceeds the shortfall, so with items in ascending order it
	/// picks the smallest pack that covers it alone, else the largest. The price is that pack's
	/// cost times the packs needed, rounded up: a shortfall of 2500 with 1000-unit packs needs
	/// (2499 / 1000) + 1 = 3. With no matching item the result is 0.
	/// </summary>
	public static int GetCostForResource(RES_IDX resIdx, long needResource)
	{
		JSONObject 	items 		= ScriptManager.sInstance.GetItems ();
		var 					enumerator 	= items.GetEnumerator ();
		long					curResource	= GameData.sGameData.GetResource (resIdx);
		JSONObject 	closestItem = null;
		int			resCode		= 0;
		
		switch (resIdx)
		{
		case RES_IDX.FOOD:		resCode = (int)ABILITY_CODE.ADD_FOOD;		break;
		case RES_IDX.WATER:		resCode = (int)ABILITY_CODE.ADD_WATER;		break;
		case RES_IDX.WOOD:		resCode = (int)ABILITY_CODE.ADD_WOOD;		break;
		case RES_IDX.STONE:		resCode = (int)ABILITY_CODE.ADD_STONE;		break;
		case RES_IDX.IRON:		resCode = (int)ABILITY_CODE.ADD_IRON;		break;
		case RES_IDX.SILVER:	resCode = (int)ABILITY_CODE.ADD_SILVER;		break;
		}
		needResource -= curResource;
		if (needResource <= 0)
		{
			return 0;
		}
		
		while (enumerator.MoveNext ())
		{
			KeyValuePair<string, JSONValue> current = enumerator.Current;
			int 						itemCode 	= int.Parse (current.Key);
			JSONObject 			item 				= current.Value.Obj;
			if (item ["Ability_1"].Int == resCode)
			{
				int cost = item ["Cost"].Int;
				int amount = item ["Value_1"].Int;
				
				closestItem = item;
				
				if (amount > needResource)
					break;
			}
		}

		if (closestItem != null)
		{
			int amount = closestItem ["Value_1"].Int;
			int step = Mathf.FloorToInt ((needResource - 1) / amount) + 1;
			int price = closestItem ["Cost"].Int*step;

			return price;
		}

		return 0;
	}

	/// <summary>
	/// Hex MD5 of the UTF-8 bytes: each of the 16 hash bytes becomes two lowercase hex digits,
	/// giving 32 characters.
	/// </summary>
	public static string Md5Sum(string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		string hashString = string.Empty;
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}

	/// <summary>
	/// Delegates to the bundled e-mail address validator class.
	/// </summary>
	public static bool IsEmail(string email)
	{
		com.dominicsayers.isemail.IsEMail isEmail = new com.dominicsayers.isemail.IsEMail ();
		return isEmail.IsEmailValid (email);
	}

	/// <summary>
	/// Returns 10 to the power of the number of characters in the decimal text: 4321 has four
	/// digits, so 10000, and 0 gives 10.
	/// </summary>
	public static long GetAboutAmount(long value)
	{
		string str	 = value + string.Empty;

		double pow	 = Math.Pow(10, str.Length);

		return (long)pow;
	}

	/// <summary>
	/// Bands a troop count for display: exactly 0 prints 0, under 10,000 prints 10,000 followed by
	/// localized text 3277, and 4,000,000 or more prints 4,000,000 with text 3278. The middle bands
	/// exclude their upper bound, so 50,000 falls in 50,000 ~ 250,000.
	/// </summary>
	public static string GetAboutTroop(long value)
	{
		if (value == 0)
		{
			return "0";
		}
		else if (value < 10000)
		{
			return "10,000" + Localization.Get("3277");
		}
		else if (value < 50000)
		{
			return "10,000 ~ 50,000";
		}
		else if (value < 250000)
		{
			return "50,000 ~ 250,000";
		}
		else if (value < 500000)
		{
			return "250,000 ~ 500,000";
		}
		else if (value < 750000)
		{
			return "500,000 ~ 750,000";
		}
		else if (value < 1000000)
		{
			return "750,000 ~ 1,000,000";
		}
		else if (value < 3000000)
		{
			return "1,000,000 ~ 3,000,000";
		}
		else if (value < 4000000)
		{
			return "3,000,000 ~ 4,000,000";
		}
		else
		{
			return "4,000,000" + Localization.Get("3278");
		}
	}

	//ITEM_CATEGORY
	public static int GetItemType(int itemCode)
	{
		// Digits above the last seven: 10100009 / 10000000 = 1.
		return Mathf.FloorToInt(itemCode / 10000000);
	}

	//EQUIPMENT_ITEM
	public static int GetEquipmentType(int itemCode)
	{
		// Same split as GetInvenCode, the digits above the last five, e.g. 601 for an equipment
		// code.
		return Mathf.FloorToInt(itemCode / 100000);
	}

	public static IEnumerator LoadUITexture()
	{
		yield return null;
	}

	public static IEnumerator LoadTutorialShogunIcon()
	{
		// Runs the load on LoadAssetManager and yields until that coroutine completes.
		IEnumerator coroutine = LoadAssetManager.Instance.LoadSpriteAsync("shogun2-bundle", "shogun_1_1", true);
		yield return LoadAssetManager.Instance.StartCoroutine(coroutine);
	}

	#region 닉네임 텍스트 체크

	//전각문자 1 반각오류 0
	public static bool IsFullwidthKingdomName(string kingdomName)
	{
		// True when the UTF-8 byte count differs from the character count, which happens as soon
		// as one character is outside ASCII: "abc" is 3 bytes and 3 characters, "あ" is 3 bytes and
		// 1 character.
		bool retVal = false;

		//문자수(UTF-8)
		byte[] utf8Bytes = System.Text.Encoding.GetEncoding("utf-8").GetBytes(kingdomName);
		
		if (utf8Bytes.Length == kingdomName.Length)
		{
			retVal = false;
		}
		else
		{
			retVal = true;
		}

		return retVal;
	}

	//문자수로 체크 정상범위 0 오류+- 1
	public static bool IsLimitOverKingdomName(string kingdomName)
	{
		// True when the length is outside 3 to 13; it counts UTF-16 units, so a character outside
		// the Basic Multilingual Plane counts as two.
		bool retVal = false;

		char[] chars = kingdomName.ToCharArray();
		
		if ( c_kos_text_max_kingdom_name >= chars.Length && chars.Length >= c_kos_text_min_kingdom_name)
		{
			retVal = false;
		}
		else
		{
			retVal = true;
		}

		return retVal;
	}

	//socket->c# delegate 
	public static IEnumerator IsDuplicationKingdomName(string kingdomName)
	{		
		// A coroutine whose last yielded value is the result: the first number of the server
		// reply, or -1 after 15 seconds without one. Callers run it to the end and read Current;
		// the indicator stays up while it waits.
		UIMgrIndicator.Instance.IndicatorStart(null, true, false, true);

		bool isEnd = false;
		int ret = 0;

		JSONObject jsonData = new JSONObject();
		jsonData.Add("kingdomName", kingdomName);
		
		Network.sNetwork.Send("checkKingdomName", jsonData,new Network.ActionCallback((JSONArray j) => {
			ret = j[0].Int;
			isEnd = true;			
		}));

		float time = 0.0f;
		float timeOut = 15.0f;

		// Polls once per frame; the timeout adds up Time.deltaTime, so it follows scaled game
		// time.
		while (isEnd == false)
		{
			time += Time.deltaTime;

			if (time >= timeOut)
			{
				UIMgrIndicator.Instance.IndicatorEnd();					
				isEnd = true;

				ret = -1;
			}

			yield return null;
		}

		UIMgrIndicator.Instance.IndicatorEnd();	

		yield return ret;
	}

	public static IEnumerator SetKingdomName(string name)
	{		
		// Sends the rename and waits up to 15 seconds; the reply's content is not read, so any
		// reply counts as success. On success the new name is stored in
		// GameData.sGameData.kingdomInfo[13]; a timeout yields -1 and leaves it unchanged.
		UIMgrIndicator.Instance.IndicatorStart(null, true, false, true);

		JSONObject jsonData = new JSONObject();
		jsonData.Add("name", name);

		float time = 0.0f;
		float timeOut = 15.0f;
		
		bool isEnd = false;
		int ret = 0;
		
		Network.sNetwork.Send("changeKingdomName", jsonData, new Network.ActionCallback((JSONArray j) => {
			isEnd = true;
		}));
		
		while (isEnd == false)
		{
			time += Time.deltaTime;
			
			if (time >= timeOut)
			{
				UIMgrIndicator.Instance.IndicatorEnd();					
				isEnd = true;
				
				ret = -1;
			}
			
			yield return null;
		}

		if(ret == 0)
		{
			GameData.sGameData.kingdomInfo[13] = name;
		}

		UIMgrIndicator.Instance.IndicatorEnd();
		yield return ret;        
	}
	#endregion

	public static IEnumerator KingdomPreTextureLoad()
	{		
		yield return null;
	}

	/// <summary>
	/// True only in the macOS or Windows editor; every other platform gives false.
	/// </summary>
	public static bool isRuntimeEditor()
	{		
		return (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor);
	}

	/// <summary>
	/// Resets game state and returns to the title scene: the kingdom UI, kingdom manager and game
	/// data are reinitialized, the socket is stopped from reconnecting and closed, unused assets
	/// are unloaded, and the menu is destroyed with its static cleared. The tile map is destroyed
	/// only on low-memory devices, then "title_new" is loaded.
	/// </summary>
	public static void GotoTitleScene(JSONArray data)
	{
		if (UIMgrKingdom.Instance)
		{
			UIMgrKingdom.Instance.Initialize();
		}
		
		if (KingdomManager.sInstance)
		{
			KingdomManager.sInstance.Initialize();
		}
		
		if (GameData.sGameData)
		{
			GameData.sGameData.Initialize();
		}

		Network.sNetwork.mSocket.autoConnect = false;
		Network.sNetwork.mSocket.Close();

		Resources.UnloadUnusedAssets();

		if (UIMgrMenu.Instance)
		{
			Destroy(UIMgrMenu.Instance.gameObject);
			UIMgrMenu.Instance = null;
		}

		if (MgrTilemap.Instance != null && isLowMemoryDevice())
		{
			MgrTilemap.Instance.destroyMap();
			MgrTilemap.Instance	= null;
		}

		UnityEngine.SceneManagement.SceneManager.LoadScene("title_new");
	}

	/// <summary>
	/// The three subdue ranges, 271 to 280, 281 to 290 and 291 to 300, are contiguous, so any code
	/// from 271 to 300 returns true.
	/// </summary>
	public static bool isAntiBanditSubdue(ABILITY_CODE code)
	{
		if ((int)code >= (int)ABILITY_CODE.ANTI_BANDIT_SUBDUE_1 && (int)code <= (int)ABILITY_CODE.ANTI_BANDIT_SUBDUE_10 ||
			(int)code >= (int)ABILITY_CODE.ANTI_MOUNTAIN_BANDIT_SUBDUE_1 && (int)code <= (int)ABILITY_CODE.ANTI_MOUNTAIN_BANDIT_SUBDUE_10 ||
			(int)code >= (int)ABILITY_CODE.ANTI_PIRATES_SUBDUE_1 && (int)code <= (int)ABILITY_CODE.ANTI_PIRATES_SUBDUE_10)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true only for the item codes listed here.
	/// </summary>
	public static bool isOmitBoosts(int code)
	{
		List<int> omitItemCodes = new List<int>()
		{
			10101014,
			10101015,
			10101016,
			10101017,
			10101018,
			10101019,
			10101020,
			10101021,
			10101022,
			10101023,
			10101024,
			10101025,
			10101026,
			10101027,
			10101063,
			10101064,
			10101065,
			10101066,
		};

		foreach (var omit in omitItemCodes)
		{
			if (omit == code)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Covers sanctuary_1 to sanctuary_3 only; sanctuary_safe, sanctuary_restrict and
	/// sanctuary_tower return false.
	/// </summary>
	public static bool isSanctuary(Common.TILE_TYPE tileType)
	{
		if (Common.TILE_TYPE.sanctuary_1 == tileType ||
		    Common.TILE_TYPE.sanctuary_2 == tileType ||
		    Common.TILE_TYPE.sanctuary_3 == tileType)
		{
			return true;
		}

		return false;
	}
	
	public static bool isSanctuaryTower(Common.TILE_TYPE tileType)
	{
		if (Common.TILE_TYPE.sanctuary_tower == tileType)
		{
			return true;
		}
		
		return false;
	}

	public static bool isLockGround1(Common.BUILDING_CODE buildingCode)
	{
		if (buildingCode == Common.BUILDING_CODE.LOCK_GROUND1)
		{
			return true;
		}
		
		return false;
	}
	
	public static bool isLockGround2(Common.BUILDING_CODE buildingCode)
	{
		if (buildingCode == Common.BUILDING_CODE.LOCK_GROUND2)
		{
			return true;
		}
		
		return false;
	}
	
	public static bool isLockGround3(Common.BUILDING_CODE buildingCode)
	{
		if (buildingCode == Common.BUILDING_CODE.LOCK_GROUND3)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Lock grounds by building code: LOCK_GROUND1, LOCK_GROUND2 or LOCK_GROUND3.
	/// </summary>
	public static bool isLockGround(Common.BUILDING_CODE buildingCode)
	{
		if (isLockGround1(buildingCode) || isLockGround2(buildingCode) || isLockGround3(buildingCode))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// By position: true from LOCK_GROUND1_1 (213) through LOCK_GROUND3_3 (221), tested as three
	/// ranges of three slots.
	/// </summary>
	public static bool isLockGround(Common.POSITION_CODE positionCode)
	{
		if (isLockGround1(positionCode) || isLockGround2(positionCode) || isLockGround3(positionCode))
		{
			return true;
		}
		
		return false;
	}

	public static bool isLockGround1(Common.POSITION_CODE positionCode)
	{
		if ((int)Common.POSITION_CODE.LOCK_GROUND1_1 <= (int)positionCode &&
		    (int)positionCode <= (int)Common.POSITION_CODE.LOCK_GROUND1_3)
		{
			return true;
		}
		
		return false;
	}
	
	public static bool isLockGround2(Common.POSITION_CODE positionCode)
	{
		if ((int)Common.POSITION_CODE.LOCK_GROUND2_1 <= (int)positionCode &&
		    (int)positionCode <= (int)Common.POSITION_CODE.LOCK_GROUND2_3)
		{
			return true;
		}
		
		return false;
	}
	
	public static bool isLockGround3(Common.POSITION_CODE positionCode)
	{
		if ((int)Common.POSITION_CODE.LOCK_GROUND3_1 <= (int)positionCode &&
		    (int)positionCode <= (int)Common.POSITION_CODE.LOCK_GROUND3_3)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Resource buildings only, FARM to GOLDMINE by numeric range; PRESET and the lock grounds come
	/// after GOLDMINE and return false.
	/// </summary>
	public static bool isOuterGround(Common.BUILDING_CODE buildingCode)
	{
		if ((int)buildingCode >= (int)Common.BUILDING_CODE.FARM &&
		    (int)buildingCode <= (int)Common.BUILDING_CODE.GOLDMINE)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// CASTLE to WALL by numeric range, plus HOSPITAL just above WALL; INNER_GROUND itself returns
	/// false.
	/// </summary>
	public static bool isInnerGround(Common.BUILDING_CODE buildingCode)
	{
		if ((int)buildingCode >= (int)Common.BUILDING_CODE.CASTLE &&
		    (int)buildingCode <= (int)Common.BUILDING_CODE.WALL ||
			(int)buildingCode == (int)Common.BUILDING_CODE.HOSPITAL)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// With isLocalData the table comes from Resources/Data/fileName as a TextAsset; otherwise it
	/// is read from persistentDataPath/Data with .json appended.
	/// </summary>
	public static string ReadScriptFile(string fileName)
	{
		if (isLocalData)
		{
			TextAsset textAsset = Resources.Load<TextAsset>("Data/" + fileName);
			return textAsset.text;
		}
		else
		{
			string path = Application.persistentDataPath + "/Data";
			return GKLib.FileInfoManager.ReadFile(path, fileName + ".json");
		}
	}

	/// <summary>
	/// Writes to persistentDataPath/Data under fileName exactly as given; ReadScriptFile appends
	/// .json when reading, so a file meant to be read back needs that extension in fileName.
	/// </summary>
	public static void WriteScriptFile(string fileName, string text)
	{
		string path = Application.persistentDataPath + "/Data";
		GKLib.FileInfoManager.WriteFile(text, path, fileName);
	}

	/// <summary>
	/// Drops the last two digits to get the class base: 50100203 / 100 * 100 = 50100200, ARCHERY.
	/// </summary>
	public static TROOP_TYPE GetTroopType(int troopCode)
	{
		return (TROOP_TYPE)(Mathf.FloorToInt(troopCode / 100) * 100);
	}

	/// <summary>
	/// Same mapping as GetTroopTypeSpriteName; unknown classes give an empty string.
	/// </summary>
	public static string GetTroopTypeFlagSpriteName(int troopCode)
	{
		TROOP_TYPE troopCode100 = GetTroopType(troopCode);

		string		spriteName	= string.Empty;

		switch (troopCode100)
		{
		case Common.TROOP_TYPE.INFANTRY:
			spriteName = "icon_132";
			break;
		case Common.TROOP_TYPE.ARCHERY:
			spriteName = "icon_133";
			break;
		case Common.TROOP_TYPE.CAVALRY:
			spriteName = "icon_134";
			break;
		case Common.TROOP_TYPE.ASSASSIN:
			spriteName = "icon_135";
			break;
		default:
			spriteName = string.Empty;
			break;
		}

		return spriteName;
	}

	/// <summary>
	/// Last two digits: 50100203 gives 3.
	/// </summary>
	public static int GetTroopLevel(int troopCode)
	{
		return troopCode % 100;
	}

	/// <summary>
	/// Infantry and archery use AT_TROOPS_1, cavalry and assassins AT_TROOPS_2; an unknown class
	/// also gets AT_TROOPS_1.
	/// </summary>
	public static UIAtlas GetTroopAtlas(int troopCode)
	{
		TROOP_TYPE	troopCode100	= GetTroopType(troopCode);
		KOSResources.UI_ATLAS	retVal	= KOSResources.UI_ATLAS.AT_TROOPS_1;

		switch (troopCode100)
		{
		case Common.TROOP_TYPE.INFANTRY:
		case Common.TROOP_TYPE.ARCHERY:
			retVal = KOSResources.UI_ATLAS.AT_TROOPS_1;
			break;
		case Common.TROOP_TYPE.CAVALRY:
		case Common.TROOP_TYPE.ASSASSIN:
			retVal = KOSResources.UI_ATLAS.AT_TROOPS_2;
			break;
		}

		return KOSResources.sKOSResources.GetAtlas(retVal);
	}

	/// <summary>
	/// Sprite name from class index and tier, e.g. 50100304 gives troop_3_4; unknown classes give
	/// an empty string.
	/// </summary>
	public static string GetTroopSpriteName(int troopCode)
	{
		TROOP_TYPE	troopCode100	= GetTroopType(troopCode);
		int			tier			= GetTroopLevel(troopCode);
		string		spriteName		= string.Empty;

		switch (troopCode100)
		{
		case Common.TROOP_TYPE.INFANTRY:
			spriteName = "troop_1_" + tier;
			break;
		case Common.TROOP_TYPE.ARCHERY:
			spriteName = "troop_2_" + tier;
			break;
		case Common.TROOP_TYPE.CAVALRY:
			spriteName = "troop_3_" + tier;
			break;
		case Common.TROOP_TYPE.ASSASSIN:
			spriteName = "troop_4_" + tier;
			break;
		}

		return spriteName;
	}

	public static string GetTroopTypeSpriteName(int troopCode)
	{
		TROOP_TYPE	troopCode100	= GetTroopType(troopCode);
		string		spriteName		= string.Empty;

		switch (troopCode100)
		{
		case Common.TROOP_TYPE.INFANTRY:
			spriteName = "icon_132";
			break;
		case Common.TROOP_TYPE.ARCHERY:
			spriteName = "icon_133";
			break;
		case Common.TROOP_TYPE.CAVALRY:
			spriteName = "icon_134";
			break;
		case Common.TROOP_TYPE.ASSASSIN:
			spriteName = "icon_135";
			break;
		}

		return spriteName;
	}

	/// <summary>
	/// Last digit only: 50100203 gives 3, equal to GetTroopLevel while tiers stay below 10.
	/// </summary>
	public static int GetTroopTier(int troopCode)
	{
		return troopCode % 10;
	}

	public static string GetTroopTierName(int troopCode)
	{
		return "T" + (troopCode % 10);
	}

	/// <summary>
	/// Localized class name; an unknown class gives an empty string, so GetTroopTypeAndTierName
	/// then starts with a space.
	/// </summary>
	public static string GetTroopTypeName(int troopCode)
	{
		TROOP_TYPE	troopCode100	= GetTroopType(troopCode);
		string		typeName		= string.Empty;
		
		switch (troopCode100)
		{
		case Common.TROOP_TYPE.INFANTRY:
			typeName = Localization.Get("298");
			break;
		case Common.TROOP_TYPE.ARCHERY:
			typeName = Localization.Get("299");
			break;
		case Common.TROOP_TYPE.CAVALRY:
			typeName = Localization.Get("300");
			break;
		case Common.TROOP_TYPE.ASSASSIN:
			typeName = Localization.Get("301");
			break;
		}

		return typeName;
	}

	public static string GetTroopTypeAndTierName(int troopCode)
	{
		string typeName = GetTroopTypeName(troopCode);
		int tier = GetTroopTier(troopCode);

		return typeName + " T" + tier;
	}

	/// <summary>
	/// 1024 MB or less counts as low memory; before Awake sets the size it is 0, so this returns
	/// true.
	/// </summary>
	public static bool isLowMemoryDevice()
	{
		if (SYSTEM_MEMORY_SIZE <= 1024)
		{
			return true;
		}

		return false;
	}

	//true for ASTC
	public static bool canUseASTC()
	{
		// The listed iOS generations are excluded; every other value of Device.generation,
		// including any generation missing from the list, returns true.
		List<UnityEngine.iOS.DeviceGeneration> canNotUseList = new List<UnityEngine.iOS.DeviceGeneration>();
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPad1Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPad2Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPad3Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPad4Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPadAir1);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPadMini1Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPadMini2Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPadMini3Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPhone);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPhone3G);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPhone3GS);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPhone4);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPhone4S);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPhone5);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPhone5C);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPhone5S);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPodTouch1Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPodTouch2Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPodTouch3Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPodTouch4Gen);
		canNotUseList.Add(UnityEngine.iOS.DeviceGeneration.iPodTouch5Gen);

		return !canNotUseList.Contains(UnityEngine.iOS.Device.generation);
	}

	/// <summary>
	/// Localized name taken from the unit row's Name_code.
	/// </summary>
	public static string GetUnitName(int troopCode)
	{
		JSONObject unit = ScriptManager.sInstance.GetUnit(troopCode);
		string nameKey = unit["Name_code"].Str;
		
		return Localization.Get(nameKey);
	}

	#region 유닛 정보(팝업) 처리 관련

	/// <summary>
	/// Maps the player's shogun class, read from the shogun ability row, to the matching troop
	/// base; an unknown class defaults to INFANTRY.
	/// </summary>
	public static TROOP_TYPE GetMyShogunTroopType()
	{
		JSONObject shogunAbilInfo = ScriptManager.sInstance.GetShogunAbil(GameData.sGameData.GetMyShogunCode());
		TROOP_TYPE troopType = TROOP_TYPE.INFANTRY;
		switch ((CLASS_CODE)shogunAbilInfo["Type"].Int)
		{
		case CLASS_CODE.INFANTRY:	
			troopType = TROOP_TYPE.INFANTRY;										
			break;
		case CLASS_CODE.ARCHERY:	
			troopType = TROOP_TYPE.ARCHERY;									
			break;
		case CLASS_CODE.CAVALRY:	
			troopType = TROOP_TYPE.CAVALRY;								
			break;
		case CLASS_CODE.ASSASSIN:
			troopType = TROOP_TYPE.ASSASSIN;
			break;
		}

		return troopType;
	}

	/// <summary>
	/// Same two-digit strip as GetTroopType, landing on a TRAP_TYPE base.
	/// </summary>
	public static TRAP_TYPE GetTrapType(int trapCode)
	{
		return (TRAP_TYPE)(Mathf.FloorToInt(trapCode / 100) * 100);
	}

	public static string GetTrapTypeFlagSpriteName(int trapCode)
	{
		Common.TRAP_TYPE trapCode100 = GetTrapType(trapCode);
		
		string spriteName = string.Empty;
		
		switch (trapCode100)
		{
		case Common.TRAP_TYPE.ANTI_INFANTRY:
			spriteName = "icon_132";
			break;
		case Common.TRAP_TYPE.ANTI_ARCHERY:
			spriteName = "icon_133";
			break;
		case Common.TRAP_TYPE.ANTI_CAVALRY:
			spriteName = "icon_134";
			break;
		case Common.TRAP_TYPE.ANTI_ASSASSIN:
			spriteName = "icon_135";
			break;
		default:
			spriteName = string.Empty;
			break;
		}
		
		return spriteName;
	}

	public static int GetTrapLevel(int trapCode)
	{
		return trapCode % 100;
	}

	/// <summary>
	/// Unlike troops, trap sprites are icon_ plus the full trap code.
	/// </summary>
	public static string GetTrapSpriteName(int trapCode)
	{
		return "icon_" + trapCode;
	}

	public static string GetTrapTypeSpriteName(int trapCode)
	{
		TRAP_TYPE	trapCode100		= GetTrapType(trapCode);
		string		spriteName		= string.Empty;

		switch (trapCode100)
		{
		case Common.TRAP_TYPE.ANTI_INFANTRY:
			spriteName = "icon_132";
			break;
		case Common.TRAP_TYPE.ANTI_ARCHERY:
			spriteName = "icon_133";
			break;
		case Common.TRAP_TYPE.ANTI_CAVALRY:
			spriteName = "icon_134";
			break;
		case Common.TRAP_TYPE.ANTI_ASSASSIN:
			spriteName = "icon_135";
			break;
		}

		return spriteName;
	}

	public static int GetTrapTier(int trapCode)
	{
		return trapCode % 10;
	}

	public static string GetTrapTierName(int trapCode)
	{
		return "T" + (trapCode % 10);
	}

	public static string GetTrapTypeName(int trapCode)
	{
		TRAP_TYPE	trapCode100		= GetTrapType(trapCode);
		string		typeName		= string.Empty;

		switch (trapCode100)
		{
		case Common.TRAP_TYPE.ANTI_INFANTRY:
			typeName = Localization.Get("298");
			break;
		case Common.TRAP_TYPE.ANTI_ARCHERY:
			typeName = Localization.Get("299");
			break;
		case Common.TRAP_TYPE.ANTI_CAVALRY:
			typeName = Localization.Get("300");
			break;
		case Common.TRAP_TYPE.ANTI_ASSASSIN:
			typeName = Localization.Get("301");
			break;
		}

		return typeName;
	}

	public static string GetTrapTypeAndTierName(int trapCode)
	{
		string typeName = GetTrapTypeName(trapCode);
		// The tier is the last digit of the code, computed with GetTroopTier.
		int tier = GetTroopTier(trapCode);
		
		return typeName + " T" + tier;
	}

	/// <summary>
	/// Forwards to the indicator only when its instance exists, so callers need no null check.
	/// </summary>
	public static void SafeIndicatorStart(GameObject obj, bool topBar, bool topMenu = false, bool notChangeTop = true, bool fadeOff = false)
	{
		if (UIMgrIndicator.Instance)
		{
			UIMgrIndicator.Instance.IndicatorStart(obj, topBar, topMenu, notChangeTop, fadeOff);
		}
	}

	public static void SafeIndicatorEnd()
	{
		if (UIMgrIndicator.Instance)
		{
			UIMgrIndicator.Instance.IndicatorEnd();
		}
	}

	/// <summary>
	/// Stretches settingTarget horizontally over anchorTarget: the left edge is pinned to its left
	/// side (relative 0) and the right edge to its right side (relative 1), each shifted by its
	/// pixel offset.
	/// </summary>
	public static void AnchorSettingBySide(GameObject settingTarget, GameObject anchorTarget, int leftAbsolute = 0,
	                                       int rightAbsolute = 0)
	{
		var tempWidget = settingTarget.GetComponent<UIWidget>();
		
		tempWidget.leftAnchor.target		= anchorTarget.transform;
		tempWidget.leftAnchor.relative		= 0.0f;
		tempWidget.leftAnchor.absolute		= leftAbsolute;
		
		tempWidget.rightAnchor.target		= anchorTarget.transform;
		tempWidget.rightAnchor.relative		= 1.0f;
		tempWidget.rightAnchor.absolute		= rightAbsolute;
	}

	//gold shop banner name
	public static string GetGoldPackageBannerName(int type)
	{
		// Unknown types fall back to the green banner, the same one NONE and RESOURCE use.
		Dictionary<PACKAGE_TYPE, string> bannerMap = new Dictionary<PACKAGE_TYPE, string>()
		{
			{ PACKAGE_TYPE.NONE, "pack_title_bar_green" },
			{ PACKAGE_TYPE.RESOURCE, "pack_title_bar_green" },
			{ PACKAGE_TYPE.INTERNAL_AFFAIRS, "pack_title_bar_blue" },
			{ PACKAGE_TYPE.WAR_MARCH, "pack_title_bar_red" },
			{ PACKAGE_TYPE.TRESURE, "pack_title_bar_purple" },
			{ PACKAGE_TYPE.MATERIAL, "pack_title_bar_yellow" },
			{ PACKAGE_TYPE.EVENT, "pack_title_bar_event" },
			{ PACKAGE_TYPE.OTHER, "pack_title_bar_etc" },
		};

		if (bannerMap.ContainsKey((PACKAGE_TYPE)type))
		{
			return bannerMap[(PACKAGE_TYPE)type];
		}
		else
		{
			return "pack_title_bar_green";
		}
	}

	#endregion


	/// <summary>
	/// False when no tutorial manager exists.
	/// </summary>
	public static bool TutorialON()
	{
		if (UIMgrTutorial.sInstance && UIMgrTutorial.sInstance.isON)
		{
			return true;
		}

		return false;
	}

	//테스트 서버가 아니면 appsflayer 서버로 보냄
	public static bool IsAppsFlyer()
	{
		// True only for a release build, outside game-master mode, while connected to the RELEASE
		// server address.
		return isRelease && !Common.isGameMaster && Network.sNetwork.host == GS_ADDRESS.RELEASE;
	}

	/// <summary>
	/// Maps Localization.language back to LANGUAGE; any code not listed keeps the JP default. Logs
	/// the current code on each call.
	/// </summary>
	public static LANGUAGE GetKosLanguage()
	{
		Debug.Log("Localization.language = " + Localization.language);

		LANGUAGE language = LANGUAGE.JP;
		
		switch (Localization.language)
		{
		case "ja":
			language = LANGUAGE.JP;
			break;
		case "en":
			language = LANGUAGE.EN;
			break;
		case "zh-Hant":
			language = LANGUAGE.ZH_HANT;
			break;
		case "zh-Hans":
			language = LANGUAGE.ZH_HANS;
			break;
		case "ko":
			language = LANGUAGE.KR;
			break;
		}

		return language;
	}
}
