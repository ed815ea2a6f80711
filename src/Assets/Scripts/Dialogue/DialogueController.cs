/*
 * Runs a conversation with one character at a time. StartDialogue builds a Dialogue from the
 * shared CSV rows, and each "next" request from DialogueUI advances a line counter. When the lines
 * run out, either the answer buttons appear or the dialogue ends. Choosing an answer stores its
 * follow-up number for the character and starts that dialogue in the same UI session. Ending
 * grants the dialogue's clue and writes its follow-up number into the per-character map kept in
 * the game state.
 */
using System.Collections.Generic;
using UnityEngine;

public class DialogueController : MonoBehaviour
{
    /// <summary>
    /// Maps a character key to the dialogue number to use next; it is read through the game state
    /// on every access, so it follows whatever state was last loaded.
    /// </summary>
    private Dictionary<string, int> characterDialogueNumber => Game.Instance.GameState.CharacterDialogueNumber;
    private CluesController CluesController => GameScene.Instance.CluesController;
    private DossierController DossierController => GameScene.Instance.DossierController;
    [SerializeField] private DialogueUI dialogueUI;
    private Character currentCharacter;
    private Dialogue currentDialogue;
    public bool IsDialogueOpen;
    /// <summary>
    /// Index of the next line to show; -1 means the lines are used up, and further "next" requests
    /// are ignored until StartDialogue resets it.
    /// </summary>
    private int currentDialogueLineNumber;

    void Awake()
    {
        if (dialogueUI == null)
        {
            Debug.LogError("DialogueUI is not assigned in the inspector.");
        }
        dialogueUI.OnNextDialogueLineRequested += HandleNextDialogueLineRequested;
        dialogueUI.OnAnswerButtonClicked += HandleAnswerButtonClicked;
        dialogueUI.OnClosingButtonClicked += EndDialogue;
    }

    void Start()
    {
        IsDialogueOpen = false;
        dialogueUI.HideUI();
    }

    void OnDestroy()
    {
        dialogueUI.OnNextDialogueLineRequested -= HandleNextDialogueLineRequested;
        dialogueUI.OnAnswerButtonClicked -= HandleAnswerButtonClicked;
    }

    public bool StartDialogue(Character character, string dialogueKey)
    {
        currentDialogue = GetDialogueInfoByKey(dialogueKey);

        if (currentDialogue == null) { return false; }
        
        IsDialogueOpen = true;
        currentCharacter = character;
        currentDialogueLineNumber = 0;

        dialogueUI.ShowUI();
        Sprite characterImage = Resources.Load<Sprite> ($"DialogueIcons/{character.Key}");

        dialogueUI.SetCharacterImage(characterImage);
        // With no lines but some answers, this first request goes straight to the answer buttons,
        // because 0 equals the line count.
        HandleNextDialogueLineRequested();
        return true;
    }

    public void HandleNextDialogueLineRequested()
    {
        if (currentDialogue == null || currentDialogueLineNumber < 0){ return; }

        // Example with three lines: requests one to three show indices 0 to 2 and leave the
        // counter at 3; the fourth request equals Count and switches to answers or ends the
        // dialogue.
        if (currentDialogueLineNumber < currentDialogue.DialogueLines.Count)
        {
            ShowNextDialogueLine();
        }
        else if (currentDialogueLineNumber == currentDialogue.DialogueLines.Count)
        {
            if (currentDialogue.HasAnswers)
            {
                ShowAnswers();
            }
            else
            {
                EndDialogue();
            }
            // Runs after EndDialogue, which resets the counter to 0, so the final value is -1 on
            // both branches.
            currentDialogueLineNumber = -1;
        }
    }

    private void ShowNextDialogueLine()
    {
        var line = currentDialogue.DialogueLines[currentDialogueLineNumber];
        dialogueUI.HideButtons();
        dialogueUI.ShowDialoguePanel();
        dialogueUI.ShowNextLine(line.CharacterName, line.Text);

        currentDialogueLineNumber++;
    }

    private void ShowAnswers()
    {
        dialogueUI.HideDialoguePanel();
        dialogueUI.ShowButtons();
        dialogueUI.SetButtonsText(currentDialogue.Answers);
    }

    private void EndDialogue()
    {
        if ((currentDialogue.NewClueID != null)&&(currentDialogue.NewClueID != ""))
        {
            CluesController.AddClue(currentDialogue.NewClueID, 1);
        }

        // The next conversation with this character uses this number.
        characterDialogueNumber[currentCharacter.Key] = currentDialogue.NextDialogueKey;
        currentDialogue = null;
        currentDialogueLineNumber = 0;
        // The character's object is made active again as the conversation closes.
        currentCharacter.gameObject.SetActive(true);

        HideDialogueUI();
    }

    private void HideDialogueUI()
    {
        dialogueUI.HideUI();
        IsDialogueOpen = false;
    }

    private void HandleAnswerButtonClicked(int selectedButtonIndex)
    {
        if (selectedButtonIndex < 0 || selectedButtonIndex >= currentDialogue.Answers.Count)
        {
            Debug.LogError($"Invalid answer button index: {selectedButtonIndex}");
            return;
        }

        var answer = currentDialogue.Answers[selectedButtonIndex];
        // The key is built in the same "dialogue_<character>_<number>" form that
        // GetDialogueInfoByKey splits.
        characterDialogueNumber[currentCharacter.Key] = answer.NextDialogueKey;
        string dialogueKey = $"dialogue_{currentCharacter.Key}_{characterDialogueNumber[currentCharacter.Key]}";

        StartDialogue(currentCharacter, dialogueKey);
    }
    
    public Dialogue GetDialogueInfoByKey(string dialogueKey)
    {
        Dialogue dialogue = new Dialogue();
        // The key must split into at least three parts on underscores: part 1 is the character key
        // and part 2 the number, which falls back to 0 if it is not an integer. For example,
        // "dialogue_a_3" gives character "a", number 3 and answers key "answer_a_3".
        var dialogueKeyParts = dialogueKey.Split("_");
        dialogue.CharacterKey = dialogueKeyParts[1];
        dialogue.NumberDialogue = int.TryParse(dialogueKeyParts[2], out var value) ? value : 0;
        dialogue.AnswersKey = $"answer_{dialogue.CharacterKey}_{dialogue.NumberDialogue}";

        // Every row is scanned on each call, and the dialogue and answer checks are separate, so
        // one pass fills both.
        foreach (string line in Game.Instance.DataFileCSV)
        {
            string[] data = line.Split(';');
            string dataLineKey = data[0];

            // The trailing underscore keeps "dialogue_a_1" from matching rows that belong to
            // "dialogue_a_12".
            if (dataLineKey.StartsWith(dialogueKey + "_"))
            {
                string[] dataLineKeyParts = dataLineKey.Split("_");
                // A speaker row has exactly five key parts, with the speaker in the last one.
                // "Player" lines get a fixed player name, and lines by the dialogue's own
                // character get the name from the dossier.
                if (dataLineKeyParts.Length == 5 && dataLineKeyParts[4].Trim() == "Player")
                {
                    dialogue.DialogueLines.Add(new DialogueLine("Дэн", data[1].Trim()));
                }

                else if (dataLineKeyParts.Length == 5 && dataLineKeyParts[4].Trim() == dialogue.CharacterKey)
                {
                    string suspectKey = dataLineKeyParts[1];
                    string suspectName = GameScene.Instance.DossierController.GetSuspectName(suspectKey);
                    dialogue.DialogueLines.Add(new DialogueLine(suspectName, data[1].Trim()));
                }

                else if (dataLineKey.Contains("paragraph"))
                {
                    // Paragraph rows mark a dossier field as learned from dialogue while the
                    // dialogue is being built, before any of its lines are shown.
                    var suspectEntry = GameScene.Instance.DossierController.GetEntryByKey(dialogue.CharacterKey);
                    UpdateSuspectEntryField(data[1].Trim(), suspectEntry);
                }
                else if (dataLineKey.Contains("nextDialogue"))
                {
                    // int.Parse throws if the value is not an integer.
                    dialogue.NextDialogueKey = int.Parse(data[1]);
                }
                else if (dataLineKey.Contains("newClue"))
                {
                    dialogue.NewClueID = data[1].Trim();
                }
            }
            
            if (dataLineKey.StartsWith(dialogue.AnswersKey + "_"))
            {
                string text = data[1];
                // Answer rows hold the button text in column 1 and the follow-up dialogue number
                // in column 2.
                int nextDialogueKey = System.Convert.ToInt32(data[2]);
                dialogue.Answers.Add(new Answer(text, nextDialogueKey));
            }
        }

        dialogue.HasAnswers = (dialogue.Answers.Count > 0);

        // Returns null when there is nothing to show, which makes StartDialogue return false.
        return dialogue.DialogueLines.Count == 0 && !dialogue.HasAnswers ? null : dialogue;
    }

    private void UpdateSuspectEntryField(string field, SuspectEntry suspectEntry)
    {
        if (suspectEntry == null) { return; }

        DossierFieldType type = GetDossierFieldType(field);
        suspectEntry.ChangeFieldStatus(type, FieldStatus.FromDialogue);
    }

    private DossierFieldType GetDossierFieldType(string field)
    {
        // Parsing ignores case; an unknown name logs a warning and falls back to Name.
        if (System.Enum.TryParse(field, true, out DossierFieldType value)) { return value; }

        Debug.LogWarning($"Unhandled field: {field}");
        return DossierFieldType.Name;
    }
}
