using System.IO;
using Game.Tests.Helpers;
using GameServer;
using Xunit;

namespace Game.Tests.Start
{
    public class StoreFileTests
    {
        /// <summary>
        /// Issue 9: a hero created against a server kept in a store file (--store) is listed in SelectHeroWindow by a run on a
        /// new device against the next server started on that file.
        /// </summary>
        [Fact]
        public void AHeroInTheStoreFileOutlastsTheServer()
        {
            var file = Path.Combine(Directory.CreateTempSubdirectory("store-").FullName, "store.json");
            using (var server = new ServerHost())
            {
                server.App.Store = new Store(file);
                StartSteps.NewHeroOnServer(server, "noa", "Noa");
            }
            using (var server = new ServerHost())
            {
                server.App.Store = new Store(file);
                using (var player = new PlayerProcess(server.Url, "noa"))
                {
                    StartSteps.LoginPanel(player);
                    player.Send("click LoginWindow/btn_quickLogin");
                    var listing = player.Show("SelectHeroWindow");
                    Assert.Contains("label: Noa", listing);
                    Assert.Contains("label: Lv1 Mage", listing);
                }
            }
        }
    }
}
