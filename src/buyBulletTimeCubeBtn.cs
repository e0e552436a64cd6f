/*
 * Toggle button for the cube whose ID is expCubeID: one click buys it for cubeCost, and another
 * click refunds it. Start may make the cube free through CheckisFree, finds the on and off
 * sprites, and dims the button when the stored cube count is below the cost. Update recomputes the
 * dimmed state every frame. While BCL is not Blocked, it passes a click to whichever
 * buyBulletTimeCubeBtn the ray hits.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class buyBulletTimeCubeBtn : MonoBehaviour 
{
	public Camera uiCamera;
	public BuyCubesLogic BCL;
	public AudioClip pressSFX;
	/// <summary>
	/// Static, so every instance shares the sprites assigned by the last Start.
	/// </summary>
	static GameObject m_bulletTimeCubeOn;
	static GameObject m_bulletTimeCubeOff;
	private Color m_invalidColor;
	private Color m_validColor;
	public List<Texture2D> JPMat;
	public int expCubeID = 4;
	public int cubeCost = 1000;


	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.HasKey("DailyPassEXP"))
		{
			CheckisFree();
		}

		m_bulletTimeCubeOn = GameObject.Find("BulletTimeCubeOn_ex2D");
		m_bulletTimeCubeOn.renderer.enabled = false;
		
		m_bulletTimeCubeOff = GameObject.Find("BulletTimeCubeOff_ex2D");
		m_bulletTimeCubeOff.renderer.enabled = true;
		m_invalidColor = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color (1, 1, 1, 1);

		if (GlobalConfigObject.GetNumCubes () < cubeCost) 
		{
			Invaild ();
			return;
		}
	}

	/// <summary>
	/// Both the end time and now are shifted by two days, which cancels out, so the cost is 0 only
	/// while now lies within the day before the pass end time. An end 10 hours ahead passes both
	/// tests; one 30 hours ahead fails the second.
	/// </summary>
	void CheckisFree()
	{
		DateTime OmegaNow = GlobalConfigObject.GetDailyPassEndTime();
		OmegaNow = GlobalConfigObject.GetDailyPassEndTime ().AddDays (2);
		DateTime AlphaNow = OmegaNow.AddDays (-1);
		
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


		// With three cubes chosen and this one not among them, the button stays dimmed and ignores
		// clicks. Otherwise it is restored here and dimmed again below if unaffordable.
		if (GlobalConfigObject.GetPurchasedCubeID ().Count == 3 && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID)) 
		{
			Invaild ();
			return;
		} else 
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
				RaycastHit	hit;


						
				if (Physics.Raycast (ray, out hit)) 
				{
					buyBulletTimeCubeBtn btn = hit.collider.GetComponent<buyBulletTimeCubeBtn> ();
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
		// Too few cubes only blocks buying; an owned cube can always be returned for a refund.
		if (BCL.GetNumCubes () < cubeCost && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID)) 
		{
			BCL.ShowMask ();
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
		m_bulletTimeCubeOn.renderer.enabled = true;
		m_bulletTimeCubeOff.renderer.enabled = false;
	}
	
	public void Off()
	{
		m_bulletTimeCubeOn.renderer.enabled = false;
		m_bulletTimeCubeOff.renderer.enabled = true;
	}

	public void Vaild()
	{
		m_bulletTimeCubeOff.GetComponent<exSprite> ().color = m_validColor;
		m_bulletTimeCubeOff.transform.localPosition = new Vector3 (0, 0, 1);
	}
	
	public void Invaild()
	{
		m_bulletTimeCubeOff.GetComponent<exSprite> ().color = m_invalidColor;
		m_bulletTimeCubeOff.transform.localPosition = new Vector3 (0, 0, -201);
	}

}
