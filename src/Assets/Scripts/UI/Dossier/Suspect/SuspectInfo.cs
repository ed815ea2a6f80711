using System.Collections.Generic;
using UnityEngine;

public class SuspectInfo
{
    public string Key;
    public string Name;
    public string Age;
    public string Occupation;
    public string LikePizza;
    public string DislikePizza;
    public string Allergy;
    public string Hobbies;
    public string Characteristic;
    public string Testimony;
    public Sprite Sprite;
    public bool IsInterrogationAvailable;
}
public class Item : MonoBehaviour
{
    [field: SerializeField] public string Key { get; private set; }
    [field: SerializeField] public int Quantity { get; private set; } = 1;
    private CluesController cluesController => GameScene.Instance.CluesController;
    private List<string> foundClues => Game.Instance.GameState.FoundClues;

    void Start()
    {
        if (foundClues.Contains(Key))
        {
            DestroyItem();
        }
    }


    public void TryAddToInventory()
    {
        int leftQuantity = cluesController.AddClue(Key, Quantity);
        if (leftQuantity <= 0)
        {
            DestroyItem();
            foundClues.Add(Key);
        }
        else
        {
            Quantity = leftQuantity;
        }
    }

    private void DestroyItem()
    {
        GetComponent<Collider2D>().enabled = false;
        Destroy(gameObject);
    }
}
