/*
 * Singleton event relay: InvokeLoadProgressChange passes a progress value and a load name to
 * OnLoadProgress subscribers, if there are any.
 */
namespace IxdeZo.Data
{
    public class LoadProgressEvent:Singleton<LoadProgressEvent>
    {
		public delegate void LoadProgressDelegate(float progress,string loadName);
		public event LoadProgressDelegate OnLoadProgress;

		public void InvokeLoadProgressChange(float progress,string loadName)
		{
			if (OnLoadProgress != null)
			{
				OnLoadProgress.Invoke(progress,loadName);
			}
		}
      
    }
}
