// Stand-in for the ShareSDK social sharing plug-in (cn.sharesdk.unity3d): the platforms a share
// can go to. No share service is reached from here.
namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        WeChat,
        WeChatMoments,
    }
}
