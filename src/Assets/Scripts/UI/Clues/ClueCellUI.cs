/*
 * Inventory cell for clues that adds drag-and-drop on top of CellUI selection. It only raises
 * events: one when a drag starts from a filled cell, one when any drag ends, and one when
 * something is dropped onto it.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClueCellUI : CellUI, IBeginDragHandler, IEndDragHandler, IDropHandler, IDragHandler
{
    [SerializeField] private Image quantityBackground;
    [SerializeField] private TextMeshProUGUI quantityText;

    public event Action<ClueCellUI> OnCellDroppedOn;
    public event Action<ClueCellUI> OnClueBeginDrag;
    public event Action<ClueCellUI> OnClueEndDrag;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Drags that start on an empty cell raise nothing, but OnEndDrag still fires for them.
        if (!IsEmpty)
        {
            OnClueBeginDrag?.Invoke(this);    
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        OnClueEndDrag?.Invoke(this);
    }

    public void OnDrop(PointerEventData eventData)
    {
        OnCellDroppedOn?.Invoke(this);
    }

    /// <summary>
    /// Empty handler; Unity only sends begin and end drag events to objects that also handle
    /// OnDrag.
    /// </summary>
    public void OnDrag(PointerEventData eventData) { }
}
