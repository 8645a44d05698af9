namespace IxdeZo.Data
{
    /// <summary>
    /// The activity kinds the server can run (names as the server sends them).
    /// </summary>
    public enum ActivityModel
    {
        地牢翻倍,
        宠物打折,
        宠物排行榜,
        幸运大转盘,
        每周福利,
        竞技场翻倍,
        铁匠铺打折,
        充值返利,
        十连抽打折,
        成长基金,
        战力排行,
        每日充值,
        每日消费,
        秘境翻倍,
        累计充值,
        累计消费,
        累计登陆
    }
}
