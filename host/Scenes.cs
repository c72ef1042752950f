/*
 * Builds each scene in code. Build maps a scene name to a method that creates GameObjects, adds
 * components and wires their public fields to one another. Objects that are meant to be copied at
 * run time go through Prefab, which takes them and their children out of the live scene;
 * everything else stays live and gets Start on the next step. Helpers make named children, text
 * labels, buttons with listeners and units with status sprites. Game builds the HUD, market, ship,
 * cameras, logic, unit, asteroid and enemy prefabs, and the star base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZentaVia.Games.Belter.Host
{
    /// <summary>
    /// Builds each scene's objects with the fields that the scene and its prefabs set, in place of
    /// the engine's scene files. Art is blank placeholder sprites.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The asteroid prefab's layer. The field's mask is built from the same number, 1 &lt;&lt;
        /// 8 = 256, so the two agree.
        /// </summary>
        public const int AsteroidLayer = 8;

        /// <summary>
        /// Called by GameHost.Load after the old scene is unloaded. An unknown name throws before
        /// any object is made.
        /// </summary>
        public static void Build(string name)
        {
            switch (name)
            {
                case "MenuScene":
                    Menu();
                    break;
                case "LoadScene":
                    NewGameLoad();
                    break;
                case "LoadingGameScene":
                    ContinueLoad();
                    break;
                case "GameScene":
                    Game();
                    break;
                default:
                    throw new ArgumentException($"no scene {name}");
            }
        }

        /// <summary>
        /// Extra component types go to the GameObject constructor. With no parent the object is a
        /// scene root. SetParent with false keeps the local values, so a child starts at its
        /// parent's origin.
        /// </summary>
        static GameObject Make(string name, Transform parent = null, params Type[] components)
        {
            var gameObject = new GameObject(name, components);
            if (parent != null) gameObject.transform.SetParent(parent, false);
            return gameObject;
        }

        static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

        /// <summary>
        /// Labels start empty unless given text, and GameHost.Screen leaves out empty texts until a
        /// script fills them.
        /// </summary>
        static TMP_Text Text(string name, Transform parent, string text = "")
        {
            var label = Add<TMP_Text>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>
        /// Takes a GameObject or a component. For a component, the whole object it sits on becomes
        /// the prefab, together with the children it already has. The same reference is returned so
        /// it can be assigned in one line.
        /// </summary>
        static T Prefab<T>(T asset) where T : UnityEngine.Object
        {
            EngineLoop.MakePrefab(asset as GameObject ?? (asset as Component).gameObject);
            return asset;
        }

        /// <summary>
        /// That many separate blank sprites, e.g. Sprites(2) gives the two frames for each status
        /// in Unit.
        /// </summary>
        static List<Sprite> Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite()).ToList();

        /// <summary>
        /// The label is a child named Label, so GameHost finds it with GetComponentInChildren. The
        /// listener is bound here, when the button is made.
        /// </summary>
        static Button Button(string name, Transform parent, string label, UnityAction onClick)
        {
            var button = Add<Button>(name, parent);
            Text("Label", button.transform, label);
            button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// Every scene gets this panel, with an empty header and body for HowToPlayPanelScript.
        /// </summary>
        static void HowToPlay(Transform parent)
        {
            var panel = Add<HowToPlayPanelScript>("HowToPlay", parent);
            panel.Header = Text("Header", panel.transform);
            panel.Body = Text("Body", panel.transform);
        }

        static void Menu()
        {
            // MainMenuScript sits outside the canvas, as a root of its own.
            Add<MainMenuScript>("MainMenu");
            var canvas = Make("Canvas").transform;
            foreach (var (type, label) in new[] { (ButtonTypes.NewGameButton, "New Game"), (ButtonTypes.ContinueGameButton, "Continue"), (ButtonTypes.SettingsButton, "Settings"), (ButtonTypes.QuitGameButton, "Quit") })
            {
                // Named after the enum value, e.g. NewGameButton, while the visible label is "New
                // Game", which is what Press matches. Unlike Button(), no listener is added here,
                // so a press does only what the scripts attach.
                var button = Add<ButtonScript>(type.ToString(), canvas);
                button.Type = type;
                button.Button = button.gameObject.AddComponent<Button>();
                button.ButtonText = Text("Label", button.transform, label);
            }
            HowToPlay(canvas);
        }

        /// <summary>
        /// Scene for a new game: WorldBuilderScript gets a progress slider, a progress text and a
        /// fade image, all siblings under the canvas.
        /// </summary>
        static void NewGameLoad()
        {
            var canvas = Make("Canvas").transform;
            var builder = Add<WorldBuilderScript>("WorldBuilder", canvas);
            builder.ProgressBar = Add<Slider>("ProgressBar", canvas);
            builder.ProgressText = Text("ProgressText", canvas);
            builder.FadePanel = Add<Image>("FadePanel", canvas);
            HowToPlay(canvas);
        }

        /// <summary>
        /// Scene for continuing a saved game: just the loader with its fade image, plus the help
        /// panel.
        /// </summary>
        static void ContinueLoad()
        {
            var canvas = Make("Canvas").transform;
            Add<LoadGameSceneScript>("GameLoader", canvas).FadePanel = Add<Image>("FadePanel", canvas);
            HowToPlay(canvas);
        }

        static MarketplacePanelScript Panel(string name, Transform parent, MarketplaceTypes type, MarketplaceUpgrades upgrade, MarketplaceItems item)
        {
            var panel = Add<MarketplacePanelScript>(name, parent);
            panel.Type = type;
            panel.Upgrade = upgrade;
            panel.Item = item;
            // Title is made first, so GetComponentInChildren on the panel finds it before Level,
            // Cost or the Buy label.
            panel.Title = Text("Title", panel.transform);
            panel.Level = Text("Level", panel.transform);
            panel.Cost = Text("Cost", panel.transform);
            // The panel keeps the Buy label's text component rather than the button, so it can
            // rewrite that text. The click is bound to this panel's BuyOne.
            panel.Buy = Button("BuyButton", panel.transform, "Buy", panel.BuyOne).gameObject.GetComponentInChildren<TMP_Text>();
            return panel;
        }

        /// <summary>
        /// Gives the unit a Status child with a SpriteRenderer, two blank sprites for each of four
        /// statuses and one special. The callback stores the status on the unit's own field, and
        /// then the unit and its child become a prefab.
        /// </summary>
        static T Unit<T>(string name, Action<T, StatusSpriteScript> setStatusSprite) where T : Component, new()
        {
            var unit = Add<T>(name);
            var status = Add<StatusSpriteScript>("Status", unit.transform);
            status.Renderer = status.gameObject.AddComponent<SpriteRenderer>();
            status.IdleSprites = Sprites(2);
            status.MovingToTargetSprites = Sprites(2);
            status.MovingToHomeSprites = Sprites(2);
            status.MainActionSprites = Sprites(2);
            status.Special1 = new Sprite();
            setStatusSprite(unit, status);
            return Prefab(unit);
        }

        /// <summary>
        /// Each enemy gets a SpriteRenderer and becomes a prefab. Only Carrier is given a
        /// MinionPrefab; the others keep null.
        /// </summary>
        static EnemyScript Enemy(string name, EnemyScript minionPrefab = null)
        {
            var enemy = Add<EnemyScript>(name);
            enemy.gameObject.AddComponent<SpriteRenderer>();
            enemy.MinionPrefab = minionPrefab;
            return Prefab(enemy);
        }

        static T Pointer<T>(string name, Transform canvas, Action<T, RectTransform, CanvasGroup> set) where T : Component, new()
        {
            var pointer = Add<T>(name, canvas);
            set(pointer, (RectTransform)Make("Arrow", pointer.transform, typeof(RectTransform)).transform, pointer.gameObject.AddComponent<CanvasGroup>());
            return pointer;
        }

        static void Game()
        {
            // The canvas and its HUD.
            var canvas = Add<MainCanvasScript>("Canvas").transform;
            var hud = Add<HUDDisplayScript>("HUD", canvas);
            // Must exist before the loop adds MINE, DOCK and ATTACK in that order.
            hud.HUDElements = new List<HUDElementScript>();
            foreach (var (type, label) in new[] { (HUDELementTypes.MineIndicator, "MINE"), (HUDELementTypes.DockIndicator, "DOCK"), (HUDELementTypes.AttackIndicator, "ATTACK") })
            {
                var element = Add<HUDElementScript>(type.ToString(), hud.transform);
                element.HUDElementType = type;
                element.MainImage = element.gameObject.AddComponent<Image>();
                element.MainLabel = Text("Label", element.transform, label);
                hud.HUDElements.Add(element);
            }
            var info = Add<HUDInfoScript>("Info", canvas);
            // These readouts put the text on the script's own object, so Screen shows them under
            // paths like Canvas/Cash.
            info.Info = info.gameObject.AddComponent<TMP_Text>();
            var cash = Add<CashDisplayScript>("Cash", canvas);
            cash.CashIndicator = cash.gameObject.AddComponent<TMP_Text>();
            var stardate = Add<StardateDisplayScript>("Stardate", canvas);
            stardate.Label = stardate.gameObject.AddComponent<TMP_Text>();
            var location = Add<LocationDisplayScript>("Location", canvas);
            location.Label = location.gameObject.AddComponent<TMP_Text>();
            var cargo = Add<CargoIndicatorScript>("Cargo", canvas);
            // Screen prints this slider's value with two decimals.
            cargo.CargoIndicator = cargo.gameObject.AddComponent<Slider>();
            var saved = Add<GameSavedTextScript>("GameSaved", canvas);
            saved.GameSaved = saved.gameObject.AddComponent<TMP_Text>();
            Pointer<TargetPointerScript>("TargetPointer", canvas, (p, arrow, group) => { p.arrowUI = arrow; p.canvasGroup = group; });
            Pointer<EnemyPointerScript>("EnemyPointer", canvas, (p, arrow, group) => { p.arrowUI = arrow; p.canvasGroup = group; });
            Pointer<HomePointerScript>("HomePointer", canvas, (p, arrow, group) => { p.arrowUI = arrow; p.canvasGroup = group; });
            HowToPlay(canvas);
            // Live panels: three items, then five upgrades, named like ItemMiner and UpgradeArmor.
            // Each has its own Buy button, so Press "Buy" clicks the first enabled one in this
            // order.
            var market = Make("Market", canvas).transform;
            foreach (var item in new[] { MarketplaceItems.Miner, MarketplaceItems.Freighter, MarketplaceItems.Defender })
            {
                Panel("Item" + item, market, MarketplaceTypes.Item, MarketplaceUpgrades.None, item);
            }
            foreach (var upgrade in new[] { MarketplaceUpgrades.Miner, MarketplaceUpgrades.Freighter, MarketplaceUpgrades.Defender, MarketplaceUpgrades.Armor, MarketplaceUpgrades.MiningLaser })
            {
                Panel("Upgrade" + upgrade, market, MarketplaceTypes.Upgrade, upgrade, MarketplaceItems.None);
            }

            // The ship, with the main camera as its child.
            var ship = Add<PlayerScript>("Ship");
            ship.Engine1 = Add<EngineScript>("Engine1", ship.transform);
            ship.Engine2 = Add<EngineScript>("Engine2", ship.transform);
            ship.ReverseEngine1 = Add<EngineScript>("ReverseEngine1", ship.transform);
            ship.ReverseEngine2 = Add<EngineScript>("ReverseEngine2", ship.transform);
            ship.RightThruster1 = Add<ThrusterScript>("RightThruster1", ship.transform);
            ship.LeftThruster1 = Add<ThrusterScript>("LeftThruster1", ship.transform);
            ship.RightThruster2 = Add<ThrusterScript>("RightThruster2", ship.transform);
            ship.LeftThruster2 = Add<ThrusterScript>("LeftThruster2", ship.transform);
            ship.MiningLaser = Add<MiningLaserScript>("MiningLaser", ship.transform);
            // The laser object gets a LineRenderer beside the script, and no field holds it.
            ship.MiningLaser.gameObject.AddComponent<LineRenderer>();
            ship.HUD = hud;
            var oreUp = Add<OreUpScript>("OreUp");
            // One blank sprite per OreTypes value, so the list length equals the number of ore
            // types.
            oreUp.Sprites = Sprites(Enum.GetValues(typeof(OreTypes)).Length);
            oreUp.Renderer = oreUp.gameObject.AddComponent<SpriteRenderer>();
            oreUp.PlusText = Text("PlusText", oreUp.transform);
            // Made a prefab only after Renderer and PlusText exist, because MakePrefab takes out
            // of the scene just the children the object has at that moment.
            ship.OreUpPrefab = Prefab(oreUp);
            ship.HUDTransform = hud.transform;
            ship.MainCanvas = canvas;
            // A text with no parent becomes a prefab root reading "Saving game...". Prefab takes
            // its GameObject here.
            ship.SavingGamePrefab = Prefab(Text("SavingGame", null, "Saving game...").gameObject);
            var camera = Add<Camera>("MainCamera", ship.transform);
            // The tag makes this Camera.main, which EngineLoop.Click raycasts from.
            camera.gameObject.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0, -2.72f, -0.78f);
            // localPosition is relative to the ship, while rotation is set in world space. With
            // the ship unrotated at build time, both give the same result.
            camera.transform.rotation = Quaternion.Euler(-75, 0, 0);
            var stardust = Add<DestroyOverTimeScript>("Stardust");
            stardust.Lifetime = 4f;
            stardust.gameObject.AddComponent<SpriteRenderer>();
            // Stardust has a Lifetime of 4 and is given as a prefab to the spreader on the ship.
            Add<StardustSpeaderScript>("StardustSpreader", ship.transform).StardustPrefab = Prefab(stardust);
            // A second camera with CameraScript and no tag, so it is not Camera.main.
            Add<Camera>("MapCamera").gameObject.AddComponent<CameraScript>();

            // The game's logic with its panels and unit prefabs.
            var logic = Add<GameLogicScript>("GameLogic");
            // Both panels are live children of the canvas, unlike the target and spacedock panels
            // below, which become prefabs.
            logic.CenterPanel = Make("CenterPanel", canvas).transform;
            logic.DialogPanel = Make("DialogPanel", canvas).transform;
            var targetPanel = Make("TargetPanel");
            // One TargetOreAmountScript per ore type, each with its text on the same object. They
            // are all under one panel that is made a prefab afterward.
            foreach (OreTypes ore in Enum.GetValues(typeof(OreTypes)))
            {
                var amount = Add<TargetOreAmountScript>(ore.ToString(), targetPanel.transform);
                amount.OreType = ore;
                amount.Value = amount.gameObject.AddComponent<TMP_Text>();
            }
            logic.TargetPanelPrefab = Prefab(targetPanel);
            var spacedock = Add<SpacedockPanelScript>("SpacedockPanel");
            // A template marketplace panel with no upgrade and no item, made a prefab.
            // SpacedockPanelScript starts with an empty Panels list and a Marketplace child as the
            // parent for panels.
            spacedock.MPPrefab = Prefab(Panel("MarketplacePanel", null, MarketplaceTypes.Upgrade, MarketplaceUpgrades.None, MarketplaceItems.None));
            spacedock.Panels = new List<MarketplacePanelScript>();
            spacedock.ParentPanel = Make("Marketplace", spacedock.transform).transform;
            // Close and the canvas's Spacedock button call this GameLogicScript instance's methods
            // directly. The Close button lives inside the spacedock prefab.
            Button("CloseButton", spacedock.transform, "Close", logic.HideSpacedockPanel);
            logic.SpacedockPanelPrefab = Prefab(spacedock);
            Button("SpacedockButton", canvas, "Spacedock", logic.DisplaySpacedockPanel);
            logic.MinerPrefab = Unit<MinerScript>("Miner", (u, s) => u.StatusSprite = s);
            logic.FreighterPrefab = Unit<FreighterScript>("Freighter", (u, s) => u.StatusSprite = s);
            logic.DefenderPrefab = Unit<DefenderScript>("Defender", (u, s) => u.StatusSprite = s);
            var friendlies = Add<FriendlyUnitPlacementScript>("FriendlyUnitPlacement");
            // The same three unit prefabs go to GameLogicScript and to
            // FriendlyUnitPlacementScript.
            friendlies.MinerPrefab = logic.MinerPrefab;
            friendlies.FreighterPrefab = logic.FreighterPrefab;
            friendlies.DefenderPrefab = logic.DefenderPrefab;

            // The asteroid field.
            var asteroid = Add<AsteroidScript>("Asteroid");
            // Matches the field's mask below.
            asteroid.gameObject.layer = AsteroidLayer;
            asteroid.Box = asteroid.gameObject.AddComponent<BoxCollider>();
            // A box 0.6 units on a side, which clicks hit through Physics.Raycast.
            asteroid.Box.size = new Vector3(0.6f, 0.6f, 0.6f);
            asteroid.TargetRenderer = Add<SpriteRenderer>("TargetMarker", asteroid.transform);
            var field = Add<AsteroidFieldScript>("AsteroidField");
            // Prefab drops this asteroid's collider from EngineLoop.Colliders, so a click cannot
            // hit the template itself.
            field.AsteroidPrefabs = new List<AsteroidScript> { Prefab(asteroid) };
            field.AsteroidFieldMask = new LayerMask { value = 1 << AsteroidLayer };

            // The pirates' gate and the saved enemies.
            var minion = Enemy("Minion");
            var soldier = Enemy("Soldier");
            var tank = Enemy("Tank");
            var carrier = Enemy("Carrier", minion);
            var spy = Enemy("Spy");
            var boss = Enemy("Boss");
            // The gate gets the same enemy prefabs as EnemyUnitPlacementScript, plus a text prefab
            // with a Lifetime of 5 for its announcement. The gate itself becomes a prefab for
            // EnemySpawnerPlacementScript.
            var gate = Add<EnemySpawnerScript>("Gate");
            gate.MinionPrefab = minion;
            gate.SoldierPrefab = soldier;
            gate.TankPrefab = tank;
            gate.CarrierPrefab = carrier;
            gate.SpyPrefab = spy;
            gate.BossPrefab = boss;
            var announcement = Add<DestroyOverTimeScript>("WaveAnnouncement");
            announcement.Lifetime = 5f;
            announcement.gameObject.AddComponent<TMP_Text>().text = "Pirates are coming!";
            gate.WaveAnnouncementPrefab = Prefab(announcement);
            Add<EnemySpawnerPlacementScript>("GatePlacement").SpawnerPrefab = Prefab(gate);
            var enemies = Add<EnemyUnitPlacementScript>("EnemyUnitPlacement");
            enemies.MinionPrefab = minion;
            enemies.SoldierPrefab = soldier;
            enemies.TankPrefab = tank;
            enemies.CarrierPrefab = carrier;
            enemies.SpyPrefab = spy;
            enemies.BossPrefab = boss;

            // The star base at the origin.
            var baseLabel = Add<LookAtCameraScript>("StarBase", Make("Base").transform);
            baseLabel.gameObject.AddComponent<TMP_Text>().text = "Star Base";
        }
    }
}
