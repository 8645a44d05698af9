using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The hero's sign-in state: days signed in all, and whether today is signed.
    /// </summary>
    [Serializable]
    public class SignUpManagerSaveData
    {
        public int TotalSignUpDays;
        public bool IsTodaySignUp;
    }
}
