public enum PageName
{
    Clues,
    Dossier
}
