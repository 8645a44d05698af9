namespace IxdeZo.Data
{
    /// <summary>
    /// Name checks: forbidden words (ForbiddenNameDataList) and characters names may not use.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class RandomNameManager : Singleton<RandomNameManager>
    {
        /// <summary>
        /// True when the text contains a forbidden word (case-insensitive).
        /// </summary>
        public bool IsNameContainForbiddenWord(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            string lower = name.ToLowerInvariant();
            foreach (ForbiddenNameData data in LocalData.Instance.ForbiddenNameDataList)
            {
                if (!string.IsNullOrEmpty(data.Word) && lower.Contains(data.Word.ToLowerInvariant()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the text contains a blank, a control character, punctuation or a symbol.
        /// </summary>
        public bool IsNameContainBlankOrSomeOhterSymbol(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            foreach (char c in name)
            {
                if (char.IsWhiteSpace(c) || char.IsControl(c) || char.IsPunctuation(c) || char.IsSymbol(c))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
