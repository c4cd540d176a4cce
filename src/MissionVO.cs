/*
 * Serializable data for a mission: its level, text, image and scene names, difficulty, and a Goal
 * that holds kill, star and survive-seconds targets, plus a player reference for a map.
 */
using UnityEngine;

[System.Serializable]
public class Goal
{
    public int kills;
    public int stars;
    public float survive;
}

[System.Serializable]
public class MissionVO
{
    public int level;
    public string title;
    public string description;
    public string image;
    public string scene;
    public int difficulty;
    public Goal goal;
}

[System.Serializable]
public class MapSettings
{
    public Transform playerReference;
}
