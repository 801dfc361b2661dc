namespace next_cut
{
    /// <summary>
    /// 訊息種類，即 Luaguage.LanguaLibrary 的列。
    /// </summary>
    internal enum LanguageState
    {
        SetWidthFail,
        SetHeigthFail
    }

    /// <summary>
    /// 訊息表：列 = LanguageState，欄 = 語言（0 繁體中文，1 English），
    /// 欄由 MyFrom.LuauageSwitchH 選出。
    /// </summary>
    internal class Luaguage
    {
        public string[,] LanguaLibrary = new string[,]
        {
            { "寬度不可為 0", "The width must not be 0" },
            { "高度不可為 0", "The height must not be 0" }
        };
    }
}
