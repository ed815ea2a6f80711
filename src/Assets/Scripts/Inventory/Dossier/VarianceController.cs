/*
 * Runs the two-step search for a contradiction in a suspect's dossier. The find-variance popup's
 * button hides that popup, sets isFindingVariance and raises OnFindingVariance. While that flag is
 * set and CurrentClue is not null, TryShowVariancePopup puts the select-clue popup over the given
 * cell. That popup's button compares CurrentClue's key with the trimmed data text stored under the
 * suspect's variance key for FieldType; a match marks the field FromVariance with the clue's
 * title, records the key once and opens interrogation, and anything else is only logged. Either
 * way the popup hides and the search ends, so CurrentSuspect, FieldType and CurrentClue must be
 * set before that button is pressed.
 */
using System;
using UnityEngine;

public class VarianceController : MonoBehaviour
{
    [SerializeField] private PopupFindVarianceUI popupFindVariance;
    [SerializeField] private PopupSelectClueUI popupSelectClue;
    private bool isFindingVariance;

    public SuspectEntry CurrentSuspect { get; set; }
    public DossierFieldType FieldType { get; set; }
    public ClueEntry CurrentClue { get; set; }

    public event Action OnFindingVariance;

    void Awake()
    {
        popupFindVariance.OnButtonClicked += HandleFindVarianceClicked;
        popupSelectClue.OnButtonClicked += HandleSelectClueClicked;
    }

    void OnDestroy()
    {
        popupFindVariance.OnButtonClicked -= HandleFindVarianceClicked;
        popupSelectClue.OnButtonClicked -= HandleSelectClueClicked;
    }

    public void ShowPopupFindVariance(Vector3 position)
    {
        popupFindVariance.MainContainer.transform.position = position;
        popupFindVariance.Toggle(true);
    }

    public void HidePopupFindVariance()
    {
        popupFindVariance.Toggle(false);
    }

    public void TryShowVariancePopup(ClueCellUI cell)
    {
        if (!isFindingVariance || CurrentClue == null) { return; }

        popupSelectClue.SetToSelectedCell(cell.GetComponent<RectTransform>());
        popupSelectClue.Toggle(true);
    }

    public void HideSelectCluePopup()
    {
        popupSelectClue.Toggle(false);
        isFindingVariance = false;
    }

    private void HandleFindVarianceClicked()
    {
        HidePopupFindVariance();
        isFindingVariance = true;
        OnFindingVariance?.Invoke();
    }

    private void HandleSelectClueClicked()
    {
        // Suspect key "s1" with field Testimony gives "s1_Testimony_variance". When no data text
        // exists the result is null, which never equals a key, so the else branch runs.
        string varianceKey = $"{CurrentSuspect.Key}_{FieldType}_variance";
        if (GameScene.Instance.DossierController.GetFieldTextFromData(varianceKey)?.Trim() == CurrentClue.Key)
        {
            string clueTitle = GameScene.Instance.CluesController.GetClueInfo(CurrentClue.Key).Title;
            CurrentSuspect.ChangeFieldStatus(FieldType, FieldStatus.FromVariance, clueTitle);
            if (!CurrentSuspect.FoundVariancesKeys.Contains(varianceKey))
            {
                CurrentSuspect.FoundVariancesKeys.Add(varianceKey);
            }
            CurrentSuspect.IsInterrogationAvailable = true;
        }
        else
        {
            Debug.Log($"Улика {CurrentClue.Key} ничему не противоречит в пункте {FieldType}.");
        }

        HideSelectCluePopup();
    }
}
