namespace IxdeZo
{
    /// <summary>
    /// Game-progress steps, logged as their int in the order a first start passes them.
    /// </summary>
    public enum TWLogProgress
    {
        游戏开始 = 1,
        资源更新,
        SDK载入开始,
        SDK载入成功,
        注册账号,
        创建角色,
        资源载入开始,
        进入游戏
    }
}
