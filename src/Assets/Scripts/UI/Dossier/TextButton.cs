/*
 * Clickable dossier text field tagged with a DossierFieldType. It raises an event carrying itself,
 * only on right clicks.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class TextButton : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private DossierFieldType fieldType;
    public DossierFieldType FieldType { get => fieldType; }

    public event Action<TextButton> OnRightMouseBtnClicked;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Left and middle clicks are ignored.
        if (eventData.button == PointerEventData.InputButton.Right)
        {
            OnRightMouseBtnClicked?.Invoke(this);    
        }
    }
}
