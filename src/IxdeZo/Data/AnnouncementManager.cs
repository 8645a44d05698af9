// The game's login announcements: kept from the server's selectHero reply for the announcement popup.
using LitJson;

namespace IxdeZo.Data
{
    public class AnnouncementManager : Singleton<AnnouncementManager>
    {
        /// <summary>The reply's "announcement" value (the popup's content); null when it had none.</summary>
        public JsonData Announcements { get; private set; }

        /// <summary>Keeps the announcements the login reply carries, replacing the previous ones.</summary>
        public void GetAnnouncementWhenLogin(JsonData data)
        {
            Announcements = data != null && data.Contains("announcement") ? data["announcement"] : null;
        }
    }
}
