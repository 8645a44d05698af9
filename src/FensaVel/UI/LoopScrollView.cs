// The game's recycling list view: one row object per data item, made from itemPrefab and reused on the next fill.
using System.Collections.Generic;
using UnityEngine;

namespace FensaVel.UI
{
    public class LoopScrollView : MonoBehaviour
    {
        public delegate void ItemInitDelegate(LoopItemObject item, LoopItemData data);

        /// <summary>The row prefab; it holds the UIWidget the init delegate reads.</summary>
        public GameObject itemPrefab;
        /// <summary>Distance between two rows.</summary>
        public float cellSize = 100f;
        /// <summary>Rows run left to right instead of top to bottom.</summary>
        public bool horizontal;

        private List<LoopItemObject> itemList = new List<LoopItemObject>();

        /// <summary>
        /// Shows one row per data item, in order: rows made by an earlier call are reused, missing
        /// ones are instantiated from itemPrefab, and rows beyond the data are hidden. Each shown
        /// row is handed to onItemInit with its data.
        /// </summary>
        public void CommonInitOrReset(List<LoopItemData> dataList, ItemInitDelegate onItemInit)
        {
            int count = dataList == null ? 0 : dataList.Count;
            for (int i = 0; i < count; i++)
            {
                LoopItemObject item;
                if (i < itemList.Count)
                {
                    item = itemList[i];
                }
                else
                {
                    item = CreateItem(i);
                    itemList.Add(item);
                }
                item.widget.gameObject.SetActive(true);
                item.widget.transform.localPosition = horizontal ? new Vector3(cellSize * i, 0, 0) : new Vector3(0, -cellSize * i, 0);
                item.dataIndex = i;
                item.itemData = dataList[i];
                if (onItemInit != null)
                {
                    onItemInit(item, dataList[i]);
                }
            }
            for (int i = count; i < itemList.Count; i++)
            {
                itemList[i].itemData = null;
                itemList[i].widget.gameObject.SetActive(false);
            }
        }

        private LoopItemObject CreateItem(int index)
        {
            GameObject go = (GameObject)Object.Instantiate(itemPrefab);
            go.name = itemPrefab.name + index;
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            UIWidget widget = go.GetComponent<UIWidget>();
            if (widget == null)
            {
                widget = go.AddComponent<UIWidget>();
            }
            LoopItemObject item = new LoopItemObject();
            item.widget = widget;
            return item;
        }
    }
}
