/*
 * Holds an enemy's hit points and keeps them in sync over Photon. The writing side sends
 * currentHP, and receiving clients overwrite theirs with the value they get.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int currentHP = 1;
    public int maxHP = 1;

    private void Awake()
    {
        // Replaces any inspector value of currentHP with maxHP.
        currentHP = maxHP;
    }

    public void Damage(int damageCount)
    {
        // There is no clamping, so HP can fall below zero.
        currentHP -= damageCount;
    }

    public void Increase(int increaseCount)
    {
        currentHP += increaseCount;
    }

    public void SetHealth(int health)
    {
        currentHP = health;
    }

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        SerializeState(stream, info);
    }

    void SerializeState(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            //sending
            stream.SendNext(currentHP);
        }
        else
        {
            //receiving
            currentHP = (int)stream.ReceiveNext();
        }
    }

}
