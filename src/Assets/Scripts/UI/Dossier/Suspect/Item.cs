using System.Collections.Generic;
using UnityEngine;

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
