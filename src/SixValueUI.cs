/*
 * Places a marker at PosInOne scaled by a value, for one attribute bar.
 */
using UnityEngine;

public class SixValueUI : MonoBehaviour 
{


    public Vector3 PosInOne;
    void Start()
    {

    }

    void Update()
    {

    }

    public void SetValue(float value)
    {
        // A value of 0 shows as 0.1, and any value of 1 or more is capped at 1.
        if (value == 0)
        {
            value = 0.1f;
        }
        if (value >= 1)
        {
            value = 1;
        }
        transform.localPosition = PosInOne * value;
    }
}
