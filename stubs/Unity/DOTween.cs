// Stand-in for the DOTween plug-in: ConnectManager only names its namespace.
namespace DG.Tweening
{
    public static class DOTween
    {
    }
}
