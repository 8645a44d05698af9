// The game's saved state of one guide (local save and the server's "guiderData").
using System;

namespace FensaVel.Guider
{
    [Serializable]
    public class GuiderSaveData
    {
        public int GuiderId;
        public bool IsFinished;
    }
}
