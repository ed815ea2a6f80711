/*
 * A dialogue view that shows a speaker's name, line and portrait plus a row of answer buttons, and
 * passes area, answer and close clicks on to whoever subscribed to its callbacks. ShowUI activates
 * the view, clears all text and the portrait, and hides the answer buttons. A new conversation
 * therefore starts blank until ShowNextLine and SetButtonsText fill it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueUI : MonoBehaviour
{
    [SerializeField] private Image characterImage;
    [SerializeField] private GameObject dialoguePanel;
    [SerializeField] private GameObject buttonsParent;
    [SerializeField] List<Button> buttons;
    [SerializeField] List<TextMeshProUGUI> buttonsTMP;
    [SerializeField] private TextMeshProUGUI characterNameTextArea;
    [SerializeField] private TextMeshProUGUI dialogueLineTextArea;

    public System.Action OnNextDialogueLineRequested;
    public System.Action<int> OnAnswerButtonClicked;
    public System.Action OnClosingButtonClicked;

    public void ShowUI()
    {
        gameObject.SetActive(true);
        ResetAll();
        HideButtons();
    }
    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    public void OnDialogueAreaClicked()
    {
        OnNextDialogueLineRequested?.Invoke();
    }

    public void ShowNextLine(string charName, string text)
    {
        characterNameTextArea.text = charName;
        dialogueLineTextArea.text = text;
    }

    public void ShowButtons()
    {
        buttonsParent.SetActive(true);
    }

    public void HideButtons()
    {
        buttonsParent.SetActive(false);
    }

    public void ShowDialoguePanel()
    {
        dialoguePanel.SetActive(true);
    }

    public void HideDialoguePanel()
    {
        dialoguePanel.SetActive(false);
    }

    /// <summary>
    /// Writes answer i into label i, so answers must not outnumber buttonsTMP; labels beyond the
    /// answer count keep their old text.
    /// </summary>
    public void SetButtonsText(List<Answer> answers)
    {
        for (int i = 0; i < answers.Count; i++)
        {
            buttonsTMP[i].text = answers[i].Text;
        }
    }

    /// <summary>
    /// The button number is passed to subscribers unchanged.
    /// </summary>
    public void OnAnswerButtonClick(int numberButton)
    {
        OnAnswerButtonClicked?.Invoke(numberButton);
    }

    public void SetCharacterImage(Sprite sprite)
    {
        characterImage.sprite = sprite;
        characterImage.preserveAspect = true;
    }
    
    /// <summary>
    /// Clears the portrait and every label but leaves the visibility of buttons and panel to the
    /// caller.
    /// </summary>
    private void ResetAll()
    {
        characterImage.sprite = null;
        foreach (TextMeshProUGUI buttonTMP in buttonsTMP)
        {
            buttonTMP.text = "";
        }
        characterNameTextArea.text = "";
        dialogueLineTextArea.text = "";
    }

    public void OnClosingButtonClick()
    {
        OnClosingButtonClicked?.Invoke();
    }
}
