using UnityEngine;

/// <summary>
/// One local player of the co-op lobby, made by PlayerManager.CreatePlayer from its playerPrefab:
/// the input bound to it, the character it plays and its colour. It keeps these across scene loads
/// until PlayerSpawner spawns its character.
/// </summary>
public class Player : MonoBehaviour
{
    public PlayerActions playerActions;
    public int characterType;
    public Color currentSelectedColor = Color.white;

    void Awake()
    {
        // A player who joins starts with the character chosen in the menu.
        characterType = GameManager.Instance.characterType;

        DontDestroyOnLoad(gameObject);
    }
}
