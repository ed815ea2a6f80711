/*
 * Drives the dossier page of the inventory UI over the suspect entries stored in the shared game
 * state. It wires UI events to handlers that fill the description panel for a clicked slot. When a
 * non-empty field is right-clicked on the selected suspect, it hands that suspect and field to the
 * variance controller and opens its popup at the button. It also adds suspects without duplicates
 * and looks up text in the CSV rows held by Game. Each CSV row is split on ';', with the key in
 * column 0 and the value in column 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class DossierController : PageController<SuspectEntry, DossierCellUI, DossierUI>
{
    private DossierFieldType selectedFieldType;
    protected override List<SuspectEntry> Data => Game.Instance.GameState.DossierData;
    private VarianceController VarianceController => GameScene.Instance.VarianceController;
    

    /// <summary>
    /// Subscriptions here are undone one-for-one in CleanupUI, so reopening the page does not stack
    /// handlers.
    /// </summary>
    protected override void PrepareUI()
    {
        UI.InitializePageUI(gridSize);
        UI.OnDescriptionRequested += HandleDescriptionRequest;
        UI.OnTextButtonClicked += HandleTextRightClickSelection;
    }

    protected override void CleanupUI()
    {
        UI.OnDescriptionRequested -= HandleDescriptionRequest;
        UI.OnTextButtonClicked -= HandleTextRightClickSelection;
    }

    protected override void SetDescription(SuspectEntry entry)
    {
        SuspectInfo suspectInfo = GetSuspectInfo(entry);
        UI.SetDescription(suspectInfo);
    }

    /// <summary>
    /// An empty slot clears the description but keeps the previously selected entry.
    /// </summary>
    protected override void HandleDescriptionRequest(int entryPos)
    {
        SuspectEntry entry = GetEntryAtPos(entryPos);
        if (entry != null)
        {
            SuspectInfo suspectInfo = GetSuspectInfo(entry);
            UI.SetDescription(suspectInfo);
            SelectedEntry = entry;
        }
        else
        {
            UI.ResetDescription();
        }
    }

    private void HandleTextRightClickSelection(TextButton textButton)
    {
        if (SelectedEntry == null) { return; }

        // Only the five fields listed are selectable, and only when they are not Empty. Name, Age,
        // Occupation and Testimony always give false.
        bool isSelectable = textButton.FieldType switch
        {
            DossierFieldType.LikePizza => SelectedEntry.LikePizza.Status == FieldStatus.Empty ? false : true,
            DossierFieldType.DislikePizza => SelectedEntry.DislikePizza.Status == FieldStatus.Empty ? false : true,
            DossierFieldType.Allergy => SelectedEntry.Allergy.Status == FieldStatus.Empty ? false : true,
            DossierFieldType.Hobbies => SelectedEntry.Hobbies.Status == FieldStatus.Empty ? false : true,
            DossierFieldType.Characteristic => SelectedEntry.Characteristic.Status == FieldStatus.Empty ? false : true,
            _ => false
        };
        
        if (isSelectable)
        {
            selectedFieldType = textButton.FieldType;

            // The variance controller gets the suspect and field before its popup opens at the
            // button's world position.
            VarianceController.CurrentSuspect = SelectedEntry;
            VarianceController.FieldType = textButton.FieldType;
            VarianceController.ShowPopupFindVariance(textButton.gameObject.transform.position);
        }
    }

    /// <summary>
    /// Keys are matched with a linear scan, so a repeated key is ignored.
    /// </summary>
    public void AddSuspect(string key)
    {
        for (int i = 0; i < Data.Count; i++)
        {
            if (Data[i].Key == key) { return; }
        }

        // The position is the current count, so with three suspects the new one takes position 3.
        // Setting Name to FromDialogue loads its text from the CSV row "{key}_Name_rus".
        var newEntry = new SuspectEntry(Data.Count, key);
        newEntry.ChangeFieldStatus(DossierFieldType.Name, FieldStatus.FromDialogue);

        Data.Add(newEntry);
    }

    public string GetSuspectName(string key)
    {   
        // The scan starts at row 1, so row 0 is never matched. Returns the trimmed value, or null
        // when no row matches.
        for (int i = 1; i < Game.Instance.DataFileCSV.Length; i++)
        {
            string[] data = Game.Instance.DataFileCSV[i].Split(';');
            if (data[0] ==  $"{key}_{DossierFieldType.Name}_rus")
            {
                return data[1].Trim();
            }
        }
        return null;
    }

    public SuspectInfo GetSuspectInfo(SuspectEntry suspectEntry)
    {
        // The pizza and allergy texts get Russian labels. A null field text interpolates as empty,
        // so an Empty allergy shows just the label.
        SuspectInfo suspectInfo = new SuspectInfo
        {
            Key = suspectEntry.Key,
            Name = suspectEntry.Name.Text,
            Age = suspectEntry.Age.Text,
            Occupation = suspectEntry.Occupation.Text,
            LikePizza = $"Любимая пицца: {suspectEntry.LikePizza.Text}",
            DislikePizza = $"Нелюбимая пицца: {suspectEntry.DislikePizza.Text}",
            Allergy = $"Аллергия: {suspectEntry.Allergy.Text}",
            Hobbies = suspectEntry.Hobbies.Text,
            Characteristic = suspectEntry.Characteristic.Text,
            Testimony = suspectEntry.Testimony.Text,
            IsInterrogationAvailable = suspectEntry.IsInterrogationAvailable
        };

        // Resources.Load returns null when no sprite exists under this path, leaving the icon
        // unset.
        Sprite sprite = Resources.Load<Sprite>($"SuspectIcons/{suspectEntry.Key}");
        suspectInfo.Sprite = sprite;

        return suspectInfo;
    }

    /// <summary>
    /// Unlike GetSuspectName, this scans from row 0 and returns the value untrimmed.
    /// </summary>
    public string GetFieldTextFromData(string key)
    {
        for (int i = 0; i < Game.Instance.DataFileCSV.Length; i++)
        {
            string[] data = Game.Instance.DataFileCSV[i].Split(';');
            if (data[0] == key)
            {
                return data[1];
            }
        }
        return null;
    }
}
