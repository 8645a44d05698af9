// Stand-in for NGUI's SpringPanel (eases a scroll view's panel toward a target position, frame by frame).
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    public float strength = 10f;

    private void Update()
    {
        Vector3 now = transform.localPosition;
        float step = 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime);
        Vector3 next = Vector3.Lerp(now, target, step);
        if ((next - target).sqrMagnitude < 0.0001f)
        {
            next = target;
            enabled = false;
        }
        transform.localPosition = next;
    }
}
