using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a chat emotion.
    /// </summary>
    [Serializable]
    public class EmotionBaseInfo
    {
        public string PrefebName;
        public string EmoText;
    }
}
