// The answer to a ghost (invader) request: whether one was found, its owner's name and its role data.
namespace IxdeZo.Data
{
    public class GetGhostResponse
    {
        public bool IsSuccess;
        public string UserName;
        public RoleData GhostHeroData;

        public GetGhostResponse(bool isSuccess, string userName, RoleData ghostHeroData)
        {
            IsSuccess = isSuccess;
            UserName = userName;
            GhostHeroData = ghostHeroData;
        }
    }
}
