/*
 * Buys or returns the cube numbered expCubeID on alternate clicks, charging or refunding cubeCost
 * through BuyCubesLogic and updating BCL's info panel. Start may zero the cost through
 * CheckisFree, fetches the shared sprites by name, and greys the button when the stored cube total
 * is short. Update repeats the greying decision each frame. Once no fade is running and BCL is not
 * Blocked, it sends a click to the buyX2CubeBtn under the ray.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class buyX2CubeBtn : MonoBehaviour 
{
	public Camera uiCamera;
	public BuyCubesLogic BCL;
	public AudioClip pressSFX;
	/// <summary>
	/// Shared by all instances; the last Start to run sets them.
	/// </summary>
	static GameObject m_x2CubeOn;
	static GameObject m_x2CubeOff;

	public List<Texture2D> JPMat;
	
	private Color m_invalidColor;
	private Color m_validColor;
	public int expCubeID = 6;
	public int cubeCost = 2200;


	// Use this for initialization
	void Start () 
	{
		if(PlayerPrefs.HasKey("DailyPassEXP"))
		{
			CheckisFree();
		}

		m_x2CubeOn = GameObject.Find("X2CubeOn_ex2D");
		m_x2CubeOn.renderer.enabled = false;

		m_x2CubeOff = GameObject.Find("X2CubeOff_ex2D");
		m_x2CubeOff.renderer.enabled = true;
		m_invalidColor = new Color (0.5f, 0.5f, 0.5f, 0.5f);
		m_validColor = new Color (1, 1, 1, 1);

		if (GlobalConfigObject.GetNumCubes () < cubeCost) 
		{
			Invaild ();
			return;
		}
	}

	/// <summary>
	/// The two-day offsets on each side cancel, so the price falls to 0 only within the final day
	/// before the pass end time, for example with the end 12 hours away.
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


		// Three cubes picked without this one keeps the button greyed and skips clicks; otherwise
		// it is reset, then greyed below when cubeCost exceeds BCL's count.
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
					buyX2CubeBtn btn = hit.collider.GetComponent<buyX2CubeBtn> ();
					if (btn) {



								btn.Touched ();
                            }
				}
			}
		}

	}

	public void Touched()
	{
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
		m_x2CubeOn.renderer.enabled = true;
		m_x2CubeOff.renderer.enabled = false;
	}
	
	public void Off()
	{
		m_x2CubeOn.renderer.enabled = false;
		m_x2CubeOff.renderer.enabled = true;
	}

	public void Vaild()
	{
		m_x2CubeOff.GetComponent<exSprite> ().color = m_validColor;
		m_x2CubeOff.transform.localPosition = new Vector3 (0, 0, 1);
	}
	
	public void Invaild()
	{
		m_x2CubeOff.GetComponent<exSprite> ().color = m_invalidColor;
		m_x2CubeOff.transform.localPosition = new Vector3 (0, 0, -201);
	}

}
