/*
 * Manages the clue page of the inventory. Clues are stored as entries in the saved game state,
 * each at a grid position, and their titles, descriptions and icons are looked up by key in the
 * CSV rows and in Resources. AddClue places a new clue in the lowest free cell and opens the
 * inventory on this page. Drag, drop and selection events from the page UI move entries and
 * refresh the description panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CluesController : PageController<ClueEntry, ClueCellUI, CluesUI>
{
    /// <summary>
    /// Backed by the game state list, so added or moved clues are saved with the game.
    /// </summary>
    protected override List<ClueEntry> Data => Game.Instance.GameState.CluesData;

    protected override void PrepareUI()
    {
        UI.InitializePageUI(gridSize);
        // Each handler subscribed here is removed in CleanupUI.
        UI.OnDescriptionRequested += HandleDescriptionRequest;
        UI.OnSwapItems += HandleSwapClues;
        UI.OnStartDragging += HandleDragging;
        UI.OnItemActionRequested += HandleItemActionRequest;
    }

    protected override void CleanupUI()
    {
        UI.OnDescriptionRequested -= HandleDescriptionRequest;
        UI.OnSwapItems -= HandleSwapClues;
        UI.OnStartDragging -= HandleDragging;
        UI.OnItemActionRequested -= HandleItemActionRequest;
    }

    protected override void SetDescription(ClueEntry entry)
    {
        ClueInfo clueInfo = GetClueInfo(entry.Key);
        UI.SetDescription(clueInfo);
    }

    /// <summary>
    /// Returns the quantity left over: unchanged when the clue is already owned or no cell is free,
    /// and 0 once it is added. A clue is always stored with quantity 1.
    /// </summary>
    public int AddClue(string key, int quantity)
    {
        if (GetEntryByKey(key) != null) { return quantity; }

        int freePos = GetFreePosition();
        if (freePos < 0) { return quantity; } // Нет свободного места

        ClueEntry newEntry = AddClueInFreeCell(freePos, key);
        LastEntry = newEntry;

        GameScene.Instance.InventoryController.ShowInventoryUI(PageName.Clues);

        quantity = 0;
        return quantity;
    }

    private ClueEntry AddClueInFreeCell(int freePos, string key)
    {
        var newEntry = new ClueEntry(freePos, 1, key);
        Data.Add(newEntry);
        return newEntry;
    }

    /// <summary>
    /// Returns the lowest unused position below gridSize, or -1 if none is free; with positions 0,
    /// 1 and 3 used in a grid of 4, it returns 2.
    /// </summary>
    private int GetFreePosition()
    {
        HashSet<int> occupiedPositions = new HashSet<int>();
        foreach (var entry in Data)
        {
            occupiedPositions.Add(entry.Position);
        }

        for (int i = 0; i < gridSize; i++)
        {
            if (!occupiedPositions.Contains(i))
            {
                return i;
            }
        }
        return -1; // Нет свободных позиций
    }

    private void HandleItemActionRequest(int index)
    {
        return;
    }

    private void HandleDragging(int index)
    {
        ClueEntry entry = GetEntryAtPos(index);
        if (entry == null) { return; }
        ClueInfo clueInfo = GetClueInfo(entry.Key);
        if (entry == null) { return; }
        UI.CreateDraggedEvidence(clueInfo.Sprite);
    }

    private void HandleSwapClues(int draggingClueIndex, int droppedOnClueIndex)
    {
        // The old cell is deselected before the move, so only the dragged clue's new cell ends up
        // selected.
        UI.DeselectCellByEntry(draggingClueIndex);
        ClueEntry draggingClueEntry = GetEntryAtPos(draggingClueIndex);
        ClueEntry droppedOnClueEntry = GetEntryAtPos(droppedOnClueIndex);

        draggingClueEntry.ChangePosition(droppedOnClueIndex);
        UI.UpdateOneCell(draggingClueEntry);
        UI.SelectCellByEntry(draggingClueEntry);
        ClueInfo clueInfo = GetClueInfo(draggingClueEntry.Key);
        UI.SetDescription(clueInfo);

        // An occupied target takes the dragged clue's old position in a swap; an empty target
        // means the cell the clue left is cleared.
        if (droppedOnClueEntry != null)
        {
            droppedOnClueEntry.ChangePosition(draggingClueIndex);
            UI.UpdateOneCell(droppedOnClueEntry);
        }
        else
        {
            UI.ResetOneCell(draggingClueIndex);
        }
    }

    protected override void HandleDescriptionRequest(int entryPos)
    {
        ClueEntry entry = GetEntryAtPos(entryPos);
        if (entry != null)
        {
            ClueInfo clueInfo = GetClueInfo(entry.Key);
            UI.SetDescription(clueInfo);
            SelectedEntry = entry;
        }
        else
        {
            // Clicking an empty cell clears the panel but keeps the previous SelectedEntry.
            UI.ResetDescription();
        }
    }

    public ClueInfo GetClueInfo(string key)
    {
        ClueInfo clueInfo = new ClueInfo();
        clueInfo.Key = key;

        Sprite sprite = Resources.Load<Sprite>($"ClueIcons/{key}");
        clueInfo.Sprite = sprite;

        // Rows keyed "<key>_title_rus" and "<key>_description_rus" fill the text. A later matching
        // row overwrites an earlier one, and a missing row leaves its field null.
        for (int i = 0; i < Game.Instance.DataFileCSV.Length; i++)
        {
            string[] data = Game.Instance.DataFileCSV[i].Split(';');

            if (data[0] == key + "_title_rus")
            {
                clueInfo.Title = data[1];
            }
            if (data[0] == key + "_description_rus")
            {
                clueInfo.Description = data[1];
            }
        }

        return clueInfo;
    }
}
