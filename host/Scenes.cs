// The game's scenes as the editor's scene files would hold them, built in code by the host: scene 0
// with the loading screen and level 1, the keno scene. No art: objects, their components and fields,
// and for each button what its OnClick calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// Holds the tables that Program reads; each level builder clears them before making its objects.
/// </summary>
public static class Scenes
{
    /// <summary>Buttons by name, with what their OnClick calls; cells are named by their number.</summary>
    public static readonly Dictionary<string, List<(GameObject button, Action onClick)>> taps = new();
    /// <summary>
    /// Input fields by name, for Program's type command.
    /// </summary>
    public static readonly Dictionary<string, InputField> fields = new();
    /// <summary>Panels and boxes, which show names when they are on screen.</summary>
    public static readonly List<GameObject> screens = new();

    /// <summary>
    /// With no parent the object is a scene root; while Engine.loading is set, SetActive only
    /// records the state, and LoadLevel sends Awake and OnEnable afterwards.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.SetActive(active);
        return made;
    }

    /// <summary>
    /// Registers the object so that Program's show lists its name while it is active in the
    /// hierarchy.
    /// </summary>
    static GameObject Screen(string name, GameObject parent, bool active = true)
    {
        var screen = Make(name, parent, active);
        screens.Add(screen);
        return screen;
    }

    /// <summary>
    /// A repeated name adds another entry rather than replacing one; the Button is returned so
    /// scripts can keep it and change interactable.
    /// </summary>
    static Button Tap(string name, GameObject parent, Action onClick)
    {
        var button = Make(name, parent);
        if (!taps.ContainsKey(name)) taps[name] = new();
        taps[name].Add((button, onClick));
        return button.AddComponent<Button>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static void Loading()
    {
        // Without this, the tables would still point at the previous level's objects, which
        // LoadLevel has marked destroyed.
        Clear();
        Make("Loading").AddComponent<LoadingManager>();
    }

    static void Clear()
    {
        taps.Clear(); fields.Clear(); screens.Clear();
    }

    public static void Keno()
    {
        Clear();
        // Managers first, in an order that keeps UIManager's Go handlers before GameController's
        // and SettingManager's Start before GameController's.
        var sound = Make("SoundManager").AddComponent<SoundManager>();
        // Click must be SoundManager's first child and Bad_Beep its second, since effects are
        // picked by child index and ClipList.Bad_Beep is 1.
        Make("Click", sound.gameObject).AddComponent<AudioSource>();
        Make("Bad_Beep", sound.gameObject).AddComponent<AudioSource>();
        // Music is made as a root, so it does not shift SoundManager's child indices.
        sound.BGSoundManager = Make("Music");
        sound.BGSoundManager.AddComponent<AudioSource>();
        var managers = Make("Managers");
        var panels = managers.AddComponent<PanelManager>();
        managers.AddComponent<RandomNumberGenerator>();
        var winTable = managers.AddComponent<WinTableManager>();
        var store = managers.AddComponent<StoreManager>();
        var ui = managers.AddComponent<UIManager>();
        var settings = managers.AddComponent<SettingManager>();
        var signIn = managers.AddComponent<PlayerSignIn>();
        var game = managers.AddComponent<GameController>();
        var billing = managers.AddComponent<Billing_Manager>();
        managers.AddComponent<AdmobAdsManager>();
        managers.AddComponent<ChartboostManager>();
        managers.AddComponent<UnityAdsManager>();
        managers.AddComponent<LocalNotificationManager>();
        managers.AddComponent<SocialSharing>();

        // Home starts shown and Game hidden; the order of panelList makes index 0 Home and index 1
        // Game for PanelManager.BtnClick.
        var home = Screen("Home", null);
        // Each field is also stored under its object's name, which is the name that type NAME
        // uses.
        fields["Email"] = signIn.EmailId = Make("Email", home).AddComponent<InputField>();
        fields["Password"] = signIn.Password = Make("Password", home).AddComponent<InputField>();
        Tap("SignIn", home, signIn.SignIn);
        game.playButton = Tap("Play", home, game.PlayClicked).gameObject;

        var gamePanel = Screen("Game", null, false);
        panels.panelList = new List<GameObject> { home, gamePanel };
        game.creditText = Label("Credit", gamePanel);
        // One Text serves both GameController and UIManager, so a write by either shows in the
        // same label.
        game.betAmountText = ui.betAmountText = Label("BetAmount", gamePanel);
        game.winText = ui.winText = Label("Win", gamePanel, "Win Amount : $ 0");
        winTable.winTableText = Label("WinTable", gamePanel);
        ui.betSettingButton = Tap("Bet", gamePanel, game.OnBetButtonClick);
        ui.goButton = Tap("Go", gamePanel, game.OnGoButtonClick);
        ui.randomButton = Tap("Random", gamePanel, game.OnRandomButtonClick);
        ui.eraseAllButton = Tap("EraseAll", gamePanel, game.OnEraseAllButtonClick);
        // Five buttons share the name Speed; Program's tap clicks the first of them that is on
        // screen and interactable.
        ui.speedButton1 = Tap("Speed", gamePanel, ui.speedButtonClicked).gameObject;
        ui.speedButton2 = Tap("Speed", gamePanel, ui.speedButtonClicked).gameObject;
        ui.speedButton3 = Tap("Speed", gamePanel, ui.speedButtonClicked).gameObject;
        ui.speedButton4 = Tap("Speed", gamePanel, ui.speedButtonClicked).gameObject;
        ui.speedButton5 = Tap("Speed", gamePanel, ui.speedButtonClicked).gameObject;
        Tap("Settings", gamePanel, game.OnSettingButtonClicked);
        game.buttonParent = Make("Board", gamePanel);
        // Rows Row1 to Row8 hold Cell_1 to Cell_80, ten to a row. Program's show reads a cell's
        // number back from the part after the underscore, and the cell's tap key is the number
        // alone, so tap 23 clicks Cell_23.
        for (int row = 0; row < 8; row++)
        {
            var rowObject = Make("Row" + (row + 1), game.buttonParent);
            for (int number = row * 10 + 1; number <= row * 10 + 10; number++)
            {
                var cell = Make("Cell_" + number, rowObject);
                cell.AddComponent<Button>();
                // The entry is assigned, not added: each number key holds only its own cell, whose
                // Button_Controller handles the click.
                taps[number.ToString()] = new() { (cell, cell.AddComponent<Button_Controller>().OnNumberButtonClick) };
            }
        }
        // The cell prefabs, outside the scene: face, idle, hit, miss, selected, and the number.
        var prefabs = Make("Prefabs", null, false);
        game._normalButton = Make("Face", prefabs);
        game._normalWithoutFaceButton = Make("Idle", prefabs);
        game._checkButton = Make("Hit", prefabs);
        game._randomButton = Make("Miss", prefabs);
        game._selectButton = Make("Selected", prefabs);
        game._buttonText = Label("Number", prefabs).gameObject;

        var popup = Make("Popup").AddComponent<PopUpManager>();
        // PopupPanel starts hidden under an active Popup, so PopUpManager gets Awake at load while
        // the panel waits to be shown.
        popup.PopUpPanel = Screen("PopupPanel", popup.gameObject, false);
        popup.PopUpText = Label("PopupText", popup.PopUpPanel);
        Tap("PopupOK", popup.PopUpPanel, popup.OKClicked);

        // Alert, BuyAlert, Store and SettingsPanel are all made active, like Home, since active is
        // Screen's default.
        game.simpleAlertBox = Screen("Alert", null);
        Label("AlertText", game.simpleAlertBox, "You can pick at most 10 numbers");
        Tap("AlertOK", game.simpleAlertBox, game.OKClicked);
        game.buyAlertBox = Screen("BuyAlert", null);
        Label("BuyAlertText", game.buyAlertBox, "Not enough credits for this bet");
        Tap("Buy", game.buyAlertBox, game.BuyClicked);
        Tap("Cancel", game.buyAlertBox, game.CancelClicked);

        game.storePanel = Screen("Store", null);
        // IDs and item names share indices: items[1], Credits5000, buys keno.credits5000.
        store.product_IDs = new[] { "keno.removeads", "keno.credits5000", "keno.credits11000", "keno.credits50000", "keno.credits160000", "keno.credits400000" };
        string[] items = { "RemoveAds", "Credits5000", "Credits11000", "Credits50000", "Credits160000", "Credits400000" };
        for (int i = 0; i < items.Length; i++)
        {
            // The ID is copied on each pass so that each lambda keeps its own; capturing i instead
            // would read 6, its value after the loop, on every tap.
            string id = store.product_IDs[i];
            store.itemList.Add(Tap(items[i], game.storePanel, () => billing.Purchase_Product(id)).gameObject);
        }
        // The billing settings list the same IDs as the store, in the same order.
        NPSettings.Billing.Products = store.product_IDs.Select(id => new BillingProduct { ProductIdentifier = id }).ToArray();
        Tap("Restore", game.storePanel, billing.RestoreCompletedTransactions);
        // Closing the store only hides the panel; no script is told.
        Tap("StoreClose", game.storePanel, () => game.storePanel.SetActive(false));

        // One object serves as both GameController's settingPanel and SettingManager's
        // settingScreen.
        game.settingPanel = settings.settingScreen = Screen("SettingsPanel", null);
        settings.timeText = Label("Time", game.settingPanel);
        settings.soundOnButton = Tap("SoundOn", game.settingPanel, settings.OnSoundOnButtonClicked).gameObject;
        settings.soundOffButton = Tap("SoundOff", game.settingPanel, settings.OnSoundOffButtonClicked).gameObject;
        Tap("Share", game.settingPanel, settings.OnShareButtonClicked);
        settings.spinButton = Tap("Spin", game.settingPanel, settings.OnSpinButtonClicked);
        Tap("Close", game.settingPanel, settings.OnCloseButtonClicked);

        // SpinScreen starts hidden, so SpinWheel gets no Awake until the screen is shown; WinPanel
        // is active itself, but stays off screen while its parent is hidden.
        settings.spinScreen = Screen("SpinScreen", null, false);
        var wheel = Make("Wheel", settings.spinScreen).AddComponent<SpinWheel>();
        wheel.spinPanel = settings.spinScreen;
        wheel.WinPanel = Screen("WinPanel", settings.spinScreen);
        wheel.CreditText = Label("Prize", wheel.WinPanel);
        Tap("SpinAgain", wheel.WinPanel, wheel.spinAgain);
        Tap("SpinPlay", wheel.WinPanel, wheel.OnPlayClicked);
    }
}
