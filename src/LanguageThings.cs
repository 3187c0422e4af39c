/*
 * Holds every user-facing string of the game in English and Chinese and returns the one for the
 * language currently chosen. Awake builds a two-level table by calling FillStrings once. The table
 * is keyed first by StringID and then by language. GetText then reads it using the static
 * currentLanguage, which any caller can change and which every later lookup follows. The table
 * exists only after Awake has run, so GetText relies on Awake having been called first. Missing
 * entries do not throw from GetText; they come back as short marker strings instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageThings : Singleton<LanguageThings>
{
    /// <summary>
    /// Static, so one choice is shared by all code that reads it. It starts as English, and each
    /// GetText call reads it afresh, so a change takes effect on the next lookup without rebuilding
    /// the table.
    /// </summary>
    public static GameDataContainer.ChosenLanguage currentLanguage = GameDataContainer.ChosenLanguage.English;

    /// <summary>
    /// The outer key is the string id and the inner key is the language; each inner dictionary
    /// holds one text per language. It stays null until Awake runs.
    /// </summary>
    private Dictionary<StringID, Dictionary<GameDataContainer.ChosenLanguage, string>> storedTexts;

    private void Awake()
    {
        // Created before FillStrings, which only adds into it; calling FillStrings first would
        // fail on the null table.
        storedTexts = new Dictionary<StringID, Dictionary<GameDataContainer.ChosenLanguage, string>>();
        FillStrings();
    }

    /// <summary>
    /// Each block below builds one inner dictionary and adds it under its id. Dictionary.Add throws
    /// on a duplicate key, so adding the same StringID twice, or the same language twice in one
    /// block, ends Awake with an exception and leaves every later entry unfilled. Every one of the
    /// 36 StringID values gets both an English and a Chinese entry here, so a new id needs its own
    /// block or GetText returns the missing-id marker for it.
    /// </summary>
    private void FillStrings()
    {
        Dictionary<GameDataContainer.ChosenLanguage, string> d_modeNameClassic = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_modeNameClassic.Add(GameDataContainer.ChosenLanguage.English, "Classic");
        d_modeNameClassic.Add(GameDataContainer.ChosenLanguage.Chinese, "经典样式");
        storedTexts.Add(StringID.ModeNameClassic, d_modeNameClassic);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_modeNameEndless = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_modeNameEndless.Add(GameDataContainer.ChosenLanguage.English, "Endless");
        d_modeNameEndless.Add(GameDataContainer.ChosenLanguage.Chinese, "永久的");
        storedTexts.Add(StringID.ModeNameEndless, d_modeNameEndless);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_slidingTextClassic = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        // The move count in this sentence is literal text in each language, and nothing here reads
        // it from game settings. If the rule changes, both strings have to be edited by hand.
        d_slidingTextClassic.Add(GameDataContainer.ChosenLanguage.English, "There is a rumor that all numbers can be removed in 36 moves");
        d_slidingTextClassic.Add(GameDataContainer.ChosenLanguage.Chinese, "据说所有的数字会在36步后消失");
        storedTexts.Add(StringID.SlidingTextClassic, d_slidingTextClassic);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_slidingTextEndless = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        // The 50-move limit is likewise plain text in both languages. It has to be kept in step
        // with the rule and with the figures repeated in Tutorial_7.
        d_slidingTextEndless.Add(GameDataContainer.ChosenLanguage.English, "You have only 50 moves to get as much points possible, use boosters and extras to beat friend scores");
        d_slidingTextEndless.Add(GameDataContainer.ChosenLanguage.Chinese, "你只有50把多点的可能，使用助推器和额外的朋友分数");
        storedTexts.Add(StringID.SlidingTextEndless, d_slidingTextEndless);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_tutorialHeader = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_tutorialHeader.Add(GameDataContainer.ChosenLanguage.English, "Tutorial");
        d_tutorialHeader.Add(GameDataContainer.ChosenLanguage.Chinese, "教程");
        // Entries are found by enum value, so the order of these blocks need not follow the enum.
        // For example, WTutorialHeader (value 14) is added here before Tutorial_0 (value 4).
        storedTexts.Add(StringID.WTutorialHeader, d_tutorialHeader);

        //   0
        Dictionary<GameDataContainer.ChosenLanguage, string> d_tut0 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        // Tutorial_0 to Tutorial_9 are ten texts with consecutive enum values 4 to 13. Page n is
        // therefore the value 4 + n; for example, page 3 is value 7, which is Tutorial_3.
        d_tut0.Add(GameDataContainer.ChosenLanguage.English, "Match pairs with sum equal to 10");
        d_tut0.Add(GameDataContainer.ChosenLanguage.Chinese, "总和为10的配对");
        storedTexts.Add(StringID.Tutorial_0, d_tut0);

        //   1
        Dictionary<GameDataContainer.ChosenLanguage, string> d_tut1 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_tut1.Add(GameDataContainer.ChosenLanguage.English, "Match pairs with sum equal to 10 on the same level horizontally or vertically");
        d_tut1.Add(GameDataContainer.ChosenLanguage.Chinese, "水平或垂直相邻的总和为10");
        storedTexts.Add(StringID.Tutorial_1, d_tut1);

        //   2
        Dictionary<GameDataContainer.ChosenLanguage, string> d_tut2 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        // Tutorial_2 stores exactly the same text as Tutorial_1 in both languages, so the two ids
        // display identical wording.
        d_tut2.Add(GameDataContainer.ChosenLanguage.English, "Match pairs with sum equal to 10 on the same level horizontally or vertically");
        d_tut2.Add(GameDataContainer.ChosenLanguage.Chinese, "水平或垂直相邻的总和为10");
        storedTexts.Add(StringID.Tutorial_2, d_tut2);
        
        //   3
        Dictionary<GameDataContainer.ChosenLanguage, string> d_tut3 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_tut3.Add(GameDataContainer.ChosenLanguage.English, "Match pairs of identical numbers on the same level horizontally or vertically");
        d_tut3.Add(GameDataContainer.ChosenLanguage.Chinese, "在同一水平或垂直相邻的相同数字配对");
        storedTexts.Add(StringID.Tutorial_3, d_tut3);

        //   4
        Dictionary<GameDataContainer.ChosenLanguage, string> d_tut4 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_tut4.Add(GameDataContainer.ChosenLanguage.English, "Clear one number. Only one number keeps you from matching pairs and setting up a new record");
        d_tut4.Add(GameDataContainer.ChosenLanguage.Chinese, "明确一个数。只有一个号码让你从配对和建立一个新的记录");
        storedTexts.Add(StringID.Tutorial_4, d_tut4);

        //   5
        Dictionary<GameDataContainer.ChosenLanguage, string> d_tut5 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_tut5.Add(GameDataContainer.ChosenLanguage.English, "Clear area of 3x3 boxes. If those few numbers are impossible to match, blow them away");
        d_tut5.Add(GameDataContainer.ChosenLanguage.Chinese, "3x3盒透明区。如果这些数字是不可能的匹配，将他们吹走");
        storedTexts.Add(StringID.Tutorial_5, d_tut5);

        //   6
        Dictionary<GameDataContainer.ChosenLanguage, string> d_tut6 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_tut6.Add(GameDataContainer.ChosenLanguage.English, "Clears horizontal row. The number lines are getting dangerously close to the bottom, but you feel that this is your game");
        d_tut6.Add(GameDataContainer.ChosenLanguage.Chinese, "清除水平行。数系正在危险地接近底部，但你觉得这是你的游戏");
        storedTexts.Add(StringID.Tutorial_6, d_tut6);

        //   7
        Dictionary<GameDataContainer.ChosenLanguage, string> d_tut7 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        // The 500-point and 50-move figures are plain text in both languages. They must be updated
        // together with the rule they describe.
        d_tut7.Add(GameDataContainer.ChosenLanguage.English, "The game ends when no pairs are left to match. Get 500 points in fewer than 50 moves to gain extra points. Remember: use boosters and extras to raise your score and beat others.");
        d_tut7.Add(GameDataContainer.ChosenLanguage.Chinese, "游戏结束时没有对比赛。得到500分,在不到50的动作,获得额外的分数。记住:使用助推器和额外提高你的分数和别人打。");
        storedTexts.Add(StringID.Tutorial_7, d_tut7);

        //   8
        Dictionary<GameDataContainer.ChosenLanguage, string> d_tut8 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_tut8.Add(GameDataContainer.ChosenLanguage.English, "You will have limited moves, use extra moves and make it easier\u00A0 to finish this game and collect more points");
        d_tut8.Add(GameDataContainer.ChosenLanguage.Chinese, "你会限制移动，使用额外的动作，使它更容易\u00A0来结束这场比赛多收点");
        storedTexts.Add(StringID.Tutorial_8, d_tut8);

        //   9
        Dictionary<GameDataContainer.ChosenLanguage, string> d_tut9 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_tut9.Add(GameDataContainer.ChosenLanguage.English, "Match numbers as quickly as possible and gain extra points if you clear any 10 identical number you will get extra points by clearing each of these identical numbers in next 10 seconds");
        d_tut9.Add(GameDataContainer.ChosenLanguage.Chinese, "比赛号码尽快如果你清楚任何10相同数量你会清理这些相同的数字在接下来的10秒内获得额外加分，加分");
        storedTexts.Add(StringID.Tutorial_9, d_tut9);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_MainMenuPlay = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_MainMenuPlay.Add(GameDataContainer.ChosenLanguage.English, "Play");
        d_MainMenuPlay.Add(GameDataContainer.ChosenLanguage.Chinese, "游戏");
        storedTexts.Add(StringID.MainMenuPlay, d_MainMenuPlay);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_MainMenuFree = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_MainMenuFree.Add(GameDataContainer.ChosenLanguage.English, "free");
        d_MainMenuFree.Add(GameDataContainer.ChosenLanguage.Chinese, "自由");
        storedTexts.Add(StringID.MainMenuFree, d_MainMenuFree);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_MainMenuBoosters = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_MainMenuBoosters.Add(GameDataContainer.ChosenLanguage.English, "Boosters");
        d_MainMenuBoosters.Add(GameDataContainer.ChosenLanguage.Chinese, "助推器");
        storedTexts.Add(StringID.MainMenuBoosters, d_MainMenuBoosters);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_toWatchText_1 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_toWatchText_1.Add(GameDataContainer.ChosenLanguage.English, "To get this, you have to watch 1 video ad");
        d_toWatchText_1.Add(GameDataContainer.ChosenLanguage.Chinese, "得到这个，观看视频 1");
        storedTexts.Add(StringID.ToWatchText_1, d_toWatchText_1);

        // The number of ads is part of the text: ToWatchText_1 mentions one video and
        // ToWatchText_2 mentions two. A caller picks the id that matches how many ads are
        // required.
        Dictionary<GameDataContainer.ChosenLanguage, string> d_toWatchText_2 = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_toWatchText_2.Add(GameDataContainer.ChosenLanguage.English, "To get this, you have to watch 2 video ad's");
        d_toWatchText_2.Add(GameDataContainer.ChosenLanguage.Chinese, "得到这个，观看视频 2");
        storedTexts.Add(StringID.ToWatchText_2, d_toWatchText_2);


        Dictionary<GameDataContainer.ChosenLanguage, string> d_TryAgainLater = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_TryAgainLater.Add(GameDataContainer.ChosenLanguage.English, "No ads available, please try again later!");
        d_TryAgainLater.Add(GameDataContainer.ChosenLanguage.Chinese, "没有广告，请稍后再试!");
        storedTexts.Add(StringID.TryAgainLater, d_TryAgainLater);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_Watch = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_Watch.Add(GameDataContainer.ChosenLanguage.English, "Watch");
        d_Watch.Add(GameDataContainer.ChosenLanguage.Chinese, "观察");
        storedTexts.Add(StringID.Watch, d_Watch);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_YourScore = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_YourScore.Add(GameDataContainer.ChosenLanguage.English, "YourScore");
        d_YourScore.Add(GameDataContainer.ChosenLanguage.Chinese, "你的分数");
        storedTexts.Add(StringID.YourScore, d_YourScore);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_NoMoreMoves = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_NoMoreMoves.Add(GameDataContainer.ChosenLanguage.English, "No more moves possible!");
        d_NoMoreMoves.Add(GameDataContainer.ChosenLanguage.Chinese, "没有更多的动作的可能!");
        storedTexts.Add(StringID.NoMoreMoves, d_NoMoreMoves);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_YouWonTheGame = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_YouWonTheGame.Add(GameDataContainer.ChosenLanguage.English, "You won the game!");
        d_YouWonTheGame.Add(GameDataContainer.ChosenLanguage.Chinese, "你赢了比赛!");
        storedTexts.Add(StringID.YouWonTheGame, d_YouWonTheGame);
        
        Dictionary<GameDataContainer.ChosenLanguage, string> d_OutOfMoves = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_OutOfMoves.Add(GameDataContainer.ChosenLanguage.English, "You are out of moves!");
        d_OutOfMoves.Add(GameDataContainer.ChosenLanguage.Chinese, "你的举动");
        storedTexts.Add(StringID.OutOfMoves, d_OutOfMoves);
        
        Dictionary<GameDataContainer.ChosenLanguage, string> d_TextOk = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_TextOk.Add(GameDataContainer.ChosenLanguage.English, "Ok");
        d_TextOk.Add(GameDataContainer.ChosenLanguage.Chinese, "是");
        // TextOk and TextYes share the same Chinese string, so in Chinese the two buttons read
        // alike; only their English texts differ.
        storedTexts.Add(StringID.TextOk, d_TextOk);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_TextYes = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_TextYes.Add(GameDataContainer.ChosenLanguage.English, "Yes");
        d_TextYes.Add(GameDataContainer.ChosenLanguage.Chinese, "是");
        storedTexts.Add(StringID.TextYes, d_TextYes);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_TextNo = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_TextNo.Add(GameDataContainer.ChosenLanguage.English, "No");
        d_TextNo.Add(GameDataContainer.ChosenLanguage.Chinese, "不");
        storedTexts.Add(StringID.TextNo, d_TextNo);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_CostLife = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_CostLife.Add(GameDataContainer.ChosenLanguage.English, "This will cost you a life, do you want to continue?");
        d_CostLife.Add(GameDataContainer.ChosenLanguage.Chinese, "你将要使用你的积分，要继续吗?");
        storedTexts.Add(StringID.CostLife, d_CostLife);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_ContinueMatch = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_ContinueMatch.Add(GameDataContainer.ChosenLanguage.English, "You will not be able to continue this match, do you want to continue?");
        d_ContinueMatch.Add(GameDataContainer.ChosenLanguage.Chinese, "你将无法继续比赛，要继续吗?");
        storedTexts.Add(StringID.ContinueMatch, d_ContinueMatch);

        // RateGame, RateLater, RateNever and RateRate store the English text under both languages.
        // In Chinese mode, GetText returns the English wording for these four.
        Dictionary<GameDataContainer.ChosenLanguage, string> d_RateGame = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_RateGame.Add(GameDataContainer.ChosenLanguage.English, "Rate our game!");
        d_RateGame.Add(GameDataContainer.ChosenLanguage.Chinese, "Rate our game!");
        storedTexts.Add(StringID.RateGame, d_RateGame);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_RateLater = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_RateLater.Add(GameDataContainer.ChosenLanguage.English, "Later");
        d_RateLater.Add(GameDataContainer.ChosenLanguage.Chinese, "Later");
        storedTexts.Add(StringID.RateLater, d_RateLater);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_RateNever = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_RateNever.Add(GameDataContainer.ChosenLanguage.English, "Never");
        d_RateNever.Add(GameDataContainer.ChosenLanguage.Chinese, "Never");
        storedTexts.Add(StringID.RateNever, d_RateNever);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_RateRate = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_RateRate.Add(GameDataContainer.ChosenLanguage.English, "Rate");
        d_RateRate.Add(GameDataContainer.ChosenLanguage.Chinese, "Rate");
        storedTexts.Add(StringID.RateRate, d_RateRate);

        Dictionary<GameDataContainer.ChosenLanguage, string> d_Pause = new Dictionary<GameDataContainer.ChosenLanguage, string>();
        d_Pause.Add(GameDataContainer.ChosenLanguage.English, "Pause");
        d_Pause.Add(GameDataContainer.ChosenLanguage.Chinese, "暂停");
        storedTexts.Add(StringID.Pause, d_Pause);
    }

    /// <summary>
    /// Looks up the id first and the language second, returning a marker instead of throwing when
    /// either is absent. For example, GetText(StringID.Pause) gives "Pause" in English and "暂停" in
    /// Chinese. An id with no block gives "-F-", and an id whose block lacks the current language
    /// gives "-X-".
    /// </summary>
    public string GetText(StringID id)
    {
        if (storedTexts.ContainsKey(id))
        {
            Dictionary<GameDataContainer.ChosenLanguage, string> t = storedTexts[id];
            if (t.ContainsKey(currentLanguage))
            {
                string str = t[currentLanguage];
                return str;
            }
            else {
                // The marker is returned as ordinary text, so it shows up on screen wherever the
                // caller displays the result.
                return "-X-";
            }
        }
        else {
            // Reached for a StringID that is in the enum but was never added in FillStrings.
            return "-F-";
        }
    }

    /// <summary>
    /// Values are set explicitly from 0 to 35 with no gaps, so each id keeps its number if members
    /// are reordered. The declaration order differs from the insertion order in FillStrings, which
    /// does not matter because lookups go by value.
    /// </summary>
    public enum StringID
    {
        ModeNameClassic = 0,
        ModeNameEndless = 1,
        SlidingTextClassic = 2,
        SlidingTextEndless = 3,
        Tutorial_0 = 4,
        Tutorial_1 = 5,
        Tutorial_2 = 6,
        Tutorial_3 = 7,
        Tutorial_4 = 8,
        Tutorial_5 = 9,
        Tutorial_6 = 10,
        Tutorial_7 = 11,
        Tutorial_8 = 12,
        Tutorial_9 = 13,
        WTutorialHeader = 14,
        MainMenuPlay = 15,
        MainMenuFree = 16,
        MainMenuBoosters = 17,
        ToWatchText_1 = 18,
        ToWatchText_2 = 19,
        TryAgainLater = 20,
        Watch = 21,
        YourScore = 22,
        NoMoreMoves = 23,
        YouWonTheGame = 24,
        OutOfMoves = 25,
        TextOk = 26,
        TextYes = 27,
        TextNo = 28,
        CostLife = 29,
        ContinueMatch = 30,
        RateGame = 31,
        RateLater = 32,
        RateNever = 33,
        RateRate = 34,
        Pause = 35
    }
}
