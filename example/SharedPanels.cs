/*
 * Builds the store panels and popups on one canvas and hooks each button to the TransitionManager
 * through Kit.Trans. Some buttons also get an array of objects for their transition: the panel
 * itself, popups or hunt. Labels are made before the component that gets them, because each setup
 * lambda captures those Text references. The order of calls inside Build matters for that reason.
 * Popup, Coins, Monitor and Press are the helpers that each panel repeats.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store panels and popups that the main menu and the game scenes share (coins, energy,
/// cartridges, bags, loading), each a direct child of the canvas. hunt is the scene's Move that
/// the bag buttons start.
/// </summary>
public static class SharedPanels
{
    public static void Build(GameObject canvas, TransitionManager tm, GameObject hunt)
    {
        // Popups opened over the current panel; each closes with its InactiveButton.
        GameObject notEnoughCoins = Popup(canvas, tm, "NotEnoughCoinsPopup", "Not enough coins!");
        // GetCoinsButton goes on the popup itself, next to the InactiveButton that Popup already
        // added.
        Kit.Trans(notEnoughCoins, tm, "GetCoinsButton");
        // Kept so it can go into energyDeps below, with notEnoughCoins.
        GameObject maxEnergy = Popup(canvas, tm, "MaxEnergyPopup", "Energy is full.");
        Popup(canvas, tm, "StockLimitPopup", "You can't carry more cartridges.");
        Popup(canvas, tm, "UpgradeBagPopup", "Your bag is full: upgrade it to carry more.");
        Popup(canvas, tm, "CartrigdesPurchasedPopup", "Cartridges purchased!");
        Kit.Trans(Popup(canvas, tm, "NoMoreEnergyPopup", "No more energy!"), tm, "GetEnergyButton");

        // Coins: the in-app store, the coins menu and the free coins.
        GameObject store = Kit.Panel(canvas, "InAppPurchasePanel");
        Coins(store);
        // One transition button per store item, each named by its id string.
        foreach (string sku in new[] { "coins_3000", "coins_7500", "coins_15000", "coins_28000", "coins_35000", "coins_75000", "remove_ads" })
            Kit.Trans(store, tm, sku);
        Kit.Trans(store, tm, "BackButton");

        GameObject coins = Kit.Panel(canvas, "CoinsPanel");
        Coins(coins);
        Kit.Trans(coins, tm, "EarnFreeCoinsButton");
        Kit.Trans(coins, tm, "InAppPurchasesButton");
        Kit.Trans(coins, tm, "BackButton");

        GameObject earn = Kit.Panel(canvas, "EarnFreeCoinsPanel");
        Coins(earn);
        GameObject video = Kit.Trans(earn, tm, "VideoButton");
        Kit.Label(video, "Title", "Watch a video: +50 coins");
        Kit.Label(video, "Code", "1"); // child 1: the video code TransitionManager parses
        Kit.Add<VideoButtonUpdate>(video);
        // After a video the button greys itself while Unity Ads has none ready.
        video.GetComponent<Button>().onClick.AddListener(() => VideoAdsIntegration.Instance.InteractViaButton(video.GetComponent<Button>()));
        GameObject twitter = Kit.Trans(earn, tm, "TwitterButton");
        twitter.GetComponent<Button>().onClick.AddListener(() => TwitterIntegration.Instance.OpenTwitter());
        Kit.Trans(earn, tm, "BackButton");
        // Last child: the reward message VideoAdsIntegration opens.
        Kit.Add<Deactivator>(Kit.Label(earn, "RewardMessage", "+50 coins!", false).gameObject, d => d.lifeTime = 2);

        // Energy.
        GameObject energy = Kit.Panel(canvas, "EnergyPanel");
        // The label is created inside the lambda, so it exists as soon as MonitorEnergy is set up;
        // data is the string "Energy".
        Kit.Add<MonitorEnergy>(energy, m => { m.text = Kit.Label(energy, "EnergyText"); m.data = "Energy"; });
        Kit.Trans(energy, tm, "EnergyBuyButton");
        Kit.Trans(energy, tm, "BackButton");

        GameObject buyEnergy = Kit.Panel(canvas, "EnergyConfirmPanel");
        Coins(buyEnergy);
        Text energyText = Kit.Label(buyEnergy, "EnergyText", "0 / 7");
        Text energyCoins = Kit.Label(buyEnergy, "PriceText", "0");
        // Both labels are made first because the lambda captures them, together with the fixed
        // pricePerEnergy of 100.
        Kit.Add<Energy>(buyEnergy, e => { e.energyText = energyText; e.coinsText = energyCoins; e.pricePerEnergy = 100; });
        // One array shared by up, down and confirm: this panel plus the not-enough-coins and
        // full-energy popups.
        GameObject[] energyDeps = { buyEnergy, notEnoughCoins, maxEnergy };
        // Press(true) gives the plus pressed sprite, Press(false) the minus one.
        Press(Kit.Trans(buyEnergy, tm, "EnergyUpButton", energyDeps), true);
        Press(Kit.Trans(buyEnergy, tm, "EnergyDownButton", energyDeps), false);
        Kit.Trans(buyEnergy, tm, "EnergyConfirmButton", energyDeps);
        Kit.Trans(buyEnergy, tm, "BackButton");

        // Cartridges: buy into the stock (up/down by click or hold).
        GameObject bullets = Kit.Panel(canvas, "BulletPurchasePanel");
        Coins(bullets);
        Monitor(bullets, "StockText", "BulletStock");
        Text cartridgeText = Kit.Label(bullets, "CartridgeText", "0");
        Text cartridgeCoins = Kit.Label(bullets, "PriceText", "0");
        Kit.Add<Cartridge>(bullets, c => { c.cartridgeText = cartridgeText; c.coinsText = cartridgeCoins; c.coinsPerBullet = 5; });
        foreach (string id in new[] { "BulletPurchasedUpButton", "BulletPurchasedDownButton" })
        {
            // Each button gets only its own panel as its dep.
            GameObject button = Kit.Trans(bullets, tm, id, new[] { bullets });
            BulletPurchasePointerHandler handler = Kit.Add<BulletPurchasePointerHandler>(button);
            // button and handler are declared inside the loop body, so each hold callback keeps
            // its own button rather than the last one.
            Kit.Hold(button, () => handler.OnPointerDown(button), () => handler.OnPointerUp(button));
            // The plus or minus look comes from comparing the id, so only the Up button gets the
            // plus sprite.
            Press(button, id == "BulletPurchasedUpButton");
        }
        Kit.Trans(bullets, tm, "BulletPurchasedConfirmButton", new[] { bullets });
        Kit.Trans(bullets, tm, "BackButton");

        // Bags: the shop pages one bag at a time; a bought bag leads on (deps: this panel, hunt).
        GameObject shop = Kit.Panel(canvas, "BagPurchasePanel");
        Coins(shop);
        GameObject pages = Kit.Obj("Bags", shop);
        // Five shop pages. The price is (i + 1) * 100, so Bag 1 (7 cartridges) costs 100 coins and
        // Bag 5 (100 cartridges) costs 500. Only Bag 1 starts active.
        int[] sizes = { 7, 15, 20, 50, 100 };
        GameObject[] shopBags = new GameObject[sizes.Length];
        GameObject[] buyButtons = new GameObject[sizes.Length];
        for (int i = 0; i < sizes.Length; i++)
        {
            shopBags[i] = Kit.Obj("Bag " + (i + 1), pages, i == 0);
            Kit.Label(shopBags[i], "Capacity", sizes[i] + " cartridges");
            Kit.Label(shopBags[i], "Price", (i + 1) * 100 + " coins");
            // Buying passes both the shop panel and the scene's hunt object.
            buyButtons[i] = Kit.Trans(shopBags[i], tm, "Bag" + (i + 1) + "BuyButton", new[] { shop, hunt });
        }
        // The page buttons get the Bags parent as their dep, not the shop panel.
        GameObject nextBag = Kit.Trans(shop, tm, "NextBagButton", new[] { pages });
        GameObject previousBag = Kit.Trans(shop, tm, "PreviousBagButton", new[] { pages });
        GameObject purchaseNext = Kit.Trans(shop, tm, "BagPurchaseNext");
        // ShopBag is added after the loop, so all five pages and buy buttons are already filled
        // in.
        Kit.Add<ShopBag>(pages, s => { s.bags = shopBags; s.buttons = buyButtons; s.nextBagButton = nextBag; s.prevBagButton = previousBag; s.bagNextButton = purchaseNext; });
        Kit.Trans(shop, tm, "BackButton");

        // Bag: fill it from the stock and upgrade it for coins (BagManager).
        GameObject bag = Kit.Panel(canvas, "BagConfirmPanel");
        Coins(bag);
        Monitor(bag, "StockText", "BulletStock");
        Text bagText = Kit.Label(bag, "BagText");
        Text levelText = Kit.Label(bag, "LevelText");
        Text capacityText = Kit.Label(bag, "CapacityText");
        GameObject look = Kit.Obj("BagLook", bag);
        // The starting Bag 7 look and its 600 price stay active, apart from the four upgrade steps
        // below.
        GameObject[] others = { Kit.Obj("Bag 7", look), Kit.Label(look, "Price 600", "600").gameObject };
        int[] capacities = { 15, 20, 50, 100 };
        string[] prices = { "900", "1500", "2000", "MAX" };
        GameObject[] bags = new GameObject[4], bars = new GameObject[4], costs = new GameObject[4];
        // Index i lines up the four arrays. i = 0 makes "Bag 15", "Bar 1" and "Price 900". i = 3
        // makes "Bag 100", "Bar 4" and a price label reading "MAX". Each starts inactive.
        for (int i = 0; i < 4; i++)
        {
            bags[i] = Kit.Obj("Bag " + capacities[i], look, false);
            bars[i] = Kit.Obj("Bar " + (i + 1), look, false);
            costs[i] = Kit.Label(look, "Price " + prices[i], prices[i], false).gameObject;
        }
        // Upgrading and adding a cartridge both pass only this panel.
        GameObject upgrade = Kit.Trans(bag, tm, "BagUpgradeButton", new[] { bag });
        GameObject addCartridge = Kit.Trans(bag, tm, "Bag1UpButton", new[] { bag });
        BagPointerHandler bagHandler = Kit.Add<BagPointerHandler>(addCartridge);
        // Hold drives the same handler with pointer down and up, as for the cartridge buttons.
        Kit.Hold(addCartridge, () => bagHandler.OnPointerDown(addCartridge), () => bagHandler.OnPointerUp(addCartridge));
        Press(addCartridge, true);
        // Same deps as a bought bag: this panel and hunt.
        GameObject bagNext = Kit.Trans(bag, tm, "BagNextButton", new[] { bag, hunt });
        Kit.Trans(bag, tm, "BackButton");
        // BagManager comes last, so every array, button and label it takes already exists;
        // capacities is the same array used to name the bags.
        Kit.Add<BagManager>(bag, m => { m.bags = bags; m.bars = bars; m.coins = costs; m.others = others; m.capacities = capacities; m.upgradeButton = upgrade; m.levelText = levelText; m.capacityText = capacityText; });
        // MonitorBag gets the bag label and the BagNextButton made above.
        Kit.Add<MonitorBag>(bag, m => { m.text = bagText; m.nextButton = bagNext; });

        // "BagPanel": where the bag buttons send Back from the wave / state choice in a game scene.
        GameObject bagMenu = Kit.Panel(canvas, "BagPanel");
        Monitor(bagMenu, "BagText", "Bag");
        Kit.Trans(bagMenu, tm, "GetCartridgesButton");
        Kit.Trans(bagMenu, tm, "GetCartridgesButton1");
        // The dep here is bagMenu itself.
        Kit.Trans(bagMenu, tm, "InactiveButton1", new[] { bagMenu });

        // Popups about the bag.
        GameObject noCartridges = Popup(canvas, tm, "BuyCartridgesPopup", "No cartridges in stock.");
        Kit.Trans(noCartridges, tm, "GetCartridgesButton1");
        // Same id and deps as the BagConfirmPanel button, plus a fifth argument, "HuntButton".
        Kit.Trans(noCartridges, tm, "BagNextButton", new[] { bag, hunt }, "HuntButton");
        GameObject putCartridges = Popup(canvas, tm, "PutCartridgesPopup", "Your bag is empty: put cartridges in it.");
        // A second close button, InactiveButton1, with this popup as its dep, next to the one
        // Popup adds.
        Kit.Trans(putCartridges, tm, "InactiveButton1", new[] { putCartridges });

        // Loading: the bar while the next scene loads.
        GameObject loading = Kit.Panel(canvas, "LoadingPanel");
        Text loadingText = Kit.Label(loading, "LoadingText", "0 %");
        // The fill starts at 0 until Loading updates it.
        Image loadingBar = Kit.Add<Image>(Kit.Obj("LoadingBar", loading), i => i.fillAmount = 0);
        // A rotation of 90 about the z axis, the axis that faces the screen.
        Kit.Add<Rotator>(Kit.Obj("Spinner", loading), r => r.rotation = new Vector3(0, 0, 90));
        // Loading gets both the text and the bar it drives.
        Kit.Add<Loading>(loading, l => { l.loadingText = loadingText; l.loadingBar = loadingBar; });
    }

    /// <summary>A popup (with Escape) holding a message and an InactiveButton that closes it.</summary>
    public static GameObject Popup(GameObject canvas, TransitionManager tm, string name, string message)
    {
        GameObject popup = Kit.Panel(canvas, name);
        Kit.Label(popup, "Message", message);
        // The popup passes itself as the dep of its own close button.
        Kit.Trans(popup, tm, "InactiveButton", new[] { popup });
        // Returned so callers can add more buttons to it, as with GetCoinsButton and
        // GetEnergyButton.
        return popup;
    }

    /// <summary>The total coins label.</summary>
    public static void Coins(GameObject parent)
    {
        Text text = Kit.Label(parent, "CoinsText");
        // MonitorCoins goes on the label's own object, not on the panel, with the key string
        // "TOTAL_COIN_KEY".
        Kit.Add<MonitorCoins>(text.gameObject, m => { m.text = text; m.data = "TOTAL_COIN_KEY"; });
    }

    /// <summary>A label showing the int pref data.</summary>
    public static void Monitor(GameObject parent, string name, string data)
    {
        Text text = Kit.Label(parent, name);
        // The same MonitorBullets component shows every key passed here, both "BulletStock" and
        // "Bag".
        Kit.Add<MonitorBullets>(text.gameObject, m => { m.text = text; m.data = data; });
    }

    /// <summary>Plus / minus press feedback on a counter button.</summary>
    public static void Press(GameObject button, bool plus)
    {
        PlusMinus feedback = Kit.Add<PlusMinus>(button, p =>
        {
            p.plus = plus;
            // Reads the button's current sprite as the unpressed look, so the button's Image must
            // already have its sprite.
            p.unpressed = button.GetComponent<Image>().sprite;
            // Both pressed sprites are loaded; plus decides which one is used.
            p.pressedPlus = Kit.Sprite("plus pressed");
            p.pressedMinus = Kit.Sprite("minus pressed");
        });
        // Each click starts the feedback through Activate, along with any other click listeners on
        // the button.
        button.GetComponent<Button>().onClick.AddListener(() => feedback.Activate());
    }
}
