/*
 * Defines the base asset for named info items that carry an image.
 */
using UnityEngine;

public class InfoSO : ScriptableObject
{
    public int ID
    {
        // Unity instance IDs are not stable across sessions.
        get => GetInstanceID();
    }
    [field: SerializeField] public string Name { get; set; }
    [field: SerializeField] public Sprite Image { get; set; }
}
