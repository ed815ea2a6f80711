/*
 * Clickable bookmark that raises a parameterless event on any pointer click.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class BookmarkUI : MonoBehaviour, IPointerClickHandler
{
    public event Action OnBookmarkClicked;

    public void OnPointerClick(PointerEventData eventData)
    {
        OnBookmarkClicked?.Invoke();
    }
}
