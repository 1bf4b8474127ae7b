using UnityEngine;

/// <summary>
/// Up-well mode: the player falls down an endless well whose pieces MapGeneratorPlatofm adds below
/// each one it passes. The mode only spawns the players; it has no round end.
/// </summary>
public class GameModeUpWell : GameModeBase
{
    public override void OnSetup()
    {
        SpawnLocalPlayers();
    }

    public override void OnTearDown()
    {

    }

    public override GameMode GetGameModeType()
    {
        return GameMode.UpWell;
    }

    public override bool IsRoundFinished()
    {
        return false;
    }

    public override bool IsUsingTeams()
    {
        return true;
    }
}
