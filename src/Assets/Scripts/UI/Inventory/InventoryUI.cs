/*
 * An inventory window view that turns clicks on its clue and dossier bookmarks, and on its close
 * button, into callbacks for a controller.
 */
using System;
using UnityEngine;

public class InventoryUI : MonoBehaviour
{
    [SerializeField] private CluesUI uiEvidence;
    [SerializeField] private DossierUI uiDossier;
    [SerializeField] private BookmarkUI uiCluesBookmark;
    [SerializeField] private BookmarkUI uiDossierBookmark;

    public Action OnCluesSelected;
    public Action OnDossierSelected;
    public Action OnClosingButtonClicked;

    /// <summary>
    /// Bookmark clicks are forwarded only while this object is enabled, because disabling it
    /// detaches the handlers.
    /// </summary>
    private void OnEnable()
    {
        uiCluesBookmark.OnBookmarkClicked += HandleCluesSelection;
        uiDossierBookmark.OnBookmarkClicked += HandleDossierSelection;
    }

    private void OnDisable()
    {
        uiCluesBookmark.OnBookmarkClicked -= HandleCluesSelection;
        uiDossierBookmark.OnBookmarkClicked -= HandleDossierSelection;
    }

    private void HandleCluesSelection()
    {
        OnCluesSelected?.Invoke();
    }

    private void HandleDossierSelection()
    {
        OnDossierSelected?.Invoke();
    }

    public void ShowUI()
    {
        gameObject.SetActive(true);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    public void OnClosingButtonClick()
    {
        OnClosingButtonClicked?.Invoke();
    }
}
