/*
 * Toggle button for the launch cube on the cube-buying screen. Each frame it shows as unavailable
 * when three other cubes are already taken or the balance is below cubeCost. When BuyCubesLogic is
 * not Blocked, a click on its collider calls Touched. Touched either opens the shortage mask, buys
 * the cube and shows its info, or refunds it if it was already picked. A daily pass that ends
 * within a day sets the cost to zero at Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuyLaunchCubeBtn : MonoBehaviour {
    public Camera uiCamera;
    public BuyCubesLogic BCL;
    public int expCubeID = 3;
    public int cubeCost = 600;
    public AudioClip pressSFX;

    /// <summary>
    /// Static handles shared by every instance of this button; Start finds them by name.
    /// </summary>
    static GameObject m_launchCubeOn;
    static GameObject m_launchCubeOff;
    public List<Texture2D> JPMat;
    private Color m_invalidColor;
    private Color m_validColor;
    // Use this for initialization
    void Start()
    {
        // Done before the sprite setup and balance check, so those already see the final cost.
        if ( PlayerPrefs.HasKey("DailyPassEXP"))
        {
            CheckisFree();
        }

        m_launchCubeOn = GameObject.Find("launchCubeOn_ex2D");
        m_launchCubeOn.renderer.enabled = false;

        m_launchCubeOff = GameObject.Find("launchCubeOff_ex2D");
        m_launchCubeOff.renderer.enabled = true;

        m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        m_validColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        if (GlobalConfigObject.GetNumCubes() < cubeCost)
        {
            Invaild();
        }
    }
    void CheckisFree()
    {
        DateTime omega = GlobalConfigObject.GetDailyPassEndTime();
        omega = GlobalConfigObject.GetDailyPassEndTime().AddDays(2);
        DateTime whenIsTheDayIBoughtTheDailyPass = omega.AddDays(-1);

        // omega > now+2d means the end is still ahead, and end+1d < now+2d means it is less than a
        // day ahead. For example, an end 6 hours away makes the cube free, while an end 30 hours
        // away does not.
        if (DateTime.Compare(omega, DateTime.UtcNow.AddDays(2)) > 0)
        {

            if (DateTime.Compare(whenIsTheDayIBoughtTheDailyPass, DateTime.UtcNow.AddDays(2)) < 0)
            {
                cubeCost = 0;
            }
        }
    }

        // Update is called once per frame
        void Update()
    {
        if (FadeInOut.IsFade())
            return;

        // The early return blocks clicks too, which keeps the cart at three cubes.
        if(GlobalConfigObject.GetPurchasedCubeID().Count == 3 &&  !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
        {
            Invaild();
            return;
        }
        else
        {
            Vaild();
        }
        if (BCL.GetNumCubes() < cubeCost)
        {
            Invaild();
        }

        if (!BCL.Blocked)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitInfo;

                if (Physics.Raycast(ray, out hitInfo))					// hit ui
                {
                    BuyLaunchCubeBtn btn = hitInfo.collider.GetComponent<BuyLaunchCubeBtn>();

                    if (btn)
                    {
                        btn.Touched();
                    }
                }
            }
        }
    }
    public void Touched()
    {
        // Not affordable and not picked: only the mask appears. A picked cube skips this and can
        // always be refunded.
        if (BCL.GetNumCubes() < cubeCost && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
        {
            BCL.ShowMask();
            return;
        }
        if (!GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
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
            // The two-argument ChangeInfo takes the model out of the cart and shows the select
            // prompt again.
            BCL.ChangeInfo(0, expCubeID);
        }

        SoundSystem.PlaySFX(pressSFX);
    }

    public void On()
    {
        m_launchCubeOn.renderer.enabled = true;
        m_launchCubeOff.renderer.enabled = false;
    }

    public void Off()
    {
        m_launchCubeOn.renderer.enabled = false;
        m_launchCubeOff.renderer.enabled = true;
    }
    public void Vaild()
    {
        m_launchCubeOff.GetComponent<exSprite>().color = m_validColor;
        m_launchCubeOff.transform.localPosition = new Vector3(0, 0, 1);
    }

    public void Invaild()
    {
        m_launchCubeOff.GetComponent<exSprite>().color = m_invalidColor;
        m_launchCubeOff.transform.localPosition = new Vector3(0, 0, -201);
    }
}
