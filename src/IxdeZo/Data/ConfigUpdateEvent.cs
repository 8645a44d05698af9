/*
 * Singleton event relay: InvokeUpdateStateChange forwards a name and a value to
 * OnUpdateStateChange subscribers and does nothing when there are none.
 */
namespace IxdeZo.Data
{
    public class ConfigUpdateEvent : Singleton<ConfigUpdateEvent>
    {
		public delegate void UpdateStateDelegate(string eName, object value);
		public event UpdateStateDelegate OnUpdateStateChange;
		public void InvokeUpdateStateChange(string eName,object value)
		{
			if (OnUpdateStateChange != null)
			{
				OnUpdateStateChange.Invoke(eName,value);
			}
		}
    }
}
