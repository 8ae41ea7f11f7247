// Stand-in for the DOTween asset: src only names the namespace (using DG.Tweening;) and calls nothing in it.
namespace DG.Tweening
{
}
