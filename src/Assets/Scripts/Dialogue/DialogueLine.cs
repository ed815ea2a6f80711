/// <summary>
/// One spoken line: the speaker's name and its text, both set by the constructor.
/// </summary>
public class DialogueLine
{
    public string CharacterName;
    public string Text;

    public DialogueLine(string characterName, string text)
    {
        this.CharacterName = characterName;
        this.Text = text;
    }
}
