/*
 * Drives the main menu scene: switching screens, the paged ship-skin collection, equipping and
 * favourites, buying random skins with gold, code redemption, stats with a rank title, and the
 * three quest slots. Start loads quest and player data from sibling components, then sorts every
 * ship index into the owned and unowned lists and their four per-rarity lists, which purchases and
 * Reset keep in step. Most actions change the player object p, save it through
 * PlayerManager.PlayerSave, and redraw the UI they affect. Update scrolls the water background and
 * refreshes quests each frame; after LoadLevel it also slides the panel up and then loads the
 * Level scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class MenuManager : MonoBehaviour
{
      public GameObject water1, water2;
      public RectTransform Canvas;

      public GameObject main, collection, shop, stats, quests;

      private bool playanim;
      public GameObject cover;
      public GameObject panel;
      public Text[] gold_text;
      /// <summary>
      /// Fifteen slot images, one per ship on the current page; fav_buttons match them slot for
      /// slot.
      /// </summary>
      public Image[] content_buttons;
      public Image[] fav_buttons;
      public Text page_info;
      /// <summary>
      /// Recomputed in Start from the ship count.
      /// </summary>
      public int pagecount = 1;
      private float speed;
      public GameObject ship_name, fav_button, shuffle_button, equip_icon;
      /// <summary>
      /// Ship indices split by whether p has them unlocked; scores[4] shows the owned count over
      /// the two lists' combined count.
      /// </summary>
      public List<int> owned, unowned;

      /// <summary>
      /// The same split, bucketed by (int)rarity into four lists. Bucket 0..3 is also the pull tier
      /// in RandomSkin and selects the weight 1, 2, 4 or 8 in rank scoring.
      /// </summary>
      public List<int> [] unowned_by_rare = { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
      public List<int> [] owned_by_rare = { new List<int>(), new List<int>(), new List<int>(), new List<int>() };
      /// <summary>
      /// Zero-based collection page; ship index = slot + content_page*15.
      /// </summary>
      public int content_page;
      private bool decel = true;

      public GameObject reward;
      public Image reward_art;
      public Text reward_name, reward_points;
      public Image rarity;

      public GameObject rarity_panel;

      public GameObject promo;
      public Text promo_text;
      public InputField promo_field;

      public Text[] scores, rank_scores, desc, prog, rewr;
      public GameObject [] complete_button;
      public Text [] complete_rank, complete_gold;
      public Image [] refresh_button;
      public Sprite [] refresh_icon;
      public GameObject [] completed_button;
      public GameObject reset_panel;

      public Text rank,score;
      public Image fav_shuffle_button;
      public Sprite [] fav_shuffle_button_sprites;

      /// <summary>
      /// Rank titles in ascending order; UpdateStatsUI picks entry points/20, capped at index 14.
      /// </summary>
      string[] ranks = {
            "Salty Doggo",
            "Powder Monkey",
            "Cabin Boy",
            "Cannon Fodder",
            "Deck Hand",
            "Lookout",
            "Gunner",
            "Navigator",
            "Corsair Lieutenant",
            "Privateer Commander",
            "Raider Captain",
            "Buccaneer Admiral",
            "Plundering Prince",
            "Marauder Lord",
            "Pirate King"
      };

      [SerializeField] AudioSource audio_theme = null;
      [SerializeField] AudioSource audio_button = null;
      [SerializeField] AudioSource audio_play = null;
      [SerializeField] AudioSource[] audio_shop = null;


      void Awake() {

      }

      // Start is called before the first frame update
      void Start()
      {
            // The stored shuffle mode, 0..2, indexes the button sprite; a key that was never set
            // reads as 0.
            fav_shuffle_button.sprite = fav_shuffle_button_sprites[PlayerPrefs.GetInt("ShuffleMode")];
            // Quests load before UpdateQuestUI reads them, and the player loads before p is read
            // and before SetupPage and UpdateGoldUI use it.
            GetComponent<QuestManager>().QuestLoad();
            UpdateQuestUI();
            GetComponent<PlayerManager>().PlayerLoad();
            p = GetComponent<PlayerManager>().GetPlayer();
            SetupPage();
            UpdateGoldUI();

            // Rebuilt from p: each ship index goes into owned or unowned and into the bucket for
            // its rarity.
            unowned.Clear();
            owned.Clear();
            for (int i = 0; i < GetComponent<ShipManager>().ships.Length; i++)
            {
                  if (p.GetUnlocked(i)) {
                        owned.Add(i);
                        owned_by_rare[(int)GetComponent<ShipManager>().ships[i].rarity].Add(i);
                  } else {
                        unowned.Add(i);
                        unowned_by_rare[(int)GetComponent<ShipManager>().ships[i].rarity].Add(i);
                  }
            }

            // Ceiling division: 80 ships give 80/15 = 5 with remainder 5, so 6 pages.
            pagecount = GetComponent<ShipManager>().ships.Length / 15;
            if (GetComponent<ShipManager>().ships.Length%15 > 0)
                  pagecount++;
            page_info.text = (content_page+1).ToString() + "/" + pagecount.ToString();
            UpdateStatsUI();
            // Equipped value -1 means favourite shuffle and -2 means random shuffle; any other
            // value is a ship index.
            if(p.GetEquipped() == -1)
                  ship_name.GetComponentInChildren<Text>().text = "Favorite Skin Shuffle";
            else if (p.GetEquipped() == -2)
                  ship_name.GetComponentInChildren<Text>().text = "Random Skin Shuffle";
            else
                  ship_name.GetComponentInChildren<Text>().text = GetComponent<ShipManager>().ships[p.GetEquipped()].name;

            audio_theme.Play();
      }

      // Update is called once per frame
      void Update()
      {
            // Set by LoadLevel. The panel moves up 2000 units per second until its y reaches the
            // canvas height minus 1450, and then the scene is switched.
            if (playanim) {
                  Vector3 pos = panel.GetComponent<RectTransform>().anchoredPosition;
                  if (pos.y < -1450 + GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height) {
                        pos.y += 2000 * Time.deltaTime;
                  }
                  else {
                        SceneManager.LoadScene("Level");
                  }
                  panel.GetComponent<RectTransform>().anchoredPosition = pos;
            }

            MoveWater();
            // Runs every frame so quest cooldown timers count down and expired slots are replaced.
            UpdateQuestUI();
      }

      int shop_page;
      public GameObject [] shop_pages;
      public Sprite [] badges;
      /// <summary>
      /// c is a step. The shop page index wraps from the last page to the first and back.
      /// </summary>
      public void ChangeShopPage(int c) {
            audio_button.Play();
            shop_pages[shop_page].SetActive(false);
            shop_page += c;
            if (shop_page >= shop_pages.Length)
                  shop_page = 0;
            if (shop_page < 0)
                  shop_page = shop_pages.Length-1;
            shop_pages[shop_page].SetActive(true);
      }

      public VolumeController music,sounds;

      /// <summary>
      /// Only a step of exactly ±1 wraps: -1 becomes the last page and pagecount becomes 0. Larger
      /// steps are not clamped.
      /// </summary>
      public void ChangePage(int c) {
            content_page += c;
            if (content_page == -1)
                  content_page = pagecount - 1;
            else if (content_page == pagecount)
                  content_page = 0;
            SetupPage();
            audio_button.Play();
      }

      /// <summary>
      /// Unlocks by ship index and saves, but leaves the owned and unowned lists unchanged.
      /// </summary>
      public void Unlock(int i){
            p.SetUnlocked(i);
            GetComponent<PlayerManager>().PlayerSave();
            SetupPage();
      }

      public Player p;

      /// <summary>
      /// Redraws the 15 collection slots for content_page and puts the equip marker on whichever
      /// slot or shuffle button is equipped.
      /// </summary>
      public void SetupPage() {

            // Hidden first; it only reappears if the equipped ship is on this page or a shuffle
            // mode is equipped.
            equip_icon.SetActive(false);

            for (int i = content_page*15; i < content_page*15+15; i++) {
                  Image badge = content_buttons[i-content_page*15].gameObject.transform.Find("Rarity").GetComponentInChildren<Image>();
                  // On the last page, slots past the end of the ship array are blanked.
                  if (i >= GetComponent<ShipManager>().ships.Length) {
                        content_buttons[i-content_page*15].enabled = false;
                        fav_buttons[i-content_page*15].gameObject.SetActive(false);
                        badge.enabled = false;
                        continue;
                  }
                  content_buttons[i-content_page*15].enabled = true;
                  if (p.GetUnlocked(i)) {

                        // An unlocked ship shows sheet frame 0 along with its rarity badge and
                        // favourite toggle. A locked ship shows frame 2 and neither of those.
                        content_buttons[i-content_page*15].sprite = GetComponent<ShipManager>().ships[i].sheet[0];
                        badge.enabled = true;
                        badge.sprite = badges[(int)GetComponent<ShipManager>().ships[i].rarity];
                        fav_buttons[i-content_page*15].gameObject.SetActive(true);

                        if (p.IsFav(i))
                              fav_buttons[i-content_page*15].sprite = favButtonSprites[1];
                        else
                              fav_buttons[i-content_page*15].sprite = favButtonSprites[0];
                  } else {
                        Sprite locked = GetComponent<ShipManager>().ships[i].sheet[2];
                        content_buttons[i-content_page*15].sprite = locked;
                        badge.enabled = false;
                        fav_buttons[i-content_page*15].gameObject.SetActive(false);
                  }
                  if (p.GetEquipped() == i) {
                        // Reparenting the marker and zeroing its localPosition centres it on the
                        // slot.
                        equip_icon.transform.SetParent(content_buttons[i-content_page*15].transform);
                        equip_icon.transform.localPosition = new Vector3(0,0,0);
                        equip_icon.SetActive(true);
                  }
            }

            if (p.GetEquipped() == -1) {
                  equip_icon.transform.SetParent(fav_button.transform);
                  equip_icon.transform.localPosition = new Vector3(0,0,0);
                  equip_icon.SetActive(true);
            } else if (p.GetEquipped() == -2) {
                  equip_icon.transform.SetParent(shuffle_button.transform);
                  equip_icon.transform.localPosition = new Vector3(0,0,0);
                  equip_icon.SetActive(true);
            }
            page_info.text = (content_page+1).ToString() + "/" + pagecount.ToString();
      }

      /// <summary>
      /// i is a slot on the current page (0..14), or -1/-2 for the shuffle modes. Favourite shuffle
      /// needs at least one favourite, and a locked ship is refused; both cases return without
      /// sound or saving.
      /// </summary>
      public void Equip(int i) {
            if (i == -1) {
                  if (p.NumFavs() == 0)
                        return;
                  equip_icon.transform.SetParent(fav_button.transform);
                  p.SetEquipped(-1);
                  ship_name.GetComponentInChildren<Text>().text = "Favorite Skin Shuffle";
            } else if (i == -2) {
                  equip_icon.transform.SetParent(shuffle_button.transform);
                  p.SetEquipped(-2);
                  ship_name.GetComponentInChildren<Text>().text = "Random Skin Shuffle";
            } else {
                  int index = i+content_page*15;
                  if (!p.GetUnlocked(index))
                        return;
                  equip_icon.transform.SetParent(content_buttons[i].transform);
                  p.SetEquipped(index);
                  ship_name.GetComponentInChildren<Text>().text = GetComponent<ShipManager>().ships[index].name;
            }
            equip_icon.transform.localPosition = new Vector3(0,0,0);
            equip_icon.SetActive(true);
            audio_button.Play();
            GetComponent<PlayerManager>().PlayerSave();
      }

      public Sprite[] favButtonSprites;
      /// <summary>
      /// i is the slot on the current page; the ship index adds content_page*15, so slot 3 on page
      /// 2 is ship 33.
      /// </summary>
      public void Favorite(int i) {
            int index = i+content_page*15;
            p.ToggleFav(index);
            if (p.IsFav(index)) {
                  fav_buttons[i].sprite = favButtonSprites[1];
            } else {
                  // Keeps at least one favourite while favourite shuffle is equipped: removing the
                  // last one is undone, and the filled sprite stays.
                  if (p.NumFavs() == 0 && p.GetEquipped() == -1) {
                        p.ToggleFav(index);
                  } else
                        fav_buttons[i].sprite = favButtonSprites[0];
            }
            audio_button.Play();
            GetComponent<PlayerManager>().PlayerSave();
      }

      /// <summary>
      /// Toggles the favourite state of the equipped ship and updates its slot sprite when its page
      /// is shown. This does nothing while a shuffle mode is equipped.
      /// </summary>
      public void FavoriteCurrent() {
            if (p.GetEquipped() < 0)
                  return;
            p.ToggleFav(p.GetEquipped());
            audio_button.Play();
            GetComponent<PlayerManager>().PlayerSave();
            // The slot sprite only needs updating when the equipped ship's page is shown; ship 33,
            // for example, is page 2, slot 3.
            if (p.GetEquipped()/15 == content_page) {
                  int i = (p.GetEquipped())%15;
                  if (p.IsFav(p.GetEquipped())) {
                        fav_buttons[i].sprite = favButtonSprites[1];
                  } else {
                        if (p.NumFavs() == 0 && p.GetEquipped() == -1) {
                              p.ToggleFav(p.GetEquipped());
                        } else
                              fav_buttons[i].sprite = favButtonSprites[0];
                  }
            }
      }

      /// <summary>
      /// Cycles the stored mode 0 → 1 → 2 → 0 and swaps the button sprite; the equipped value is
      /// not touched.
      /// </summary>
      public void ShuffleMode() {
            audio_button.Play();
            int i = PlayerPrefs.GetInt("ShuffleMode");
            i++;
            if (i > 2)
                  i = 0;
            fav_shuffle_button.sprite = fav_shuffle_button_sprites[i];
            PlayerPrefs.SetInt("ShuffleMode",i);
      }

      /// <summary>
      /// Equips a random owned ship and jumps the collection to its page. owned must be non-empty,
      /// because Random.Range(0, 0) returns 0 and owned[0] is then read.
      /// </summary>
      public void Shuffle() {
            int r = UnityEngine.Random.Range(0,owned.Count);
            r = owned[r];
            p.SetEquipped(r);
            ship_name.GetComponentInChildren<Text>().text = GetComponent<ShipManager>().ships[r].name;
            int page = r/15;
            content_page = page;
            SetupPage();
            audio_button.Play();
            GetComponent<PlayerManager>().PlayerSave();
      }

      /// <summary>
      /// Scrolls both water images down by a tenth of the canvas height per second. Each image
      /// wraps by 8000 units once it passes ±(height/2 + 3000); with height 1920 the bounds are
      /// ±3960, so a y of -3961 becomes 4039.
      /// </summary>
      public void MoveWater() {
            float height = Canvas.rect.height;
            float dist = (Time.deltaTime*1f*height/10f);
            Vector3 pos = water1.GetComponent<RectTransform>().anchoredPosition;
            pos.y -= dist;
            if (pos.y < -(height/2 + 3000)) {
                  pos.y += 8000;
            } else if (pos.y > height/2 + 3000){
                  pos.y -= 8000;
            }
            water1.GetComponent<RectTransform>().anchoredPosition = pos;

            pos = water2.GetComponent<RectTransform>().anchoredPosition;
            pos.y -= dist;
            if (pos.y < -(height/2 + 3000)) {
                  pos.y += 8000;
            } else if (pos.y > height/2 + 3000){
                  pos.y -= 8000;
            }
            water2.GetComponent<RectTransform>().anchoredPosition = pos;
      }

      /// <summary>
      /// Each To... method shows one of the five screens, hides the other four and plays the button
      /// sound.
      /// </summary>
      public void ToMain() {
            main.SetActive(true);
            collection.SetActive(false);
            shop.SetActive(false);
            stats.SetActive(false);
            quests.SetActive(false);
            audio_button.Play();
      }
      public void ToCollection() {
            main.SetActive(false);
            collection.SetActive(true);
            shop.SetActive(false);
            stats.SetActive(false);
            quests.SetActive(false);
            audio_button.Play();
      }
      public void ToShop() {
            main.SetActive(false);
            collection.SetActive(false);
            shop.SetActive(true);
            stats.SetActive(false);
            quests.SetActive(false);
      audio_button.Play();
      }
      public void ToStats() {
            main.SetActive(false);
            collection.SetActive(false);
            shop.SetActive(false);
            stats.SetActive(true);
            quests.SetActive(false);
            audio_button.Play();
      }

      public void ToQuests() {
            main.SetActive(false);
            collection.SetActive(false);
            shop.SetActive(false);
            stats.SetActive(false);
            quests.SetActive(true);
            audio_button.Play();
      }

      /// <summary>
      /// Buys a random locked ship with gold. Modes 0, 1 and 2 cost 1000, 2000 and 5000, and each
      /// sets percent weights for the four rarity tiers. If nothing is left to unlock, it returns
      /// before charging.
      /// </summary>
      public void RandomSkin(int mode) {
            int u = unowned.Count;

            if (u == 0)
                  return;

            float c = 0, uc = 0, r = 0, s = 0;
            if (mode == 0) {
                  c = 67.5f;
                  uc = 22.5f;
                  r = 7.5f;
                  s = 2.5f;
            }
            if (mode == 1) {
                  c = 0;
                  uc = 67.5f;
                  r = 22.5f;
                  s = 10f;
            }
            if (mode == 2) {
                  c = 0;
                  uc = 0;
                  r = 67.5f;
                  s = 32.5f;
            }

            // Each mode's weights sum to 100, so a tier is always chosen. In mode 0, a roll of 8
            // is above s = 2.5 but within s+r = 10, which gives tier 2.
            float rare = UnityEngine.Random.Range(0.0f, 100.0f);
            int rare_cat = 0;
            if (rare <= s)
                  rare_cat = 3;
            else if (rare <= s+r)
                  rare_cat = 2;
            else if (rare <= s+r+uc)
                  rare_cat = 1;
            else if (rare <= s+r+uc+c)
                  rare_cat = 0;

            int count = unowned_by_rare[rare_cat].Count;

            // If the chosen tier has no locked ships, the search moves down toward tier 0 and then
            // up toward tier 3; because unowned is non-empty, some tier has a ship.
            while (count == 0) {
                  if (rare_cat == 0)
                        break;
                  rare_cat--;
                  count = unowned_by_rare[rare_cat].Count;
            }
            while (count == 0) {
                  if (rare_cat == 3)
                        break;
                  rare_cat++;
                  count = unowned_by_rare[rare_cat].Count;
            }


            int cost = 0;
            if (mode == 0)
                  cost = 1000;
            if (mode == 1)
                  cost = 2000;
            if (mode == 2)
                  cost = 5000;
            // Gold is checked after the tier draw; with too little gold the method returns and
            // nothing changes.
            int g = p.GetGold();
            if (g < cost)
                  return;
            g -= cost;

            p.SetGold(g);

            int num = UnityEngine.Random.Range(0,count);

            // All four lists and p are updated together so they stay consistent.
            int new_ship = unowned_by_rare[rare_cat][num];
            unowned.Remove(new_ship);
            unowned_by_rare[rare_cat].Remove(new_ship);
            owned_by_rare[rare_cat].Add(new_ship);
            owned.Add(new_ship);
            p.SetUnlocked(new_ship);

            // The points shown are 2^tier (1, 2, 4, 8), the same weights UpdateStatsUI applies to
            // owned ships.
            int n_points = 0;
            if (rare_cat == 0)
                  n_points = 1;
            if (rare_cat == 1)
                  n_points = 2;
            if (rare_cat == 2)
                  n_points = 4;
            if (rare_cat == 3)
                  n_points = 8;


            UpdateGoldUI();
            UpdateStatsUI();
            SetupPage();

            reward_art.sprite = GetComponent<ShipManager>().ships[new_ship].sheet[0];
            rarity.sprite = badges[(int)GetComponent<ShipManager>().ships[new_ship].rarity];
            reward_name.text = GetComponent<ShipManager>().ships[new_ship].name;
            reward_points.text = "+" + n_points.ToString();
            reward.SetActive(true);
            GetComponent<PlayerManager>().PlayerSave();

            // audio_shop holds one clip per tier.
            audio_shop[rare_cat].Play();
      }

      /// <summary>
      /// Grants ship s without charging gold and ignores a ship that is already owned. Otherwise it
      /// follows RandomSkin's unlock, reward popup and save.
      /// </summary>
      public void SingleSkin(int s) {
            if (owned.Contains(s))
                  return;
            int rare_cat = (int)GetComponent<ShipManager>().ships[s].rarity;


            unowned.Remove(s);
            unowned_by_rare[rare_cat].Remove(s);
            owned_by_rare[rare_cat].Add(s);
            owned.Add(s);
            p.SetUnlocked(s);

            int n_points = 0;
            if (rare_cat == 0)
                  n_points = 1;
            if (rare_cat == 1)
                  n_points = 2;
            if (rare_cat == 2)
                  n_points = 4;
            if (rare_cat == 3)
                  n_points = 8;


            UpdateGoldUI();
            UpdateStatsUI();
            SetupPage();

            reward_art.sprite = GetComponent<ShipManager>().ships[s].sheet[0];
            rarity.sprite = badges[(int)GetComponent<ShipManager>().ships[s].rarity];
            reward_name.text = GetComponent<ShipManager>().ships[s].name;
            reward_points.text = "+" + n_points.ToString();
            reward.SetActive(true);
            GetComponent<PlayerManager>().PlayerSave();

            audio_shop[rare_cat].Play();
      }

      public void CloseReward() {
            reward.SetActive(false);
            audio_button.Play();
      }

      /// <summary>
      /// Saves the player and quests before the scene change, then starts the slide-out that Update
      /// runs while cover is shown.
      /// </summary>
      public void LoadLevel(){
            GetComponent<PlayerManager>().PlayerSave();
            GetComponent<QuestManager>().QuestSave();
            audio_play.Play();
            audio_theme.Stop();
            playanim = true;
            cover.SetActive(true);
      }

      public void UpdateGoldUI() {
            foreach (Text gt in gold_text)
                  gt.text = p.GetGold().ToString();
      }

      /// <summary>
      /// Rank points come from integer division of the stats (GetDTotal/10000, GetDMost/200,
      /// GetGTotal/5000, GetGMost/100) plus 1, 2, 4 or 8 per owned ship by tier. For example, stats
      /// of 25000, 450, 12000 and 350 give 2+2+2+3 = 9, and five tier-0, two tier-1 and one tier-2
      /// ship add 13, for 22 points.
      /// </summary>
      public void UpdateStatsUI() {
            scores[0].text = p.GetDTotal().ToString();
            scores[1].text = p.GetDMost().ToString();
            scores[2].text = p.GetGTotal().ToString();
            scores[3].text = p.GetGMost().ToString();
            scores[4].text = owned.Count.ToString() + "/" + (owned.Count + unowned.Count).ToString();
            scores[5].text = p.GetQDone().ToString();

            int d_total = p.GetDTotal()/10000;
            int d_most = p.GetDMost()/200;
            int g_total = p.GetGTotal()/5000;
            int g_most = p.GetGMost()/100;

            int c_rares = 0;
            c_rares += owned_by_rare[0].Count;
            c_rares += owned_by_rare[1].Count*2;
            c_rares += owned_by_rare[2].Count*4;
            c_rares += owned_by_rare[3].Count*8;

            rank_scores[0].text = "+" + d_total.ToString();
            rank_scores[1].text = "+" + d_most.ToString();
            rank_scores[2].text = "+" + g_total.ToString();
            rank_scores[3].text = "+" + g_most.ToString();
            rank_scores[4].text = "+" + c_rares.ToString();
            rank_scores[5].text = "+" + p.GetScore().ToString();

            int score = d_total + d_most + g_total + g_most + c_rares;

            GetComponent<PlayerManager>().PlayerSave();
            // The displayed total adds p's stored score, but the title uses only the computed
            // points: 22 points give tier 22/20 = 1.
            this.score.text = (p.GetScore() + score).ToString();

            int tier = score/20;
            if (tier > 14)
                  tier = 14;
            this.rank.text = ranks[tier];
      }

      /// <summary>
      /// Refreshes the three quest slots. A slot with id -1 is finished and on a 12-hour cooldown
      /// from its completed time; when the cooldown ends, a new quest is drawn into the slot and
      /// saved.
      /// </summary>
      public void UpdateQuestUI() {
            Quest [] quests = GetComponent<QuestManager>().GetQuests();
            for (int i = 0; i < 3; i++) {
                  int quest_id = quests[i].id;
                  string text = "error wtf?";
                  if (quest_id == -1) {
                        TimeSpan timer = quests[i].completed.AddHours(12).Subtract(DateTime.Now);
                        if(timer.TotalSeconds <= 0)
                  {
                              GetComponent<QuestManager>().AddQuest(i);
                        GetComponent<QuestManager>().QuestSave();
                  }
                        // Shows the remaining cooldown as hours:minutes:seconds, with no zero
                        // padding.
                        text = string.Format("{0}:{1}:{2}", timer.Hours, timer.Minutes, timer.Seconds);

                  }
                  if (quest_id != -1) {
                  text = quests[i].current_count.ToString() + " / " + quests[i].total_count.ToString();
                  // Progress beyond the goal is shown as total / total.
                  if (quests[i].current_count > quests[i].total_count)
                              text = quests[i].total_count.ToString() + " / " + quests[i].total_count.ToString();
                  }
                  prog[i].text = text;

                  text = "error wtf?";
                  // Maps quest ids 0..15 to descriptions; -1 is shown as complete.
                  switch (quest_id) {
                  case -1:
                        text = "Quest Complete";
                        break;
                  case 0:
                        text = "Collect Coins";
                        break;
                  case 1:
                        text = "Tap Birds";
                        break;
                  case 2:
                        text = "Smash Icebergs";
                        break;
                  case 3:
                        text = "Tap Treasure Islands";
                        break;
                  case 4:
                        text = "Pass Zappers without getting hit";
                        break;
                  case 5:
                        text = "Pass Driftwood without getting hit";
                        break;
                  case 6:
                        text = "Tap Treasure Tentacle";
                        break;
                  case 7:
                        text = "Tap Grabber Tentacle";
                        break;
                  case 8:
                        text = "Slide on Ice Sheets";
                        break;
                  case 9:
                        text = "Speed between Buoys";
                        break;
                  case 10:
                        text = "Smash Earth Pillars";
                        break;
                  case 11:
                        text = "Dodge Fireballs";
                        break;
                  case 12:
                        text = "Dodge Iceblasts";
                        break;
                  case 13:
                        text = "Collect full Coin Patterns";
                        break;
                  case 14:
                        text = "Travel distance";
                        break;
                  case 15:
                        text = "Reach distance";
                        break;
                  }
                  desc[i].text = text;

                  if(quest_id == -1)
                        rewr[i].GetComponentInChildren<Text>().text = string.Empty;
                  else
                        rewr[i].GetComponentInChildren<Text>().text = quests[i].reward.ToString();

                  // A quest that is complete but still holds its id shows the claim button with
                  // its rank points (diff) and gold reward, and hides the refresh button.
                  if (quests[i].complete && quests[i].id != -1) {
                        complete_button[i].SetActive(true);
                        complete_rank[i].text = "+" + quests[i].diff.ToString();
                        complete_gold[i].text = quests[i].reward.ToString();
                  }
                  else {
                        complete_button[i].SetActive(false);
                  }

                  if (quests[i].complete && quests[i].id != -1)
                        refresh_button[i].gameObject.SetActive(false);
                  else
                        refresh_button[i].gameObject.SetActive(true);
                  // An active quest uses refresh icon 0; a slot on cooldown uses icon 1 and shows
                  // the completed marker.
                  if(quests[i].id != -1)
                  {
                        refresh_button[i].sprite = refresh_icon[0];
                        completed_button[i].SetActive(false);
                  }
                  else
                  {
                        refresh_button[i].sprite = refresh_icon[1];
                        completed_button[i].SetActive(true);
                  }
            }
      }

      /// <summary>
      /// Adds g to the stored gold (a negative g subtracts), then redraws and saves.
      /// </summary>
      public void AddGold(int g) {
            g += p.GetGold();
            p.SetGold(g);
            UpdateGoldUI();
            GetComponent<PlayerManager>().PlayerSave();
      }

      public void OpenResetPanel() {
            reset_panel.SetActive(true);
            audio_button.Play();
      }
      public void CloseResetPanel() {
            reset_panel.SetActive(false);
            audio_button.Play();
      }

      public void OpenRarityPanel() {
            rarity_panel.SetActive(true);
            audio_button.Play();
      }
      public void CloseRarityPanel() {
            rarity_panel.SetActive(false);
            audio_button.Play();
      }


      public void OpenPromoPanel() {
            promo.SetActive(true);
            audio_button.Play();
      }
      public void ClosePromoPanel() {
            promo.SetActive(false);
            audio_button.Play();
      }
      /// <summary>
      /// Trailing newlines are trimmed first. Each fixed code grants one specific ship through
      /// SingleSkin only when p.Redeem accepts it, and then the panel closes.
      /// </summary>
      public void EnterPromo() {
            string promotext = promo_text.text;
            promotext = promotext.TrimEnd('\n');
            Debug.Log(promotext);
            if (promotext == "22vortex22" && p.Redeem(promotext)) {
                  SingleSkin(44);
                  ClosePromoPanel();
                  return;
            }
            if (promotext == "workplace" && p.Redeem(promotext)) {
                  SingleSkin(42);
                  ClosePromoPanel();
                  return;
            }
            if (promotext == "spook" && p.Redeem(promotext)) {
                  SingleSkin(56);
                  ClosePromoPanel();
                  return;
            }
            if (promotext == "loonsrcool") {
                  Debug.Log("loons");
                  if (p.Redeem(promotext)) {
                        SingleSkin(58);
                        ClosePromoPanel();
                        return;
                  }
            }
            if (promotext == "numderdumder" && p.Redeem(promotext)) {
                  SingleSkin(6);
                  ClosePromoPanel();
                  return;
            }
            Debug.Log("test");
            if (promotext == "jordandrifts") {
                  Debug.Log("etst");
                  if (p.Redeem(promotext)) {
                        SingleSkin(79);
                        ClosePromoPanel();
                        return;
                  }
            }
            // A code that matches nothing or is refused clears the field and focuses it again.
            promo_field.Select();
            promo_field.text = string.Empty;
      }

      /// <summary>
      /// Replaces p with a fresh player from PlayerManager and rebuilds all the ownership lists,
      /// the per-rarity ones included, from it. The volume controllers are set up again after the
      /// reset.
      /// </summary>
      public void Reset() {
            p = GetComponent<PlayerManager>().Reset();
            unowned.Clear();
            owned.Clear();
            // The per-rarity buckets are cleared as well, so the rebuild starts from empty lists.
            for (int i = 0; i < 4; i++) {
                  unowned_by_rare[i].Clear();
                  owned_by_rare[i].Clear();
            }
            for (int i = 0; i < GetComponent<ShipManager>().ships.Length; i++)
            {
                  if (p.GetUnlocked(i)) {
                        owned.Add(i);
                        owned_by_rare[(int)GetComponent<ShipManager>().ships[i].rarity].Add(i);
                  } else {
                        unowned.Add(i);
                        unowned_by_rare[(int)GetComponent<ShipManager>().ships[i].rarity].Add(i);
                  }
            }
            UpdateGoldUI();
            UpdateStatsUI();
            SetupPage();
            music.Setup();
            sounds.Setup();
            CloseResetPanel();
      }

      /// <summary>
      /// Replaces quest slot to_change with a new quest, redraws the quests and saves them.
      /// </summary>
      public void NewQuest(int to_change) {
            GetComponent<QuestManager>().AddQuest(to_change);
            UpdateQuestUI();
            GetComponent<QuestManager>().QuestSave();
      }

      /// <summary>
      /// Adds s to p's stored score. UpdateStatsUI shows it in rank_scores[5] and in the total, but
      /// it does not raise the rank title.
      /// </summary>
      public void IncreaseScore(int s) {
            s += p.GetScore();
            p.SetScore(s);
            GetComponent<PlayerManager>().PlayerSave();
            UpdateStatsUI();
      }
}
