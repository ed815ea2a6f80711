/*
 * Keeps a UI object at the mouse position every frame, for example to show a dragged clue's sprite
 * under the cursor.
 */
using UnityEngine;

public class UIMouseFollower : MonoBehaviour
{
    [SerializeField] private Canvas canvas;
    [SerializeField] private ClueCellUI item;

    private void Awake()
    {
        // Overwrites any inspector-assigned references with the root Canvas and the first child
        // ClueCellUI.
        canvas = transform.root.GetComponent<Canvas>();
        item = GetComponentInChildren<ClueCellUI>();
    }

    private void OnEnable()
    {
        // Snaps to the cursor as soon as the object is enabled, so it does not show at its old
        // position for a frame before Update runs.
        transform.position = Input.mousePosition;
    }

    private void Update()
    {
        transform.position = Input.mousePosition;
    }

    public void SetData(Sprite sprite)
    {
        item.SetData(sprite);
    }

    public void Toggle(bool value)
    {
        // Deactivating the object also stops Update, so it stops following the mouse while hidden.
        gameObject.SetActive(value); 
    }

}
