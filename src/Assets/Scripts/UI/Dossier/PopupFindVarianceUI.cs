/*
 * A popup holding one find-variance button whose click is forwarded through OnButtonClicked;
 * Toggle shows or hides the whole popup object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopupFindVarianceUI : MonoBehaviour
{
    [SerializeField] private GameObject maincontainer;
    [SerializeField] private Button findVarianceButton;

    public Action OnButtonClicked;
    public GameObject MainContainer { get => maincontainer; private set => maincontainer = value; }

    public void OnClick()
    {
        OnButtonClicked?.Invoke();
    }

    public void Toggle(bool value)
    {
        gameObject.SetActive(value);
    }

}
