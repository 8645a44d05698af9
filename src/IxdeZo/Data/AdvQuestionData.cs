using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of an adventure question.
    /// </summary>
    [Serializable]
    public class AdvQuestionData
    {
    }
}
