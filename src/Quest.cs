/*
 * Serializable record of one quest slot's progress, reward and completion time.
 */
using UnityEngine;
using System;

[Serializable]
public class Quest
{
      public DateTime completed;
      public int id;
      public int total_count, current_count;
      public int reward;
      public bool complete;
      public int diff;
}
