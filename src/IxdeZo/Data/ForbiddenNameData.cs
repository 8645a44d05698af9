using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: a word names may not contain.
    /// </summary>
    [Serializable]
    public class ForbiddenNameData
    {
        public string Word;
    }
}
