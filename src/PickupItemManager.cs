/*
 * Keeps run-wide pickup state in a singleton that survives scene loads, built around nine item
 * types coded 0 to 8. listOfAllItems holds the codes, listOfAllItemsPickupedUp records codes in
 * the order they were taken, and items is a pool of objects drawn without repeats. GetItemSprite
 * turns a recorded pick into its sprite. Reset restores the code list and clears the flags and the
 * picked record, but leaves both object lists as they are.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickupItemManager : MonoBehaviour
{

    /// <summary>
    /// GetItemSprite maps code n to the nth sprite in this declaration, from 0 for
    /// spriteDoubleDamage up to 8 for spriteFasterBulletReflection.
    /// </summary>
    public Sprite spriteDoubleDamage, spriteMoreOneDamageToEnemiesOnCollision, spriteLessDamage, spriteSemiImmortal, spriteMoveFaster, spriteMoreMaxHealth, spriteBetterAccuracy, spriteFasterAttack, spriteFasterBulletReflection;
    //List items pickups
    public bool doubleDamage, moreOneDamageToEnemiesOnCollision, lessDamage, semiImmortal, moveFaster, moreMaxHealth, betterAccuracy, fasterAttack, fasterBulletReflection;

    public List<GameObject> items = new List<GameObject>();
    public List<GameObject> itemsPicked = new List<GameObject>();

    [HideInInspector]
    public List<int> listOfAllItems = new List<int>(9); // Uma Lista para guardar todos os itens por index. Valor definido na criação, adicionado dinamicamente.
    [HideInInspector]
    public List<int> listOfAllItemsPickupedUp = new List<int>(); // Uma Lista para armazenar itens individuais pegos nos primeiros níveis

    public static PickupItemManager Instance = null;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // Destroy is deferred to the end of the frame, so the rest of Awake still runs on the
            // duplicate.
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        CreateListOfAllItems();
    }

    public void Reset()
    {
        // Clearing first matters because CreateListOfAllItems appends; without it a second fill
        // would leave 18 entries, codes 0 to 8 twice.
        listOfAllItems.Clear();
        CreateListOfAllItems();
        listOfAllItemsPickupedUp.Clear();

        doubleDamage = false;
        moreOneDamageToEnemiesOnCollision = false;
        lessDamage = false;
        semiImmortal = false;
        moveFaster = false;
        moreMaxHealth = false;
        betterAccuracy = false;
        fasterAttack = false;
        fasterBulletReflection = false;
    }

    public void RemoveItemListOfAllItems(int index)
    {
        // Removes by position, not by code: on a fresh list RemoveAt(2) drops code 2, but a second
        // RemoveAt(2) then drops code 3.
        listOfAllItems.RemoveAt(index);
    }

    public int GetItemType(int index)
    {
        // The index is the pick order, so GetItemType(0) is the first code recorded; an index at
        // or past the count throws ArgumentOutOfRangeException.
        return listOfAllItemsPickupedUp[index];
    }

    //Sortei o Pickup que o Player receberá ao matar o Boss
    public int SorteiaUmItem()
    {
        // The int overload of Random.Range excludes its upper bound, so this yields 0 to 8 and
        // does not consult which codes remain in listOfAllItems.
        return Random.Range(0, 9);
    }

    //Sortear um dos itens na lista de itens e tirá-los da lista para não repetir
    public GameObject ChooseRandomItemAndRemoveFromList()
    {
        GameObject item = null;

        // On an empty pool this returns null; removing the drawn entry keeps it from being drawn
        // again from the same pool.
        if (items.Count > 0)
        {
            int index = Random.Range(0, items.Count);
            item = items[index];
            items.RemoveAt(index);
        }

        return item;
    }

    public void CreateListOfAllItems()
    {
        for (int i = 0; i < 9; i++)
        {
            listOfAllItems.Add(i);
        }
    }

    public void AdicionaItemNaListaDePickupedUp(int itemType)
    {
        listOfAllItemsPickupedUp.Add(itemType);
    }

    public Sprite GetItemSprite(int index)
    {
        // The fallback reads the singleton's sprite rather than this object's field and is what a
        // code outside 0 to 8 returns.
        Sprite spritePickupItemPicked = Instance.spriteDoubleDamage;
        switch (GetItemType(index))
        {
            case 0:
                spritePickupItemPicked = spriteDoubleDamage;
                break;
            case 1:
                spritePickupItemPicked = spriteMoreOneDamageToEnemiesOnCollision;
                break;
            case 2:
                spritePickupItemPicked = spriteLessDamage;
                break;
            case 3:
                spritePickupItemPicked = spriteSemiImmortal;
                break;
            case 4:
                spritePickupItemPicked = spriteMoveFaster;
                break;
            case 5:
                spritePickupItemPicked = spriteMoreMaxHealth;
                break;
            case 6:
                spritePickupItemPicked = spriteBetterAccuracy;
                break;
            case 7:
                spritePickupItemPicked = spriteFasterAttack;
                break;
            case 8:
                spritePickupItemPicked = spriteFasterBulletReflection;
                break;
        }
        return spritePickupItemPicked;
    }
}
