using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Random picks of attributes.
    /// </summary>
    public static class AttributeHelper
    {
        /// <summary>
        /// One of the attributes, each equally likely.
        /// </summary>
        public static FLAttri GetRandomAttri(List<FLAttri> attriList)
        {
            return attriList[UnityEngine.Random.Range(0, attriList.Count)];
        }
    }
}
