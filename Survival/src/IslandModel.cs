using System.Collections.Generic;
using DefaultNamespace.Survival.Islands;
using Survival.Islands.Data;
using UnityEngine;

/// <summary>
/// An island of the world map. TimerId is the island's running wait, 0 when there is none.
/// </summary>
[System.Serializable]
public class IslandModel
{
    public Index Index;
    public IslandTypes IslandType;
    public string Description;
    public List<DropContainersForIsland> Containers;
    public Vector3 MapPosition;
    public Vector3 WorldPosition;
    public int Enemies;
    public float Seconds;
    public int TimerId;

    public string GetDescription()
    {
        return Description;
    }
}
