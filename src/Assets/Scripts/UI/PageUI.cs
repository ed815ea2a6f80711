/*
 * Holds the grid of cells for one page and keeps track of the selected cell. A controller builds
 * the cells with InitializePageUI and refreshes them through UpdateCells, which calls each
 * subclass's UpdateOneCell. It learns of clicks through OnDescriptionRequested, which carries the
 * clicked cell's list index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PageUI<TEntry, TCellUI> : MonoBehaviour
    where TEntry : Entry
    where TCellUI : CellUI
{
    [SerializeField] protected RectTransform contentPanel;
    [SerializeField] protected List<TCellUI> uiCells = new();
    [SerializeField] protected TCellUI cellPrefab;
    public Action<int> OnDescriptionRequested;
    public TCellUI CurrentSelectedCell { get; set; }
    public void InitializePageUI(int gridSize)
    {
        // Appends gridSize new cells under contentPanel; each cell's Index is the loop counter.
        for (int i = 0; i < gridSize; i++)
        {
            TCellUI cell = Instantiate(cellPrefab, contentPanel);
            cell.Index = i;
            uiCells.Add(cell);
        }
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpdateCells(IEnumerable<TEntry> entries)
    {
        // A null list leaves every cell as it is, and cells with no entry in the list are not
        // touched either.
        if (entries == null) { return; }

        foreach (TEntry entry in entries)
        {
            UpdateOneCell(entry);
        }
    }

    public void SelectCellByEntry(TEntry entry)
    {
        // Position indexes uiCells directly, so it must lie within the built grid.
        uiCells[entry.Position].Select();
    }
    public void DeselectCellByEntry(int position)
    {
        uiCells[position].Deselect();
    }

    public void ResetSelection()
    {
        ResetDescription();
        DeselectAllCells();
    }

    protected void DeselectAllCells()
    {
        foreach (TCellUI cell in uiCells)
        {
            cell.Deselect();
        }
    }

    public abstract void UpdateOneCell(TEntry entry);
    public abstract void ResetDescription();

    protected virtual void HandleCellSelection(CellUI cell)
    {
        TCellUI uiCell = cell as TCellUI;
        if (uiCell == null)
        { return; }

        int clickedCellIndex = uiCells.IndexOf(uiCell);
        if (clickedCellIndex == -1)
        { return; }

        // Clicking the selected cell again keeps it selected and only repeats the description
        // request.
        if (uiCell != CurrentSelectedCell)
        {
            CurrentSelectedCell?.Deselect();
        }
        CurrentSelectedCell = uiCell;
        OnDescriptionRequested?.Invoke(clickedCellIndex);
    }

    protected void HandleShowCellActions(CellUI item)
    {
    }

}
