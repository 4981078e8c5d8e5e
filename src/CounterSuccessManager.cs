// Shows the current run of just guards: one mark per success, all cleared when the run ends.
using UnityEngine;

public class CounterSuccessManager : MonoBehaviour
{
	public GameObject[] _marks;

	public void CountChanged(int count)
	{
		for (int i = 0; i < _marks.Length; ++i)
		{
			_marks[i].SetActive(i < count);
		}
	}
}
