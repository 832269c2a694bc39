/*
 * Keeps three quest slots for the player, saving and loading them as a binary-serialized array in
 * the app's persistent data folder. QuestLoad either restores that array or, on first run, fills
 * three new slots with AddQuest and writes them out at once. During play, QuestProgress adds to or
 * sets the count of the slot whose id matches, and QuestOnLose wipes unfinished one-run distance
 * progress. CompleteQuest pays out through MenuManager and PlayerManager components on the same
 * GameObject, frees the slot by setting its id to -1, and saves both player and quests. All loops
 * here walk exactly three slots, so the array must hold at least three entries.
 */
using UnityEngine;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class QuestManager : MonoBehaviour {
    public AudioSource audio_quest;
    /// <summary>
    /// The active quest slots; QuestLoad replaces the whole array and QuestSave serializes it as
    /// one object.
    /// </summary>
    public Quest[] quests;
    
    public void Start(){
    }

    public Quest[] GetQuests(){
        return quests;
    }

    public Quest GetQuest(int i){
        // The index is a slot number from 0 to 2, not a quest id.
        return quests[i];
    }

    public void QuestSave(){
        // File.Create truncates any earlier quests1.dat, so after a successful call the file holds
        // only the current slots.
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/quests1.dat");
        bf.Serialize(file, quests);
        file.Close();
    }

    public void QuestLoad(){
        if (File.Exists(Application.persistentDataPath + "/quests1.dat")){
            BinaryFormatter bf = new BinaryFormatter();
            // A type the binder rejects aborts the load with SerializationException, and nothing
            // here catches it, so it propagates out of QuestLoad.
            bf.Binder = new QuestBinder();
            using (FileStream file = File.Open(Application.persistentDataPath + "/quests1.dat", FileMode.Open)){
                quests = (Quest[]) bf.Deserialize(file);
            }
        }else{
            // The slots must exist before AddQuest runs, because it reads the id of every slot
            // while picking a new one.
            quests = new Quest[3];

            for(int i = 0; i < 3; i++){
                quests[i] = new Quest();
            }

            for (int i = 0; i < 3; i++) {
                AddQuest(i);
            }

            // The fresh quests are written at once so the next call to QuestLoad takes the file
            // branch.
            QuestSave();
        }
    }

    //0 - coins, 1 - birds, 2 - icebergs, 3 - islands, 4 - zappers, 5 - driftwood, 6 - treasure tentacles, 7 - grabber tentacles, 8 - ice sheets, 9 - buoys, 10 - earth pillars, 11 - fireballs, 12 - iceblasts, 13 - coin patterns, 14 - distance, 15 - distance in one run
    public void QuestProgress(int id, int count){
        // Only the first slot whose id matches is updated before the method returns. Completed
        // slots carry id -1, so they never match.
        for (int i = 0; i < 3; i++){
            if (quests[i].id == id){
                // Id 15 tracks a single run, so the incoming count replaces progress instead of
                // adding to it and is clamped to the target. For example, with a total of 1250, a
                // count of 1400 stores 1250 and marks the quest complete.
                if (id == 15 && !quests[i].complete){
                    quests[i].current_count = count;
                    if (quests[i].current_count >= quests[i].total_count){
                        quests[i].current_count = quests[i].total_count;
                        quests[i].complete = true;
                    }
                }else{
                    // Every other id accumulates without clamping. For example, 90 coins plus 15
                    // gives 105, which completes a target of 100 and leaves current_count above
                    // total_count.
                    quests[i].current_count += count;
                    if (quests[i].current_count >= quests[i].total_count){
                        quests[i].complete = true;
                    }
                }
                return;
            }
        }
    }

    public void QuestOnLose(){
        for (int i = 0; i < 3; i++){
            // After a lost run, an unfinished one-run distance quest restarts from zero; one that
            // already reached its target is left alone.
            if (quests[i].id == 15 && quests[i].current_count < quests[i].total_count){
                quests[i].current_count = 0;
            }
        }
    }

    public void AddQuest(int q){
        int id = 0;
        // Unity's integer Random.Range excludes its maximum, so diff is 0, 1 or 2 and the id below
        // is 0 to 15.
        int diff = UnityEngine.Random.Range(0, 3);

        bool t = true;

        // Rerolls until the id matches none of the three slots, including slot q's own current id.
        // As a result, no id is held twice, and a replaced quest gets a different one. At most
        // three of the sixteen ids are excluded, so a free id exists.
        while(t){
            t = false;
            id = UnityEngine.Random.Range(0,16);

            for (int i = 0; i < 3; i++){
                if (id == quests[i].id){
                    t = true;
                }
            }
        }

        quests[q].id = id;
        quests[q].current_count = 0;

        int count = 0;
        int reward = 0;

        // Each id maps diff 0, 1 or 2 to a target count and a coin reward, and in every case a
        // higher tier asks for more and pays more. Ids 14 and 15 count distance, hence their large
        // targets.
        switch (id){
            case 0:
                if (diff == 0){
                    count = 25;
                    reward = 500;
                }
                if (diff == 1){
                    count = 50;
                    reward = 750;
                }
                if (diff == 2){
                    count = 100;
                    reward = 1000;
                }
                break;
            case 1:
                if (diff == 0){
                    count = 3;
                    reward = 750;
                }
                if (diff == 1){
                    count = 5;
                    reward = 1000;
                }
                if (diff == 2){
                    count = 10;
                    reward = 1250;
                }
                break;
            case 2:
                if (diff == 0){
                    count = 10;
                    reward = 750;
                }
                if (diff == 1){
                    count = 20;
                    reward = 1000;
                }
                if (diff == 2){
                    count = 30;
                    reward = 1250;
                }
                break;
            case 3:
                if (diff == 0){
                    count = 10;
                    reward = 750;
                }
                if (diff == 1){
                    count = 15;
                    reward = 1000;
                }
                if (diff == 2){
                    count = 20;
                    reward = 1250;
                }
                break;
            case 4:
                if (diff == 0){
                    count = 5;
                    reward = 750;
                }
                if (diff == 1){
                    count = 10;
                    reward = 1500;
                }
                if (diff == 2){
                    count = 15;
                    reward = 2250;
                }
                break;
            case 5:
                if (diff == 0){
                    count = 5;
                    reward = 750;
                }
                if (diff == 1){
                    count = 10;
                    reward = 1000;
                }
                if (diff == 2){
                    count = 15;
                    reward = 1250;
                }
                break;
            case 6:
                if (diff == 0){
                    count = 5;
                    reward = 750;
                }
                if (diff == 1){
                    count = 10;
                    reward = 1000;
                }
                if (diff == 2){
                    count = 15;
                    reward = 1250;
                }
                break;
            case 7:
                if (diff == 0){
                    count = 5;
                    reward = 500;
                }
                if (diff == 1){
                    count = 10;
                    reward = 750;
                }
                if (diff == 2){
                    count = 15;
                    reward = 1000;
                }
                break;
            case 8:
                if (diff == 0){
                    count = 5;
                    reward = 500;
                }
                if (diff == 1){
                    count = 10;
                    reward = 750;
                }
                if (diff == 2){
                    count = 15;
                    reward = 1000;
                }
                break;
            case 9:
                if (diff == 0){
                    count = 10;
                    reward = 750;
                }
                if (diff == 1){
                    count = 15;
                    reward = 1000;
                }
                if (diff == 2){
                    count = 20;
                    reward = 1250;
                }
                break;
            case 10:
                if (diff == 0){
                    count = 5;
                    reward = 750;
                }
                if (diff == 1){
                    count = 10;
                    reward = 1000;
                }
                if (diff == 2){
                    count = 15;
                    reward = 1250;
                }
                break;
            case 11:
                if (diff == 0){
                    count = 10;
                    reward = 1000;
                }
                if (diff == 1){
                    count = 15;
                    reward = 1250;
                }
                if (diff == 2){
                    count = 20;
                    reward = 1500;
                }
                break;
            case 12:
                if (diff == 0){
                    count = 10;
                    reward = 1000;
                }
                if (diff == 1){
                    count = 15;
                    reward = 1250;
                }
                if (diff == 2){
                    count = 20;
                    reward = 1500;
                }
                break;
            case 13:
                if (diff == 0){
                    count = 10;
                    reward = 750;
                }
                if (diff == 1){
                    count = 15;
                    reward = 1000;
                }
                if (diff == 2){
                    count = 20;
                    reward = 1250;
                }
                break;
            case 14:
                if (diff == 0){
                    count = 1250;
                    reward = 750;
                }
                if (diff == 1){
                    count = 2500;
                    reward = 1000;
                }
                if (diff == 2){
                    count = 5000;
                    reward = 1250;
                }
                break;
            case 15:
                if (diff == 0){
                    count = 1000;
                    reward = 1000;
                }
                if (diff == 1){
                    count = 1250;
                    reward = 1250;
                }
                if (diff == 2){
                    count = 1500;
                    reward = 1500;
                }
                break;  
        }

        quests[q].reward = reward;
        quests[q].total_count = count;
        quests[q].complete = false;
        // Stored as 1 to 3; CompleteQuest passes this value to IncreaseScore.
        quests[q].diff = diff + 1;
        
    }

    public void CompleteQuest(int i){
        // No value AddQuest picks is -1, so QuestProgress and QuestOnLose ignore the slot until it
        // is refilled.
        quests[i].id = -1;
        quests[i].completed = DateTime.Now;
        // MenuManager and PlayerManager are fetched from this GameObject, so both must be attached
        // alongside QuestManager. complete_button is indexed by the same slot number.
        this.GetComponent<MenuManager>().complete_button[i].SetActive(false);
        this.GetComponent<MenuManager>().AddGold(quests[i].reward);
        this.GetComponent<MenuManager>().p.AddQDone();
        this.GetComponent<MenuManager>().IncreaseScore(quests[i].diff);
        // Player state is saved after the gold, count and score changes above, and the quest slots
        // are saved afterwards, so both files reflect this completion.
        this.GetComponent<PlayerManager>().PlayerSave();
        audio_quest.Play();
        QuestSave();
    }

    // Only lets the save file resolve types from the game's own assembly.
    private sealed class QuestBinder : SerializationBinder {
        /// <summary>
        /// A name is accepted only when its simple assembly name equals that of Quest's assembly
        /// and that assembly contains the type. Version and culture in the stored name are ignored,
        /// since only Name is compared.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName){
            Assembly gameAssembly = typeof(Quest).Assembly;
            if (new AssemblyName(assemblyName).Name == gameAssembly.GetName().Name){
                Type type = gameAssembly.GetType(typeName);
                if (type != null){
                    return type;
                }
            }
            throw new SerializationException("Type not allowed in quest save: " + typeName);
        }
    }

}
