/*
 * Plain data record for one suspect. Its text fields and sprite are copied directly into the
 * dossier detail panel.
 */
using UnityEngine;

public class SuspectInfo
{
    public string Key;
    public string Name;
    public string Age;
    public string Occupation;
    public string LikePizza;
    public string DislikePizza;
    public string Allergy;
    public string Hobbies;
    public string Characteristic;
    public string Testimony;
    public Sprite Sprite;
    public bool IsInterrogationAvailable;
}
