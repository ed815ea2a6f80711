/*
 * Holds one dialogue's data. Its three lists start empty, so they can be appended to without null
 * checks.
 */
using System.Collections.Generic;

public class Dialogue
{
    public string Key;
    public string CharacterKey;
    public int NumberDialogue;
    public string AnswersKey;
    public int NextDialogueKey;
    public string NewClueID;
    public bool HasAnswers;
    public List<DialogueLine> DialogueLines = new List<DialogueLine>();
    public List<Answer> Answers = new List<Answer>();
    public List<int> DossierItemNumbers = new List<int>();
}
