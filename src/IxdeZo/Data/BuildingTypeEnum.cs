// The kinds of building on the guild war map, parsed by name from the server's "buildType".
namespace IxdeZo.Data
{
    public enum BuildingTypeEnum
    {
        营地,
        哨塔,
        兵营,
        铁匠铺,
        城堡
    }
}
