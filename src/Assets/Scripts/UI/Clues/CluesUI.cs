/*
 * Shows the clue grid and the selected clue's picture, title and text, and turns cell clicks and
 * drags into selection, drag and swap events. Cells report selection, drag start, drop and drag
 * end. Between those calls the class keeps the index of the dragged cell, so a drop can be raised
 * as OnSwapItems(from, to). Selecting a cell also gives its entry to the variance controller and
 * asks it to show its popup.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CluesUI : PageUI<ClueEntry, ClueCellUI>
{
    [SerializeField] private Image selectedClueImage;
    [SerializeField] private TextMeshProUGUI selectedClueTitle;
    [SerializeField] private TextMeshProUGUI selectedClueDesription;
    [SerializeField] private UIMouseFollower mouseFollower;
    private CluesController CluesController => GameScene.Instance.CluesController;
    private VarianceController VarianceController => GameScene.Instance.VarianceController;
    /// <summary>
    /// Index into uiCells of the cell being dragged, or -1 when no drag is in progress; HandleSwap
    /// relies on -1 to ignore drops that have no source.
    /// </summary>
    private int currentlyDraggedClueIndex = -1;

    public event Action<int> OnStartDragging;
    public event Action<int> OnItemActionRequested;
    public event Action<int, int> OnSwapItems;

    /// <summary>
    /// Hooks only the cells already in uiCells, so the grid must be built before this component is
    /// enabled; cells added while it is enabled get no handlers.
    /// </summary>
    private void OnEnable()
    {
        mouseFollower.Toggle(false);

        foreach (ClueCellUI cell in uiCells)
        {
            cell.OnCellSelected += HandleCellSelection;
            cell.OnClueBeginDrag += HandleBeginDrag;
            cell.OnCellDroppedOn += HandleSwap;
            cell.OnClueEndDrag += HandleEndDrag;
        }
    }

    /// <summary>
    /// Clears the drag, the popup and the selection before unhooking, so reopening the page starts
    /// with nothing dragged or selected.
    /// </summary>
    private void OnDisable()
    {
        mouseFollower.Toggle(false);
        VarianceController.HideSelectCluePopup();

        ResetDraggedClue();
        ResetSelection();

        foreach (ClueCellUI cell in uiCells)
        {
            cell.OnCellSelected -= HandleCellSelection;
            cell.OnClueBeginDrag -= HandleBeginDrag;
            cell.OnCellDroppedOn -= HandleSwap;
            cell.OnClueEndDrag -= HandleEndDrag;
        }
    }
    public override void UpdateOneCell(ClueEntry entry)
    {
        // Entries whose position is past the built grid are skipped rather than indexed.
        if (entry.Position >= uiCells.Count) { return; }

        ClueInfo clue = CluesController.GetClueInfo(entry.Key);
        // A cell shows the sprite only when the clue has one and the quantity is non-zero; an
        // entry with quantity 0 clears its cell.
        if (clue.Sprite != null
            && entry.Quantity != 0)
        {
            uiCells[entry.Position]
                .SetData(clue.Sprite);
        }
        else
        {
            uiCells[entry.Position].ResetData();
        }
    }
    public void ResetOneCell(int cellPos)
    {
        uiCells[cellPos].ResetData();
    }

    private void HandleBeginDrag(ClueCellUI clueCell)
    {
        int clueIndex = uiCells.IndexOf(clueCell);
        // Cells that are not in this grid, and empty cells, cannot start a drag.
        if (clueIndex == -1 || clueCell.IsEmpty)
        { return; }

        currentlyDraggedClueIndex = clueIndex;
        // Selection runs first, so the description and the variance state are filled before
        // OnStartDragging listeners run.
        HandleCellSelection(clueCell);
        OnStartDragging?.Invoke(clueIndex);
    }

    public void CreateDraggedEvidence(Sprite sprite)
    {
        mouseFollower.Toggle(true);
        mouseFollower.SetData(sprite);
    }

    private void HandleEndDrag(ClueCellUI clueCell)
    {
        if (currentlyDraggedClueIndex < 0
            || currentlyDraggedClueIndex >= uiCells.Count)
        { return; }

        ResetDraggedClue();
    }

    private void ResetDraggedClue()
    {
        mouseFollower.Toggle(false);
        currentlyDraggedClueIndex = -1;
    }

    private void HandleSwap(ClueCellUI clueCell)
    {
        int swapIndex = uiCells.IndexOf(clueCell);
        if (swapIndex == -1
            || currentlyDraggedClueIndex == -1)
        { return; }

        // Passes the dragged cell's index, then the drop target's index; for example, dragging
        // cell 2 onto cell 5 raises (2, 5).
        OnSwapItems?.Invoke(currentlyDraggedClueIndex, swapIndex);
    }

    public override void ResetDescription()
    {
        selectedClueImage.gameObject.SetActive(false);
        selectedClueTitle.text = "";
        selectedClueDesription.text = "";
    }

    public void SetDescription(ClueInfo clue)
    {
        selectedClueImage.gameObject.SetActive(true);
        selectedClueImage.sprite = clue.Sprite;
        selectedClueImage.preserveAspect = true;
        selectedClueTitle.text = clue.Title;
        selectedClueDesription.text = clue.Description;
    }

    protected override void HandleCellSelection(CellUI cell)
    {
        base.HandleCellSelection(cell);
        ClueCellUI clueCell = cell as ClueCellUI;
        if (clueCell == null)
        { return; }

        int clueSelectedIndex = uiCells.IndexOf(clueCell);
        if (clueSelectedIndex == -1)
        { return; }

        ClueEntry clueEntry = CluesController.GetEntryAtPos(clueSelectedIndex);
        // Set before TryShowVariancePopup is called, so that call sees the newly selected clue.
        VarianceController.CurrentClue = clueEntry;
        VarianceController.TryShowVariancePopup(clueCell);
    }

}
