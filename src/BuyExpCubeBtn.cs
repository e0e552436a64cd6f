/*
 * Toggle button for the explosion cube on the cube-buying screen. Every frame it dims itself when
 * three other cubes are chosen or the balance cannot cover cubeCost. While BuyCubesLogic is not
 * Blocked, a click on its collider calls Touched. Touched then shows the shortage mask, spends the
 * cost and records the pick, or refunds an earlier pick. An active daily pass can make the cube
 * free at Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuyExpCubeBtn : MonoBehaviour {
    public Camera uiCamera;
    public BuyCubesLogic BCL;
    public int expCubeID = 5;
    public int cubeCost = 600;
    public AudioClip pressSFX;


    /// <summary>
    /// Static, so all instances share one pair of sprites, found by name in Start.
    /// </summary>
    static GameObject m_explosionCubeOn;
    static GameObject m_explosionCubeOff;
        public List<Texture2D> JPMat;
    private Color m_invalidColor;
    private Color m_validColor;
    // Use this for initialization
    void Start()
    {
        // Checked first in Start, so a free cube is not greyed out by the balance check below.
        if ( PlayerPrefs.HasKey("DailyPassEXP"))
        {
            CheckisFree();
        }

        m_explosionCubeOn = GameObject.Find("explosionCubeOn_ex2D");
        m_explosionCubeOn.renderer.enabled = false;

        m_explosionCubeOff = GameObject.Find("explosionCubeOff_ex2D");
        m_explosionCubeOff.renderer.enabled = true;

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

        // This reduces to: the pass end lies between now and one day from now. An end 6 hours
        // ahead passes both checks and sets the cost to 0; an end 30 hours ahead fails the inner
        // check and keeps the cost.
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

        // Returning here also skips the click check, so a fourth cube cannot be picked.
        if (GlobalConfigObject.GetPurchasedCubeID().Count == 3 && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
        {
            Invaild();
            return;
        }
        else
        {
            Vaild();
        }
        // Can re-dim the button in the same frame that Vaild just restored it.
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
                    BuyExpCubeBtn btn = hitInfo.collider.GetComponent<BuyExpCubeBtn>();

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
        // Only an unpicked cube needs the balance; refunding a picked one works at any balance.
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
            // Deselect form of ChangeInfo: removes the large model and restores the prompt.
            BCL.ChangeInfo(0,expCubeID);
        }
        SoundSystem.PlaySFX(pressSFX);
    }

    public void On()
    {
        m_explosionCubeOn.renderer.enabled = true;
        m_explosionCubeOff.renderer.enabled = false;
    }

    public void Off()
    {
        m_explosionCubeOn.renderer.enabled = false;
        m_explosionCubeOff.renderer.enabled = true;
    }
    public void Vaild()
    {
        m_explosionCubeOff.GetComponent<exSprite>().color = m_validColor;
        m_explosionCubeOff.transform.localPosition = new Vector3(0, 0, 1);
    }

    public void Invaild()
    {
        m_explosionCubeOff.GetComponent<exSprite>().color = m_invalidColor;
        m_explosionCubeOff.transform.localPosition = new Vector3(0, 0, -201);
    }
}
