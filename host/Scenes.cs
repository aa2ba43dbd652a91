/*
 * Builds each scene the host can start from code, with no scene files: Register maps scene names
 * to builder methods, and each builder creates objects with game and kit components, links the
 * fields the scripts read and shapes the track's colliders. Game runs in a fixed order: camera,
 * run manager, a flush, the track and pickups, the other managers and menus, a second flush, then
 * reparenting so that holders hide what they hold, and last the stripping of the rider's
 * colliders. Every helper places a child at its parent's origin, and every manager at OffStage.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    // The build's scenes: which objects each has, with which game components, and the least the scripts need beyond blanks.
    public static class Scenes
    {
        // Where the managers and menus stand: off the track, so their blanks' colliders are never in the rider's way.
        static readonly Vector3 OffStage = new Vector3(0f, -1000f, 0f);

        public static void Register()
        {
            PlayerLoop.Scenes["Loading"] = Loading;
            PlayerLoop.Scenes["WebLoading"] = WebLoading;
            // "main" and "Demo" share one builder, so both start the same full game.
            PlayerLoop.Scenes["main"] = Game;
            PlayerLoop.Scenes["Demo"] = Game;
            PlayerLoop.Scenes["Editor"] = Editor;
            // A menu that already has a Panel gets its blanks under that Panel, so they stay
            // inactive until the menu shows it. Any other owner, or a menu before Menu<T> gives it
            // a Panel, keeps them under its own transform.
            Blanks.BlankParent = owner => owner is IMenu && ((IMenu)owner).Panel != null ? ((IMenu)owner).Panel.transform : owner.transform;
        }

        // The kits' components get blanks like the engine's; the game's own never do.
        public static bool IsKitComponent(Type type)
        {
            // Only types in the global namespace can match. tk2dTextMesh and UILabel do, MenuMain
            // does not, and nothing in a namespace such as UnityEngine does.
            return type.Namespace == null && (type.Name.StartsWith("tk2d") || type.Name.StartsWith("UI") || type.Name.StartsWith("Tween"));
        }

        static GameObject Object(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            // The local position is set after the parent, so the child lands on its parent's
            // origin and everything under a manager shares its off-stage point. Without a parent
            // the object stays at the world origin.
            if (parent != null) { go.transform.parent = parent; go.transform.localPosition = Vector3.zero; }
            return go;
        }

        static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return (T)Add(typeof(T), name, parent);
        }

        static Component Add(Type type, string name, Transform parent)
        {
            // Each component made through here lives on a new object of its own, named after the
            // given name.
            return Object(name, parent).AddComponent(type);
        }

        static T Manager<T>() where T : Component
        {
            // The object takes the type's name, such as "GamePlayer".
            T manager = Add<T>(typeof(T).Name);
            manager.transform.position = OffStage;
            return manager;
        }

        static GameObject Prefab(string path) { return (GameObject)Resources.Load(path, typeof(GameObject)); }

        static Camera MainCamera()
        {
            GameObject camera = Object("Main Camera");
            // Camera.main finds the camera by this tag.
            camera.tag = "MainCamera";
            camera.AddComponent<AudioSource>();
            return camera.AddComponent<Camera>();
        }

        // The loading screen of the apps: a bar and a line of text; it loads "main".
        static void Loading()
        {
            MainCamera();
            LoadGame load = Add<LoadGame>("LoadGame");
            load.loadingBar = Add<tk2dClippedSprite>("loadingBar", load.transform);
            load.loadingText = Add<tk2dTextMesh>("loadingText", load.transform);
            load.loadingText.text = "Loading...";
        }

        // The web build's loading screen: a bar that fills, then spinners; it loads "Demo".
        static void WebLoading()
        {
            MainCamera();
            LoadWebGame load = Add<LoadWebGame>("LoadWebGame");
            load.loadingLabel = Add<UILabel>("loadingLabel", load.transform);
            load.loadingLabel.text = "Loading...";
            load.Box10Button = Add<ButtonEventHandler>("Box10Button", load.transform);
            // A plain object with no component, used only as a holder under LoadWebGame.
            load.LoaderParent = Object("LoaderParent", load.transform);
        }

        // The level editor, on the main camera.
        static void Editor()
        {
            // The editor script shares the camera's object and is the only script in the scene.
            MainCamera().gameObject.AddComponent<REMain>();
        }

        // A menu on its own object, with its Panel hidden until the menu is shown.
        static T Menu<T>() where T : IMenu
        {
            T menu = Manager<T>();
            // Everything later nested under the Panel, and every blank that BlankParent puts
            // there, starts hidden along with it.
            menu.Panel = Object("Panel", menu.transform);
            menu.Panel.SetActive(false);
            return menu;
        }

        // Three mission tabs, their texts and skip buttons numbered.
        static MissionTabObject[] Tabs(IMenu menu)
        {
            // Each call makes its own three tabs under that menu's Panel, so the death, missions
            // and complete menus each get separate Mission1 to Mission3 objects.
            MissionTabObject[] tabs = new MissionTabObject[3];
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i] = Add<MissionTabObject>("Mission" + (i + 1), menu.Panel.transform);
                // Each public instance field declared on MissionTabObject gets a new component of
                // the field's type on a child named after the field plus the tab number, such as
                // "Description2". IsAnimating is a property, not a public field, so it is skipped.
                foreach (FieldInfo f in typeof(MissionTabObject).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    f.SetValue(tabs[i], Add(f.FieldType, f.Name + (i + 1), tabs[i].transform));
                // The skip button hides with its price.
                Nest(tabs[i].SkipMissionButton.gameObject, tabs[i].SkipPrice);
            }
            return tabs;
        }

        // The game: the track and its rider, the HUD and every menu.
        static void Game()
        {
            // The follow script goes on the camera's own object.
            MainCamera().gameObject.AddComponent<csSmoothFollow>();
            // MenuDailyTask's field initialisers read csGranRun.Instance: its Awake runs first.
            csGranRun run = Manager<csGranRun>();
            PlayerLoop.FlushPending();
            // Shapes the tiles and the obstacle prefabs reached through run.Obstacles. The powerup
            // prefabs and the Letter pickup then lose their colliders.
            Track(run.Obstacles);
            // Each public field of csGranRun.Powerups on run.PowerupPrefabs is read as a
            // GameObject.
            foreach (FieldInfo f in typeof(csGranRun.Powerups).GetFields()) Art((GameObject)f.GetValue(run.PowerupPrefabs));
            Art(Prefab("Powerups/Letter"));

            GamePlayer player = Manager<GamePlayer>();
            player.PlayerHelmetPrefabs = new GameObject[1];
            GameCoinManager coins = Manager<GameCoinManager>();
            // The coin prefab is the blank asset named "Coin" with its colliders removed.
            coins.CoinPrefab = Art((GameObject)Blanks.Asset(typeof(GameObject), "Coin"));
            BMXCharaceBikeManager characters = Manager<BMXCharaceBikeManager>();
            BoostHelicopter helicopter = Manager<BoostHelicopter>();
            // These links are set here, before any later flush.
            run.m_GamePlayer = player;
            run.m_CoinManager = coins;
            player.boostHelicopter = helicopter;
            player.CharacterBikeManager = characters;
            Manager<PoolingManager>();
            Manager<AVSegmentLoader>();
            Manager<Clouds>().CloudObjects = new GameObject[1];
            Manager<InputManager>();
            GameAudioController audio = Manager<GameAudioController>();
            // Each public AudioClip[] field gets an array with one slot, so none of them is empty.
            // Fields of other types are left as they are.
            foreach (FieldInfo f in typeof(GameAudioController).GetFields())
                if (f.FieldType == typeof(AudioClip[])) f.SetValue(audio, new AudioClip[1]);
            // This sprite's object has no parent, so it stays at the world origin rather than off
            // stage.
            Manager<NMenuManager>().ResurrectionWhiteBack = Add<tk2dSprite>("ResurrectionWhiteBack").gameObject;

            MenuDailyTask daily = Menu<MenuDailyTask>();
            // One task panel for each entry of PlayerData.DailyRewards.
            daily.TaskPanels = new MenuDailyTask.TaskPanel[PlayerData.DailyRewards.Length];
            MenuDeath death = Menu<MenuDeath>();
            death.CharacterBikeManager = characters;
            death.MissionTabs = Tabs(death);
            Menu<MenuMain>().CharacterBikeManager = characters;
            MenuMain2 main2 = Menu<MenuMain2>();
            MenuCharacterSelect select = Menu<MenuCharacterSelect>();
            select.CharacterBikeManager = characters;
            select.Outfits = new tk2dUIToggleButton[2];
            select.OutfitsPadlocks = new GameObject[2];
            select.CharacterDataArray = new MenuCharacterSelect.CharacterSelectCharacterData[8];
            // Character ids 0 to 7, one for each slot, in order.
            for (int i = 0; i < 8; i++) select.CharacterDataArray[i] = new MenuCharacterSelect.CharacterSelectCharacterData { CharacterId = (BMXCharacterBikeIds.Characters)i };
            select.BikeDataArray = new MenuCharacterSelect.CharacterSelectBikeData[5];
            // Bike ids 0 to 4, in order.
            for (int i = 0; i < 5; i++) select.BikeDataArray[i] = new MenuCharacterSelect.CharacterSelectBikeData { BikeId = (BMXCharacterBikeIds.Bikes)i };
            MenuMissions missions = Menu<MenuMissions>();
            missions.MissionTabs = Tabs(missions);
            Menu<MenuOptions>();
            MenuPlay play = Menu<MenuPlay>();
            play.PowerupFills = new MenuPlay.PowerupFill[4];
            MenuShop shop = Menu<MenuShop>();
            Shop(shop);
            Menu<MenuPause>();
            // The free revive's, the gems' and the video's buttons are the objects the offer shows and hides.
            MenuResurrection resurrection = Menu<MenuResurrection>();
            // The chained assignment gives ButtonSaveMe the component and GemButton its object, so
            // both fields refer to the same button.
            resurrection.GemButton = (resurrection.ButtonSaveMe = Add<tk2dUIItem>("ButtonSaveMe", resurrection.Panel.transform)).gameObject;
            resurrection.TutorialButton = (resurrection.ButtonTutorial = Add<tk2dUIItem>("ButtonTutorial", resurrection.Panel.transform)).gameObject;
            resurrection.VideoButton = (resurrection.ButtonVideo = Add<tk2dUIItem>("ButtonVideo", resurrection.Panel.transform)).gameObject;
            MenuNotEnoughGems notEnoughGems = Menu<MenuNotEnoughGems>();
            notEnoughGems.InAppItems = new MenuNotEnoughGems.InAppItem[3];
            // The three items point to in-app entries 0, 1 and 2.
            for (int i = 0; i < 3; i++) notEnoughGems.InAppItems[i] = new MenuNotEnoughGems.InAppItem { inAppArrayPos = i };
            // The like and tweet buttons sit in the holders that hide once their reward is given.
            MenuFreeCoinGem freeCoins = Menu<MenuFreeCoinGem>();
            freeCoins.FacebookHolder = Object("FacebookHolder", freeCoins.Panel.transform);
            freeCoins.LikeFacebook = Add<tk2dUIItem>("LikeFacebook", freeCoins.FacebookHolder.transform);
            freeCoins.TwitterHolder = Object("TwitterHolder", freeCoins.Panel.transform);
            freeCoins.LikeTwitter = Add<tk2dUIItem>("LikeTwitter", freeCoins.TwitterHolder.transform);
            Menu<MenuDaredevilPopup>();
            Menu<MenuSantaPopup>();
            MenuMissionsComplete complete = Menu<MenuMissionsComplete>();
            complete.MissionTabs = Tabs(complete);
            Menu<MenuHighScore>().CharacterBikeManager = characters;
            Menu<MenuMonthlyPopup>();
            MenuMysteryCard mysteryCard = Menu<MenuMysteryCard>();
            mysteryCard.Cards = new MenuMysteryCard.MysteryCard[3];
            Menu<MenuMysteryCardPopup>();
            Menu<MenuCardCharacterUnlock>().CharacterBikeManager = characters;

            // Runs the second flush only after every menu exists. The Nest calls below read fields
            // that nothing above sets, such as play.Powerup1 and daily.WODHolder.
            PlayerLoop.FlushPending();
            // What a menu shows or hides through a holder sits under that holder.
            foreach (MenuPlay.Powerup p in new[] { play.Powerup1, play.Powerup2 }) Nest(p.PowerupButtonObject, p.PowerupButton, p.PowerupAmount);
            Nest(play.GliderBarObject, play.GliderBarLabel);
            Nest(play.tutorial, play.tutorialText);
            foreach (MenuPlay.PowerupFill fill in play.PowerupFills) Nest(fill.Holder, fill.HelmetAmount);
            Nest(freeCoins.FacebookHolder, freeCoins.FacebookRewardFront, freeCoins.FacebookRewardBack);
            Nest(freeCoins.TwitterHolder, freeCoins.TwitterRewardFront, freeCoins.TwitterRewardBack);
            foreach (MenuMysteryCard.MysteryCard card in mysteryCard.Cards) Nest(card.Card, card.amount);
            Nest(mysteryCard.YouWon, mysteryCard.PrizeText, mysteryCard.PrizeTextBack);
            Nest(resurrection.GemButton, resurrection.GemsCostTextFront, resurrection.GemsCostTextBack);
            // ScaleParent takes the three buttons and the gem count, so scaling or hiding it acts
            // on all of them together.
            Nest(resurrection.ScaleParent, resurrection.ButtonSaveMe, resurrection.ButtonTutorial, resurrection.ButtonVideo, resurrection.CurrentGems);
            Nest(daily.WODHolder, daily.WOD, daily.WODOutline);
            Nest(select.EquipObject, select.EquipText, select.EquipText2);
            Nest(select.BuyObject, select.PriceOrEquipped, select.PriceOrEquipped2);
            foreach (MenuCharacterSelect.CharacterSelectCharacterData c in select.CharacterDataArray) Nest(select.CharacterScroll, c.CharacterButton);
            foreach (MenuCharacterSelect.CharacterSelectBikeData b in select.BikeDataArray) Nest(select.BikeScroll, b.BikeButton);
            // Shop makes nine in-app items; each one's button and texts go under InAppScroll.
            foreach (MenuShop.InAppItem item in shop.InAppItems) Nest(shop.InAppScroll, item.BuyButton, item.PriceTextFront, item.PriceTextBack, item.DescriptionText);
            foreach (MenuShop.ShopPowerup item in shop.PowerupItems) Nest(shop.PowerupScroll, item.BuyButton, item.PriceTextFront, item.PriceTextBack, item.LevelText, item.DurationText);
            Nest(death.houseAd.AdHolder, death.houseAd.AdClick);
            Nest(death.houseAd.CloseHolder, death.houseAd.Close);
            Nest(main2.FreeStuff.gameObject, main2.FreeStuffFront, main2.FreeStuffBack);
            // These steps run last, so Art strips colliders from whatever the player's and
            // helicopter's GameObject fields hold at this point.
            Prefabs();
            Art(player);
            Art(helicopter);
        }

        static void Nest(GameObject holder, params Component[] children)
        {
            // Unity's parent setter keeps each child's world position. Deactivating the holder
            // later also hides all of its children.
            foreach (Component child in children) child.transform.parent = holder.transform;
        }

        // The shop's items, each on a buy button named after it.
        static void Shop(MenuShop shop)
        {
            // The buy buttons are named after their item, such as "Buy Helmet".
            MenuShop.ItemType[] consumables = { MenuShop.ItemType.SuperBoost, MenuShop.ItemType.Helmet, MenuShop.ItemType.BonusBlast, MenuShop.ItemType.MysteryCard };
            shop.ConsumableItems = new MenuShop.ShopConsumable[consumables.Length];
            for (int i = 0; i < consumables.Length; i++)
                shop.ConsumableItems[i] = new MenuShop.ShopConsumable { itemType = consumables[i], BuyButton = Add<tk2dUIItem>("Buy " + consumables[i], shop.Panel.transform) };
            MenuShop.ItemType[] powerups = { MenuShop.ItemType.Magnet, MenuShop.ItemType.Double_Jump, MenuShop.ItemType.Score_Doubler, MenuShop.ItemType.Glider };
            shop.PowerupItems = new MenuShop.ShopPowerup[powerups.Length];
            for (int i = 0; i < powerups.Length; i++)
                shop.PowerupItems[i] = new MenuShop.ShopPowerup
                {
                    itemType = powerups[i],
                    FullLevels = new tk2dSprite[PlayerData.MagnetPrices.Length],
                    BuyButton = Add<tk2dUIItem>("Buy " + powerups[i], shop.Panel.transform)
                };
            // Reads InAppPurchases entries 0 to 8, so that table needs at least nine entries.
            shop.InAppItems = new MenuShop.InAppItem[9];
            for (int i = 0; i < 9; i++)
                shop.InAppItems[i] = new MenuShop.InAppItem { inAppArrayPos = i, BuyButton = Add<tk2dUIItem>("Buy " + AVAppConstants.InAppPurchases[i].Display, shop.Panel.transform) };
        }

        // The shapes the rider meets: ground under every tile, the mega ramp's lip, and the obstacles it can ride on, bounce off, grind or slide under.
        const int Walkable = 14, Slidable = 15, RampLayer = 17, GrindLayer = 19;

        static void Track(csGranRun.GranRunObstacles obstacles)
        {
            // Each public static field of EnvPrefabs is a path. Each tile gets a box 8 wide and 40
            // long whose top lies at y 0.
            foreach (FieldInfo f in typeof(ResourcePaths.EnvPrefabs).GetFields(BindingFlags.Public | BindingFlags.Static))
                Shape(Prefab((string)f.GetValue(null)), new Vector3(0f, -0.5f, 0f), new Vector3(8f, 1f, 40f), Walkable, "Untagged");
            // The mega ramp climbs in steps a wheel can take, half a metre each, to a lip three metres up.
            GameObject megaRamp = Prefab(ResourcePaths.EnvPrefabs.New_York_MegaRamp1);
            // Counting starts after the children already there, so steps added at an earlier start
            // are not added twice. A fresh prefab gets Step1 to Step6.
            for (int step = megaRamp.transform.childCount + 1; step <= 6; step++)
            {
                // Child has already stripped the stair's colliders, so the BoxCollider added next
                // is its only one.
                GameObject stair = Child(megaRamp, "Step" + step);
                stair.AddComponent<BoxCollider>();
                // Step n has its centre at y (0.5n-1)/2 and a height of 0.5n+1, so its bottom is
                // at -1 and its top at 0.5n. Step 1 tops out at 0.5 and step 6 at 3. The z centres
                // run from -17.5 to 7.5, five long each, so the steps cover -20 to 10 with no gap.
                Shape(stair, new Vector3(0f, (0.5f * step - 1f) / 2f, -22.5f + 5f * step), new Vector3(8f, 0.5f * step + 1f, 5f), Walkable, "MegaRamp");
            }
            // A ramp from 0 to 0.5 high, 1 wide and 4 long.
            Shape(obstacles.SceneryRamp, new Vector3(0f, 0.25f, 0f), new Vector3(1f, 0.5f, 4f), RampLayer, "Ramp");
            // A unit box around the origin on layer 0.
            Shape(obstacles.SpringPlatform, Vector3.zero, Vector3.one, 0, "Spring");
            // A rail 0.3 wide, 0.5 high and 12 long.
            Shape(obstacles.GrindSection, new Vector3(0f, 0.25f, 0f), new Vector3(0.3f, 0.5f, 12f), GrindLayer, "Grind");
            // A bar 1.5 high and 0.3 deep on the Slidable layer.
            Shape(obstacles.SceneryFenceDuck, new Vector3(0f, 0.75f, 0f), new Vector3(1f, 1.5f, 0.3f), Slidable, "Untagged");
        }

        // Pickups are taken by nearness, and what the rider wears or rides is part of it: nothing in them stops the rider.
        static GameObject Art(GameObject prefab)
        {
            // Passing true also reaches inactive children. DestroyImmediate removes the colliders
            // at once, so a BoxCollider added or looked up right after is not one of the old ones.
            foreach (Collider c in prefab.GetComponentsInChildren<Collider>(true)) UnityEngine.Object.DestroyImmediate(c);
            // Returns the same prefab, so calls can be chained.
            return prefab;
        }

        static void Art(Component owner)
        {
            // Only public fields of type GameObject or GameObject[] are read; each element of an
            // array is stripped too.
            foreach (FieldInfo f in owner.GetType().GetFields())
            {
                if (f.FieldType == typeof(GameObject)) Art((GameObject)f.GetValue(owner));
                else if (f.FieldType == typeof(GameObject[])) foreach (GameObject go in (GameObject[])f.GetValue(owner)) Art(go);
            }
        }

        static void Shape(GameObject prefab, Vector3 center, Vector3 size, int layer, string tag)
        {
            // The prefab must already carry a BoxCollider on its root.
            BoxCollider box = prefab.GetComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            // Layer and tag are set on the root only, not on its children.
            prefab.layer = layer;
            prefab.tag = tag;
        }

        // What the rider's prefabs held beyond their art: the character's helmet and jetpack controllers, a bike's two halves.
        static void Prefabs()
        {
            // Each public static field of BMXBikeCharacterPrefabPaths is a resource path.
            foreach (FieldInfo f in typeof(BMXBikeCharacterPrefabPaths).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string path = (string)f.GetValue(null);
                GameObject prefab = Art(Prefab(path));
                // A character that already has a HelmetController from an earlier start is left as
                // it is, so the controllers are never added twice.
                if (path.StartsWith("Characters/") && prefab.GetComponent<HelmetController>() == null)
                {
                    prefab.AddComponent<HelmetController>();
                    // The jetpack is a blank child at the character's origin;
                    // JetpackController.Setup later hides it.
                    prefab.AddComponent<JetpackController>().Jetpack = Child(prefab, "Jetpack");
                }
                else if (path.StartsWith("Wings/") && prefab.transform.childCount < 2)
                {
                    // Wings with fewer than two children get a Bike half and a Glider half.
                    Child(prefab, "Bike");
                    Child(prefab, "Glider");
                }
            }
        }

        static GameObject Child(GameObject prefab, string name)
        {
            // The named blank asset is stripped of colliders and placed at the prefab's origin.
            GameObject child = Art((GameObject)Blanks.Asset(typeof(GameObject), name));
            child.transform.parent = prefab.transform;
            child.transform.localPosition = Vector3.zero;
            return child;
        }
    }
}
