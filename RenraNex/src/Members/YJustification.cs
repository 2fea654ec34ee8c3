namespace RenraNex.Members
{
    /// <summary>
    /// Lists three Y justifications, with Bottom as the zero default.
    /// </summary>
    public enum YJustification
    {
        Bottom,
        Middle,
        Top
    }
}
