using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row: a line describing what a VIP level gives.
    /// </summary>
    [Serializable]
    public class VIPDescribeLabel
    {
        public int Level;
        public string LabelTag;
    }
}
