/*
 * Places a selection popup under a clue cell and passes its button click on to OnButtonClicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSelectClueUI : MonoBehaviour
{
    [SerializeField] private RectTransform mainContainer;
    [SerializeField] private Button selectButton;

    public System.Action OnButtonClicked;
    
    public void SetToSelectedCell(RectTransform clueRect)
    {
        mainContainer.position = new Vector2(clueRect.position.x, clueRect.position.y);
        // The popup first moves to the cell's centre in world space, then moves down half the
        // cell's height locally; a 100-unit-tall cell puts it 50 units lower.
        float yOffset = clueRect.rect.height / 2;
        mainContainer.localPosition = new Vector2(mainContainer.localPosition.x, mainContainer.localPosition.y - yOffset);
    }

    public void Toggle(bool value)
    {
        gameObject.SetActive(value);
    }

    public void OnClick()
    {
        OnButtonClicked?.Invoke();
    }
}
