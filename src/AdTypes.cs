/*
 * Declares the delegate that ad code calls back with an AdPoint, and the enums that name ad kinds,
 * ad placements, channels and drop item kinds.
 */
using UnityEngine;

public delegate void AdCallback(AdPoint adId);

public enum DropItems
{
    金币宝箱,
    小奇幻币宝箱,
    英雄碎片,
    新英雄碎片,
    稀有宝箱,
    黄金宝箱
}

public enum AdType
{
    Banner,
    Interval,
    Media,
}

/// <summary>
/// Each placement has an explicit number from 1 to 11, so converting one to an int gives exactly
/// these values.
/// </summary>
public enum AdPoint
{
    BannerMainMenu = 1,
    IntervalMainMenuShow = 2,
    IntervalDailyLoginRewardGet = 3,
    IntervalLotteryBtnClick = 4,
    IntervalSelectLevelShow = 5,
    IntervalScoreShow = 6,
    IntervalPauseGameBtnClick = 7,
    IntervalSelectHeroShow = 8,
    IntervalSkillUpgradeBtnClick = 9,
    IntervalBuyEquipBtnClick = 10,
    IntervalEquipUpgradeBtnClick = 11
}

public enum ChannelIndex
{
    Default = 1,
    OPPO = 2,
    VIVO = 3,
}
