/*
 * Runs a survival scene over Photon. The master client spawns a first wave of 40 enemies once,
 * from its Update. More enemies can be requested through InstantiateRandomEnemy, which runs the
 * same edge-spawning loop through a buffered RPC. When the room is joined, the local player's
 * top-down character is created near the origin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManagerSurvival : Photon.MonoBehaviour
{

	public AudioClip soundTrack;
	public GameObject[] enemies;
	private float elapsedTime;
	/// <summary>
	/// Set when the first wave starts, so Update spawns it only once per instance.
	/// </summary>
	bool enemiesInstantiated;
	public static LevelManagerSurvival Instance = null; 
	void Awake () {

			Instance = this;

		Cursor.lockState = CursorLockMode.None;

	}

	void  Start ( ) {
		// Passing false undoes LevelManager's ignore for the player and enemy layers, so they
		// collide in this scene.
		Physics2D.IgnoreLayerCollision (8, 10, false); //player e enemy: cobre o caso do caso photon.viewisMine

		AudioManager.Instance.PlaySingleMusic(soundTrack,1f);

		// As in LevelManager: the player's death pauses the clock and adds its time to the statistics.
		Timer.Instance.UnPause ();

		Physics2D.IgnoreLayerCollision (9, 13, true);
	}
	
	void  Update ( ) {
		// Clients that are not the master never spawn the first wave.
		if (!PhotonNetwork.isMasterClient) {
			return;
		}

		if (!enemiesInstantiated) {
			enemiesInstantiated = true;
			InstantiateInitialEnemies (40);
		}
	}
	
	/// <summary>
	/// Each enemy picks an edge and a random prefab. The integer Random.Range excludes its upper
	/// bound, so the edge is 0 to 3. Edge 0 is the top at y 19 and edge 1 the bottom at y -19, both
	/// with x in -28..28. Edge 2 is the right at x 32 and edge 3 the left at x -32, both with y in
	/// -14..14. Prefabs are created by name, and enemies must not be empty.
	/// </summary>
	public void  InstantiateInitialEnemies ( int numTotal ) {
		for ( int i = 0; i < numTotal; i ++ ) {
			int spawnEdge = Random.Range ( 0, 4 );
			int randomTypeEnemy = Random.Range ( 0, enemies.Length );
			
			switch ( spawnEdge ) {
			case 0:
				PhotonNetwork.InstantiateSceneObject ( enemies[ randomTypeEnemy ].name, new Vector2 ( Random.Range ( -28f, 28f ), 19 ), Quaternion.identity, 0, null );
				break;
			case 1:
				PhotonNetwork.InstantiateSceneObject ( enemies[ randomTypeEnemy ].name, new Vector2 ( Random.Range ( -28f, 28f ), -19 ), Quaternion.identity, 0, null );
				break;
			case 2:
				PhotonNetwork.InstantiateSceneObject ( enemies[ randomTypeEnemy ].name, new Vector2 ( 32, Random.Range ( -14f, 14f ) ), Quaternion.identity, 0, null );
				break;
			case 3:
				PhotonNetwork.InstantiateSceneObject ( enemies[ randomTypeEnemy ].name, new Vector2 ( -32, Random.Range ( -14f, 14f ) ), Quaternion.identity, 0, null );
				break;
			}
		}
	}
	
	public void  InstantiateRandomEnemy ( int numTotal ) {
		Debug.Log("InstantiateRandomEnemy");
		if (PhotonNetwork.offlineMode) {
			InstantiateRandomEnemyRPC(numTotal);
		}else{
			// AllBufferedViaServer runs the RPC on every client, the sender included, and buffers
			// it so players who join later run it too.
			photonView.RPC ( "InstantiateRandomEnemyRPC", PhotonTargets.AllBufferedViaServer, numTotal );
		}


	}

	[PunRPC]
	public void  InstantiateRandomEnemyRPC ( int numTotal ) {
		for ( int i = 0; i < numTotal; i ++ ) {
			int spawnEdge = Random.Range ( 0, 4 );
			int randomTypeEnemy = Random.Range ( 0, enemies.Length );
			
			switch ( spawnEdge ) {
			case 0:
				PhotonNetwork.InstantiateSceneObject ( enemies[ randomTypeEnemy ].name, new Vector2 ( Random.Range ( -28f, 28f ), 19 ), Quaternion.identity, 0, null );
				Debug.Log("Tipo 0");
				break;
			case 1:
				PhotonNetwork.InstantiateSceneObject ( enemies[ randomTypeEnemy ].name, new Vector2 ( Random.Range ( -28f, 28f ), -19 ), Quaternion.identity, 0, null );
				Debug.Log("Tipo 1");
				break;
			case 2:
				PhotonNetwork.InstantiateSceneObject ( enemies[ randomTypeEnemy ].name, new Vector2 ( 32, Random.Range ( -14f, 14f ) ), Quaternion.identity, 0, null );
				Debug.Log("Tipo 2");
				break;
			case 3:
				PhotonNetwork.InstantiateSceneObject ( enemies[ randomTypeEnemy ].name, new Vector2 ( -32, Random.Range ( -14f, 14f ) ), Quaternion.identity, 0, null );
				Debug.Log("Tipo 3");
				break;
			}
		}
	}

	public void  OnJoinedRoom ( ) {
		Debug.Log("OnJoinedRoom LevelManager");
		InstantiateCharacterSelected ();
	}
	
	public void  InstantiateCharacterSelected ( ) {
		// characterType indexes charactersMSTopDown whatever the cartridge is. The spawn point is
		// offset randomly by up to 0.2 on each axis.
		GameObject player = PhotonNetwork.Instantiate ( GameManager.Instance.charactersMSTopDown[GameManager.Instance.characterType].name, new Vector2 ( Random.Range ( -0.2f, 0.2f ), Random.Range ( -0.2f, 0.2f ) ), Quaternion.identity, 0 );
		// The one survivor plays with the keyboard's actions.
		player.GetComponent<PlayerController> ().playerActions = PlayerManager.Instance.keyboardListener;
		
		GameObject[] players = GameObject.FindGameObjectsWithTag ( "Player" );
		
		// Each pass overwrites the position, so the new player ends at the last Player-tagged
		// object returned, which may be itself.
		foreach ( GameObject p in players ) {
			player.transform.position = p.transform.position;
		}
	}
	
	public void  OnMasterClientSwitched ( PhotonPlayer player ) {
		// The old master spawned the wave already: a client that becomes master spawns no other.
		enemiesInstantiated = true;
		InRoomChatGUI chatGUI = GetComponent<InRoomChatGUI>();
		
		if ( chatGUI != null && player.isLocal ) {
		}
	}
}
