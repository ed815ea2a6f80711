/*
 * Plain holder for a clue's key, text and icon, filled by GetClueInfo.
 */
using UnityEngine;

public class ClueInfo
{
    public string Key;
    public string Title;
    public string Description;
    public Sprite Sprite;
}
