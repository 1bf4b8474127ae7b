/// <summary>
/// The side a player is on, sent to every client as the player's instantiation data ((int)team).
/// The co-op modes put all local players on one team.
/// </summary>
public enum Team
{
    Red,
    Blue
}
