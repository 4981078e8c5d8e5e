// Draws the skill gauge: one SkillGauge cell per hit a bullet needs, lit as the current bullet reloads.
using UnityEngine;
using System.Collections.Generic;

public class SkillGaugeController : MonoBehaviour
{
	public SkillGauge _gaugeTemplate;
	public float _cellSpace = 20.0f;

	List<SkillGauge> _gauges = new List<SkillGauge>();

	public void InitGauge(int count)
	{
		for (int i = 0; i < count; ++i)
		{
			GameObject cell = Instantiate(_gaugeTemplate.gameObject);
			cell.transform.SetParent(transform, false);
			cell.transform.localPosition = new Vector3(_cellSpace * i, 0, 0);
			cell.SetActive(true);
			_gauges.Add(cell.GetComponent<SkillGauge>());
		}
		_gaugeTemplate.gameObject.SetActive(false);
	}

	// count is the loaded bullets: UIManager plays the effect of a newly loaded one, whose icon is not lit yet; reloadCount cells show the hits of the bullet being loaded.
	public void SkillOn(int count, int reloadCount)
	{
		GameManager.Instance.DisplayLoadedSkillBullet();
		for (int i = 0; i < _gauges.Count; ++i)
		{
			bool on = i < reloadCount;
			_gauges[i]._onImg.gameObject.SetActive(on);
			_gauges[i]._offImg.gameObject.SetActive(!on);
		}
	}
}
