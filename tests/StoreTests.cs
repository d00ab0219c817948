/*
 * Tests the store scene. Store items are built as prefabs with Store_Item_Base and one item
 * script, then given to Store_Item_Button toggles, which show the item when tapped. Trade tests
 * spend the TotalTofu balance for parts and check the achievements and the signature check. The
 * landing test checks the totals and the button bar. The bonus tests go through the IAP path by
 * reading the product ids sent to the billing plug-ins and calling their success hooks.
 */
using System;
using UnityEngine;
using Xunit;

public class StoreTests : World
{
    private static counter_generic Counter(string name, float x, Transform parent)
    {
        // Each counter is a child of the item at y = 2, with a TextMesh to show its number.
        counter_generic counter = Obj(name, x, 2, 0, parent).AddComponent<counter_generic>();
        counter.gameObject.AddComponent<TextMesh>();
        return counter;
    }

    private static string Shown(counter_generic counter) { return counter.GetComponent<TextMesh>().text; }

    // A store item prefab: the base part with the given item script.
    private static GameObject Item<T>(string name, Action<T, Transform> setup) where T : Component, new()
    {
        // Every item starts from this plain object holding the base part.
        GameObject item = Obj(name, 0, 0, 0);
        item.AddComponent<Store_Item_Base>();
        // The setup receives the added item script and the item's transform, so the counters and
        // buttons it makes become children.
        setup(item.AddComponent<T>(), item.transform);
        // The prefab goes into Store_Item_Button.StoreItemPrefab and is found after a tap with
        // FindObjectOfType.
        return Host.Prefab(item);
    }

    private static GameObject TradeItem()
    {
        return Item<Store_Item_Trade>("TradeItem", (trade, t) =>
        {
            trade.CurrentJujusCounter = Counter("Current", -3, t);
            trade.PurchaseJujusCounter = Counter("Purchase", 0, t);
            trade.PurchaseJujusCounter.UpButton = TapButton("Up", 1, -1, t);
            trade.PurchaseJujusCounter.DownButton = TapButton("Down", -1, -1, t);
            // Up and Down change the purchase amount. The numbers below show two Up taps from a
            // 1250 balance choosing 1200.
            trade.PurchaseJujusCounter.Step = 1000;
            trade.GearsCounter = Counter("Gears", 3, t);
            trade.TradeButton = TapButton("Trade", 0, -3, t);
            trade.FacebookButton = TapButton("TradeFacebook", 3, -3, t);
            trade.TradeClip = new AudioClip();
        });
    }

    private static Store_Item_Button StoreButton(string name, float x, GameObject prefab)
    {
        // The store button is a generic toggle at y = 4, so tapping it again untoggles it.
        Store_Item_Button button = Hit<button_generic_toggle>(name, x, 4).gameObject.AddComponent<Store_Item_Button>();
        button.StoreItemPrefab = prefab;
        return button;
    }

    private Store_Item_Trade trade;

    private void OpenTrade()
    {
        Store_Item_Button tradeButton = null;
        Scene("menu_store", () => { Menu(); Program.BuildPopup(); Program.BuildManagers(); tradeButton = StoreButton("trade", -4, TradeItem()); });
        Host.Frame();
        Tap(tradeButton);
        // The trade item is looked up only after the tap has shown it.
        trade = UnityEngine.Object.FindObjectOfType(typeof(Store_Item_Trade)) as Store_Item_Trade;
    }

    [Fact]
    public void TradingSpendsTheChosenAmountForParts()
    {
        PlayerPrefsSecure.SetInt("TotalTofu", 1250);
        OpenTrade();
        Assert.True(trade.GetComponent<Store_Item_Base>().IsShowing());
        Assert.Equal("1250", Shown(trade.CurrentJujusCounter));
        Tap(trade.PurchaseJujusCounter.UpButton);
        Tap(trade.PurchaseJujusCounter.UpButton);
        // Parts are one per 100, so 1200 buys 12.
        Assert.Equal(1200, trade.PurchaseJujusCounter.GetNumber());
        Assert.Equal(12, trade.GearsCounter.GetNumber());
        Tap(trade.TradeButton);
        // The balance is 1250 - 1200 = 50, and the amount sent is recorded under TotalTofuSent.
        Assert.Equal(50, PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.Equal(12, PlayerPrefs.GetInt("TotalParts"));
        Assert.Equal(1200, PlayerPrefsSecure.GetInt("TotalTofuSent"));
        AchievementsManager a = AchievementsManager.instance;
        Assert.True(a.IsAchievementCompleted(41) && a.IsAchievementCompleted(40));
        Assert.False(a.IsAchievementCompleted(39) || a.IsAchievementCompleted(42) || a.IsAchievementCompleted(21));
        // After a trade the purchase counter resets to 0 and the Facebook button is shown.
        Assert.Equal(0, trade.PurchaseJujusCounter.GetNumber());
        Assert.False(trade.FacebookButton.GetComponent<PackedSprite>().IsHidden());
        Tap(trade.FacebookButton);
        // Tapping it clears the amount waiting to be sent and hides the button again.
        Assert.Equal(0, PlayerPrefs.GetInt("TofuToSendToFacebook"));
        Assert.True(trade.FacebookButton.GetComponent<PackedSprite>().IsHidden());
        // Tapping the store toggle again hides the item.
        Host.Tap(GameObject.Find("trade"));
        Assert.False(trade.GetComponent<Store_Item_Base>().IsShowing());
    }

    [Fact]
    public void EmptyingTheBalanceAndAHundredPartsCompleteAchievements()
    {
        // Two Up taps spend all 2000, which buys 20 parts and brings 90 up to 110. The emptied
        // balance and the parts total each complete an achievement.
        PlayerPrefsSecure.SetInt("TotalTofu", 2000);
        PlayerPrefs.SetInt("TotalParts", 90);
        OpenTrade();
        Tap(trade.PurchaseJujusCounter.UpButton);
        Tap(trade.PurchaseJujusCounter.UpButton);
        Tap(trade.TradeButton);
        Assert.Equal(0, PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.True(AchievementsManager.instance.IsAchievementCompleted(42));
        Assert.True(AchievementsManager.instance.IsAchievementCompleted(21));
    }

    [Fact]
    public void ABalanceThatFailedItsSignatureTradesNothing()
    {
        PlayerPrefsSecure.SetInt("TotalTofu", 1000);
        OpenTrade();
        Tap(trade.PurchaseJujusCounter.UpButton);
        // A raw write after the amount was chosen breaks the signature. The trade then reads the
        // balance as 0, grants no parts and sends an invalid_player_pref event.
        PlayerPrefs.SetInt("TotalTofu", 5000);
        Tap(trade.TradeButton);
        Assert.Equal(0, PlayerPrefsSecure.GetInt("TotalTofu"));
        Assert.Equal(0, PlayerPrefs.GetInt("TotalParts"));
        Assert.Equal(0, trade.CurrentJujusCounter.GetNumber());
        Assert.Contains(SelrivoBase.events, e => e.name == "invalid_player_pref");
    }

    [Fact]
    public void AnUnavailableItemShowsThePopupAndUntoggles()
    {
        // With a balance of only 50 the item cannot be used. A popup shows, the toggle turns off
        // and the item stays hidden.
        PlayerPrefsSecure.SetInt("TotalTofu", 50);
        OpenTrade();
        Assert.True(PopupMgr.IsPopupShowing());
        Assert.Equal("Store Item Not Available!", GameObject.Find("Text").GetComponent<TextMesh>().text);
        Assert.False(GameObject.Find("trade").GetComponent<button_generic_toggle>().IsToggled());
        Assert.False(trade.GetComponent<Store_Item_Base>().IsShowing());
    }

    [Fact]
    public void TheLandingClosesTheTradeShowsTheTotalsAndKeepsTheFacebookSettingInStep()
    {
        PlayerPrefsSecure.SetInt("TotalScore", 4321);
        PlayerPrefs.SetInt("TotalHints", 3);
        PlayerPrefs.SetInt("TotalParts", 12);
        PlayerPrefsSecure.SetInt("TotalTofu", 777);
        GameObject landing = Item<Store_Item_Landing>("Landing", (l, t) =>
        {
            l.YourScoreCounter = Counter("Score", -3, t);
            l.HintsAvailableCounter = Counter("Hints", -1, t);
            l.PartsCollected = Counter("Parts", 1, t);
            l.CapturedJujubeesCounter = Counter("Jujubees", 3, t);
            l.PostToFacebookToggle = Hit<button_generic_toggle>("PostToFacebook", -3, -2, t);
            l.ViewAchievementsButton = TapButton("ViewAchievements", 0, -2, t);
            l.ViewLeaderboardsButton = TapButton("ViewLeaderboards", 2, -2, t);
            l.OpenFeintIcon = Sprite("OpenFeint", 4, -2, 0, t);
        });
        // Two buttons are placed on one bar, so tapping the landing button untoggles the trade
        // button.
        Store_Item_Button button = null, tradeButton = null;
        Scene("menu_store", () =>
        {
            Menu(); Program.BuildPopup(); Program.BuildManagers();
            button = StoreButton("landing", -4, landing);
            tradeButton = StoreButton("trade", -2, TradeItem());
            Obj("Bar").AddComponent<Store_Button_Bar>().Buttons = new[] { button, tradeButton };
        });
        Host.Frame();
        Tap(tradeButton);
        Tap(button);
        Assert.False(tradeButton.IsToggled());
        Assert.False((UnityEngine.Object.FindObjectOfType(typeof(Store_Item_Trade)) as Component).GetComponent<Store_Item_Base>().IsShowing());
        var l2 = UnityEngine.Object.FindObjectOfType(typeof(Store_Item_Landing)) as Store_Item_Landing;
        Assert.True(l2.GetComponent<Store_Item_Base>().IsShowing());
        // The icon is moved to x = 1000 when the landing shows.
        Assert.Equal(1000, l2.OpenFeintIcon.transform.position.x);
        // The counters show score, hints, parts and balance in that order.
        Assert.Equal(new[] { "4321", "3", "12", "777" }, new[] { Shown(l2.YourScoreCounter), Shown(l2.HintsAvailableCounter), Shown(l2.PartsCollected), Shown(l2.CapturedJujubeesCounter) });
        // The post toggle starts on, and tapping it turns the secret send-to-Facebook setting off.
        Assert.True(l2.PostToFacebookToggle.IsToggled());
        Tap(l2.PostToFacebookToggle);
        Assert.False(AchievementsManager.instance.IsSecretSendToFacebook());
    }

    private static GameObject BonusItem()
    {
        return Item<Store_Item_Bonus>("BonusItem", (b, t) =>
        {
            b.BuyBonusButton = TapButton("Buy", 0, -2, t);
            b.BuyBonusButton_TextVersion = TapButton("BuyText", 2, -2, t);
            b.VisitSyrorexButton = TapButton("Visit", -2, -2, t);
        });
    }

    private static void BuildStore()
    {
        Menu(); Program.BuildPopup();
        // The managers are built only when none exists. The bonus-levels test loads this builder
        // after menu_menu has already made them.
        if (!AchievementsManager.instance) Program.BuildManagers();
        Obj("Bar").AddComponent<Store_Button_Bar>().Buttons = new[] { StoreButton("bonus", -2, BonusItem()) };
    }

    private Store_Item_Bonus OpenBonus()
    {
        Scene("menu_store", BuildStore);
        // Running three units lets the store open its startup item before it is looked up.
        Host.Run(3);
        return UnityEngine.Object.FindObjectOfType(typeof(Store_Item_Bonus)) as Store_Item_Bonus;
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, null)]
    [InlineData(RuntimePlatform.Android, "Purchase Cancelled!")]
    public void BuyingTheBonusPackIsAnsweredUnpaid(RuntimePlatform platform, string popup)
    {
        Host.platform = platform;
        // The store opens with the bonus button selected.
        Store_Button_Bar.SetStartupButton("bonus");
        Store_Item_Bonus bonus = OpenBonus();
        Assert.True(bonus.GetComponent<Store_Item_Base>().IsShowing());
        Tap(bonus.BuyBonusButton);
        // Requests are matched without the first letter, so either capitalisation of "Purchase" is
        // accepted.
        Assert.Contains(Plugins.asked, a => a.Contains("urchaseProduct"));
        Assert.False(AchievementsManager.instance.IsBonusPackUnlocked(1));
        // iPhone shows no popup, while Android shows a cancelled title. In both cases the pack
        // stays locked.
        Assert.Equal(popup, PopupMgr.IsPopupShowing() ? GameObject.Find("TitleText").GetComponent<TextMesh>().text : null);
        bool? paid = null;
        // A direct purchase of product 2 is answered false.
        AchievementsManager.instance.BuyProduct(2, 1, new CallableAction<bool>(ok => paid = ok));
        Assert.False(paid);
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer)]
    [InlineData(RuntimePlatform.Android)]
    public void APurchaseThatSucceedsUnlocksThePackOrAddsTheCurrency(RuntimePlatform platform)
    {
        Host.platform = platform;
        OpenBonus();
        // Each platform's billing manager has its own success hook.
        Action<string> succeed = platform == RuntimePlatform.Android ? IABAndroidManager.SucceedPurchase : StoreKitManager.SucceedPurchase;
        AchievementsManager.instance.InitStoreStuff();
        // Product 0 unlocks pack 1, and product 3 adds 5000 to the balance.
        succeed(ProductId(0));
        Assert.True(AchievementsManager.instance.IsBonusPackUnlocked(1));
        succeed(ProductId(3));
        Assert.Equal(5000, PlayerPrefsSecure.GetInt("TotalTofu"));
    }

    // The product id the game asks the store for, as the billing plug-in saw it.
    private static string ProductId(int product)
    {
        // Asks to buy the product, then takes the second space-separated word of the last purchase
        // request as its id.
        AchievementsManager.instance.BuyProduct(product, 1, null);
        string asked = Plugins.asked.FindLast(a => a.Contains("urchaseProduct"));
        return asked.Split(' ')[1];
    }

    [Fact]
    public void IOSRestoresFinishOnceAtStart()
    {
        Host.platform = RuntimePlatform.IPhonePlayer;
        OpenBonus();
        // On iOS, previous purchases are restored once when the store opens, and the restore is
        // marked done.
        Assert.Equal(1, PlayerPrefs.GetInt("PurchasesRestored"));
        Assert.Single(Plugins.asked.FindAll(a => a == "StoreKit.restoreCompletedTransactions"));
    }

    [Fact]
    public void WithoutInAppPurchasesTheItemsAreUnavailable()
    {
        // No platform is set here, so IAP is unsupported and tapping the item only shows the
        // popup.
        OpenBonus();
        Assert.False(AchievementsManager.instance.SupportsIAP());
        Tap(GameObject.Find("bonus").GetComponent<Store_Item_Button>());
        Assert.True(PopupMgr.IsPopupShowing());
    }

    [Theory]
    [InlineData(false, "menu_store")]
    [InlineData(true, "world_4_1_01")]
    public void TheBonusLevelsButtonLeadsToTheStoreOrTheLevels(bool unlocked, string loaded)
    {
        Host.platform = RuntimePlatform.IPhonePlayer;
        Scene("menu_menu", () => { Menu(); Program.BuildManagers(); });
        // The pack is unlocked before the bonus scene so the button can read it.
        if (unlocked) AchievementsManager.instance.UnlockBonusPack(1);
        // The store level is registered so that a locked pack can lead there.
        Host.Levels["menu_store"] = BuildStore;
        button_startBonusLevels button = null;
        Scene("menu_bonus", () =>
        {
            Menu();
            button = TapButton("Bonus", 0, 0).gameObject.AddComponent<button_startBonusLevels>();
            button.bonusLevelName = "world_4_1_01";
            button.storeLevelName = "menu_store";
        });
        Host.Frame();
        Tap(button);
        Assert.Equal(loaded, Loaded);
        if (!unlocked)
        {
            // A locked pack opens the store with the bonus item already showing.
            Host.Run(3);
            var bonus = UnityEngine.Object.FindObjectOfType(typeof(Store_Item_Bonus)) as Store_Item_Bonus;
            Assert.True(bonus.GetComponent<Store_Item_Base>().IsShowing());
        }
    }

    [Fact]
    public void ThePopupButtonShowsItsMessage()
    {
        Scene("menu_store", () =>
        {
            Menu(); Program.BuildPopup();
            Store_Popup_Button b = TapButton("Info", 0, 4).gameObject.AddComponent<Store_Popup_Button>();
            b.MsgTitle = "Parts";
            b.MsgText = "Trade for parts";
        });
        Host.Frame();
        Host.Tap(GameObject.Find("Info"));
        // The popup text comes from MsgText.
        Assert.Equal("Trade for parts", GameObject.Find("Text").GetComponent<TextMesh>().text);
    }
}
