/*
 * Lays out a centred row of up to five star sprites as children of this object. Awake fills fixed
 * x-offset tables for counts one through five. CreateStar clears the old children, picks the table
 * for the requested count, and instantiates one star prefab per position with rising widget depth.
 */
using FensaVel.UI;
using UnityEngine;
public class PetStarHelper : MonoBehaviour
{
    [SerializeField]
    GameObject star;
    public int depth = 0;
    Vector3[] position1;
    Vector3[] position2;
    Vector3[] position3;
    Vector3[] position4;
    Vector3[] position5;

    void Awake()
    {
        position1 = new Vector3[1] { new Vector3(0, 0, 0) };
        position2 = new Vector3[2] { new Vector3(-15, 0, 0), new Vector3(15, 0, 0) };
        position3 = new Vector3[3] { new Vector3(-25, 0, 0), Vector3.zero, new Vector3(25, 0, 0) };
        position4 = new Vector3[4] { new Vector3(-30, 0, 0), new Vector3(-10, 0, 0), new Vector3(10, 0, 0), new Vector3(30, 0, 0) };
        position5 = new Vector3[5] { new Vector3(-35, 0, 0), new Vector3(-20, 0, 0), Vector3.zero, new Vector3(20, 0, 0), new Vector3(35, 0, 0)  };
    }

    public void CreateStar(int num)
    {
        // Counts above five are clamped, so 7 draws five stars. Zero or a negative count selects
        // the default table, but the loop then draws nothing.
        if (num > 5)
            num = 5;
        Vector3[] tempPosition;
        switch (num)
        {
            case 1:
                tempPosition = position1;
                break;
            case 2:
                tempPosition = position2;
                break;
            case 3:
                tempPosition = position3;
                break;
            case 4:
                tempPosition = position4;
                break;
            case 5:
                tempPosition = position5;
                break;
            default:
                tempPosition = position5;
                break;
        }
        // Existing children are removed first, so each call replaces the row instead of adding to
        // it.
        MMUIHelper.DestroyAllChildren(this.transform);
        for (int i = 0; i < num; i++)
        {
            GameObject newStar = Instantiate(star);
            newStar.transform.parent = this.transform;
            newStar.transform.localScale = Vector3.one;
            newStar.transform.localPosition = tempPosition[i];
            // Depth rises by one per star from the base value: a base of 10 gives 10, 11 and 12,
            // so later stars draw over earlier ones where they overlap.
            newStar.GetComponent<UIWidget>().depth = depth + i;
        }
    }
}
