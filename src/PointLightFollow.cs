/// <summary>
/// The point light of a ghost: a FollowGO under the name its prefab and enemies use.
/// </summary>
public class PointLightFollow : FollowGO
{
}
