/*
 * Toggles buying one cube item (ID 6, cost 2200 by default) on a shop screen. Start finds two
 * shared sprites by name, may set the cost to zero while a stored daily pass is close to its end,
 * and greys the button when cubes run short. Update re-checks each frame whether the item can be
 * bought. It sends mouse clicks to Touched through a raycast from the UI camera, and Touched
 * spends or refunds the cost through BuyCubesLogic.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuyPowCubeBtn : MonoBehaviour
{
    public  Camera uiCamera;
    public BuyCubesLogic BCL;
    public AudioClip    pressSFX;
    public int expCubeID = 6;
    public int cubeCost = 2200;
    /// <summary>
    /// Static, so every instance shares these two sprites; Start must run before On, Off, Vaild or
    /// Invaild use them.
    /// </summary>
    static GameObject   m_powerCubeOn = null;
    static GameObject   m_powerCubeOff = null;
	public List<Texture2D> JPMat;
	private Color m_invalidColor;
	private Color m_validColor;

    void Start()
    {
		if (PlayerPrefs.HasKey("DailyPassEXP"))
        {
            CheckisFree();
        }
        m_powerCubeOn = GameObject.Find("powerCubeOn_ex2D");
		m_powerCubeOn.renderer.enabled= false;

        m_powerCubeOff = GameObject.Find("powerCubeOff_ex2D");
        m_powerCubeOff.renderer.enabled = true;  

		m_invalidColor = new Color(0.5f,0.5f,0.5f,0.5f);
		m_validColor = new Color(1.0f,1.0f,1.0f,1.0f);

		if(GlobalConfigObject.GetNumCubes()<cubeCost)
			Invaild();
    }

    /// <summary>
    /// The cost becomes 0 only when the pass end time lies strictly between now and one day from
    /// now. For example, an end 12 hours away makes the item free, and an end 30 hours away does
    /// not.
    /// </summary>
    private void CheckisFree()
    {
        System.DateTime endTime = GlobalConfigObject.GetDailyPassEndTime();
        endTime = GlobalConfigObject.GetDailyPassEndTime().AddDays(2.0);
        System.DateTime startTime = endTime.AddDays(-1.0);
        if (System.DateTime.Compare(endTime,System.DateTime.UtcNow.AddDays(2.0)) > 0)
        {
            if (System.DateTime.Compare(startTime, System.DateTime.UtcNow.AddDays(2.0)) < 0)
            {
                cubeCost = 0;
            }
        }
    }

    void Update()
    {
        if (FadeInOut.IsFade()) return;

		// When three IDs are already bought and this one is not among them, the button stays grey
		// and clicks are ignored.
		if(GlobalConfigObject.GetPurchasedCubeID().Count == 3
           && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
		{
			Invaild();
			return;
		}
		Vaild();
		if(BCL.GetNumCubes() < cubeCost)
		{
			Invaild();
		}

        if (BCL.Blocked)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                BuyPowCubeBtn btn = hit.collider.GetComponent<BuyPowCubeBtn>();
                if (btn)
                {
                    btn.Touched();
                }
            }
        }


    }

    public void Touched()
    {
		// Items that are already bought skip this check, so they can be toggled off for a refund.
		if(BCL.GetNumCubes()<cubeCost && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
		{
			BCL.ShowMask();
			return;
		}

		if(!GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
		{
			On();
            GlobalConfigObject.SetPurchasedCubeID(expCubeID);
			BuyCubesLogic.DecreaseCubes(cubeCost);
			BCL.ChangeInfo(expCubeID);
		}
		else	
		{
			Off();
            GlobalConfigObject.SetPurchasedCubeID(expCubeID);
			BuyCubesLogic.IncreaseCubes(cubeCost);
			BCL.ChangeInfo(0,expCubeID);
		}
        SoundSystem.PlaySFX(pressSFX);
    }

    public void On()
    {
        m_powerCubeOn.renderer.enabled = true;
        m_powerCubeOff.renderer.enabled = false;
    }

    public void Off()
    {
        m_powerCubeOn.renderer.enabled = false;
        m_powerCubeOff.renderer.enabled = true;
    }

	public void Vaild()
	{
		m_powerCubeOff.GetComponent<exSprite>().color = m_validColor;
		m_powerCubeOff.transform.localPosition = new Vector3(0,0,1);
	}
	public void Invaild()
	{
		m_powerCubeOff.GetComponent<exSprite>().color = m_invalidColor;
		m_powerCubeOff.transform.localPosition = new Vector3(0,0,-201);
	}
}
