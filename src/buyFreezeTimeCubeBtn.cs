/*
 * Shop toggle for the cube with ID expCubeID. A first click buys it for cubeCost and a second
 * click returns it for a refund. Start applies the one-day free window from CheckisFree, locates
 * the shared on and off sprites by name, and dims the button if the stored count cannot cover the
 * cost. Each frame outside a fade, Update re-derives dimming from the purchased list and BCL's
 * count. It passes clicks to the hit buyFreezeTimeCubeBtn only when BCL is not Blocked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class buyFreezeTimeCubeBtn : MonoBehaviour 
{
	public Camera uiCamera;
	public BuyCubesLogic BCL;
	public AudioClip pressSFX;
	/// <summary>
	/// Static fields: all instances point at the sprites found by the most recent Start.
	/// </summary>
	static GameObject m_freezeCubeOn;
	static GameObject m_freezeCubeOff;
	private Color m_invalidColor;
	private Color m_validColor;
	public List<Texture2D> JPMat;
	public int expCubeID = 7;
	public int cubeCost = 1600;

	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.HasKey("DailyPassEXP"))
		{
			CheckisFree();
		}

		m_freezeCubeOn = GameObject.Find("FreezeCubeOn_ex2D");
		m_freezeCubeOn.renderer.enabled = false;
		
		m_freezeCubeOff = GameObject.Find("FreezeCubeOff_ex2D");
		m_freezeCubeOff.renderer.enabled = true;
		m_invalidColor = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color (1, 1, 1, 1);

		if (GlobalConfigObject.GetNumCubes () < cubeCost) 
		{
			Invaild ();

			return;
		}
	}
	
	/// <summary>
	/// Adding two days to both sides cancels, so cost becomes 0 only when the pass ends within the
	/// next 24 hours. An end 5 hours away is free, and one 25 hours away keeps the cost of 1600.
	/// </summary>
	void CheckisFree()
	{
		Debug.Log(GlobalConfigObject.GetDailyPassEndTime());
		DateTime OmegaNow = GlobalConfigObject.GetDailyPassEndTime();
		OmegaNow = GlobalConfigObject.GetDailyPassEndTime ().AddDays (2);
		DateTime AlphaNow = OmegaNow.AddDays (-1);

		Debug.Log ("Omega:" + OmegaNow);
		Debug.Log ("Now:" + DateTime.UtcNow.AddDays (2));
		Debug.Log ("Alpha:" + AlphaNow);
		
		if(DateTime.Compare(OmegaNow, DateTime.UtcNow.AddDays(2)) > 0)
		{
			if(DateTime.Compare(AlphaNow, DateTime.UtcNow.AddDays(2)) < 0)
			{
				cubeCost = 0;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( FadeInOut.IsFade() ){
			return;
		}

		// A full selection of three that lacks this cube leaves the button dimmed and skips input.
		// Vaild otherwise clears any dimming from earlier frames before the cost test runs.
		if (GlobalConfigObject.GetPurchasedCubeID ().Count == 3 && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID)) 
		{
			Invaild ();
			return;
		} 
		else 
		{
			Vaild();
		}
		
		if (BCL.GetNumCubes () < cubeCost) 
		{
			Invaild ();
		}

		if (BCL.Blocked == false) 
		{
			if (Input.GetMouseButtonDown (0)) 
			{
				Ray ray = uiCamera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				
				
				
				if (Physics.Raycast (ray, out hit)) 
				{
					buyFreezeTimeCubeBtn btn = hit.collider.GetComponent<buyFreezeTimeCubeBtn> ();
					if (btn) 
					{


						btn.Touched ();
                            }
				}
			}
		}
		
	}
	
	public void Touched()
	{
		Debug.Log ("Freeze");
		// The cube count matters only for a cube not yet owned; returning an owned cube skips the
		// check.
		if (BCL.GetNumCubes () < cubeCost && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID)) 
		{
			BCL.ShowMask ();
			Debug.Log ("Dup2");
			return;
		} 
		else 
		{
			
			if(!GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
			{
				On ();
				GlobalConfigObject.SetPurchasedCubeID(expCubeID);
				BuyCubesLogic.DecreaseCubes(cubeCost);
				BCL.ChangeInfo(expCubeID);
				
			}
			else
			{
				Off ();
				GlobalConfigObject.SetPurchasedCubeID(expCubeID);
				BuyCubesLogic.IncreaseCubes(cubeCost);
				BCL.ChangeInfo(0, expCubeID);
			}
			SoundSystem.PlaySFX( pressSFX );
		}
	}
	
	
	public void On()
	{
		m_freezeCubeOn.renderer.enabled = true;
		m_freezeCubeOff.renderer.enabled = false;
	}
	
	public void Off()
	{
		m_freezeCubeOn.renderer.enabled = false;
		m_freezeCubeOff.renderer.enabled = true;
	}

	public void Vaild()
	{
		m_freezeCubeOff.GetComponent<exSprite> ().color = m_validColor;
		m_freezeCubeOff.transform.localPosition = new Vector3 (0, 0, 1);
	}
	
	public void Invaild()
	{
		m_freezeCubeOff.GetComponent<exSprite> ().color = m_invalidColor;
		m_freezeCubeOff.transform.localPosition = new Vector3 (0, 0, -201);
	}

}
