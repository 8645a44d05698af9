// The state of one step of an activity (the server's 0, 1, 2): not reached, reached and waiting to be claimed, claimed.
namespace IxdeZo.Data
{
    public enum ActivityDetailStatus
    {
        NOT_COMPLETE = 0,
        COMPLETE_BUT_NOT_RECEIVED = 1,
        COMPLETE_AND_RECEIVED = 2,
        /// <summary>
        /// The same state as COMPLETE_AND_RECEIVED, under the name the chest rows use.
        /// </summary>
        FINISHED = COMPLETE_AND_RECEIVED
    }
}
