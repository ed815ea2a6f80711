/*
 * Serializable container for the save-relevant game state: clue and dossier entries, found clue
 * keys, and each character's dialogue counter.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameState
{
    public List<ClueEntry> CluesData;
    public List<SuspectEntry> DossierData;
    public List<string> FoundClues;

    // Структура для сохранения данных Dictionary
    public List<string> CharacterDialogueNumberKeys;
    /// <summary>
    /// Pairs with the key list by index, so entry i of both lists describes one character and the
    /// two must stay the same length.
    /// </summary>
    public List<int> CharacterDialogueNumberValues;
    /// <summary>
    /// Unity's serializer skips this field, so the dictionary is only the runtime lookup. The
    /// constructor gives it a fresh empty instance.
    /// </summary>
    [System.NonSerialized] public Dictionary<string, int> CharacterDialogueNumber;

    public GameState()
    {
        CluesData = new List<ClueEntry>();
        DossierData = new List<SuspectEntry>();
        FoundClues = new List<string>();
        CharacterDialogueNumberKeys = new List<string>();
        CharacterDialogueNumberValues = new List<int>();
        CharacterDialogueNumber = new Dictionary<string, int>();
    }
}
