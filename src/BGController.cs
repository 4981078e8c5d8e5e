/*
 * Scrolls one parallax background layer: each frame the whole layer shifts left by a distance
 * scaled by this layer's speed, and any object that leaves the left edge is moved back to the
 * right. Start records the largest starting x among the child objects, and that value decides how
 * far to the right a recycled object reappears.
 */
using UnityEngine;
using System.Collections.Generic;

public class BGController : MonoBehaviour 
{
	/// <summary>
	/// Layer number that BackgroundManager uses, together with each object's name, to choose the
	/// sprite.
	/// </summary>
	public int _layerLv;
	
	public List<BGObject> _objects;
	
	public float _moveSpeed;

	public List<BGObject> _placedObjects;

    public GameObject[] _testlist;
    public float _testLastGapMin;
    public float _testLastGapMax;
    float _testLastPos;

	/// <summary>
	/// Includes any BGObject on this object itself, and records the rightmost child's local x as
	/// the distance used when wrapping.
	/// </summary>
	void Start()
	{
		BGObject[] childrens = this.gameObject.GetComponentsInChildren<BGObject>();
		
		if (childrens != null)
		{
			for (int i = 0; i < childrens.Length; i++)
			{
                if (childrens[i].transform.localPosition.x > _testLastPos)
                {
                    _testLastPos = childrens[i].transform.localPosition.x;
                }
				_placedObjects.Add(childrens[i]);
			}
		}
	}

	public void InitObject()
	{
		for (int i = 0; i < _placedObjects.Count; i++) 
		{
			_placedObjects[i].InitObject(BackgroundManager.Instance.GetStageSprite(_layerLv, _placedObjects[i].gameObject.name));
		}
	}

	public void MoveObjects(float pos)
	{
		// Example: pos 0.2 with _moveSpeed 0.5 shifts every object 0.1 left, so layers with a
		// lower speed appear farther away.
		float movePos = pos * _moveSpeed;
		
		for (int i = 0; i < _placedObjects.Count; i++) 
		{
			_placedObjects[i].transform.localPosition = new Vector3(_placedObjects[i].transform.localPosition.x - movePos, _placedObjects[i].transform.localPosition.y, _placedObjects[i].transform.localPosition.z);
		
			// An object counts as off screen once its x is more than half a unit plus its own
			// width left of the origin.
			if (_placedObjects[i].transform.localPosition.x < -(0.5f + _placedObjects[i]._imgSize.x)) 
			{
                // Jumps forward by the span of the original layout plus a random gap, which spaces
                // recycled objects unevenly.
                _placedObjects[i].transform.localPosition = new Vector3(_placedObjects[i].transform.localPosition.x + UnityEngine.Random.Range(_testLastGapMin,_testLastGapMax) + _testLastPos, _placedObjects[i].transform.localPosition.y, _placedObjects[i].transform.localPosition.z);
			}
		}
	}
}
