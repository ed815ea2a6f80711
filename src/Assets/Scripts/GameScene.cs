/*
 * Scene-wide access point that other scripts use to reach the inventory, clues, dossier, input,
 * dialogue and variance controllers through GameScene.Instance. Each controller is assigned in the
 * Inspector through a serialized auto-property backing field and is read-only from code.
 */
using UnityEngine;

public class GameScene : MonoBehaviour
{
    [field: SerializeField] public InventoryController InventoryController { get; private set; }
    [field: SerializeField] public CluesController CluesController { get; private set; }
    [field: SerializeField] public DossierController DossierController { get; private set; }
    [field: SerializeField] public InputManager InputManager { get; private set; }
    [field: SerializeField] public DialogueController DialogueController { get; private set; }
    [field: SerializeField] public VarianceController VarianceController { get; private set; }
    private static GameScene instance;

    public static GameScene Instance
    {
        get
        {
            // The instance is found lazily on first access and cached. If the scene has none, null
            // is returned and the search runs again on the next access, because Unity's overloaded
            // == treats a destroyed object as null.
            if (instance == null)
            {
                instance = Object.FindObjectOfType<GameScene>();
            }
            return instance;
        }
    }
}
