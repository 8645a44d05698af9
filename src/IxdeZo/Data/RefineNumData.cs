/*
 * Config row pairing a refine amount with its draw weight.
 */
using System;
using System.CodeDom.Compiler;

namespace IxdeZo.Data
{
    [Serializable]
    public class RefineNumData
    {
        public int RefineResult;
        public int Weight;
    }
}
