namespace PkgData
{
    /// <summary>
    /// The kind of an award or a cost in the config tables. Each screen's table names the kinds its
    /// own way (achievements ACHIEVMENT_AWARD_TYPE_*, daily tasks DA_* and ITEM_TYPE_EXPLORATION_*,
    /// lottery DAT_* and PayShop*, top-up DUNGENO_AWARD_TYPE_*, formation upgrade DUNGEON_AWARD_TYPE_*);
    /// names of one kind share its number. The lottery award view names the boxes DUNGEON_AWARD_BINGO
    /// (the diamond box) and DUNGEON_AWARD_NORMAL (the coin box).
    /// </summary>
    public enum DungeonAwardType
    {
        TYPE_INVALID = 0,
        ACHIEVMENT_AWARD_TYPE_INVALID = 0,

        /// <summary>Gold (money).</summary>
        DUNGEON_AWARD_TYPE_GOLD = 1,
        DAT_GOLD = 1,
        DA_MONEY = 1,
        DUNGENO_AWARD_TYPE_MONEY = 1,
        ACHIEVMENT_AWARD_TYPE_GOLD = 1,
        ITEM_TYPE_EXPLORATION_AWARD_MONEY = 1,

        /// <summary>Diamonds.</summary>
        DUNGEON_AWARD_TYPE_DIAMOND = 2,
        DAT_CURRENCY = 2,
        DA_DIAMOND = 2,
        DUNGENO_AWARD_TYPE_DIAMOND = 2,
        ACHIEVMENT_AWARD_TYPE_DIAMOND = 2,
        ITEM_TYPE_EXPLORATION_AWARD_DIAMON = 2,

        /// <summary>Experience.</summary>
        DA_EXP = 3,
        ACHIEVMENT_AWARD_TYPE_EXP = 3,
        ITEM_TYPE_EXPLORATION_AWARD_EXP = 3,

        /// <summary>An item.</summary>
        DAT_ITEM = 4,
        DA_ITEM = 4,
        ACHIEVMENT_AWARD_TYPE_ITEM = 4,
        ITEM_TYPE_EXPLORATION_AWARD_ITEM = 4,

        /// <summary>An equipment piece.</summary>
        DAT_EQUIPMENT = 5,
        DA_EQUIP = 5,
        ACHIEVMENT_AWARD_TYPE_EQUIPMENT = 5,
        ITEM_TYPE_EXPLORATION_AWARD_EQUIP = 5,

        /// <summary>A hero (teammate).</summary>
        DAT_HERO = 6,
        DA_HERO = 6,
        ACHIEVMENT_AWARD_TYPE_PET = 6,
        ITEM_TYPE_EXPLORATION_AWARD_HERO = 6,

        /// <summary>A costume (avatar part).</summary>
        DA_AVATAR = 7,
        ACHIEVMENT_AWARD_TYPE_AVATAR = 7,
        ITEM_TYPE_EXPLORATION_AWARD_AVATAR = 7,

        /// <summary>Stamina.</summary>
        DA_POWER = 8,
        DUNGENO_AWARD_TYPE_HP = 8,
        ACHIEVMENT_AWARD_TYPE_STREANGTH = 8,

        ITEM_TYPE_EXPLORATION_AWARD_HEROPOINT = 9,
        ACHIEVMENT_AWARD_TYPE_SKILLSCORE = 10,
        ACHIEVMENT_AWARD_TYPE_ABRASION = 11,

        /// <summary>A random award.</summary>
        DAT_RAND_AWARD = 12,

        /// <summary>The gold and the silver lottery box.</summary>
        DAT_GOLD_ART_BOX = 13,
        PayShopGold = 13,
        DUNGEON_AWARD_BINGO = 13,
        DAT_SILVERY_ART_BOX = 14,
        PayShopSilver = 14,
        DUNGEON_AWARD_NORMAL = 14,
    }
}
