/// <summary>
/// A reply choice that pairs its display text with the integer key of the dialogue it leads to.
/// </summary>
public class Answer
{
    public string Text;
    public int NextDialogueKey;
    public Answer(string text, int nextDialogueKey)
    {
        this.Text = text;
        this.NextDialogueKey = nextDialogueKey;
    }
}
