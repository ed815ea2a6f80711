/*
 * Starts a dialogue when this character is spoken to. The dialogue is chosen from the character's
 * serialized key and a per-key counter kept in the shared game state, and the character's
 * GameObject is hidden once a dialogue starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Character : MonoBehaviour
{
    [SerializeField] private string key;
    private Dictionary<string, int> characterDialogueNumber => Game.Instance.GameState.CharacterDialogueNumber;
    private DialogueController dialogueController => GameScene.Instance.DialogueController;
    public string Key => key;
    public void SpeakTo()
    {
        if (dialogueController.IsDialogueOpen) { return; }

        // On first contact the counter is created at 0 and the key is added to the dossier.
        if (!characterDialogueNumber.ContainsKey(key))
        {
            characterDialogueNumber[key] = 0;
            GameScene.Instance.DossierController.AddSuspect(key); // Добавляем подозреваемого в досье
        }

        // With key "chef" and counter 0, this builds "dialogue_chef_0".
        string dialogueKey = $"dialogue_{key}_{characterDialogueNumber[key]}";
        if (!dialogueController.StartDialogue(this, dialogueKey)) { return; }

        // Reached only when StartDialogue reports success; on failure the character stays active.
        gameObject.SetActive(false);
    }
}
