// Stand-in for the ad kit's CompleteProject.SDK_Mng.NetConnectionChecker (outside library): the
// type of AdNotifier's connectionChecker field. Nothing calls a member of it, so it has none.
namespace CompleteProject.SDK_Mng
{
    public class NetConnectionChecker
    {
    }
}
