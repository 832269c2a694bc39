/*
 * Keeps one Player for the scene and stores it as a binary file, player1.dat, in the persistent
 * data folder. PlayerLoad reads that file, or makes and saves a new Player when there is none. In
 * both cases the unlock array is resized to the current ship count from ShipManager, so that
 * component must sit on the same object. PlayerSave and Reset write the file back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class PlayerManager : MonoBehaviour {

    public Player player;


    public void PlayerLoad()
    {
        if(File.Exists(Application.persistentDataPath + "/player1.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder decides which types the file may name; any other type stops
            // deserialization with an exception.
            bf.Binder = new PlayerBinder();
            using (FileStream file = File.Open(Application.persistentDataPath + "/player1.dat", FileMode.Open))
            {
                player = (Player)bf.Deserialize(file);
            }

            // Saves written when there were fewer or more ships get their unlock array resized
            // here, keeping the unlocks that fit.
            player.PatchSUnlocked(GetComponent<ShipManager>().ships.Length);
        }
        else
        {
            player = new Player(GetComponent<ShipManager>().ships.Length);
            player.PatchSUnlocked(GetComponent<ShipManager>().ships.Length);
            PlayerSave();
        }
    }


    public void PlayerSave()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/player1.dat");
        bf.Serialize(file, player);
        file.Close();
    }

    public Player GetPlayer()
    {
        return player;
    }

    /// <summary>
    /// Resets player's progress
    /// </summary>
    /// <returns></returns>
    public Player Reset()
    {
        player = new Player(GetComponent<ShipManager>().ships.Length);
        PlayerSave();
        return player;
    }

    // Only lets the save file hold the types a Player is made of
    private sealed class PlayerBinder : SerializationBinder
    {
        private static readonly Type[] allowed =
        {
            typeof(Player), typeof(List<int>), typeof(List<string>),
            typeof(bool[]), typeof(int[]), typeof(string[])
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type != null && Array.IndexOf(allowed, type) >= 0)
            {
                return type;
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

}
