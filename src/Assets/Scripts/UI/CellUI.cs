/*
 * Base behaviour for a clickable grid cell that shows a sprite. A cell is either empty, with its
 * image hidden and its button disabled, or filled through SetData. A left click on a filled cell
 * that is not already selected selects it: the border is shown and OnCellSelected is raised, so
 * listeners learn which cell was chosen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class CellUI : MonoBehaviour, IPointerClickHandler, ISelectHandler, IDeselectHandler
{
    [SerializeField] protected Image image;
    [SerializeField] protected GameObject borders;
    [SerializeField] protected Button buttonComp;

    public event System.Action<CellUI> OnCellSelected;

    public bool IsEmpty { get; private set; }
    public bool IsSelected { get; set; }
    public int Index { get; set; }

    protected void Awake()
    {
        // Every cell starts empty and non-interactable until SetData fills it.
        ResetData();
    }

    public virtual void Select()
    {
        IsSelected = true;
        borders.SetActive(true);
        OnCellSelected?.Invoke(this);
    }
    /// <summary>
    /// Clears the flag and hides the border without raising any event.
    /// </summary>
    public virtual void Deselect()
    {
        IsSelected = false;
        borders.SetActive(false);
    }
    public virtual void SetData(Sprite sprite)
    {
        image.gameObject.SetActive(true);
        image.sprite = sprite;
        image.preserveAspect = true;
        IsEmpty = false;
        buttonComp.interactable = true;
    }
    /// <summary>
    /// Hides the image but leaves the old sprite assigned. Clicks are ignored afterwards because
    /// IsEmpty becomes true.
    /// </summary>
    public virtual void ResetData()
    {
        image.gameObject.SetActive(false);
        IsEmpty = true;
        buttonComp.interactable = false;
    }
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // Right and middle clicks, empty cells and repeat clicks on an already selected cell do
        // nothing.
        if (eventData.button == PointerEventData.InputButton.Left 
            && !IsEmpty && !IsSelected)
        {
            Select();
        }
    }

    public void OnSelect(BaseEventData eventData) { }
    public void OnDeselect(BaseEventData eventData) { }
}
