/*
 * Builds the rocket centre. At registration, two help popups and the store layer with its wait
 * overlay become prefabs, and RocketCenterScene is bound to a builder that lays out the centre's
 * canvas each time the scene loads. The store layer reaches the scene only through the captured
 * buyLayer, which the builder hands to RocketCenterLayerManager.buyLayerPrefab. The canvas gets
 * the top bar, the parts and upgrades headers around their switch, the stats panel, six tabs of
 * seven parts, nine upgrade tiles and the start button, with the fade added last.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The upgrades in the order of the save's TechItems, and the rocket's stats as the panel shows them.
    static readonly string[] upgrades = {
        "Hit protection", "Lighter rocket", "Body fuel", "Thunder shield", "Suction", "More coins", "Less air resistance", "Head fuel", "Protection time" };
    /// <summary>
    /// Stat(i) in CenterScene names each text after stats[i], in the order of the RocketInfoView
    /// fields it fills.
    /// </summary>
    static readonly string[] stats = { "Mass", "Fuel", "Burn", "Force", "Turn", "Protect", "Suction" };

    /// <summary>Builds the centre's prefabs once, as assets, and registers RocketCenterScene.</summary>
    static void RegisterCenter()
    {
        // Set inside the asset lambda and read by the scene builder below; both lambdas capture
        // this one variable, so the builder sees whatever the asset build stored.
        GameObject buyLayer = null;
        EngineHost.BuildAssets(() =>
        {
            // Two popups of the same 300 by 160 shape, each registered under Prefabs/ plus its own
            // name.
            foreach (var name in new[] { "TechItemHelpView", "TechItemHelpView2" })
            {
                var g = Make.Ui(name, null, 0, 0, 300, 160);
                var help = g.AddComponent<TechItemHelpViewManager>();
                help.rectTransform = (RectTransform)g.transform;
                help.titleText = Make.Text("HelpTitle", g.transform, 0, 40);
                help.textText = Make.Text("HelpBody", g.transform, 0, -20);
                EngineHost.resources["Prefabs/" + name] = g;
            }
            // The wait overlay is built first because each diamond button in BuyLayer keeps it as
            // its buyWaitLayerPrefab.
            var wait = Make.Canvas("BuyWaitLayer");
            wait.gameObject.AddComponent<BuyWaitLayerManager>();
            Make.Text("WaitText", wait, 0, 0, "Waiting for the store...");
            buyLayer = BuyLayer(wait.gameObject);
        });
        EngineHost.scenes["RocketCenterScene"] = () => CenterScene(buyLayer);
    }

    /// <summary>The store: diamonds for coins in six packs, and six diamond packs bought through the phone's store.</summary>
    static GameObject BuyLayer(GameObject waitPrefab)
    {
        var layer = Make.Canvas("BuyLayer");
        var buy = layer.gameObject.AddComponent<BuyLayerManager>();
        buy.exchangeButton = Make.StateButton("ExchangeHeader", layer, -200, 450, 2);
        buy.sliderBar = Make.SliderBar("StoreSlider", layer, 0, 450);
        buy.buyButton = Make.StateButton("DiamondHeader", layer, 200, 450, 2);
        Make.Button("BackButton", layer, 0, -550, buy.onBackClick);
        buy.exchangeView = Make.Ui("ExchangeView", layer).AddComponent<ExchangeViewManager>();
        buy.buyDiamondView = Make.Ui("BuyDiamondView", layer);
        // Six packs on a two-column grid: x = i % 2 * 300 - 150 and y = 250 - i / 2 * 250 use
        // integer division, so i = 0 sits at (-150, 250), i = 3 at (150, 0) and i = 5 at (150,
        // -250). The diamond buttons reuse the same spots in their own view.
        buy.exchangeView.items = new ExchangeItem[6];
        for (int i = 0; i < 6; i++)
        {
            int n = i + 1;
            float x = i % 2 * 300 - 150, y = 250 - i / 2 * 250;
            var pack = buy.exchangeView.items[i] = Make.Ui("ExchangePack" + n, buy.exchangeView.transform, x, y).AddComponent<ExchangeItem>();
            pack.itemId = n;
            pack.exchangeButton = Make.Button("Exchange" + n, pack.transform, 0, -60, pack.onButtonClick);
            // Made with no listener, so the click is wired only after BuyDiamondItem is added and
            // filled.
            var button = Make.Button("BuyDiamond" + n, buy.buyDiamondView.transform, x, y, null);
            var diamonds = button.gameObject.AddComponent<BuyDiamondItem>();
            (diamonds.id, diamonds.buyButton, diamonds.buyWaitLayerPrefab) = (n, button, waitPrefab);
            button.onClick.AddListener(diamonds.onBuyButtonClick);
        }
        return layer.gameObject;
    }

    /// <summary>
    /// Lays out the centre each time RocketCenterScene loads; buyLayer is the prefab built at
    /// registration.
    /// </summary>
    static void CenterScene(GameObject buyLayer)
    {
        Make.Camera(5);
        Make.Managers();
        var canvas = Make.Canvas();
        var center = canvas.gameObject.AddComponent<RocketCenterLayerManager>();
        center.buyLayerPrefab = buyLayer;
        var top = center.topView = Make.Ui("TopView", canvas, 0, 580).AddComponent<TopViewManager>();
        top.coinValue = Make.Text("Coins", top.transform, -200);
        top.diamondValue = Make.Text("Diamonds", top.transform, 50);
        Make.Button("BuyButton", top.transform, 250, 0, center.OnBuyButtonClick);
        center.equipmentButton = Make.StateButton("PartsHeader", canvas, -200, 480, 2);
        center.sliderBar = Make.SliderBar("CenterSlider", canvas, 0, 480);
        center.techButton = Make.StateButton("UpgradesHeader", canvas, 200, 480, 2);

        // A display rocket at (-1.5, 1.5) with an empty Main child, the same child name the
        // flight's Rocket object carries.
        Make.Obj("Main", Make.Obj("DisplayRocket", null, -1.5f, 1.5f).AddComponent<DisplayRocket>().transform);
        var info = Make.Ui("RocketInfoView", canvas, 250, 300).AddComponent<RocketInfoViewManager>();
        // Each stat text is stacked 40 pixels below the last, from Mass at 0 down to Suction at
        // -240; the tuple fills the view's fields in the order of the stats array.
        Text Stat(int i) => Make.Text(stats[i], info.transform, 0, -40 * i);
        (info.massValue, info.oilValue, info.oilCostValue, info.forceValue, info.angleValue, info.protectValue, info.suctionValue) =
            (Stat(0), Stat(1), Stat(2), Stat(3), Stat(4), Stat(5), Stat(6));

        var parts = center.equipmentView = Make.Ui("EquipmentView", canvas, 0, -250).AddComponent<EquipmentViewManager>();
        parts.equipmentViews = new EquipmentView[6];
        parts.equipmentTabButtons = new StateButtonManager[6];
        // t is cast to RocketItemType, so the six tabs follow that enum's values 0 to 5; tabs sit
        // 120 pixels apart, from -300 to 300.
        for (int t = 0; t < 6; t++)
        {
            string type = ((RocketItemType)t).ToString();
            parts.equipmentTabButtons[t] = Make.StateButton(type + "Tab", parts.transform, -300 + 120 * t, 200, 2);
            var view = parts.equipmentViews[t] = Make.Ui(type + "Parts", parts.transform).AddComponent<EquipmentView>();
            view.items = new EquipmentItem[7];
            // Ids run from 1 to 7 and go into items at id - 1, 100 pixels apart from -300 to 300;
            // each part button has four state sprites.
            for (int id = 1; id <= 7; id++)
            {
                var button = Make.StateButton(type + id, view.transform, -300 + 100 * (id - 1), 0, 4);
                var item = view.items[id - 1] = button.gameObject.AddComponent<EquipmentItem>();
                item.buttonManager = button;
                item.coin = Make.Image("Coin", button.transform, 0, -60, 30, 30);
                item.coinValue = Make.Text("Price", item.coin.transform);
                // The path is built the way RocketParts names its prefabs, for example
                // rocket_body_3. The loaded object is cast and used with no null check, so a
                // prefab must exist for every type and id the loops reach.
                item.rocketItem = ((GameObject)Resources.Load("Prefabs/RocketItems/rocket_" + type.ToLower() + "_" + id)).GetComponent<RocketItem>();
            }
        }

        var tech = center.techView = Make.Ui("TechView", canvas, 0, -250).AddComponent<TechViewManager>();
        tech.techItems = new TechViewItem[9];
        // Nine upgrades on a three-by-three grid: i = 4 lands at (0, 0) and i = 8 at (220, -250).
        for (int i = 0; i < 9; i++)
        {
            var icon = Make.Button("Tech" + (i + 1) + "Icon", tech.transform, -220 + 220 * (i % 3), 250 - 250 * (i / 3), null);
            var item = tech.techItems[i] = icon.gameObject.AddComponent<TechViewItem>();
            icon.onClick.AddListener(item.onClickItemIcon);
            (item.helpTextTitle, item.helpTextText) = (upgrades[i], "Each level improves: " + upgrades[i].ToLower());
            item.coinIcon = Make.Image("Coin", icon.transform, 0, -50, 30, 30);
            item.coinValue = Make.Text("Price", item.coinIcon.transform);
            item.maxIcon = Make.Image("MaxIcon", icon.transform, 0, -50);
            Make.Text("Max", item.maxIcon.transform, 0, 0, "MAX");
            item.levelIcon = Make.Image("LevelIcon", icon.transform, 0, 50);
            item.levelValue = Make.Text("Level", icon.transform, 50, 50);
            item.levelUpButtonManager = Make.StateButton("Tech" + (i + 1), icon.transform, 0, -100, 3);
        }
        Make.Button("StartButton", canvas, 0, -580, center.onStartButtonClick);
        Make.Fade(canvas);
    }
}
