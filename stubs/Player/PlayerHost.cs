// Stand-in for the Unity player: builds the objects of the game's scenes in code (scenes are not written),
// points the game at the server setting, and is the screen and the touch (click, type, show).
using System;
using System.Collections.Generic;
using System.Text;
using IxdeZo;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Boot turns the server setting into the game's HTTP address (with a trailing slash) and a
    /// websocket address of the form host:port/game, passes the user name to the sign-in SDKs,
    /// picks the channel, registers the Intro and Main scene builders and builds the splash scene
    /// at once. Each builder makes objects with Node, and where a component needs fields before
    /// Awake, it adds that component and fills its serialized fields by reflection through Set
    /// while the object is inactive, then activates it. Command splits a line into at most three
    /// words, so typed text keeps its spaces, and acts on the UI found by FindUI. FindUI walks a
    /// slash-separated path from UIRoot through active objects, trying a direct child before a
    /// depth-first search. Show lists each active non-camera child of UIRoot with its label texts
    /// and button names.
    /// </summary>
    public class PlayerHost
    {
        public string ServerUrl = "http://127.0.0.1:7272/";
        public string UserName = "player";
        /// <summary>The main scene's MMSDKBrige.AndroidSdkType (an inspector value a build sets): the channel the game signs in with.</summary>
        public string Sdk = "QuickSDK";
        private AndroidChannels.ChannelActivity channel;

        /// <summary>Sets the server addresses and the sign-in user, registers the scenes and builds the splash scene.</summary>
        public void Boot()
        {
            if (!ServerUrl.EndsWith("/"))
            {
                ServerUrl += "/";
            }
            var server = new Uri(ServerUrl);
            ServerManager.MainServerUri = ServerUrl;
            ServerManager.ServerUri = "ws://" + server.Host + ":" + server.Port + "/game";
            quicksdk.QuickSDK.StandInUserName = UserName;
            U8SDKInterface.StandInUserName = UserName;
            AndroidChannels.ChannelActivity.UserName = UserName;
            channel = AndroidChannels.ChannelActivity.Create(Sdk);
            if (channel != null)
            {
                AndroidJavaObject.CurrentActivity = channel.Call;
            }

            EngineHost.SceneBuilders["Intro"] = BuildIntroScene;
            EngineHost.SceneBuilders["Main"] = BuildMainScene;
            BuildSplashScene();
        }

        public void Frame()
        {
            EngineHost.Frame();
        }

        private static void BuildSplashScene()
        {
            var ui = Node("SplashUI", null);
            var image = Node("splashImage", ui.transform, typeof(UnityEngine.UI.Image));
            var image2 = Node("splashImage2", ui.transform, typeof(UnityEngine.UI.Image));
            var manager = Node("SplashSceneManager", null);
            manager.SetActive(false);
            var splash = Set(manager.AddComponent<SplashSceneManager>(), "UI", ui);
            Set(splash, "splashImage", image.GetComponent<UnityEngine.UI.Image>());
            Set(splash, "splashImage2", image2.GetComponent<UnityEngine.UI.Image>());
            manager.SetActive(true);
        }

        private static void BuildIntroScene()
        {
            var ui = Node("IntroUI", null);
            var image = Node("splashImage", ui.transform, typeof(UnityEngine.UI.Image));
            var player = Node("PlayMovie", null);
            player.SetActive(false);
            var movie = player.AddComponent<PlayMovie>();
            Set(movie, "UI", ui);
            Set(movie, "splashImage", image.GetComponent<UnityEngine.UI.Image>());
            player.SetActive(true);
        }

        private void BuildMainScene()
        {
            // The SDK bridge comes first, with its channel set before Awake, as the scene file holds it.
            var bridge = Node("MMSDKBrige", null);
            bridge.SetActive(false);
            bridge.AddComponent<MMSDKBrige>().AndroidSdkType = (MMSDKBrige.AndroidSDKType)Enum.Parse(typeof(MMSDKBrige.AndroidSDKType), Sdk);
            bridge.SetActive(true);
            // The channels' message receivers, each named as its Java side addresses it (UnitySendMessage).
            Node("IxviVexReceiver", null, typeof(IxviVexReceiver));
            foreach (var receiver in new[] { typeof(FanSDKBrige), typeof(LinYouSDKBrige), typeof(YueWenSDKBrige), typeof(SamsungSDKBrige), typeof(SanxiangSDK), typeof(BrateZoSDKBrige), typeof(EwanBrige) })
            {
                Node(receiver.Name, null, receiver);
            }

            // NGUI's root object carries the root panel (GameManager.ReloadGame refreshes it).
            var uiRoot = Node("UIRoot", null, typeof(UIPanel));
            // NGUI's UI camera looks straight at the widgets, without perspective.
            Node("UICamera", uiRoot.transform, typeof(Camera)).GetComponent<Camera>().orthographic = true;

            var update = Node("UpdateConfigWindow", uiRoot.transform);
            var progressBar = Node("curProgress", update.transform, typeof(UITexture));
            Node("progressDes", progressBar.transform, typeof(UILabel));
            Node("UI_denglu", progressBar.transform);
            Node("progress", update.transform);
            update.AddComponent<UpdateConfigWindowUI>();

            var bgm = Node("BGMManager", null);
            bgm.SetActive(false);
            foreach (var name in new[] { "Pre_BGM", "BGM1", "BGM2", "BGM3", "BossFight1", "BossFight2", "BossFight3", "WinBGM" })
            {
                Node(name, bgm.transform, typeof(AudioSource));
            }
            Set(bgm.AddComponent<BGMManager>(), "WinBGM", bgm.transform.Find("WinBGM").GetComponent<AudioSource>());
            bgm.SetActive(true);

            Node("SDKMessageManager", null, typeof(SDKMessageManager));
            Node("DataAnalysisManager", null, typeof(DataAnalysisManager));
            Node("QuickSDKEventListener", null, typeof(QuickSDKEventListener));
            // The scene's anti-cheat: ObscuredCheatingDetector (started with the scene) calls CheatDeteManager on an obscured
            // value altered in memory.
            var cheat = Node("CheatDeteManager", null, typeof(IxdeZo.CheatDeteManager)).GetComponent<IxdeZo.CheatDeteManager>();
            CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.StartDetection(cheat.HandleObscuredCheating);

            var entry = Node("GameEntry", null);
            entry.SetActive(false);
            entry.AddComponent<GameEntry>().DefaultFont = new Font();
            entry.SetActive(true);
        }

        /// <summary>Runs one command of standard input; returns what it prints.</summary>
        public string Command(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return "";
            }
            switch (words[0])
            {
                case "click":
                    {
                        var target = words.Length > 1 ? FindUI(words[1]) : null;
                        if (target == null)
                        {
                            return "no object at " + (words.Length > 1 ? words[1] : "");
                        }
                        var collider = target.GetComponent<Collider>();
                        if (collider != null && !collider.enabled)
                        {
                            return "not enabled: " + words[1];
                        }
                        // The touch lands on the front-most collider: an active child with one, drawn over the button (a lock), takes it.
                        foreach (var cover in target.GetComponentsInChildren<Collider>())
                        {
                            if (cover.gameObject != target && cover.enabled)
                            {
                                target = cover.gameObject;
                                break;
                            }
                        }
                        target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                        return "";
                    }
                case "tap":
                    {
                        // A touch on the screen where the object shows (through the UI camera), e.g. on a popup's "mask".
                        var target = words.Length > 1 ? FindUI(words[1]) : null;
                        if (target == null)
                        {
                            return "no object at " + (words.Length > 1 ? words[1] : "");
                        }
                        var camera = GameObject.Find("UICamera").GetComponent<Camera>();
                        Input.SetMouseButtonDown(0, camera.WorldToScreenPoint(target.transform.position));
                        return "";
                    }
                case "type":
                    {
                        var target = words.Length > 1 ? FindUI(words[1]) : null;
                        var input = target == null ? null : target.GetComponent<UIInput>();
                        if (input == null)
                        {
                            return "no input at " + (words.Length > 1 ? words[1] : "");
                        }
                        input.value = words.Length > 2 ? words[2] : "";
                        // The text is confirmed as the keyboard's Done (Enter) does.
                        input.Submit();
                        return "";
                    }
                case "key":
                    {
                        // A device key, e.g. "key Escape" (Android's back key): pressed in the next frame.
                        KeyCode key;
                        if (words.Length < 2 || !Enum.TryParse(words[1], out key))
                        {
                            return "no key " + (words.Length > 1 ? words[1] : "");
                        }
                        Input.SetKeyDown(key);
                        return "";
                    }
                case "pause":
                    // The app goes to the background (the home key, a call), then comes back.
                    EngineHost.SetPaused(true);
                    return "";
                case "resume":
                    EngineHost.SetPaused(false);
                    return "";
                case "sdk":
                    // The person signs in or logs out (switches account) on the channel SDK's own screen.
                    return SdkScreen(words.Length > 1 ? words[1] : "");
                case "show":
                    return Show();
                case "quit":
                    Application.Quit();
                    return "";
                default:
                    return "commands: click <path>, tap <path>, type <path> <text>, key <KeyCode>, pause, resume, sdk login|logout, show, quit";
            }
        }

        private string SdkScreen(string action)
        {
            if (action == "login")
            {
                if (channel != null)
                {
                    channel.SignIn();
                }
                else if (Sdk == "U8")
                {
                    U8SDKInterface.Instance.Login();
                }
                else
                {
                    quicksdk.QuickSDK.getInstance().login();
                }
                return "";
            }
            if (action == "logout")
            {
                if (channel != null)
                {
                    channel.SignOut();
                }
                else if (Sdk == "U8")
                {
                    U8SDKInterface.Instance.Logout();
                }
                else
                {
                    quicksdk.QuickSDK.getInstance().logout();
                }
                return "";
            }
            return "sdk login|logout";
        }

        /// <summary>The object at a path under the UI root: each step is a child's name ("(Clone)" aside), or else a deeper descendant of that name.</summary>
        public static GameObject FindUI(string path)
        {
            var root = GameObject.Find("UIRoot");
            if (root == null)
            {
                return null;
            }
            var current = root.transform;
            foreach (var step in path.Split('/'))
            {
                var next = FindChild(current, step, false) ?? FindChild(current, step, true);
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current.gameObject;
        }

        private static Transform FindChild(Transform parent, string name, bool deep)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                if (child.gameObject.activeInHierarchy && (child.name == name || child.name == name + "(Clone)"))
                {
                    return child;
                }
            }
            if (deep)
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    var found = FindChild(parent.GetChild(i), name, true);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>The open windows under the UI root, each with the text of its active labels and the names of its buttons.</summary>
        public static string Show()
        {
            var text = new StringBuilder();
            var root = GameObject.Find("UIRoot");
            if (root == null)
            {
                return "(no UI root)";
            }
            if (!HasOpenWindow(root.transform))
            {
                return "(no window open)";
            }
            for (int i = 0; i < root.transform.childCount; i++)
            {
                var window = root.transform.GetChild(i).gameObject;
                if (!window.activeInHierarchy || window.GetComponent<Camera>() != null)
                {
                    continue;
                }
                text.AppendLine("[" + window.name.Replace("(Clone)", "") + "]");
                var labels = new List<string>();
                var buttons = new List<string>();
                Collect(window.transform, labels, buttons);
                foreach (var label in labels)
                {
                    text.AppendLine("  label: " + label);
                }
                if (buttons.Count > 0)
                {
                    text.AppendLine("  buttons: " + string.Join(", ", buttons));
                }
            }
            return text.ToString();
        }

        private static bool HasOpenWindow(Transform root)
        {
            for (int i = 0; i < root.childCount; i++)
            {
                var window = root.GetChild(i).gameObject;
                if (window.activeInHierarchy && window.GetComponent<Camera>() == null)
                {
                    return true;
                }
            }
            return false;
        }

        private static void Collect(Transform node, List<string> labels, List<string> buttons)
        {
            if (!node.gameObject.activeInHierarchy)
            {
                return;
            }
            var label = node.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text))
            {
                labels.Add(label.text);
            }
            if (node.GetComponent<UIButton>() != null || node.GetComponent<UIEventListener>() != null || node.name.StartsWith("btn_"))
            {
                buttons.Add(node.name);
            }
            for (int i = 0; i < node.childCount; i++)
            {
                Collect(node.GetChild(i), labels, buttons);
            }
        }

        public static GameObject Node(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent);
            }
            foreach (var type in components)
            {
                go.AddComponent(type);
            }
            return go;
        }

        /// <summary>Sets a serialized field the way the scene file would have.</summary>
        private static T Set<T>(T component, string field, object value)
        {
            for (var type = component.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (info != null)
                {
                    info.SetValue(component, value);
                    break;
                }
            }
            return component;
        }
    }
}
