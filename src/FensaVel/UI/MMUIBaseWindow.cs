// The game's base of every UI window: finds its views once, then is opened and closed by MMUIManager.
using System.Collections;
using UnityEngine;

namespace FensaVel.UI
{
    public class MMUIBaseWindow : MonoBehaviour, IGuiderLogic
    {
        private bool initialized;
        private UIPanel panel;

        /// <summary>The window's record; set by MMUIManager when it makes the window.</summary>
        public MMUIWindowInfo WindowInfo { get; set; }

        /// <summary>A window moves its panel above the open windows each time it opens.</summary>
        public bool AutoSetDepth = true;

        /// <summary>The window's own UIPanel (on its root object).</summary>
        public UIPanel Panel
        {
            get
            {
                if (panel == null)
                {
                    panel = GetComponent<UIPanel>();
                }
                return panel;
            }
        }

        /// <summary>Open and shown, so a guide step may bind to its buttons.</summary>
        public bool IsReadyForGuider { get; private set; }

        /// <summary>
        /// LoadContent then OnInitialize, once for the window's life: from Awake when the window is
        /// made active, or from MMUIManager.InitWindow if the prefab was inactive.
        /// </summary>
        public void InitializeOnce()
        {
            if (!initialized)
            {
                initialized = true;
                LoadContent();
                OnInitialize();
            }
        }

        void Awake()
        {
            InitializeOnce();
        }

        /// <summary>Looks up the window's child views.</summary>
        public virtual void LoadContent()
        {
        }

        /// <summary>Wires the buttons; runs once.</summary>
        public virtual void OnInitialize()
        {
        }

        /// <summary>
        /// Runs on every open with the opener's table. The base raises the panel above every open
        /// window (short popups 50 more) and keeps its child panels in step.
        /// </summary>
        public virtual void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            WindowInfo = windowInfoData;
            if (AutoSetDepth && Panel != null)
            {
                int preDepth = Panel.depth;
                Panel.depth = 0;
                Panel.sortingOrder = 0;
                Panel.depth = MMUIManager.Instance.GetCurUIMaxDepth() + 15;
                Panel.sortingOrder = MMUIManager.Instance.GetMaxUISortOrder() + 15;
                if (windowInfoData != null && windowInfoData.AssetName == "ShortPopUpWindow")
                {
                    Panel.depth = Panel.depth + 50;
                }
                UpdateChildPanels(Panel.depth - preDepth);
                UpdateChildSortOrder(Panel.sortingOrder);
            }
            IsReadyForGuider = true;
        }

        public virtual void OnWindowClose(Hashtable hash)
        {
            IsReadyForGuider = false;
        }

        /// <summary>Subscribes the window's listeners; MMUIManager calls it when the window opens.</summary>
        public virtual void InitEventListener()
        {
        }

        /// <summary>Removes what InitEventListener added; MMUIManager calls it when the window closes.</summary>
        public virtual void RemoveEventListener()
        {
        }

        /// <summary>Back to the state of a fresh window (logout/reload).</summary>
        public virtual void Reset()
        {
        }

        public virtual void RefreshUI()
        {
        }

        public virtual void Update()
        {
        }

        /// <summary>A destroyed window is made again from its prefab on the next open.</summary>
        public virtual void OnDestroy()
        {
            RemoveEventListener();
            if (WindowInfo != null && WindowInfo.Window == this)
            {
                WindowInfo.Window = null;
            }
        }

        /// <summary>Moves the depth of every panel below the window's own by diff.</summary>
        public void UpdateChildPanels(int diff)
        {
            foreach (UIPanel child in GetComponentsInChildren<UIPanel>(true))
            {
                if (child != Panel)
                {
                    child.depth += diff;
                }
            }
        }

        /// <summary>Puts every panel below the window's own on the given sorting order.</summary>
        public void UpdateChildSortOrder(int sortingOrder)
        {
            foreach (UIPanel child in GetComponentsInChildren<UIPanel>(true))
            {
                if (child != Panel)
                {
                    child.sortingOrder = sortingOrder;
                }
            }
        }
    }
}
