/*
 * Checks the lower-level rules the job tests rest on. Save files round-trip through
 * Zalnonix_SaveManager, and ad enums map to fixed Android codes. AdDislike forwards calls to a
 * Java object and routes Java callbacks back to a listener. Pouring and tool snapping in a level
 * obey time and distance thresholds. The class implements IDislikeInteractionListener itself, so
 * the dislike test can register it and record each callback in m_listHeard.
 */
using System;
using System.Collections.Generic;
using FenvaDex.Union;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests : IDislikeInteractionListener
{
    /// <summary>
    /// Fresh for every test, since xUnit builds a new instance each time.
    /// </summary>
    List<string> m_listHeard = new List<string>();

    public RuleTests()
    {
        Game.NewFolder();
    }

    void IDislikeInteractionListener.OnSelected(int position, string value)
    {
        // Records position and value as one string, so 2 and boring become "2 boring".
        m_listHeard.Add(position + " " + value);
    }

    void IDislikeInteractionListener.OnCancel()
    {
        m_listHeard.Add("cancel");
    }

    static bool ColliderOn(string strRegion)
    {
        // Reads whether the collider for one region of the first mould's liquid layer is enabled;
        // the tests treat an enabled collider as that region being open for pouring.
        return GameObject.Find("Containers/Mould").transform.GetChild(0).Find("LiquidCollider/Layer/" + strRegion).GetComponent<MeshCollider>().enabled;
    }

    [Fact]
    public void SaveFiles_ReadBackCountAndListByExtension()
    {
        // A fresh folder has no files, and each loader returns null rather than a default object.
        Assert.Null(Zalnonix_SaveManager.Load("Lemon.lv"));
        Assert.Null(Zalnonix_SaveManager.LoadPlayer());
        Assert.Null(Zalnonix_SaveManager.LoadConfig());

        Zalnonix_Product product = new Zalnonix_Product { strName = "Lemon", colorCorrelation = 80, starCount = 2 };
        product.listLayer.Add(new Zalnonix_Layer());
        product.listLayer[0].listLiquid.Add(new Zalnonix_Liquid { strName = "Left", r = 0.5, scaleY = 0.75 });
        Zalnonix_SaveManager.Save("Lemon.lv", product);
        Zalnonix_SaveManager.Save("Rose.lv", new Zalnonix_Product());
        Zalnonix_SaveManager.SavePlayer(new Zalnonix_Player { coins = 7, strBottle = "balsam_bottle_4" });
        Zalnonix_SaveManager.SaveConfig(new Zalnonix_Config { bSound = true });
        Zalnonix_SaveManager.UnlockBottle("balsam_bottle_4");

        Zalnonix_Product back = Zalnonix_SaveManager.Load("Lemon.lv");
        Assert.Equal(80, back.colorCorrelation);
        Assert.Equal(2, back.starCount);
        Assert.Equal(0.75, back.listLayer[0].listLiquid[0].scaleY);
        Assert.Equal("balsam_bottle_4", Zalnonix_SaveManager.LoadPlayer().strBottle);
        Assert.Equal(7, Zalnonix_SaveManager.LoadPlayer().coins);
        // bVibration was never set, so it reads back as false.
        Assert.False(Zalnonix_SaveManager.LoadConfig().bVibration);
        Assert.True(Zalnonix_SaveManager.IsExist("balsam_bottle_4"));
        Assert.False(Zalnonix_SaveManager.IsExist("balsam_bottle_5"));
        // Counting and listing go by extension: the two .lv files count, and the player, config
        // and bottle saves do not.
        Assert.Equal(2, Zalnonix_SaveManager.GetCount("lv"));
        List<string> listName = Zalnonix_SaveManager.GetFileName("lv");
        listName.Sort();
        Assert.Equal(new[] { "Lemon.lv", "Rose.lv" }, listName);
    }

    [Fact]
    public void AdCodes_AreTheAndroidOnesAndUnknownValuesThrow()
    {
        Assert.Equal(1, AdOrientation.Vertical.ToAndroid());
        Assert.Equal(2, AdOrientation.Horizontal.ToAndroid());
        AdSlotType[] arrType = { AdSlotType.Banner, AdSlotType.InteractionAd, AdSlotType.Splash, AdSlotType.CachedSplash,
            AdSlotType.Feed, AdSlotType.RewardVideo, AdSlotType.FullScreenVideo, AdSlotType.DrawFeed };
        // Six is skipped, so RewardVideo maps to 7 and the codes after it shift by one.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 7, 8, 9 }, Array.ConvertAll(arrType, t => t.ToAndroid()));
        // A value cast from a number with no mapping throws instead of passing a code through.
        Assert.Throws<NotSupportedException>(() => ((AdOrientation)5).ToAndroid());
        Assert.Throws<NotSupportedException>(() => ((AdSlotType)8).ToAndroid());
    }

    [Fact]
    public void AdDislike_CallsReachJavaAndJavaCallbacksReachTheListener()
    {
        AndroidJavaObject java = new AndroidJavaObject("ad");
        List<object[]> listCall = new List<object[]>();
        // OnCall captures each call's method name and arguments instead of reaching Java.
        java.OnCall = (methodName, args) => listCall.Add(new object[] { methodName, args });
        AdDislike dislike = new AdDislike(java);
        dislike.ShowDislikeDialog();
        dislike.SetDislikeInteractionCallback(this);

        Assert.Equal("showDislikeDialog", listCall[0][0]);
        Assert.Equal("setDislikeInteractionCallback", listCall[1][0]);
        // The listener reaches Java wrapped in a proxy, passed as the first argument; invoking the
        // proxy by Java method name should reach this class's handlers.
        AndroidJavaProxy proxy = (AndroidJavaProxy)((object[])listCall[1][1])[0];
        proxy.Invoke("onSelected", new object[] { 2, "boring" });
        proxy.Invoke("onCancel", new object[0]);
        Assert.Equal(new[] { "2 boring", "cancel" }, m_listHeard);
    }

    [Fact]
    public void Layers_LowerOpensTheNextWhenFullPlusTwoSecondsTopNeedsHalf()
    {
        Game.Start();
        // After landing plus 2.5 s, only the lower layer is open, not the top.
        Game.Run("tap Canvas/Play", "land", "wait 2.5");
        Assert.True(ColliderOn("Left"));
        Assert.False(ColliderOn("Top"));

        Game.Run("tap Canvas/Color/Top/yellow", "touch", "pour Left 3", "pour Right 1.4");
        Assert.False(ColliderOn("Top"));
        // Right has now had 3.2 s, and the top stays closed.
        Game.Run("pour Right 1.8");
        Assert.False(ColliderOn("Top"));
        // At 3.6 s on Right the top opens and the lower Left region closes.
        Game.Run("pour Right 0.4");
        Assert.True(ColliderOn("Top"));
        Assert.False(ColliderOn("Left"));

        // The mini bottle fills at half speed: 0.5 of the height takes about 1.28 s.
        Game.Run("release", "tap Canvas/Color/Bottom/green", "touch", "pour Top 1.2");
        Assert.False(Game.Active("Canvas/Dryer"));
        // 1.4 s in total passes the 1.28 s needed, so the dryer appears.
        Game.Run("pour Top 0.2");
        Assert.True(Game.Active("Canvas/Dryer"));
    }

    [Fact]
    public void Tools_SnapWithinOneUnitOnly()
    {
        Game.Start();
        Game.Run("tap Canvas/Play");
        Game.PlayToDry();
        // A drag of -200 leaves the tool too far away to snap, so Done stays hidden and no Attach
        // sound plays.
        Game.Run("drag -200 0", "release");
        Assert.False(Game.Active("Canvas/Done"));
        Assert.DoesNotContain("sound Attach", Game.m_listLog);

        // A drag of -100 snaps the tool, shows Done and plays Attach.
        Game.Run("drag -100 0", "release");
        Assert.True(Game.Active("Canvas/Done"));
        Assert.Contains("sound Attach", Game.m_listLog);
    }
}
