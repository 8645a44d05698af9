// A chat text label that shows emotion codes (the EmoText of the emotion table) as emotion pictures, wraps to a row width and tells the size it takes.
using System.Collections.Generic;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    [RequireComponent(typeof(UILabel))]
    public class UIEmotionLabel : MonoBehaviour
    {
        private const int CharWidth = 22;
        private const int LineHeight = 28;
        private const string EmotionSpace = "    ";

        /// <summary>
        /// The widest a row may be.
        /// </summary>
        public int width;

        /// <summary>
        /// The text to show (read by ShowEmotionLabel).
        /// </summary>
        public string text;

        public int TotalWidth { get; private set; }
        public int TotalHeight { get; private set; }

        private readonly List<GameObject> emotions = new List<GameObject>();

        /// <summary>
        /// Puts the text on the label with each emotion code replaced by room for its picture,
        /// places the pictures, and works out the size: rows of at most width.
        /// </summary>
        public void ShowEmotionLabel()
        {
            foreach (GameObject old in emotions)
            {
                Destroy(old);
            }
            emotions.Clear();

            string shown = text ?? string.Empty;
            foreach (EmotionBaseInfo info in MonoSingleton<LocalData>.Instance.EmotionInfoList)
            {
                if (string.IsNullOrEmpty(info.EmoText))
                {
                    continue;
                }
                int index = shown.IndexOf(info.EmoText);
                while (index >= 0)
                {
                    shown = shown.Substring(0, index) + EmotionSpace + shown.Substring(index + info.EmoText.Length);
                    GameObject prefab = Singleton<ChatRoomDataManager>.Instance.GetEmotion(info.PrefebName);
                    if (prefab != null)
                    {
                        GameObject emotion = (GameObject)Instantiate(prefab);
                        emotion.transform.parent = transform;
                        emotion.transform.localScale = Vector3.one;
                        emotion.transform.localPosition = PositionOf(index);
                        emotions.Add(emotion);
                    }
                    index = shown.IndexOf(info.EmoText, index + EmotionSpace.Length);
                }
            }

            UILabel label = GetComponent<UILabel>();
            label.text = shown;
            int textWidth = shown.Length * CharWidth;
            int rowWidth = width > 0 ? width : Mathf.Max(textWidth, 1);
            int rows = Mathf.Max(1, (textWidth + rowWidth - 1) / rowWidth);
            TotalWidth = Mathf.Min(textWidth, rowWidth);
            TotalHeight = rows * LineHeight;
            label.width = rowWidth;
        }

        private Vector3 PositionOf(int charIndex)
        {
            int rowChars = width > 0 ? Mathf.Max(1, width / CharWidth) : int.MaxValue;
            int row = charIndex / rowChars;
            int column = charIndex % rowChars;
            return new Vector3(column * CharWidth, -row * LineHeight, 0f);
        }

        /// <summary>
        /// Shows only the emotion pictures that are inside the chat view's band.
        /// </summary>
        public void CheckEmotionCut()
        {
            ChatRoomDataManager chat = Singleton<ChatRoomDataManager>.Instance;
            foreach (GameObject emotion in emotions)
            {
                float y = emotion.transform.position.y;
                emotion.SetActive(y <= chat.EmotionTopThreshold && y >= chat.EmotionBottomThreshold);
            }
        }
    }
}
