/// <summary>
/// Where a dossier field's content came from: nothing yet, a dialogue, or a found variance.
/// </summary>
public enum FieldStatus
{
    Empty,
    FromDialogue,
    FromVariance
}
