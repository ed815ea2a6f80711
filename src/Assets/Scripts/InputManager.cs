/*
 * Maps input to the inventory UI, toggling it between open and closed.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private InventoryController inventoryController => GameScene.Instance.InventoryController;
    private DialogueController dialogueController => GameScene.Instance.DialogueController;
    void Update()
    {
    }

    /// <summary>
    /// The name follows the On-plus-action-name pattern that PlayerInput uses when it sends
    /// messages.
    /// </summary>
    void OnInventoryToggle(UnityEngine.InputSystem.InputValue value)
    {
        // A button action can also report its release, so only the press toggles. Opening always
        // starts on the Clues page.
        if (value.isPressed)
        {
            if (!inventoryController.IsInventoryOpen)
            {
                inventoryController.ShowInventoryUI(PageName.Clues);
            }
            else
            {
                inventoryController.HideInventoryUI();
            }
        }
    }
}
