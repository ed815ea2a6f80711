/*
 * Inventory entries and their data. Entry holds a slot position and a read-only key. ClueEntry
 * adds a quantity. SuspectEntry keeps nine dossier Fields, each with a status and a text. Changing
 * a field's status through ChangeFieldStatus also resets its text: cleared for Empty, read from
 * Game's CSV rows for FromDialogue, or built from a clue name for FromVariance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ClueEntry : Entry
{
    [SerializeField] private int quantity;

    public ClueEntry(int position, int quantity, string key) : base(position, key)
    {
        this.quantity = quantity;
    }

    public int Quantity
    {
        get => quantity;
        set => quantity = value;
    }
}

[System.Serializable]
public class SuspectEntry : Entry
{
    public List<string> FoundVariancesKeys;
    public bool IsInterrogationAvailable;
    public Field Name;
    public Field Age;
    public Field Occupation;

    public Field LikePizza;
    public Field DislikePizza;
    public Field Allergy;
    public Field Hobbies;
    public Field Characteristic;
    public Field Testimony;
    /// <summary>
    /// Every field starts Empty with null text, and interrogation starts unavailable.
    /// </summary>
    public SuspectEntry(int position, string key) : base(position, key)
    {
        FoundVariancesKeys = new List<string>();
        IsInterrogationAvailable = false;
        Name = new Field (FieldStatus.Empty);
        Age = new Field (FieldStatus.Empty);
        Occupation = new Field (FieldStatus.Empty);
        LikePizza = new Field (FieldStatus.Empty);
        DislikePizza = new Field (FieldStatus.Empty);
        Allergy = new Field (FieldStatus.Empty);
        Hobbies = new Field (FieldStatus.Empty);
        Characteristic = new Field (FieldStatus.Empty);
        Testimony = new Field (FieldStatus.Empty);
    }

    /// <summary>
    /// A type that maps to no field gives null from GetFieldByType, so callers must pass one of the
    /// nine mapped types.
    /// </summary>
    public void ChangeFieldStatus(DossierFieldType dossierFieldType, FieldStatus status, string clueName = null)
    {
        Field field = GetFieldByType(dossierFieldType);
        // Setting the status a field already has is a no-op, so its text is not reloaded or
        // cleared.
        if (field.Status == status) { return; }

        field.Status = status;

        switch (field.Status)
        {
            case FieldStatus.Empty:
                field.Text = null;
                break;
            case FieldStatus.FromDialogue:
                // For key "chef" and Age, this looks up "chef_Age_rus".
                field.Text = GetFieldTextFromData($"{Key}_{dossierFieldType}_rus");
                break;
            case FieldStatus.FromVariance:
                // A null clueName leaves the sentence with no clue name at the front.
                field.Text = $"{clueName} противоречит этому пункту";
                break;
        }
    }

    /// <summary>
    /// Returns column 1 trimmed for the row whose column 0 equals the key, or null when none
    /// matches.
    /// </summary>
    private string GetFieldTextFromData(string key)
    {
        for (int i = 0; i < Game.Instance.DataFileCSV.Length; i++)
        {
            string[] data = Game.Instance.DataFileCSV[i].Split(';');
            if (data[0] == key)
            {
                return data[1].Trim();
            }
        }
        return null;
    }

    public Field GetFieldByType(DossierFieldType type)
    {
        return type switch
        {
            DossierFieldType.Name => Name,
            DossierFieldType.Age => Age,
            DossierFieldType.Occupation => Occupation,
            DossierFieldType.LikePizza => LikePizza,
            DossierFieldType.DislikePizza => DislikePizza,
            DossierFieldType.Allergy => Allergy,
            DossierFieldType.Hobbies => Hobbies,
            DossierFieldType.Characteristic => Characteristic,
            DossierFieldType.Testimony => Testimony,
            _ => null
        };
    }
}

[System.Serializable]
public abstract class Entry
{
    /// <summary>
    /// Both fields are serialized through [SerializeField] so that Unity saves them while they stay
    /// protected.
    /// </summary>
    [SerializeField] protected int position;
    [SerializeField] protected string key;

    public Entry (int position, string key)
    {
        this.position = position;
        this.key = key;
    }

    public int Position
    {
        get => position;
        set => position = value;
    }
    public string Key
    {
        get => key;
    }
    /// <summary>
    /// Goes through the Position setter, so both ways of moving an entry write the same field.
    /// </summary>
    public void ChangePosition(int newPos)
    {
        Position = newPos;
    }
}

[System.Serializable]
public class Field
{
    public FieldStatus Status;
    public string Text;

    public Field (FieldStatus status, string text = null)
    {
        this.Status = status;
        this.Text = text;
    }
}
