// The game's control of a group of NGUI tweens: plays every tween on the object and below it together.
using UnityEngine;

public class TweenGroupController : MonoBehaviour
{
    /// <summary>Restarts every tween of the group from its start and plays it forward.</summary>
    public void PlayForward()
    {
        foreach (UITweener tween in GetComponentsInChildren<UITweener>(true))
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }
}
