/*
 * Spawns an endless column of random level pieces in a Photon game. A Piece trigger calls
 * GenerateNextPiece, and the master client places the next piece below and puts networked weapon
 * pickups on some of its spawn points.
 */
using System;
using UnityEngine;

public class MapGeneratorPlatofm : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the last instance to wake wins.
    /// </summary>
    public static MapGeneratorPlatofm Instance = null;

    public GameObject[] pieces;

    public GameObject[] pickupWeapons;
    public GameObject pickupAmmo;

    void Awake()
    {
        Instance = this;
    
    }

    public void GenerateNextPiece(float positionY)
    {
        if (PhotonNetwork.isMasterClient)
        {
            // Each new piece sits 7 units below the y it was given.
            GameObject newPiece = Instantiate(pieces[UnityEngine.Random.Range(0, pieces.Length)], new Vector2(0, positionY -7 ), Quaternion.identity);
            newPiece.transform.parent = gameObject.transform;

            GameObject[] spawnPointsNew = newPiece.GetComponent<Piece>().spawnPoints;
            //add items on map to collect
            int pickupCount = UnityEngine.Random.Range(0, spawnPointsNew.Length);
            // int Random.Range excludes its upper bound, so 4 spawn points give 0 to 3 pickups,
            // placed at the first points.
            for (int i = 0; i < pickupCount; i++)
                SpawnPickupWeapon(spawnPointsNew[i].transform.position);
        }
    }

    public void SpawnPickupAmmo(Vector3 position)
    {
        PhotonNetwork.InstantiateSceneObject(pickupAmmo.name, position, Quaternion.identity, 0, null);
    }

    public void SpawnPickupWeapon(Vector3 position)
    {
        if (pickupWeapons.Length > 0)
        {
            int weaponIndex = UnityEngine.Random.Range(0, pickupWeapons.Length);
            PhotonNetwork.InstantiateSceneObject(pickupWeapons[weaponIndex].name, position, Quaternion.identity, 0, null);
        }
    }
}
