/*
 * Toggle button for the duplicate cube on the cube-buying screen. Each frame it greys out when
 * three other cubes are already picked or the balance is below cubeCost. Unless BuyCubesLogic is
 * Blocked, a click on its collider calls Touched. Touched shows the shortage mask, buys the cube,
 * or refunds it if it is already picked. A running daily pass can drop the cost to zero at Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BuyDupCubeBtn : MonoBehaviour {
    public Camera uiCamera;
    public BuyCubesLogic BCL;
    public int expCubeID = 7;
    public int cubeCost = 1600;
    public AudioClip pressSFX;

    /// <summary>
    /// Static: every instance of this button shares the same on and off sprites, found by name in
    /// Start.
    /// </summary>
    static GameObject m_duplicateCubeOn;
    static GameObject m_duplicateCubeOff;
        public List<Texture2D> JPMat;
    private Color m_invalidColor;
    private Color m_validColor;

    // Use this for initialization
    void Start()
    {

        // Runs before the rest of Start, so a zero cost is already set when the affordability
        // check below runs.
        if ( PlayerPrefs.HasKey("DailyPassEXP"))
            {
            CheckisFree();
        }

        m_duplicateCubeOn = GameObject.Find("duplicateCubeOn_ex2D");
        m_duplicateCubeOn.renderer.enabled = false;

        m_duplicateCubeOff = GameObject.Find("duplicateCubeOff_ex2D");
        m_duplicateCubeOff.renderer.enabled = true;

        m_invalidColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        m_validColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        // Start reads the balance from GlobalConfigObject; Update later uses the in-memory balance
        // from BCL.
        if (GlobalConfigObject.GetNumCubes() < cubeCost)
        {
            Invaild();
        }
    }

    void CheckisFree()
    {
        Debug.Log(GlobalConfigObject.GetDailyPassEndTime());

        DateTime omega = GlobalConfigObject.GetDailyPassEndTime();
        omega = GlobalConfigObject.GetDailyPassEndTime().AddDays(2);
        DateTime whenIsTheDayIBoughtTheDailyPass = omega.AddDays(-1);

        Debug.Log("Omega:" + omega);
        Debug.Log("Now:" + DateTime.UtcNow.AddDays(2));
        Debug.Log("Alpha:" + whenIsTheDayIBoughtTheDailyPass);
        // omega is the end plus two days and the second value is the end plus one day, both
        // compared with now plus two days. So the cost becomes 0 only when the pass ends within
        // the next day. An end 6 hours away gives end+1d6h < now+2d, so the cube is free; an end
        // 30 hours away does not.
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

        // The early return also skips click handling, so this cube cannot be picked while three
        // others are.
        if (GlobalConfigObject.GetPurchasedCubeID().Count == 3 && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
        {
            Invaild();
            return;
        }
        else
        {
            // Vaild runs first, and the balance check below can override it in the same frame.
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
                    BuyDupCubeBtn btn = hitInfo.collider.GetComponent<BuyDupCubeBtn>();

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
        // Short of cubes and not yet picked: show the mask and change nothing. A picked cube can
        // always be refunded, even when the balance is low.
        if (BCL.GetNumCubes() < cubeCost && !GlobalConfigObject.GetPurchasedCubeID().Contains(expCubeID))
        {
            BCL.ShowMask();
            Debug.Log("Dup2");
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
            // The two-argument ChangeInfo takes the model out of the cart and resets the info
            // text.
            BCL.ChangeInfo(0, expCubeID);
        }
        SoundSystem.PlaySFX(pressSFX);
    }

    public void On()
    {
        m_duplicateCubeOn.renderer.enabled = true;
        m_duplicateCubeOff.renderer.enabled = false;
    }

    public void Off()
    {
        m_duplicateCubeOn.renderer.enabled = false;
        m_duplicateCubeOff.renderer.enabled = true;

    }

    public void Vaild()
    {
        m_duplicateCubeOff.GetComponent<exSprite>().color = m_validColor;
        m_duplicateCubeOff.transform.localPosition = new Vector3(0, 0, 1);
    }

    public void Invaild()
    {
        m_duplicateCubeOff.GetComponent<exSprite>().color = m_invalidColor;
        m_duplicateCubeOff.transform.localPosition = new Vector3(0, 0, -201);
    }
}
