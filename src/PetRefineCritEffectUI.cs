/*
 * Plays a number popup effect. Show sets the number sprite, rewinds all three tweens and plays the
 * entry tween. AddWhenShowEnd decides what happens when that entry tween finishes.
 */
using UnityEngine;
public class PetRefineCritEffectUI : MonoBehaviour
{
    [SerializeField]
    private UISprite ShowNum;
    public TweenPosition ShowTween;
    public TweenPosition EndTween;
    public TweenAlpha EndTweenAlpha;

    public void Show(int num)
    {
        // The sprite name is a fixed prefix followed by num, so the atlas needs a sprite for every
        // value passed in.
        ShowNum.spriteName = "5.7_7_3_" + num.ToString();
        ShowTween.ResetToBeginning();
        EndTween.ResetToBeginning();
        EndTweenAlpha.ResetToBeginning();
        ShowTween.PlayForward();
    }

    public void AddWhenShowEnd(bool isLast)
    {
        EventDelegate.Callback onClose = () =>
        {
            TimeHelper.StartDelayAction(() =>
            {
                gameObject.SetActive(false);
            }, 0.4f);
        };
        EventDelegate.Callback onEffect = () =>
        {
            EndTween.PlayForward();
            EndTweenAlpha.PlayForward();
        };
        // The last popup in a sequence plays the exit move and fade. Any other popup hides itself
        // 0.4 seconds after its entry tween finishes.
        if(isLast)
        {
            ShowTween.AddOnFinished(onEffect);
        }
        else
        {
            ShowTween.AddOnFinished(onClose);
        }
    }

    public void destruct()
    {
        gameObject.SetActive(false);
    }
}
