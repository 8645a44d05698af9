/*
 * Spins the turntable background so it stops inside a reward's window, then runs a callback and
 * shows the tips child.
 */
using UnityEngine;
using IxdeZo.Data;
using IxdeZo.Utils;

public class SceneTurntable : MonoBehaviour
{
    #region public

    //中间的
    public GameObject background;

    #endregion

    #region private

    private float[] mArea;
    private TweenRotation mNowTween;

    //中间旋转完指向
    [SerializeField]
    private GameObject tips;
    #endregion

    public void ClickUIButton(PlateRewardInfo reward, System.Action callback)
    {
        // Both bounds are ints, so the integer Range is used and its maximum is excluded: Id 2
        // gives a whole number from 40 to 79.
        float cur = Random.Range(reward.Min, reward.Max);
        Debug.Log(reward.Id);
        Debug.Log(cur);
        //中间转盘动画
        TweenRotation r1 = background.GetComponent<TweenRotation>();
        // Each spin adds a fresh tween that reuses the existing tween's curve, and DesTween
        // destroys it when it finishes.
        TweenRotation r2 = background.AddComponent<TweenRotation>();
        r2.from = new Vector3(0, 0, r1.transform.localEulerAngles.z);
        // Five full turns backward, then the offset within the reward's window.
        r2.to = new Vector3(0, 0, -360 * 5 + cur);
        r2.duration = 5;
        r2.onFinished.Add(new EventDelegate(delegate ()
        {
            callback();
        }));
        r2.onFinished.Add(new EventDelegate(DesTween));
        r2.animationCurve = r1.animationCurve;
        r2.Play(true);
        
        mNowTween = r2;
    }

    private void DesTween()
    {
        FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "tips").gameObject.SetActive(true);
        Destroy(mNowTween);
    }
}
