namespace DeadlyRun
{
    /// <summary>
    /// A UI language; its name is the one shown in the language list.
    /// </summary>
    public enum Language
    {
        English,
        Russian
    }
}
