using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

/// <summary>
/// Runs one level. Each frame it moves the water, the enemy fleet and the progress bar, and spawns
/// islands. It stops while paused: once running is false, through Pause, Win or Lose, or while
/// the tutorial holds it.
/// </summary>
public class GameManager : MonoBehaviour
{

    //*****GameObjects and UI elements*****//


    public GameObject water1;
    public GameObject water2;
    public GameObject ship_prog;
    public GameObject spook_prog;
    public GameObject end;
    public GameObject fleet;

    public GameObject island_loot_prefab;
    public GameObject island_bomb_prefab;

    public Text dist_meter;
    public Text coin_meter;

    public GameObject pause_menu;

    public GameObject win_menu;
    public Text win_stats_loot;
    public Text win_stats_distance;

    public GameObject lose_menu;
    public Text lose_stats_loot;
    public Text lose_stats_distance;
    public Text lose_stats_tip;

    public GameObject tutorial_overlay;
    public GameObject[] powerup_icons; //One icon per Powerup.powerup_type
    public Biome[] biomes;
    public GameObject checkpoint;

    public Sprite[] ships;
    public Image ship;

    //*****Controls*****//

    public bool running = true; //Level end?
    private bool canswipe = true; //Not enough momentum to decel?
    private bool decel = true; //Are we decelerating upon 'no input'?
    public float speed = 1f; //How fast we're moving
    private float speedlimit = 30f; //Max Speed
    private float speedbase = 1f; //The friction
    public float stun_timer; //Time until we regain momentum
    private float DistTravelled; //Distance Traveled
    private float levelsize; //Total Distance to travel
    private float tax = 0.9f; //The Penalty
    private float DistRun; //Distance of the whole run, over every stretch
    private float speed_add; //Added by encounters, on top of speed
    private float speed_multi = 1f; //Multiplies the speed
    private int ice_sheets; //Ice sheets we're on
    private bool frozen; //Sliding on ice?
    private bool flipped; //Swipes flipped?
    private int biome; //Current biome in biomes

    public bool paused; //Paused by the tutorial?
    public bool started; //False while the tutorial waits
    public float start_timer; //Time until the tutorial lets go
    public string tip; //Hint from the last encounter, shown on losing
    public List<Powerup.powerup_type> active_powerups;

    //*****Encounters*****//

    //Towns/Fleet
    private float spookspeed = 10; //The speed of the enemy fleet
    private float spookdelay = 3; //Time for player's initial lead
    private float spookdelaytimer; //Timer for said lead
    private float spookdistance; //We're 'hidden' from town/fleet

    //Islands
    private bool islands = true; //Do we have islands?
    private float islands_sep = 5; //Time between spawns
    private float islands_dist_counter; //Time counter
    private float islands_chance; //Chance to spawn at that interval
    public int islands_loot; //How many coins are at island loot
    private float islands_bomb_chance; //Chance to spawn bomb version

    //*****Loot*****//

    public int myloot;
    public int safeloot;

    private void Start()
    {

        //Generates the Level parameters based on which level you're on.

        int level = PlayerPrefs.GetInt("level");

        // Level 2 gives a fleet speed of 10 + 10 = 20, a level size of 500 + 500 = 1000, and 15
        // coins per loot island.
        spookspeed += 5 * level;
        levelsize = 500 + 250 * level;
        islands_loot = 5 * (level + 1);

        if (level == 10)
        {
            islands_loot = 100;
        }


        // On level 0 every roll spawns a loot island, once every 20 units, and there are never
        // bombs.
        if (level == 0)
        {
            islands_sep = 20;
            islands_chance = 1;
            islands_bomb_chance = 0;
        }        
        else if (level >= 1 && level < 5)
        {
            islands_sep = 10;
            islands_chance = .5f;
            islands_bomb_chance = .15f;
        }
        else if (level > -5 && level <= 10)
        {
            islands_sep = 5;
            islands_chance = .25f;
            islands_bomb_chance = .2f;
        }

        //UPGRADES?!!?!?!?!

        speedlimit *= (1f + PlayerPrefs.GetInt("upgrade0") * .1f);
        tax -= PlayerPrefs.GetInt("upgrade1") * .05f;
        spookspeed *= (1f - PlayerPrefs.GetInt("upgrade2") * .1f);

        GetComponent<QuestManager>().QuestLoad();
        GetComponent<PlayerManager>().PlayerLoad();
        Player p = GetComponent<PlayerManager>().GetPlayer();

        // The ships array holds the equipped ship's sheet. Index 0 is idle and 1 is
        // accelerating. -1 and -2 are the favourite and random shuffles.
        int e = p.GetEquipped();
        if (e == -1)
        {
            e = p.RandomFav();
        }
        else if (e == -2)
        {
            e = p.RandomOwned();
        }
        ships = GetComponent<ShipManager>().ships[e].sheet;
        ship.sprite = ships[0];

        GetBiome().Setup();

        //End Upgrades!


    }


    //The level running!
    private void Update()
    {

        //The tutorial holds the run until start_timer runs out.

        if (!started)
        {
            start_timer -= Time.deltaTime;
            if (start_timer <= 0)
            {
                tutorial_overlay.SetActive(false);
                paused = false;
                started = true;
            }
        }

        //Paused? Go Back!

        if (GetPaused())
        {
            return;
        }

        UpdateUI(); //Updates the coin/distance texts.

        Stun(); //Checks if we should have momentum.
        ChangeSpeed(); //Changes our speed based on input, momentum, decel.

        MoveWater(); //Moves the water texture with us.
        MoveSpook(); //Moves the enemy ships if they're catching up.
        MoveFleet(); //Moves the warning on the left.

        // Distance is added before the catch-up check. At the start both are 0, so checking first
        // would end the run at once.
        DistTravelled += GetSpeed() * Time.deltaTime; //Adds to this stretch's distance
        DistRun += GetSpeed() * Time.deltaTime;

        if (spookdistance >= DistTravelled)
        {
            Lose();
        }

        MoveProgBar(); //Moves our player on the Level meter/progress bar.

        //Checks if we've reached the end of the level

        if (DistTravelled >= levelsize)
        {
            Checkpoint();
        }
            

        //If islands are allowed..

        if (islands)
        {
            Islands();
        }

    }

    /// <summary>
    /// The fleet waits spookdelay seconds, then gains spookspeed units per second. Its bar icon
    /// moves only once it has left its negative start. On the bar, 1000 UI units span the whole
    /// level, so levelsize 500 moves the icon 2 units per unit of distance.
    /// </summary>
    public void MoveSpook()
    {
        //Checks to see if the enemies should be moving forward yet.
        //Then moves them on the progress bar once they're on it.

        if (spookdelaytimer >= spookdelay)
        {
            spookdistance += spookspeed * Time.deltaTime;

            if (spookdistance >= 0)
            {
                Vector3 spookpos = spook_prog.GetComponent<RectTransform>().localPosition;
                spookpos.y += Time.deltaTime * (spookspeed * (1000f / levelsize));
                spook_prog.GetComponent<RectTransform>().localPosition = spookpos;
            }
        }
        else
        {
            spookdelaytimer += Time.deltaTime;
        }
    }

    public void UpdateUI()
    {
        dist_meter.text = ((int)DistTravelled).ToString(); //Need cast to remove decimals
        coin_meter.text = myloot.ToString();
    }


    /// <summary>
    /// The warning slides in over the last 20 units of lead. A lead of 20 puts it at y = -100, a
    /// lead of 5 at 50 and a lead of 0 at 100.
    /// </summary>
    public void MoveFleet()
    {
        Vector3 fleetpos = fleet.GetComponent<RectTransform>().anchoredPosition;

        if (DistTravelled - spookdistance <= 20)
        {
            fleetpos.y = 100 - (DistTravelled - spookdistance) * 10;
        }
        else
        {
            fleetpos.y = -100f;
        }


        fleet.GetComponent<RectTransform>().anchoredPosition = fleetpos;

        
    }


    /// <summary>
    /// Two water tiles scroll down 150 UI units per second for each unit of speed. A tile that
    /// drops 3 screen heights below the screen jumps up by twice the gap to the other tile. With y
    /// values of -10 and 0 it moves up 20 to reach 10, so the tiles leapfrog.
    /// </summary>
    public void MoveWater()
    {
        //Moves the waves infinitely.

        Vector3 wavepos;
        float wavespeed = Time.deltaTime * GetSpeed() * 150;

        wavepos = water1.GetComponent<RectTransform>().anchoredPosition;
        wavepos.y -= wavespeed;
        water1.GetComponent<RectTransform>().anchoredPosition = wavepos;


        wavepos = water2.GetComponent<RectTransform>().anchoredPosition;
        wavepos.y -= wavespeed;
        water2.GetComponent<RectTransform>().anchoredPosition = wavepos;

        if (Camera.main.WorldToScreenPoint(water1.transform.position).y < - 3 *Screen.height)
        {
            water1.transform.Translate(Vector3.up * (water2.transform.position.y - water1.transform.position.y) * 2f);

        }
        if (Camera.main.WorldToScreenPoint(water2.transform.position).y < -3 * Screen.height)
        {
            water2.transform.Translate(Vector3.up * (water1.transform.position.y - water2.transform.position.y) * 2f);

        }

    }


    public void MoveProgBar()
    {
        //Moves the Player on the Level Progress Bar.

        Vector3 shippos = ship_prog.GetComponent<RectTransform>().localPosition;

        shippos.y += Time.deltaTime * GetSpeed() * (1000f/levelsize);
        ship_prog.GetComponent<RectTransform>().localPosition = shippos;
    }



    /// <summary>
    /// stun_timer counts down to 0 and never goes below it. While it is above 0, swipes that speed
    /// up are ignored, but swipes that slow down still work.
    /// </summary>
    public void Stun()
    {
        //If we're not stunned, we can accelerate, otherwise we can't.

        stun_timer -= Time.deltaTime;
        if (stun_timer < 0)
        {
            stun_timer = 0;
        }

        if (stun_timer > 0)
        {
            canswipe = false;
        }
        else
        {
            canswipe = true;
        }
    }


    /// <summary>
    /// Only a single touch counts. Swipe deltas are in pixels and go straight into speed. Speed is
    /// capped at speedlimit going up and held at speedbase or above going down. On ice neither
    /// swipes nor decel change it, and flipped swipes act the other way.
    /// </summary>
    public void ChangeSpeed()
    {
        //Checks for input, then checks for up or down swipe, and moves accordingly.

        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            //Accelerate if going down, check for stun but let swipes cancel decel

            float swipe = flipped ? -touch.deltaPosition.y : touch.deltaPosition.y;

            if (touch.phase == TouchPhase.Moved && !frozen)
            {
                if (swipe < 0 && canswipe)
                {
                    speed += -swipe;
                    if (speed > speedlimit)
                    {
                        speed = speedlimit;
                    }

                    // decel is off only for this frame. It is set back to true at the end, so any
                    // frame without a swipe eases speed toward speedbase.
                    decel = false;

                    ship.sprite = ships[1];

                }
                else if (swipe > 0)
                {
                    speed -= swipe;
                    if (speed < speedbase)
                    {
                        speed = speedbase;
                    }

                    decel = false;
                }
            } 

            else if (touch.phase == TouchPhase.Ended)
            {
                ship.sprite = ships[0];
            }
        }

        //If we're not touching anything, slow down to the base speed.

        if (decel && !frozen)
        {
            // Each frame keeps 90% of the gap: from 30, the next frame is 1 + 29 * 0.9 = 27.1.
            speed = Mathf.Lerp(speed, speedbase, .1f);
        }


        decel = true;


    }

    /// <summary>
    /// Distance builds up in a counter. Every islands_sep units there is one spawn roll, and the
    /// counter resets whether or not an island spawned. No island spawns in the last 15 units.
    /// Each interval the biome also rolls an encounter.
    /// </summary>
    public void Islands()
    {
        //Checks to see how much distance we've traveled between island spawning calls.
        islands_dist_counter += GetSpeed() * Time.deltaTime;

        //Won't spawn islands before the end, giving some buffer about the end
        if (islands_dist_counter >= islands_sep && DistTravelled <= levelsize - 15)
            {
                GetBiome().Encounter();

                //Random Check

                if (Random.Range(0f, 1f) < islands_chance)
                {
                    //Creates the vector3 that determines spawn location
                    Vector3 spawnpos = new Vector3(Screen.width / 2, Screen.height + Screen.height * .3f, 0);
                    // The integer Range excludes its max, so left or right is 50/50. The island
                    // appears 1.3 screen heights up, one third of the screen width from the
                    // centre.
                    if (Random.Range(0, 2) == 0)
                    {
                        spawnpos.x += Screen.width / 3;
                    }
                    else
                    {
                        spawnpos.x -= Screen.width / 3;
                    }

                //Converstion to world point & other random checks

                spawnpos = Camera.main.ScreenToWorldPoint(spawnpos);
                // ScreenToWorldPoint keeps the camera depth, so z is zeroed to place the island on
                // the scene plane.
                spawnpos.z = 0;
                
                GameObject spawned = null;
                if (Random.Range(0f, 1f) < islands_bomb_chance)
                {
                    spawned = Instantiate(island_bomb_prefab, spawnpos, Quaternion.identity, GameObject.Find("Canvas").transform);
                }
                else
                {
                    spawned = Instantiate(island_loot_prefab, spawnpos, Quaternion.identity, GameObject.Find("Canvas").transform);
                }

                // Canvas children draw in sibling order. Index 2 puts the island under the UI that
                // comes after it.
                spawned.transform.SetSiblingIndex(2);
                }

                //And since we're technically here, reset.
            
                islands_dist_counter = 0;

            }
        
    }
    

    public void Loot(int lootnum)
    {
        myloot += lootnum;
    }

    //*****Playme Buttone Things*****//

    public void Pause()
    {
        pause_menu.SetActive(true);
        running = false;
    }

    public void UnPause()
    {
        pause_menu.SetActive(false);
        running = true;
    }

    /// <summary>
    /// Banks the current loot as safeloot and starts the next stretch from 0. It sends both bar
    /// icons to -500, the bottom of the 1000-unit bar, and gives the fleet a fresh 3-second lead
    /// from -20. Then the next biome is set up and the checkpoint marker comes by.
    /// </summary>
    public void Checkpoint()
    {
        safeloot = myloot;
        Vector3 shippos = ship_prog.GetComponent<RectTransform>().localPosition;
        shippos.y = -500;
        ship_prog.GetComponent<RectTransform>().localPosition = shippos;
        spook_prog.GetComponent<RectTransform>().localPosition = shippos;

        spookdelay = 3;
        spookdelaytimer = 0;
        spookdistance = -20;
        DistTravelled = 0;

        biome = (biome + 1) % biomes.Length;
        GetBiome().Setup();
        GetBiome().Spawn(checkpoint, 1);

    }

    public void Win()
    {

        running = false; 

        // Clamped to levelsize so the distance shown is exactly the level length, not an
        // overshoot.
        DistTravelled = levelsize;
        dist_meter.text = ((int)DistTravelled).ToString();
        running = false;
        win_menu.SetActive(true);

        win_stats_distance.text = ((int)DistTravelled).ToString();
        win_stats_loot.text = myloot.ToString();

        SaveRun(false);
    }

    /// <summary>
    /// The player keeps the loot banked at the last checkpoint and the part of the rest not taxed.
    /// With loot 47, none banked, and tax 0.9 that is 47 - (int)42.3 = 5, so the cast rounds the
    /// kept share up.
    /// </summary>
    public void Lose()
    {
        running = false;
        myloot = myloot - (int)(Mathf.Max(myloot - safeloot, 0) * tax);

        lose_menu.SetActive(true);
        lose_stats_distance.text = ((int)DistTravelled).ToString();
        lose_stats_loot.text = myloot.ToString();
        lose_stats_tip.text = tip;

        SaveRun(true);



        Vector3 fleetpos = fleet.GetComponent<RectTransform>().anchoredPosition;
        // 99 keeps the warning almost fully in view on the lose screen.
        fleetpos.y = 99;
        fleet.GetComponent<RectTransform>().anchoredPosition = fleetpos;

    }

    /// <summary>
    /// Adds the run's gold, stats and distance quests to the saves that the menu reads. Losing
    /// also breaks an unfinished streak.
    /// </summary>
    private void SaveRun(bool lost)
    {
        Player p = GetComponent<PlayerManager>().GetPlayer();
        QuestManager q = GetComponent<QuestManager>();
        int dist = (int)DistRun;

        p.SetGold(p.GetGold() + myloot);
        p.AddDTotal(dist);
        if (dist > p.GetDMost())
        {
            p.SetDMost(dist);
        }
        p.AddGTotal(myloot);
        if (myloot > p.GetGMost())
        {
            p.SetGMost(myloot);
        }

        q.QuestProgress(14, dist);
        q.QuestProgress(15, dist);
        if (lost)
        {
            q.QuestOnLose();
        }

        GetComponent<PlayerManager>().PlayerSave();
        q.QuestSave();
    }

    //*****Encounter Calls*****//

    public bool GetPaused()
    {
        return !running || paused;
    }

    public float GetSpeed()
    {
        return (speed + speed_add) * speed_multi;
    }

    public void SetSpeed(float s)
    {
        speed = s;
    }

    public void ChangeSpeed(float d)
    {
        speed += d;
    }

    public void ChangeSpeedAdd(float a)
    {
        speed_add += a;
    }

    public void ChangeSpeedMulti(float m)
    {
        speed_multi += m;
    }

    public void AddStun(float t)
    {
        stun_timer += t;
    }

    public void Hit()
    {
        Handheld.Vibrate();
    }

    /// <summary>
    /// Double coin doubles every amount, losses included.
    /// </summary>
    public void AddGold(int n)
    {
        if (active_powerups.Contains(Powerup.powerup_type.double_coin))
        {
            n *= 2;
        }
        Loot(n);
    }

    public void AddPower(Powerup.powerup_type type)
    {
        active_powerups.Add(type);
        powerup_icons[(int)type].SetActive(true);
    }

    public void RemovePower(Powerup.powerup_type type)
    {
        active_powerups.Remove(type);
        powerup_icons[(int)type].SetActive(false);
    }

    public void AddIceSheet(int n)
    {
        ice_sheets += n;
    }

    /// <summary>
    /// Unfreezing waits until the ship has left every ice sheet.
    /// </summary>
    public void SetFrozen(bool f)
    {
        if (f || ice_sheets <= 0)
        {
            frozen = f;
        }
    }

    public void SetFlippedSwiping(bool f)
    {
        flipped = f;
    }

    public Biome GetBiome()
    {
        return biomes[biome];
    }

    public Transform GetCanvas()
    {
        return GameObject.Find("Canvas").transform;
    }

    public void Reload()
    {
        SceneManager.LoadScene("Level");
    }

    public void Quit()
    {
        SceneManager.LoadScene("MainMenu");
    }



}
