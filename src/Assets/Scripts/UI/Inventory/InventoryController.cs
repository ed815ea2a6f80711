/*
 * Opens and closes the inventory window, switches between its clue and dossier tabs, and keeps
 * IsInventoryOpen in step. Bookmark clicks from the inventory view and the variance controller's
 * OnFindingVariance event are routed to the same tab-switching methods.
 */
using UnityEngine;

public class InventoryController : MonoBehaviour
{
    [SerializeField] private InventoryUI uiInventory;
    [SerializeField] private CluesController cluesController;
    [SerializeField] private DossierController dossierController;
    private VarianceController VarianceController => GameScene.Instance.VarianceController;
    public bool IsInventoryOpen { get; private set; }

    /// <summary>
    /// Reads GameScene.Instance during Awake, so the scene object must already be set up at that
    /// point.
    /// </summary>
    void Awake()
    {
        IsInventoryOpen = false;
        PrepareUI();
        VarianceController.OnFindingVariance += ShowCluesUIForVariance;
    }

    void Start()
    {
        uiInventory.HideUI();
    }

    private void PrepareUI()
    {
        uiInventory.OnCluesSelected += ShowCluesUI;
        uiInventory.OnDossierSelected += ShowDossierUI;
        uiInventory.OnClosingButtonClicked += HideInventoryUI;
    }

    void OnDestroy()
    {
        // Unity's null check is also true for a destroyed view, so no handlers are removed from it
        // during teardown.
        if (uiInventory != null)
        {
            uiInventory.OnCluesSelected -= ShowCluesUI;
            uiInventory.OnDossierSelected -= ShowDossierUI;
            uiInventory.OnClosingButtonClicked -= HideInventoryUI;
        }

        VarianceController.OnFindingVariance -= ShowCluesUIForVariance;
    }

    public void ShowInventoryUI(PageName pageName)
    {
        uiInventory.ShowUI();
        IsInventoryOpen = true;
        switch (pageName)
        {
            case PageName.Clues:
                cluesController.ShowUI();
                dossierController.HideUI();
                break;
            case PageName.Dossier:
                dossierController.ShowUI();
                cluesController.HideUI();
                break;
            // Any other page closes everything, and the flag set to true just above ends up false
            // again.
            default:
                HideInventoryUI();
                break;
        }
    }

    public void HideInventoryUI()
    {
        HideAllTabs();
        uiInventory.HideUI();
        IsInventoryOpen = false;
    }

    private void HideAllTabs()
    {
        cluesController.HideUI();
        dossierController.HideUI();
    }

    public void ShowCluesUI()
    {
        dossierController.HideUI();
        cluesController.ShowUI();
    }

    public void ShowDossierUI()
    {
        cluesController.HideUI();
        dossierController.ShowUI();
    }

    /// <summary>
    /// Only switches tabs; it neither opens the inventory window nor changes IsInventoryOpen.
    /// </summary>
    private void ShowCluesUIForVariance()
    {
        ShowCluesUI();
    }

}
