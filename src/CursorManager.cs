using UnityEngine;

/// <summary>
/// Persistent singleton whose fields drive the cursor state.
/// </summary>
public class CursorManager : MonoBehaviour
{
    // Singleton instance.
    public static CursorManager Instance = null;

    public bool cursorVisible;
    public bool cursorLocked;

    // Use this for initialization
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // This is reapplied every frame, so any other code that sets Cursor.visible is overridden
        // on the next frame.
        Cursor.visible = cursorVisible;
    }
}
