// The game's window manager: opens windows by name from their UIWindowData rows, keeps them under the UI root, closes them.
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Lua;
using UnityEngine;

namespace FensaVel.UI
{
    public class MMUIManager : Singleton<MMUIManager>
    {
        public delegate void UIWindowEventHandler(string eventName, MMUIWindowInfo window);

        /// <summary>Raised with "OpenPage" when a closed window opens and "ClosePage" when an open one closes.</summary>
        public event UIWindowEventHandler UIWindowEvent;

        private static GameObject uiRoot;
        private Dictionary<string, MMUIWindowInfo> allUIWindowInfo = new Dictionary<string, MMUIWindowInfo>();

        /// <summary>The scene's NGUI root object, named "UIRoot"; every window is made under it.</summary>
        public static GameObject UIRoot
        {
            get
            {
                if (uiRoot == null)
                {
                    uiRoot = GameObject.Find("UIRoot");
                }
                return uiRoot;
            }
        }

        /// <summary>Every window of LocalData's UIWindowDataList by its key name (read once the table is loaded).</summary>
        public Dictionary<string, MMUIWindowInfo> AllUIWindowInfo
        {
            get
            {
                // Read from the LocalData made at data init; before that there is no table yet
                // (looking it up through MonoSingleton would make an empty one).
                LocalData localData = allUIWindowInfo.Count == 0 ? Object.FindObjectOfType<LocalData>() : null;
                if (localData != null)
                {
                    foreach (UIWindowData data in localData.UIWindowDataList)
                    {
                        allUIWindowInfo[data.WindowKeyName] = new MMUIWindowInfo(data);
                    }
                }
                return allUIWindowInfo;
            }
        }

        /// <summary>Any popup window is open.</summary>
        public bool IsAnyPopupShow
        {
            get
            {
                foreach (MMUIWindowInfo info in AllUIWindowInfo.Values)
                {
                    if (info.WindowType == UIWindowType.PopUp && info.IsActived)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>The record of the window named windowName; null for a name the table lacks.</summary>
        public MMUIWindowInfo GetWindow(string windowName)
        {
            MMUIWindowInfo info;
            AllUIWindowInfo.TryGetValue(windowName, out info);
            return info;
        }

        public void OpenWindow(string windowName)
        {
            OpenWindow(windowName, null);
        }

        /// <summary>
        /// Makes the window on its first open (InitWindow), closes the other normal window shown (a
        /// normal window opening), shows it, subscribes its listeners when it was closed, and hands
        /// it hash (an empty table when null). Opening an open window opens it again with the new table.
        /// </summary>
        public void OpenWindow(string windowName, Hashtable hash)
        {
            MMUIWindowInfo info = GetWindow(windowName);
            if (info == null)
            {
                Debug.LogError("no UI window named " + windowName);
                return;
            }
            if (info.Window == null)
            {
                InitWindow(info);
                if (info.Window == null)
                {
                    return;
                }
            }
            bool wasOpen = info.IsActived;
            if (!wasOpen && info.WindowType == UIWindowType.Normal)
            {
                // A normal window takes the screen: the one shown before it closes (nothing in the
                // game closes LoginWindow or SelectHeroWindow when the next window opens).
                foreach (MMUIWindowInfo other in new List<MMUIWindowInfo>(AllUIWindowInfo.Values))
                {
                    if (other != info && other.WindowType == UIWindowType.Normal && other.IsActived)
                    {
                        CloseWindow(other.WindowKeyName);
                    }
                }
            }
            info.Window.gameObject.SetActive(true);
            info.Window.InitializeOnce();
            if (!wasOpen)
            {
                info.Window.InitEventListener();
            }
            info.Window.OnWindowOpen(hash ?? new Hashtable(), info);
            if (!wasOpen && UIWindowEvent != null)
            {
                UIWindowEvent("OpenPage", info);
            }
        }

        public void CloseWindow(string windowName)
        {
            CloseWindow(windowName, null);
        }

        /// <summary>Hides an open window after removing its listeners and calling its OnWindowClose.</summary>
        public void CloseWindow(string windowName, Hashtable hash)
        {
            MMUIWindowInfo info = GetWindow(windowName);
            if (info == null || !info.IsActived)
            {
                return;
            }
            info.Window.RemoveEventListener();
            info.Window.OnWindowClose(hash ?? new Hashtable());
            info.Window.gameObject.SetActive(false);
            if (UIWindowEvent != null)
            {
                UIWindowEvent("ClosePage", info);
            }
        }

        public bool IsWindowOpen(string windowName)
        {
            MMUIWindowInfo info = GetWindow(windowName);
            return info != null && info.IsActived;
        }

        /// <summary>
        /// Makes the window from its prefab under the UI root (named by its key), links it to its
        /// record and has it find its views once (LoadContent, OnInitialize).
        /// </summary>
        public void InitWindow(MMUIWindowInfo info)
        {
            GameObject prefab = info.LoadAssetPrefab();
            if (prefab == null)
            {
                return;
            }
            GameObject go = (GameObject)Object.Instantiate(prefab);
            go.name = info.WindowKeyName;
            if (UIRoot != null)
            {
                go.transform.SetParent(UIRoot.transform);
            }
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            MMUIBaseWindow window = go.GetComponent<MMUIBaseWindow>();
            if (window == null)
            {
                Debug.LogError("UI prefab " + info.AssetName + " has no window component");
                Object.Destroy(go);
                return;
            }
            window.WindowInfo = info;
            info.Window = window;
            window.InitializeOnce();
        }

        /// <summary>The page component on a page object made inside a window.</summary>
        public BaseSecondPage GetBaseSecondPage(GameObject pageObj)
        {
            return pageObj.GetComponent<BaseSecondPage>();
        }

        /// <summary>The highest panel depth among the open windows (0 with none open).</summary>
        public int GetCurUIMaxDepth()
        {
            int max = 0;
            foreach (MMUIWindowInfo info in AllUIWindowInfo.Values)
            {
                if (info.IsActived && info.Window.Panel != null && info.Window.Panel.depth > max)
                {
                    max = info.Window.Panel.depth;
                }
            }
            return max;
        }

        /// <summary>The highest panel sorting order among the open windows (0 with none open).</summary>
        public int GetMaxUISortOrder()
        {
            int max = 0;
            foreach (MMUIWindowInfo info in AllUIWindowInfo.Values)
            {
                if (info.IsActived && info.Window.Panel != null && info.Window.Panel.sortingOrder > max)
                {
                    max = info.Window.Panel.sortingOrder;
                }
            }
            return max;
        }

        /// <summary>Closes every open window and puts every made window back to its fresh state (logout).</summary>
        public void ResetUIWindow()
        {
            foreach (MMUIWindowInfo info in new List<MMUIWindowInfo>(AllUIWindowInfo.Values))
            {
                if (info.Window == null)
                {
                    continue;
                }
                CloseWindow(info.WindowKeyName);
                info.Window.Reset();
            }
        }

        /// <summary>Drops the Lua functions cached by the Lua windows, so they fetch them again after a reload.</summary>
        public void ClearAllLuaDelegate()
        {
            foreach (MMUIWindowInfo info in AllUIWindowInfo.Values)
            {
                UILuaBehavior luaWindow = info.Window as UILuaBehavior;
                if (luaWindow != null)
                {
                    luaWindow.ClearLuaDelegate();
                }
            }
        }
    }
}
