using UnityEngine;

/// <summary>
/// Platform-leap mode: the player leaps down endless platform pieces that MapGeneratorPlatofm adds below
/// each one it passes. The mode only spawns the players; it has no round end.
/// </summary>
public class GameModePlatformLeap : GameModeBase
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
        return GameMode.PlatformLeap;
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
