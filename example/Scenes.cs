// The start's scenes: builds in code the objects that the MainMenu and Level scenes hold, and
// fills their fields as a scene would, with blank objects and sprites.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Maps each name to an inactive template; Level fills it, and Biome and Host.Prefab read it.
    /// </summary>
    public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static void Register()
    {
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("Level", Level);
    }

    private static void MainMenu()
    {
        // The order is: the known fields, then Fill for the rest, then links that need Fill's
        // objects, then hiding.
        GameObject canvas = Canvas();
        QuestManager qm = Managers("Menu");
        MenuManager mm = qm.gameObject.AddComponent<MenuManager>();
        mm.Canvas = canvas.GetComponent<RectTransform>();
        mm.ship_name = Ui("ship_name", canvas.transform);
        mm.ship_name.AddComponent<Text>();
        // Each of the 15 slots gets a Rarity child.
        mm.content_buttons = new Image[15];
        for (int i = 0; i < 15; i++)
        {
            mm.content_buttons[i] = Ui("slot" + i, canvas.transform).GetComponent<Image>();
            Ui("Rarity", mm.content_buttons[i].transform);
        }
        mm.music = Bar("MusicBar", 0, 700, canvas.transform);
        mm.sounds = Bar("SoundsBar", 1, 550, canvas.transform);
        // Fill only fills null or empty fields, so the ones set above are kept.
        Fill(mm, canvas.transform);
        Fill(qm, canvas.transform);
        // promo_field and promo_text both exist only after Fill.
        mm.promo_field.textComponent = mm.promo_text;
        // These private sounds were made by Fill on the menu's own object; each bar's stuff list
        // is the set of sounds it controls.
        mm.music.stuff.Add(Field<AudioSource>(mm, "audio_theme"));
        mm.sounds.stuff.Add(Field<AudioSource>(mm, "audio_button"));
        mm.sounds.stuff.Add(Field<AudioSource>(mm, "audio_play"));
        mm.sounds.stuff.AddRange(Field<AudioSource[]>(mm, "audio_shop"));
        mm.sounds.stuff.Add(qm.audio_quest);
        // Only the main view stays visible at first.
        foreach (GameObject hidden in new[] { mm.collection, mm.shop, mm.stats, mm.quests, mm.cover, mm.reward, mm.rarity_panel, mm.promo, mm.reset_panel })
            hidden.SetActive(false);
        // Only the first shop page starts shown.
        for (int i = 1; i < mm.shop_pages.Length; i++)
            mm.shop_pages[i].SetActive(false);
    }

    private static void Level()
    {
        // Clearing drops the templates of a previous Level.
        prefabs.Clear();
        GameObject canvas = Canvas();
        GameObject ship = Ui("Ship", canvas.transform);
        // Encounters test collider.name == "Ship", so this name and collider are what they hit.
        ship.AddComponent<BoxCollider2D>().size = new Vector2(150, 300);
        ship.transform.localPosition = new Vector3(0, -600, 0);
        Bar("SoundBar", 1, 860, canvas.transform);

        QuestManager qm = Managers("GameManager");
        GameManager gm = qm.gameObject.AddComponent<GameManager>();
        gm.ship = ship.GetComponent<Image>();
        gm.fleet = Ui("fleet", canvas.transform);
        gm.fleet.AddComponent<Animator>();
        gm.tutorial_overlay = Ui("tutorial_overlay", canvas.transform);
        Ui("tutorial_text", gm.tutorial_overlay.transform).AddComponent<Text>();

        // Warning and ToolTip are kept only in the table; Berg and spooder get the warning
        // directly.
        GameObject warning = Prefab<Warning>("Warning");
        GameObject tooltip = Prefab<ToolTip>("ToolTip");
        gm.island_loot_prefab = Prefab<IslandLoot>("IslandLoot");
        gm.island_bomb_prefab = Prefab<IslandBomb>("IslandBomb");
        gm.checkpoint = Prefab<Checkpoint>("Checkpoint");
        // The powerup's four powers each get their own template with the canvas.
        Powerup powerup = Prefab<Powerup>("Powerup").GetComponent<Powerup>();
        powerup.magnet = Power<Magnet>(Powerup.powerup_type.magnet, canvas);
        powerup.shield = Power<Shield>(Powerup.powerup_type.shield, canvas);
        powerup.reverse = Power<Reverse>(Powerup.powerup_type.reverse, canvas);
        powerup.double_coin = Power<Double>(Powerup.powerup_type.double_coin, canvas);
        Prefab<Berg>("Berg").GetComponent<Berg>().warning = warning;
        GameObject spider = Prefab<spooder>("spooder");
        spider.GetComponent<spooder>().warning = warning;
        // The boost lies between two buoys, which ride with it as its children.
        foreach (float x in new[] { -150f, 150f })
        {
            // Built under the spooder template, the buoys are copied with each spawned spooder.
            GameObject buoy = Ui("buoy_bouncer", spider.transform);
            buoy.transform.localPosition = new Vector3(x, 0, 0);
            buoy.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
            buoy.AddComponent<buoy_bouncer>().s = buoy.GetComponent<Image>();
        }
        Prefab<Snowball_Cannon>("Snowball_Cannon").GetComponent<Snowball_Cannon>().snowball = Prefab<Snowball>("Snowball");
        // Magnet matches coins by this tag.
        Prefab<Coin>("Coin").tag = "coin";
        Earth earth = Prefab<Earth>("Earth").GetComponent<Earth>();
        // Earth's two sides are colliders 400 to the left and right of its centre.
        earth.left = Ui("left", earth.transform).GetComponent<RectTransform>();
        earth.right = Ui("right", earth.transform).GetComponent<RectTransform>();
        earth.left.localPosition = new Vector3(-400, 0, 0);
        earth.right.localPosition = new Vector3(400, 0, 0);
        earth.left.gameObject.AddComponent<BoxCollider2D>();
        earth.right.gameObject.AddComponent<BoxCollider2D>();
        // These templates need no links and are named after their type.
        foreach (Type t in new[] { typeof(Bird), typeof(Underwater), typeof(Ice), typeof(MagicCircle), typeof(Spell_0), typeof(Spell_2),
                                   typeof(tent_grab), typeof(tent_chase), typeof(tent_hold), typeof(tent_smash), typeof(tent_sway), typeof(tent_zap) })
            Prefab(t, t.Name);

        // Each table's chances add to 1, e.g. the Kraken's six 0.15 entries and one 0.1. Names are
        // looked up in prefabs, so every one must already be registered.
        gm.biomes = new Biome[]
        {
            Biome<Biome_Smooth>(gm, ("Bird", .2f), ("Coin", .25f), ("Powerup", .2f), ("Underwater", .2f), ("spooder", .15f)),
            Biome<Biome_Ice>(gm, ("Berg", .3f), ("Ice", .25f), ("Snowball_Cannon", .25f), ("Snowball", .2f)),
            Biome<Biome_Wizard>(gm, ("MagicCircle", .25f), ("Spell_0", .25f), ("Spell_2", .25f), ("Earth", .25f)),
            Biome<Biome_Kraken>(gm, ("tent_grab", .15f), ("tent_chase", .15f), ("tent_hold", .15f), ("tent_smash", .15f), ("tent_sway", .15f), ("tent_zap", .1f), ("spooder", .15f))
        };
        Fill(gm, canvas.transform);
        Fill(qm, canvas.transform);
        foreach (GameObject hidden in new[] { gm.pause_menu, gm.win_menu, gm.lose_menu, gm.tutorial_overlay })
            hidden.SetActive(false);
        // powerup_icons was filled by Fill and starts hidden.
        foreach (GameObject icon in gm.powerup_icons)
            icon.SetActive(false);
    }

    /// <summary>
    /// The scripts both scenes keep on their manager object, with the same 80 ships, whose art is
    /// loaded from Resources/Ships.
    /// </summary>
    private static QuestManager Managers(string name)
    {
        // Both scenes build a fresh set of managers and ships.
        GameObject go = new GameObject(name);
        Ship[] ships = new Ship[80];
        for (int i = 0; i < ships.Length; i++)
            ships[i] = new Ship { name = "Ship " + i, rarity = (Ship.Rarity)(i % 4) };
        go.AddComponent<ShipManager>().ships = ships;
        go.AddComponent<PlayerManager>();
        return go.AddComponent<QuestManager>();
    }

    private static GameObject Canvas()
    {
        GameObject canvas = new GameObject("Canvas");
        RectTransform rt = canvas.GetComponent<RectTransform>();
        // The canvas is screen-sized and centred at half the width and height.
        rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        rt.localPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        return canvas;
    }

    private static GameObject Ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // Every UI object gets an Image, so GetComponent<Image> on it always finds one.
        go.AddComponent<Image>();
        go.transform.SetParent(parent);
        return go;
    }

    // A slider bar: its knob moves from x -200 to 200 inside the bar's collider.
    private static VolumeController Bar(string name, int mode, float y, Transform parent)
    {
        GameObject bar = Ui(name, parent);
        bar.transform.localPosition = new Vector3(0, y, 0);
        // The collider is 400 × 80, matching the knob's -200 to 200 range.
        bar.AddComponent<BoxCollider2D>().size = new Vector2(400, 80);
        VolumeController vc = bar.AddComponent<VolumeController>();
        vc.mode = mode;
        vc.slider = Ui(name + "Knob", bar.transform);
        return vc;
    }

    private static GameObject Prefab<T>(string name) where T : MonoBehaviour
    {
        return Prefab(typeof(T), name);
    }

    // Prefabs stay inactive, out of play; Instantiate makes active copies.
    private static GameObject Prefab(Type type, string name, GameObject canvas = null)
    {
        GameObject go = new GameObject(name);
        // Deactivating before the script is added keeps the template's own Awake from running.
        go.SetActive(false);
        go.AddComponent<Image>();
        // Every template gets both colliders, an AudioSource and an Animator, so scripts'
        // GetComponent calls find them.
        go.AddComponent<BoxCollider2D>().size = new Vector2(150, 150);
        go.AddComponent<CircleCollider2D>().radius = 75;
        go.AddComponent<AudioSource>();
        go.AddComponent<Animator>();
        // The generic AddComponent<T> is called through reflection, since the type is only known
        // at run time.
        Component c = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
        if (c is Encounter e)
            e.s = go.GetComponent<Image>();
        else if (c is Power power)
            power.Canvas = canvas;
        // Blanks become children of the template and are copied with it.
        Fill(c, go.transform);
        // A later template with the same name replaces the earlier one.
        prefabs[name] = go;
        return go;
    }

    private static GameObject Power<T>(Powerup.powerup_type p, GameObject canvas) where T : Power
    {
        GameObject go = Prefab(typeof(T), typeof(T).Name, canvas);
        go.GetComponent<T>().p = p;
        return go;
    }

    private static Biome Biome<T>(GameManager gm, params (string prefab, float chance)[] spawns) where T : Biome, new()
    {
        T biome = new GameObject(typeof(T).Name).AddComponent<T>();
        biome.gm = gm;
        biome.sm = gm.GetComponent<ShipManager>();
        biome.fleet = gm.fleet;
        // Each biome's animator controller is named after the biome type.
        biome.animator = new RuntimeAnimatorController { name = typeof(T).Name };
        biome.e = new EncounterSpawn[spawns.Length];
        for (int i = 0; i < spawns.Length; i++)
            biome.e[i] = new EncounterSpawn { prefab = prefabs[spawns[i].prefab], spawn_chance = spawns[i].chance, lanes = new[] { 0, 1, 2 } };
        Fill(biome, biome.transform);
        return biome;
    }

    /// <summary>
    /// Fills the empty fields a scene would fill: a blank object, text, image, input field or
    /// sprite, a sound on the script's own object, and arrays of 15 of them.
    /// </summary>
    private static void Fill(Component c, Transform parent)
    {
        // The loop climbs from the concrete type to just below MonoBehaviour, e.g. Coin then
        // Encounter, and c must derive from MonoBehaviour. DeclaredOnly reads each level's private
        // fields once.
        for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Only public fields and [SerializeField] fields are filled, the fields a scene
                // would set.
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    continue;
                object value = f.GetValue(c);
                Type ft = f.FieldType;
                // Null or empty arrays of a fillable type get 15 blanks named after the field and
                // index, e.g. powerup_icons0 to powerup_icons14.
                if (ft.IsArray && (value == null || ((Array)value).Length == 0) && Array.IndexOf(fillable, ft.GetElementType()) >= 0)
                {
                    Array array = Array.CreateInstance(ft.GetElementType(), 15);
                    for (int i = 0; i < 15; i++)
                        array.SetValue(Blank(ft.GetElementType(), f.Name + i, c, parent), i);
                    f.SetValue(c, array);
                }
                else if (!ft.IsArray && value == null)
                    f.SetValue(c, Blank(ft, f.Name, c, parent));
            }
        }
    }

    private static readonly Type[] fillable = { typeof(GameObject), typeof(Image), typeof(Text), typeof(InputField), typeof(AudioSource), typeof(Sprite) };

    private static object Blank(Type t, string name, Component c, Transform parent)
    {
        if (t == typeof(GameObject))
            return Ui(name, parent);
        if (t == typeof(Image))
            return Ui(name, parent).GetComponent<Image>();
        if (t == typeof(Text))
            return Ui(name, parent).AddComponent<Text>();
        if (t == typeof(InputField))
            return Ui(name, parent).AddComponent<InputField>();
        // Sounds go on the script's own object, not under parent.
        if (t == typeof(AudioSource))
            return c.gameObject.AddComponent<AudioSource>();
        if (t == typeof(Sprite))
            return new Sprite { name = name };
        return null;
    }

    private static T Field<T>(object o, string name)
    {
        // Only private instance fields are read; a wrong name fails as a NullReferenceException.
        return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    }
}
