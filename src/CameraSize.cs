/*
 * Empty component with no behaviour of its own.
 */
using UnityEngine;
using DG.Tweening;

public class CameraSize : MonoBehaviour {

	void Awake () 
    {

    }
    
}
