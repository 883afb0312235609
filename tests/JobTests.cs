/*
 * Drives the game end to end through the Game helper, one scripted job per test. Each test seeds
 * saves with Zalnonix_SaveManager or Game.SaveProduct, calls Game.Start, and feeds steps such as
 * taps, waits, key presses and pours to Game.Run. It then checks the loaded level, on-screen text,
 * the Game log and what was written back to the save files. State is read only after the steps
 * that produce it, so the order of Run calls inside a test matters. The waits cover panel
 * animations and ad loading.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, through the host's scenes.
/// </summary>
public class JobTests
{
    public JobTests()
    {
        // Runs before every test because xUnit builds a new instance for each one, so each test
        // begins with no saved products, player or config.
        Game.NewFolder();
    }

    [Fact]
    public void Start_LoadsTheSavedPlayerAndPlaysTheLevelAfterTheSavedCount()
    {
        // Forty coins and one saved level, Lemon, so Play should open the level after the saved
        // count: one saved means level two, which is Rose.
        Zalnonix_SaveManager.SavePlayer(new Zalnonix_Player { coins = 40 });
        Game.SaveProduct("Lemon", false);
        Game.Start();
        Game.Run("tap Canvas/Play");

        Assert.Equal("Mould_Rose", Game.Level());
        Assert.Equal("40", Game.Text("Canvas/Coin/Text"));

        // Every level saved: the count + 1 is past the last, which wraps to the first.
        Game.SaveProduct("Rose", false);
        Game.SaveProduct("Ocean", false);
        Game.SaveProduct("Orange", false);
        // Starting again makes the game read the new save count of four.
        Game.Start();
        Game.Run("tap Canvas/Play");
        Assert.Equal("Mould_Lemon", Game.Level());
    }

    [Fact]
    public void PlayTxt_SavesTheProductPaysPraiseOverThirtyAndStartsLevelTwo()
    {
        Game.Start();
        // play.txt holds a recorded list of steps and is read from the working directory.
        Game.Run(File.ReadAllLines("play.txt"));

        Zalnonix_Product product = Zalnonix_SaveManager.Load("Lemon.lv");
        Assert.False(product.bPass);
        // The three poured liquids may land in either layer, so only their total is checked.
        Assert.Equal(3, product.listLayer[0].listLiquid.Count + product.listLayer[1].listLiquid.Count);
        // Praise is the mean of the two correlations, for example 92 and 88 give 90.
        int iPraise = (product.colorCorrelation + product.modelCorrelation) / 2;
        Assert.True(iPraise >= 90);
        // Each full 30 of praise pays one coin, and integer division drops the rest, so 90 and 119
        // both pay 3.
        Assert.Equal(iPraise / 30, Zalnonix_SaveManager.LoadPlayer().coins);
        Assert.Equal("Mould_Rose", Game.Level());
    }

    [Fact]
    public void NextWithAd_ShowsTheAdAndPaysThreeTimes()
    {
        Game.Start();
        Game.Run("tap Canvas/Play");
        Game.PlayToDone();
        // The one-second wait lets the ad and the level change finish before anything is read.
        Game.Run("tap Canvas/LvBtns/NextWithAd", "wait 1");

        Assert.Contains("ad shown", Game.m_listLog);
        // Watching the ad triples the pay: praise 95 gives 95 / 30 = 3, so 9 coins.
        Assert.Equal(Main_GameManager._inst.m_iPraise / 30 * 3, Zalnonix_SaveManager.LoadPlayer().coins);
        Assert.Equal("Mould_Rose", Game.Level());
    }

    [Fact]
    public void NextWithAd_WaitsForAnAdStillLoadingWhileTheGameRuns()
    {
        Game.Start();
        Game.Run("tap Canvas/Play");
        Game.PlayToDone();
        // Another ad was just shown, so the next one is still loading.
        Pangolin._inst.ShowExpressRewardAd();
        Pangolin._inst.LoadExpressRewardAd();
        // The extra half second covers the reload. The log should then hold two shown ads: the one
        // forced above and the one NextWithAd waited for.
        Game.Run("tap Canvas/LvBtns/NextWithAd", "wait 1.5");

        Assert.Equal(2, Game.m_listLog.FindAll(s => s == "ad shown").Count);
    }

    [Fact]
    public void Pass_ShowsTheAdSavesTheLevelAsPassedAndOpensTheNext()
    {
        Game.Start();
        // The ad takes a second to load.
        Game.Run("tap Canvas/Play", "wait 1", "tap Canvas/RightBtn_Pass", "wait 0.1");

        Assert.Contains("ad shown", Game.m_listLog);
        Assert.True(Zalnonix_SaveManager.Load("Lemon.lv").bPass);
        // Two MainScene entries: the first load, and the reload that opens the next level after
        // passing.
        Assert.Equal(2, Game.m_listLog.FindAll(s => s == "scene MainScene").Count);
        Assert.Equal("Mould_Rose", Game.Level());
    }

    [Fact]
    public void Replay_PlaysTheSameLevelThenFollowsSavedProgress()
    {
        // One saved level: progress says level 2, while level 2 + 1 would be level 3.
        Game.SaveProduct("Rose", false);
        Game.Start();
        Game.Run("tap Canvas/Play");
        Game.PlayToDone();
        // Replay keeps the level just played, Rose, instead of advancing.
        Game.Run("tap Canvas/LvBtns/Replay", "wait 0.1");
        Assert.Equal("Mould_Rose", Game.Level());

        Game.PlayToDone();
        // Next goes by saved progress rather than the level just played plus one, so it stays on
        // Rose instead of going to level three.
        Game.Run("tap Canvas/LvBtns/Next", "wait 1");
        Assert.Equal("Mould_Rose", Game.Level());
    }

    [Fact]
    public void Options_SwitchesAreSavedReadBackAndObeyed()
    {
        Game.Start();
        // Turns vibration and sound off, then picks a colour, which would log the Bo sound if
        // sound were still on.
        Game.Run("tap Canvas/Play", "tap Canvas/Option", "tap Canvas/Panel_Option/Frame/Vibration/Btn",
            "tap Canvas/Panel_Option/Frame/Sound/Btn", "tap Canvas/Color/Top/yellow");
        // Vibrate is called directly so the log shows whether the saved switch blocks it.
        G_SoundManager._Inst.Vibrate();
        Assert.DoesNotContain("sound Bo", Game.m_listLog);
        Assert.DoesNotContain("vibrate", Game.m_listLog);

        // Restarting checks that the switches come back from the saved config.
        Game.Start();
        Game.Run("tap Canvas/Play");
        // Both labels must match the state saved before the restart.
        Assert.Equal("关", Game.Text("Canvas/Panel_Option/Frame/Sound/Btn/Text"));
        Assert.Equal("关", Game.Text("Canvas/Panel_Option/Frame/Vibration/Btn/Text"));
        // Only vibration is turned back on, so the colour tap stays silent while Vibrate now logs.
        Game.Run("tap Canvas/Panel_Option/Frame/Vibration/Btn", "tap Canvas/Color/Top/yellow");
        G_SoundManager._Inst.Vibrate();
        Assert.Equal("开", Game.Text("Canvas/Panel_Option/Frame/Vibration/Btn/Text"));
        Assert.DoesNotContain("sound Bo", Game.m_listLog);
        Assert.Contains("vibrate", Game.m_listLog);
        Assert.False(Zalnonix_SaveManager.LoadConfig().bSound);
        Assert.True(Zalnonix_SaveManager.LoadConfig().bVibration);
    }

    [Fact]
    public void ShopPanel_BuysWithEnoughCoinsOnlyAndChoosesOwnedBottles()
    {
        string strContent = "Canvas/Panel_Store/Scroll View/Viewport/Content/";
        Zalnonix_SaveManager.SavePlayer(new Zalnonix_Player { coins = 150 });
        Game.Start();
        Game.Run("tap Canvas/Play", "tap Canvas/LeftBtn_Bottle", "wait 0.6");

        // 150 coins is not enough for bottle 3, so no coins are spent and nothing is unlocked.
        Game.Run("tap " + strContent + "balsam_bottle_3");
        Assert.Equal(150, Zalnonix_SaveManager.LoadPlayer().coins);
        Assert.False(Zalnonix_SaveManager.IsExist("balsam_bottle_3"));

        // Bottle 2 costs all 150 coins here, leaving 0, and buying it also makes it the chosen
        // bottle.
        Game.Run("tap " + strContent + "balsam_bottle_2");
        Assert.Equal(0, Zalnonix_SaveManager.LoadPlayer().coins);
        Assert.Equal("balsam_bottle_2", Zalnonix_SaveManager.LoadPlayer().strBottle);
        Assert.True(Zalnonix_SaveManager.IsExist("balsam_bottle_2"));
        Assert.Equal("0", Game.Text("Canvas/Coin/Text"));

        // Bottle 1 can be chosen with no coins left, and choosing it moves the border from bottle
        // 2 to bottle 1.
        Game.Run("tap " + strContent + "balsam_bottle_1");
        Assert.Equal("balsam_bottle_1", Zalnonix_SaveManager.LoadPlayer().strBottle);
        Assert.True(Game.Active(strContent + "balsam_bottle_1/Border"));
        Assert.False(Game.Active(strContent + "balsam_bottle_2/Border"));
    }

    [Fact]
    public void ShopScene_BuysAndGoesBackWhereItWasOpened()
    {
        Zalnonix_SaveManager.SavePlayer(new Zalnonix_Player { coins = 100 });
        Game.Start();
        // With 100 coins bottle 2 cannot be bought, so the coin text stays 100, while choosing
        // bottle 1 still works.
        Game.Run("tap Canvas/Store", "tap Canvas/Scroll View/Viewport/Content/balsam_bottle_2",
            "tap Canvas/Scroll View/Viewport/Content/balsam_bottle_1");
        Assert.Equal("100", Game.Text("Canvas/Coin/Text"));
        Assert.Equal("balsam_bottle_1", Zalnonix_SaveManager.LoadPlayer().strBottle);
        // Back returns to IndexScene, the scene the store was opened from.
        Game.Run("tap Canvas/Back");
        Assert.Equal("scene IndexScene", Game.m_listLog[Game.m_listLog.Count - 1]);

        Zalnonix_SaveManager.SavePlayer(new Zalnonix_Player { coins = 150 });
        Game.Start();
        // This time the store opens from the level's collect panel. Back should return to the
        // level with Lemon still loaded, and the colour tap should still play its sound.
        Game.Run("tap Canvas/Play", "tap Canvas/Panel_Collect/Bottle", "tap Canvas/Scroll View/Viewport/Content/balsam_bottle_2");
        Assert.Equal("0", Game.Text("Canvas/Coin/Text"));
        Game.Run("tap Canvas/Back", "tap Canvas/Color/Top/yellow");
        Assert.Equal("Mould_Lemon", Game.Level());
        Assert.Contains("sound Bo", Game.m_listLog);
    }

    [Fact]
    public void CollectScene_ListsSavedLevelsReplaysGreyTilesAndShowsOthers()
    {
        Game.SaveProduct("Lemon", false);
        Game.SaveProduct("Ocean", true);
        Game.Start();
        // The show step logs the content's state and children, so the last log entry lists one
        // tile per saved level.
        Game.Run("tap Canvas/Collect", "show Canvas/Scroll View/Viewport/Content");
        Assert.Equal("Canvas/Scroll View/Viewport/Content: active, children Product_Lemon Product_Ocean", Game.m_listLog[Game.m_listLog.Count - 1]);

        // Ocean, saved with true, reopens its level when its tile is tapped.
        Game.Run("tap Canvas/Scroll View/Viewport/Content/Product_Ocean");
        Assert.Equal("Mould_Ocean", Game.Level());

        Game.Start();
        // Lemon, saved with false, opens ExhibitionScene instead and hands its tile name over
        // through G_Communication.
        Game.Run("tap Canvas/Collect", "tap Canvas/Back", "tap Canvas/Collect", "tap Canvas/Scroll View/Viewport/Content/Product_Lemon");
        // The whole log can be compared because it holds only the entries since the latest
        // Game.Start.
        Assert.Equal(new[] { "scene IndexScene", "scene CollectScene", "scene IndexScene", "scene CollectScene", "scene ExhibitionScene" }, Game.m_listLog);
        Assert.Equal("Product_Lemon", G_Communication.strFileName);
    }

    [Fact]
    public void CollectPanel_OpensAfterLandingAndItsGreyTileReplays()
    {
        Game.SaveProduct("Lemon", false);
        Game.SaveProduct("Rose", true);
        Game.Start();
        string strContent = "Canvas/Panel_Collect/Scroll View/Viewport/Content";
        Game.Run("tap Canvas/Play", "tap Canvas/LeftBtn_Collect", "wait 0.6");
        // Before the mould has landed, the panel opens empty.
        Assert.Equal(0, GameObject.Find(strContent).transform.childCount);

        // After landing plus 2.5 s the panel lists both saved levels, and closing it removes the
        // tiles again.
        Game.Run("land", "wait 2.5", "tap Canvas/LeftBtn_Collect", "wait 0.6");
        Assert.Equal(2, GameObject.Find(strContent).transform.childCount);
        Game.Run("tap Canvas/Panel_Collect/Back", "wait 0.6");
        Assert.Equal(0, GameObject.Find(strContent).transform.childCount);

        // Rose, saved with true, replays from the panel.
        Game.Run("tap Canvas/LeftBtn_Collect", "wait 0.6", "tap " + strContent + "/Product_Rose", "wait 0.1");
        Assert.Equal("Mould_Rose", Game.Level());
    }

    [Fact]
    public void AniBtn_ShakesTheButtonEveryFiveSeconds()
    {
        Game.Start();
        Game.Run("tap Canvas/Play");
        Transform tf = GameObject.Find("Canvas/RightBtn_Pass").transform;
        List<int> listStart = new List<int>();
        // Starting high lets a shake already under way on the first frame count as a start.
        int iIdle = 100;
        // 650 frames of 0.02 s is 13 s, enough for at least two shakes.
        for (int i = 0; i < 650; i++)
        {
            Game.Run("wait 0.02");
            // A scale x of exactly 1 counts as rest, and any other value counts as shaking.
            if (tf.localScale.x == 1)
            {
                iIdle++;
                continue;
            }
            // A start needs at least ten rest frames (0.2 s) before it, so brief returns to 1
            // inside one shake do not split it.
            if (iIdle >= 10)
            {
                listStart.Add(i);
            }
            iIdle = 0;
        }
        Assert.True(listStart.Count >= 2);
        // Five seconds at 0.02 s per frame is 250 frames, with two frames of slack either side.
        Assert.InRange(listStart[1] - listStart[0], 248, 252);
    }

    [Fact]
    public void Escape_QuitsFromTheLevelScene()
    {
        Game.Start();
        Game.Run("tap Canvas/Play", "key escape");
        // Escape in the level scene should set the engine's quit flag.
        Assert.True(Engine.bQuit);
    }
}
