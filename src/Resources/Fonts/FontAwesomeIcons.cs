namespace FontAwesome
{
    /// <summary>
    /// Glyphs of the Font Awesome solid font (alias FontSolid) that the pages show.
    /// </summary>
    public static class FontAwesomeIcons
    {
        public const string Times = "\uf00d";
    }
}
