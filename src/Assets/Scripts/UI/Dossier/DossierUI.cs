/*
 * Dossier page that fills suspect cells and shows the selected suspect's details. UpdateOneCell
 * asks DossierController for a SuspectInfo and fills or clears the cell at the entry's position.
 * SetDescription and ResetDescription write that info into the detail panel. While enabled, the
 * page listens for cell selections and for right clicks on its text buttons, and forwards those
 * clicks through OnTextButtonClicked. The variance popup is hidden both when the page opens and
 * when it closes.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DossierUI : PageUI<SuspectEntry, DossierCellUI>
{
    /// <summary>
    /// Label prefixes shown in the detail fields while no suspect is displayed.
    /// </summary>
    private const string namePrefix = "Имя: ";
    private const string agePrefix = "Возраст: ";
    private const string occupationPrefix = "Род деятельности: ";
    private const string likePizzaPrefix = "Любимая пицца: ";
    private const string dislikePizzaPrefix = "Нелюбимая пицца: ";
    private const string allergyPrefix = "Аллергия: ";
    private const string hobbiesPrefix = "Увлечения: ";

    [Header("Selected Suspect Info")]
    [SerializeField] private Image selectedSuspectImage;
    [SerializeField] private TextMeshProUGUI selectedSuspectName;
    [SerializeField] private TextMeshProUGUI selectedSuspectAge;
    [SerializeField] private TextMeshProUGUI selectedSuspectOccupation;
    [SerializeField] private TextMeshProUGUI selectedSuspectLikePizza;
    [SerializeField] private TextMeshProUGUI selectedSuspectDislikePizza;
    [SerializeField] private TextMeshProUGUI selectedSuspectAllergy;
    [SerializeField] private TextMeshProUGUI selectedSuspectHobbies;
    [SerializeField] private TextMeshProUGUI selectedSuspectCharacteristic;
    [SerializeField] private TextMeshProUGUI selectedSuspectTestimony;
    [SerializeField] private GameObject selectedSuspectInterrogationImage;

    [Header("Text Buttons")]
    [SerializeField] private List<TextButton> textButtons;

    public Action<TextButton> OnTextButtonClicked;
    /// <summary>
    /// Both controllers are looked up on the GameScene singleton at each access, so that singleton
    /// must exist before the page is enabled or disabled.
    /// </summary>
    private DossierController DossierController => GameScene.Instance.DossierController;
    private VarianceController VarianceController => GameScene.Instance.VarianceController;

    private void OnEnable()
    {
        VarianceController.HidePopupFindVariance();

        // Each handler added here is removed in OnDisable. Without that, every time the page is
        // reopened each click would be handled once more.
        foreach (DossierCellUI cell in uiCells)
        {
            cell.OnCellSelected += HandleCellSelection;
        }

        foreach (TextButton button in textButtons)
        {
            button.OnRightMouseBtnClicked += HandleTextRightClickSelection;
        }
    }

    private void OnDisable()
    {
        VarianceController.HidePopupFindVariance();

        foreach (DossierCellUI cell in uiCells)
        {
            cell.OnCellSelected -= HandleCellSelection;
        }

        foreach (TextButton button in textButtons)
        {
            button.OnRightMouseBtnClicked -= HandleTextRightClickSelection;
        }
    }

    public override void UpdateOneCell(SuspectEntry entry)
    {
        // Positions past the last cell are ignored.
        if (entry.Position >= uiCells.Count) { return; }

        SuspectInfo suspect =  DossierController.GetSuspectInfo(entry);
        // A suspect without a sprite leaves its slot empty and unclickable.
        if (suspect.Sprite != null)
        {
            uiCells[entry.Position].SetData(suspect.Sprite);
        }
        else
        {
            uiCells[entry.Position].ResetData();
        }
    }

    public override void ResetDescription()
    {
        selectedSuspectImage.sprite = null;
        // Fields that have a prefix fall back to the bare label. Hobbies, characteristic and
        // testimony are cleared completely.
        selectedSuspectName.text = namePrefix;
        selectedSuspectAge.text = agePrefix;
        selectedSuspectOccupation.text = occupationPrefix;
        selectedSuspectLikePizza.text = likePizzaPrefix;
        selectedSuspectDislikePizza.text = dislikePizzaPrefix;
        selectedSuspectAllergy.text = allergyPrefix;
        selectedSuspectHobbies.text = "";
        selectedSuspectCharacteristic.text = "";
        selectedSuspectTestimony.text = "";
        selectedSuspectInterrogationImage.SetActive(false);
    }

    /// <summary>
    /// Each text is replaced wholesale with the SuspectInfo string, so the label prefixes disappear
    /// unless those strings contain them.
    /// </summary>
    public void SetDescription(SuspectInfo suspect)
    {
        selectedSuspectImage.sprite = suspect.Sprite;
        selectedSuspectImage.preserveAspect = true;
        selectedSuspectName.text = suspect.Name;
        selectedSuspectAge.text = suspect.Age;
        selectedSuspectOccupation.text = suspect.Occupation;
        selectedSuspectLikePizza.text = suspect.LikePizza;
        selectedSuspectDislikePizza.text = suspect.DislikePizza;
        selectedSuspectAllergy.text = suspect.Allergy;
        selectedSuspectHobbies.text = suspect.Hobbies;
        selectedSuspectCharacteristic.text = suspect.Characteristic;
        selectedSuspectTestimony.text = suspect.Testimony;
        // The interrogation marker is visible only for suspects where interrogation is available.
        selectedSuspectInterrogationImage.SetActive(suspect.IsInterrogationAvailable);
    }

    private void HandleTextRightClickSelection(TextButton textButton)
    {
        OnTextButtonClicked?.Invoke(textButton);
    }

}
