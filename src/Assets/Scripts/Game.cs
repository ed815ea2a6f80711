/*
 * Holds the game-wide singleton, which loads the CSV data rows and the GameState on Awake and
 * saves the state to PlayerPrefs as JSON. JsonUtility does not serialize dictionaries, so the
 * per-character dialogue map is copied into two parallel lists before saving and rebuilt from them
 * after loading.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    private static Game instance;
    private GameState gameState;
    public string[] DataFileCSV {get; private set;}
    private string saveKey = "GameSave";
    /// <summary>
    /// Returns the scene's Game if one exists, otherwise creates one on a new object kept across
    /// scenes. AddComponent runs Awake immediately, so the state is loaded before the new instance
    /// is returned.
    /// </summary>
    public static Game Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Object.FindObjectOfType<Game>();
                if (instance == null)
                {
                    GameObject go = new GameObject("GameInstance");
                    Debug.Log("Инициализация GameInstance");
                    instance = go.AddComponent<Game>();
                    DontDestroyOnLoad(go);
                }
            }
            return instance;
        }
    }
    public GameState GameState
    {
        get { return gameState; }
    }

    void Awake()
    {
        LoadGame();
    }

    public void SaveGame()
    {
        // The dictionary has to be flattened first, or its changes would not reach the JSON.
        GetListsFromDictionary();
        
        string json = JsonUtility.ToJson(gameState);
        PlayerPrefs.SetString(saveKey, json);
        PlayerPrefs.Save();
        Debug.Log("Игра сохранена.");
    }

    public void LoadGame()
    {
        LoadDataFileCSV();

        if (PlayerPrefs.HasKey(saveKey))
        {
            string json = PlayerPrefs.GetString(saveKey);
            gameState = JsonUtility.FromJson<GameState>(json);
            
            GetDictionaryFromLists();

            Debug.Log("Игра загружена.");
        }
        else
        {
            Debug.LogWarning("Сохранение не найдено, создаётся новое состояние.");
            gameState = new GameState();
        }
    }

    private void GetDictionaryFromLists()
    {
        // Keys and values are paired by index, so both lists must have the same length.
        for (int i = 0; i < gameState.CharacterDialogueNumberKeys.Count; i++)
        {
            string key = gameState.CharacterDialogueNumberKeys[i];
            int value = gameState.CharacterDialogueNumberValues[i];
            gameState.CharacterDialogueNumber[key] = value;
        } 
    }

    private void GetListsFromDictionary()
    {
        // The lists are rebuilt from scratch so that removed entries do not linger in the save.
        gameState.CharacterDialogueNumberKeys = new List<string>();
        gameState.CharacterDialogueNumberValues = new List<int>();
        foreach (var kvp in gameState.CharacterDialogueNumber)
        {
            gameState.CharacterDialogueNumberKeys.Add(kvp.Key);
            gameState.CharacterDialogueNumberValues.Add(kvp.Value);
        }
    }

    public void ResetSaves()
    {
        // Clears every PlayerPrefs key, not only the save, and leaves the in-memory state as it
        // is.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    void LoadDataFileCSV()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Data");
        if (textAsset == null)
        {
            Debug.LogError("CSV файл Data.csv не найден в папке Resources.");
        }

        // Each line becomes one row; readers split rows into columns on ';'.
        DataFileCSV = textAsset.text.Split("\n");
    }
}
