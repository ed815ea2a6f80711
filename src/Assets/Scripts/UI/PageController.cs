/*
 * Base for a page that fills a PageUI grid from a list of entries and handles selection within it.
 * ShowUI fixes the order: show the page, clear selection and description, refresh every cell from
 * Data, then reselect the remembered entry. Subclasses supply Data, build the view in PrepareUI,
 * which runs from Awake, and may undo it in CleanupUI.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PageController<TEntry, TCellUI, TUI> : MonoBehaviour
    where TEntry : Entry
    where TCellUI : CellUI
    where TUI : PageUI<TEntry, TCellUI>
{
    [SerializeField] protected TUI uiPage;
    /// <summary>
    /// Number of grid cells; it also caps the search in GetFirstEntry, and a value of zero turns
    /// off selection.
    /// </summary>
    [SerializeField] protected int gridSize = 10;
    protected abstract List<TEntry> Data { get; }
    public TEntry SelectedEntry { get; protected set; }
    protected TEntry LastEntry { get; set; }
    protected TUI UI => uiPage;
    protected virtual void Awake()
    {
        PrepareUI();
    }

    private void OnDestroy()
    {
        CleanupUI();
    }

    public void ShowUI()
    {
        uiPage.Show();
        ResetSelection();
        UpdateUI();
        SelectLastEntry();
    }
    public void HideUI() => uiPage.Hide();

    protected abstract void PrepareUI();
    protected virtual void CleanupUI()
    { }
    protected void ResetSelection() => UI.ResetSelection();
    protected void UpdateUI() => UI.UpdateCells(Data);

    protected abstract void SetDescription(TEntry entry);
    protected abstract void HandleDescriptionRequest(int entryPos);

    protected void SelectEntry(TEntry entry)
    {
        if (entry != null && gridSize > 0)
        {
            UI.SelectCellByEntry(entry);
        }
    }

    protected void SelectFirstEntry()
    {
        TEntry firstEntry = GetFirstEntry();
        SelectEntry(firstEntry);
    }

    protected void SelectLastEntry()
    {
        // With no remembered entry, the last item in Data is used, which is not always the entry
        // with the highest Position.
        if (LastEntry == null && Data.Count > 0)
        {
            LastEntry = Data[Data.Count - 1];    
        }

        SelectEntry(LastEntry);
    }

    protected TEntry GetFirstEntry()
    {
        TEntry firstEntry = default;
        // Starting at gridSize skips entries outside the grid, and the strict comparison keeps the
        // earliest entry on ties: positions 3, 1, 1 pick the first 1.
        int lowestPos = gridSize;
        foreach (var entry in Data)
        {
            if (entry.Position < lowestPos)
            {
                lowestPos = entry.Position;
                firstEntry = entry;
            }
        }
        return firstEntry;
    }

    public TEntry GetLastEntryByPos()
    {
        TEntry lastEntry = default;
        // Data with positions 4, 7, 2 gives the entry at 7 here and the entry at 2 from
        // GetLastEntryInList; negative positions are never chosen.
        int highestPos = -1;
        foreach (var entry in Data)
        {
            if (entry.Position > highestPos)
            {
                highestPos = entry.Position;
                lastEntry = entry;
            }
        }
        return lastEntry;
    }

    public TEntry GetLastEntryInList()
    {
        return Data.Count > 0
            ? Data[Data.Count - 1]
            : default;
    }

    /// <summary>
    /// A linear scan that returns the first match, or default when nothing matches.
    /// </summary>
    public TEntry GetEntryByKey(string key)
    {
        foreach (var entry in Data)
        {
            if (entry.Key == key)
            {
                return entry;
            }
        }
        return default;
    }

    public TEntry GetEntryAtPos(int pos)
    {
        foreach (var entry in Data)
        {
            if (entry.Position == pos)
            {
                return entry;
            }
        }
        return default;
    }

}
