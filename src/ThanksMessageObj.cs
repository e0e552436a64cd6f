using UnityEngine;

/// <summary>
/// Thank-you message shown after a purchase. A tap on it hides it again.
/// </summary>
public class ThanksMessageObj : MonoBehaviour
{
    public Camera uiCamera;
    public exAtlas iAPAtlas;

    void Awake()
    {
        uiCamera = GameObject.Find("uiCamera").GetComponent<Camera>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit) && hit.collider.GetComponent<ThanksMessageObj>() == this)
            {
                SetActive(false);
            }
        }
    }

    public void SetActive(bool b)
    {
        gameObject.SetActive(b);
    }

    /// <summary>
    /// Shows the atlas element of that name, e.g. "IAP_2_Thanks".
    /// </summary>
    public void SetContent(string spriteName)
    {
        GetComponent<exSprite>().SetSprite(iAPAtlas, iAPAtlas.GetIndexByName(spriteName), false);
    }
}
