/*
 * Names a map together with its game mode as a serializable value, with equality on both fields;
 * None marks the absence of an entry.
 */
using UnityEngine;

[System.Serializable]
public struct MapQueueEntry
{
    public string Name;
    public GameMode Mode;

    /// <summary>
    /// Uses GameMode.Count and an empty name as the no-entry marker; compare against it with
    /// Equals.
    /// </summary>
    public static MapQueueEntry None 
    {
        get
        {
            return new MapQueueEntry
            {
                Name = string.Empty,
                Mode = GameMode.Count
            };
        }
    }

    /// <summary>
    /// Any object that is not a MapQueueEntry, including null, is unequal; the name comparison is
    /// ordinal and case-sensitive.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is MapQueueEntry)
        {
            MapQueueEntry other = (MapQueueEntry)obj;
            return Name == other.Name && Mode == other.Mode;
        }
        return false;
    }
    public override int GetHashCode()
    {
        // Both parts come from the compared fields, so equal entries hash equally. A null Name, as
        // in default(MapQueueEntry), throws here.
        return Name.GetHashCode() + Mode.GetHashCode();
    }

    public override string ToString()
    {
        // None prints as " (Count)".
        return Name + " (" + Mode.ToString() + ")";
    }

    
}
