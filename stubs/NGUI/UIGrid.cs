// Stand-in for NGUI's UIGrid (lays its children out in cells; it does so on start and each time it is enabled, then turns itself off).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
    }

    public Arrangement arrangement = Arrangement.Horizontal;

    public Sorting sorting = Sorting.None;

    /// <summary>Cells per row (horizontal) or column (vertical); 0 puts all in one line.</summary>
    public int maxPerLine;

    public float cellWidth = 200f;

    public float cellHeight = 200f;

    /// <summary>Inactive children get no cell.</summary>
    public bool hideInactive = true;

    private void Start()
    {
        Reposition();
        enabled = false;
    }

    private void Update()
    {
        Reposition();
        enabled = false;
    }

    /// <summary>Places the children in cells from the grid's origin, rightward and downward.</summary>
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }
        if (sorting == Sorting.Alphabetic)
        {
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        for (int i = 0; i < children.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            int column = arrangement == Arrangement.Horizontal ? along : across;
            int row = arrangement == Arrangement.Horizontal ? across : along;
            Transform t = children[i];
            t.localPosition = new Vector3(column * cellWidth, -row * cellHeight, t.localPosition.z);
        }
    }
}
