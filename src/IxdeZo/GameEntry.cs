/*
 * Starts the game. Awake prepares localization data, and then Start initialises GameManager and
 * asks DefaultFont to render the characters listed in a text resource. That text is loaded once
 * and cached in generalCharacter.
 */
using UnityEngine;

namespace IxdeZo 
{
	/// <summary>
	/// game entry.
	/// </summary>
	public class GameEntry : MonoBehaviour 
	{
        public Font DefaultFont;
        private string generalCharacter;
        void Awake()
        {
            Singleton<LocalizationHelper>.Instance.InitNecessaryData();
        }
        // Use this for initialization
        void Start()
        {
			MonoSingleton<GameManager>.Instance.Init();
			PreLoadGeneralText();
        }

        private void PreLoadGeneralText()
        {
            if (generalCharacter == null)
            {
                TextAsset asset = UnityEngine.Resources.Load("NewResource/Font/DefaultText") as TextAsset;
                generalCharacter = asset.ToString();
            }
            DefaultFont.RequestCharactersInTexture(generalCharacter);
        }
		

		private void LoadQualitySetting()
		{
			// -1 is the default when no level was saved, and then nothing changes; a saved level
			// is applied, with expensive changes, only when it differs from the current one.
			var qualityLevel = PlayerPrefs.GetInt("FJJUserQualitySettings",-1);
			Debug.Log(qualityLevel.ToString());
			if(qualityLevel == -1)
			{
			}
			else
			{
				var curLevel = QualitySettings.GetQualityLevel();
				if(curLevel == qualityLevel)
				{
					Debug.Log("没有设置画质变量" + qualityLevel.ToString() + curLevel.ToString());
				}
				else
				{
					Debug.Log("设置了画质变量" + qualityLevel.ToString() + curLevel.ToString());
					QualitySettings.SetQualityLevel(qualityLevel, true);
				}
			}
		}

	}

}
