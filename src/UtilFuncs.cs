/*
 * Static helpers for a Unity UI game. They cover coroutines that fade, scale or move UI objects,
 * curve and launch-velocity math, digit splitting, string-to-enum lookups and a font swap by
 * language. The interpolation coroutines must be run through StartCoroutine on a MonoBehaviour.
 * Each one divides the elapsed Time.time by the duration to get a rate, applies Mathf.Lerp, and
 * stops after the frame where the rate reaches 1. Mathf.Lerp clamps the rate to 0..1, so a last
 * frame that overshoots lands exactly on the target. Because Time.time is scaled, these animations
 * freeze while Time.timeScale is 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using UnityEngine;
using UnityEngine.UI;

public static class UtilFuncs
{

	/*
	 * texture from sprite
	 */
	public static Texture2D textureFromSprite(Sprite sprite)
	{
		Texture2D tex;
		Color[] pix;
		// Only the width is compared. A sprite whose rect matches the texture width returns the
		// texture itself, so edits to the result also change the original. Otherwise the sprite's
		// pixel region is copied into a new texture, which needs a texture with read/write
		// enabled.
		if(sprite.rect.width != sprite.texture.width)
		{
			tex = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
			pix = sprite.texture.GetPixels(	(int)sprite.textureRect.x, 
			                               (int)sprite.textureRect.y, 
			                               (int)sprite.textureRect.width, 
			                               (int)sprite.textureRect.height );
			tex.SetPixels(pix);
			// Apply uploads the copied pixels to the GPU; without it the new texture renders
			// without them.
			tex.Apply();
			return tex;
		}
		else
		{
			return sprite.texture;
		}
	}
	
	
	/*
	 * image alpha fade to variable 
	 */
	public static IEnumerator ImageFadeTo( Image sprite, float toValue, float time )
	{
		if( sprite != null )
		{
			float startTime = Time.time;
			float startValue = sprite.color.a;
			float rate;
			Color tempColor;
			do
			{
				// Example: start alpha 1, toValue 0, time 0.5 s; 0.25 s in, rate is 0.5 and alpha
				// becomes 0.5.
				rate = (Time.time-startTime) / time;
				tempColor = sprite.color;
				tempColor.a = Mathf.Lerp( startValue, toValue, rate );
				sprite.color = tempColor;
				if(rate >= 1.0f)
					break;
				yield return new WaitForEndOfFrame();
			}while(true);
			
			sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, toValue);
		}
		yield return null;
	}
	
	/*
	 * image alpha fade to variable and disapear
	 */
	public static IEnumerator ImageFadeToAndDisapear( Image sprite, float toValue, float time )
	{
		if( sprite != null )
		{
			float startTime = Time.time;
			float startValue = sprite.color.a;
			float rate;
			Color tempColor;
			do
			{
				rate = (Time.time-startTime) / time;
				tempColor = sprite.color;
				tempColor.a = Mathf.Lerp( startValue, toValue, rate );
				sprite.color = tempColor;
				if(rate >= 1.0f)
					break;
				yield return new WaitForEndOfFrame();
			}while(true);
			
			sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, toValue);

			// The object is hidden only after the fade has finished and alpha has been set to
			// toValue.
			if(sprite.gameObject.activeSelf)
				sprite.gameObject.SetActive(false);
		}
		yield return null;
	}
	
	
	/*
	 * image scale size
	 */
	public static IEnumerator ImageScaleTo( Image sprite, float toValue, float time )
	{
		if( sprite != null )
		{
			float startTime = Time.time;
			// Only the x scale is read as the start, and all three axes are then set to the same
			// value, so a non-uniform scale becomes uniform.
			float startValue = sprite.transform.localScale.x;
			float rate;
			RectTransform rectTransform = sprite.gameObject.GetComponent<RectTransform>();
			float changeSize;
			do
			{
				rate = (Time.time-startTime) / time;
				changeSize = Mathf.Lerp( startValue, toValue, rate );
				rectTransform.localScale = new Vector3( changeSize, changeSize, changeSize );
				if(rate >= 1.0f)
					break;
				yield return new WaitForEndOfFrame();
			}while(true);
		}
		yield return null;
	}
	
	/*
	 * text alpha fade to variable 
	 */
	public static IEnumerator TextFadeTo( Text text, float toValue, float time )
	{
		if( text != null )
		{
			float startTime = Time.time;
			float startValue = text.color.a;
			float rate;
			Color tempColor;
			do
			{
				rate = (Time.time-startTime) / time;
				tempColor = text.color;
				tempColor.a = Mathf.Lerp( startValue, toValue, rate );
				text.color = tempColor;
				if(rate >= 1.0f)
					break;
				yield return new WaitForEndOfFrame();
			}while(true);
			
			text.color = new Color( text.color.r, text.color.g, text.color.b, toValue);
		}
		yield return null;
	}
	
	
	
	/// <summary>
	/// Uses unscaled real time, so the wait still elapses while Time.timeScale is 0. Example: delay
	/// 2 started at real time 10 resumes on the first frame at or after 12.
	/// </summary>
	public static  IEnumerator WaitForRealSeconds(float delay)
	{		
		float startTime = Time.realtimeSinceStartup + delay;

		while(Time.realtimeSinceStartup < startTime)		
			yield return 0;	
			
	}

	

	public static IEnumerator GameObjectMoveTo( GameObject obj, Vector2 toValue, float time, CallbackDelegate callback )
	{
		float startTime = Time.time;
		// The position is read as a Vector2, so z is dropped, and writing a Vector2 back sets z to
		// 0.
		Vector2 startValue = obj.transform.position;
		float rate;
		float localX;
		float localY;
		do
		{
			rate = (Time.time-startTime) / time;
			localX = Mathf.Lerp( startValue.x, toValue.x, rate );
			localY = Mathf.Lerp( startValue.y, toValue.y, rate );
			obj.transform.position = new Vector2( localX, localY);
			if(rate >= 1.0f)
				break;
			yield return new WaitForEndOfFrame();
		}while(true);
		
		// The callback runs once, after the object reaches toValue, and always receives null.
		if(callback != null)
			callback(null);

	}

	public static IEnumerator GameObjectMoveToLocal( GameObject obj, Vector2 toValue, float time, CallbackDelegate callback )
	{
		float startTime = Time.time;
		// Same as GameObjectMoveTo, but in parent-local coordinates, with z likewise reset to 0.
		Vector2 startValue = obj.transform.localPosition;
		float rate;
		float localX;
		float localY;
		do
		{
			rate = (Time.time-startTime) / time;
			localX = Mathf.Lerp( startValue.x, toValue.x, rate );
			localY = Mathf.Lerp( startValue.y, toValue.y, rate );
			obj.transform.localPosition = new Vector2( localX, localY);
			if(rate >= 1.0f)
				break;
			yield return new WaitForEndOfFrame();
		}while(true);
		
		if(callback != null)
			callback(null);
		
	}

	//<Summary> 좌표계산을 로컬로 이동 밀어내기 </Summary>
	public static IEnumerator RectTransformMoveFromLocal( RectTransform obj, Vector2 toValue, float time, CallbackDelegate callback = null )
	{
		float startTime = Time.time;
		Vector2 startValue = obj.localPosition;
		float rate;
		float localX;
		float localY;
		do
		{
			rate = (Time.time-startTime) / time;
			// toValue is an offset added to the starting position, not a target. Example: start
			// (100,0) and toValue (50,20) end at (150,20).
			localX = Mathf.Lerp( 0, toValue.x, rate );
			localY = Mathf.Lerp( 0, toValue.y, rate );
			obj.localPosition = new Vector2( startValue.x + localX, startValue.y + localY);
			if(rate >= 1.0f)
				break;
			yield return new WaitForEndOfFrame();
		}while(true);
		
		if(callback != null)
			callback(null);
		
	}

	//<Summary> 좌표계산을 로컬로 이동 당기기 </Summary>
	public static IEnumerator RectTransformMoveToLocal( RectTransform obj, Vector2 toValue, float time, CallbackDelegate callback = null )
	{
		float startTime = Time.time;
		Vector2 startValue = obj.localPosition;
		float rate;
		float localX;
		float localY;
		do
		{
			rate = (Time.time-startTime) / time;
			// toValue is the absolute local target, unlike RectTransformMoveFromLocal, which adds
			// it as an offset.
			localX = Mathf.Lerp( startValue.x, toValue.x, rate );
			localY = Mathf.Lerp( startValue.y, toValue.y, rate );
			obj.localPosition = new Vector2( localX, localY);
			if(rate >= 1.0f)
				break;
			yield return new WaitForEndOfFrame();
		}while(true);
		
		if(callback != null)
			callback(null);
		
	}


	/// <summary>
	/// Only x and y of the four points are used, and the sampled points are returned through
	/// result.
	/// </summary>
	public static  void calcBezier( Vector3 startPosition, Vector3 endPosition, Vector3 control1, Vector3 control2, float steps, out List<Vector2> result)
	{
		
		float startControlX = control1.x;
		float startControlY = control1.y;
		float endControlX = control2.x;
		float endControlY = control2.y;
		
		float startX = startPosition.x;
		float startY = startPosition.y;
		float endX = endPosition.x;
		float endY = endPosition.y;
		
		result = new List<Vector2>();
		
		// t steps by 1/steps and stops below 1, so the end point itself is not added. Example:
		// steps 4 gives t = 0, 0.25, 0.5 and 0.75, which makes four points.
		for (float t = 0; t < 1; t += 1 / steps)
		{
			// This is the expanded cubic Bezier (1-t)^3 P0 + 3(1-t)^2 t P1 + 3(1-t) t^2 P2 + t^3
			// P3, written as a polynomial in t.
			float m_X = (Mathf.Pow(t, 3)) * ((endX) + 3 * (startControlX - endControlX) - startX) +
				3 * (Mathf.Pow(t, 2)) * (startX - 2 * startControlX + endControlX) +
					3 * t * (startControlX - startX) + startX;
			float m_Y = (Mathf.Pow(t, 3)) * ((endY) + 3 * (startControlY - endControlY) - startY) +
				3 * (Mathf.Pow(t, 2)) * (startY - 2 * startControlY + endControlY) +
					3 * t * (startControlY - startY) + startY;
			
			result.Add(new Vector2(m_X, m_Y));
		}
		
		
	}	
	

	/// <summary>
	/// Solves p = p0 + v t + 0.5 g t^2 for the launch velocity v. Example: distance (10,0), gravity
	/// (0,-10) and time 2 give (5,0) - (0,-10) = (5,10).
	/// </summary>
	public static  Vector2 CalculateInverseTrajectoryVelocity(Vector3 initialPosition, Vector3 terminalPosition, Vector2 gravity, float arrivalTime)
	{
		// Clamping to one physics step keeps the division away from zero and the velocity from
		// growing without bound.
		if (arrivalTime < Time.fixedDeltaTime)
		{
			arrivalTime = Time.fixedDeltaTime;
		}
		// The Vector3 difference is converted to Vector2, dropping z.
		Vector2 frameDistance = terminalPosition - initialPosition;
		return (frameDistance / arrivalTime) - (0.5f * gravity * arrivalTime);
	}
	
	/// <summary>
	/// Digits come out least significant first: 305 gives [5,0,3]. Zero and negative numbers give
	/// an empty list.
	/// </summary>
	public static  void GetIntArray(int num, out List<int> result)
	{
		result = new  List<int>();
		while(num > 0)
		{
			result.Add(num%10);
			num /= 10;
		}
		
	}

	public static E.PASSIVETYPE GetPassiveType(string key)
	{
		// Matching is exact and case-sensitive; a null key matches no case and falls through to
		// the default return.
		switch(key)
		{
		case "total_dmg_up":
			return E.PASSIVETYPE.DAMAGE;
		case "total_def_up":
			return E.PASSIVETYPE.DEFENCE;
		case "critRate_add":
			return E.PASSIVETYPE.CIRICALRATE;
		case "jguard_time_add":
			return E.PASSIVETYPE.JUSTGUARD;
		case "ca_dmg_up":
			return E.PASSIVETYPE.COUNTERDAMAGE;
		case "reload_hit_minus":
			return E.PASSIVETYPE.RELOAD;
		case "spd_up_after_jguard":
			return E.PASSIVETYPE.SPEEDAFTERJUST;
		case "fast_skill_motion":
			return E.PASSIVETYPE.FASTSKILLMOTION;
		case "second_cp_down":
			return E.PASSIVETYPE.CPDOWN;
		case "skill_dmg_up":
			return E.PASSIVETYPE.SKILLDMGUP;
		case "shield":
			return E.PASSIVETYPE.SHIELD;
		case "total_spd_up":
			return E.PASSIVETYPE.SPEED;
		}	
		
		// Unknown keys also return DAMAGE, so they cannot be told apart from "total_dmg_up".
		return E.PASSIVETYPE.DAMAGE;
	}

	public static E.ACHIEVEMANT GetAchieveType(string key)
	{
		switch(key)
		{
		case "PLAYCOUNT":
			return E.ACHIEVEMANT.PLAYCOUNT;
		case "KILLCOUNTTOTAL":
			return E.ACHIEVEMANT.KILLCOUNTTOTAL;
		case "KILLCOUNTA":
			return E.ACHIEVEMANT.KILLCOUNTA;
		case "KILLCOUNTB":
			return E.ACHIEVEMANT.KILLCOUNTB;
		case "KILLCOUNTC":
			return E.ACHIEVEMANT.KILLCOUNTC;
		case "KILLCOUNTD":
			return E.ACHIEVEMANT.KILLCOUNTD;
		case "GOLDEARN":
			return E.ACHIEVEMANT.GOLDEARN;
		case "UPGRADECOUNT":
			return E.ACHIEVEMANT.UPGRADECOUNT;
		case "GUNUNLOCK":
			return E.ACHIEVEMANT.GUNUNLOCK;
		case "SKILLSHOT":
			return E.ACHIEVEMANT.SKILLSHOT;
		case "GUARD":
			return E.ACHIEVEMANT.GUARD;
		case "JUSTGUARD":
			return E.ACHIEVEMANT.JUSTGUARD;
		case "ADVIEW":
			return E.ACHIEVEMANT.ADVIEW;
		case "CREDIT":
			return E.ACHIEVEMANT.CREDIT;
		case "SUPERCOUNTER":
			// The key "SUPERCOUNTER" maps to SUPERGUARD.
			return E.ACHIEVEMANT.SUPERGUARD;
		case "KILLCOUNTE":
			return E.ACHIEVEMANT.KILLCOUNTE;
		}
		
		// MAX_ACHIVEMANT is returned for any key not listed.
		return E.ACHIEVEMANT.MAX_ACHIVEMANT;
	}
	
	public static E.REWARDTYPE GetRewardType(string key)
	{
		switch(key)
		{
		case "GOLD":
			return E.REWARDTYPE.GOLD;
		case "GUN":
			return E.REWARDTYPE.GUN;
		case "COIN":
			return E.REWARDTYPE.COIN;
		case "COSTUME":
			return E.REWARDTYPE.COSTUME;
		}
		
		// MAX_REWARDTYPE is returned for any key not listed.
		return E.REWARDTYPE.MAX_REWARDTYPE;
	}



	public static void LocalTextFontChanger(Text text)
	{
		// Every language key other than "ko_KR" gets the Youth font.
		if(DataManager.Instance._languageKey.CompareTo("ko_KR") != 0)
		{
			text.font = (Font)Resources.Load("Fonts/Youth");
			// The size is scaled by about 0.75 in integer math, which truncates: 40 becomes
			// 300720/10000 = 30. Each further call on the same Text shrinks it again.
			text.fontSize = text.fontSize*7518/10000;
		}
		else
		{
			text.font = (Font)Resources.Load("Fonts/Share-Regular");
		}
	}


	
}
