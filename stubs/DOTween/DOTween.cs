// Stands in for DOTween (DG.Tweening): the files import the namespace but call none of its members.
namespace DG.Tweening
{
	public static class DOTween
	{
	}
}
