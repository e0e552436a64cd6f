/*
 * Pages through tutorial images using three sprites kept 900 units apart on x: the current page
 * and one on each side. A drag, tap or arrow click fills Alpha and Omega and calls Swipe, which
 * moves pageIndex and starts a slide. Update then lerps the sprites toward targetX and, once
 * progress reaches 1, rotates the three sprite references so the centred one becomes Page before
 * UpdateMat reassigns materials. Advancing past the last material stores EndTutor, fades, and
 * loads the menu level a second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurtorialLogic : MonoBehaviour {

	public int pageIndex = 0;
	public List<Material> Mat;
	public List<Material> JPMat;
	public exSprite prevPage;
	public exSprite Page;
	public exSprite nextPage;
	public exSprite TemPage;
	public Camera main;
	public exSprite Up;
	public exSprite Down;
	private float colorProgress;

	public bool MovingUp;
	public bool MovingDown;
	public float progress = 0.0f;
	public float targetX;
	/// <summary>
	/// Alpha is the screen position of the last press. Omega is the release position, or a point
	/// 500 pixels to one side for arrow clicks and taps, so Swipe can read direction from their x
	/// values.
	/// </summary>
	public Vector3 Alpha;
	public Vector3 Omega;
	private bool NextPage = false;
	private float NextPageCountDown;

	// Use this for initialization
	void Start () {
	
		FadeInOut.FadeOut (new Color (0, 0, 0, 1), 1.0f, false);


		Up.enabled = false;

		if (GlobalConfigObject.GetSysLanguage () == "Japanese") 
		{
			Mat = JPMat;
			Page.renderer.material = Mat [pageIndex];
		}

		UpdateMat ();
		
	}
	
	// Update is called once per frame
	void Update () {

		if (NextPage) 
		{
			NextPageCountDown += Time.deltaTime;
			if(NextPageCountDown >= 1.0f)
			{
				Application.LoadLevel((int)BasicGameLogic.LEVELS.LEVEL_MENU);
			}
		}
		
		// A click on an enabled arrow swipes at once: More_Down places Omega 500 pixels left of
		// the press (forward), and More_Up places it 500 pixels right (back).
		if (Input.GetMouseButtonDown (0)) {
			Alpha = Input.mousePosition;
			
			Ray ray = main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast (ray, out hit)) {
				if (hit.collider.gameObject.name == "More_Down") {
					if (hit.collider.GetComponent<exSprite> ().enabled) {
						Debug.Log ("Next");
						Omega = Input.mousePosition + new Vector3 (-500, 0, 0);
						Swipe ();
					}
				} else {
					if (hit.collider.gameObject.name == "More_Up") {
						if (hit.collider.GetComponent<exSprite> ().enabled) {
							Debug.Log ("Prev");
							Omega = Input.mousePosition + new Vector3 (500, 0, 0);
							Swipe ();
						}
					}
				}
			}
		}
		
		if (!MovingUp && !MovingDown && Input.GetMouseButtonUp (0)) {
			Omega = Input.mousePosition;
			// A release within 50 pixels of the press counts as a tap and becomes a forward swipe.
			if (Vector3.Distance (Alpha, Omega) <= 50.0f) {
				Omega = Input.mousePosition + new Vector3 (-500, 0, 0);
			}
			Swipe ();
		}
		
		if (pageIndex > 0 && pageIndex < 7) {
			Up.enabled = true;
			Down.enabled = true;
		}
		if (pageIndex == 0) {
			Down.enabled = true;
		}
		if (pageIndex == 7) {
			Down.enabled = true;
			Up.enabled = true;
		}
		
		
		// progress grows by twice fixedDeltaTime per rendered frame, not per second; with
		// fixedDeltaTime 0.02, a slide takes 25 frames.
		if (MovingUp) {
			progress += Time.fixedDeltaTime * 2.0f;
			
			Vector3 pos = Vector3.Lerp (new Vector3 (0, 0, 0), new Vector3 (targetX, 0, 0), progress);
			
			Page.transform.position = pos;
			nextPage.transform.position = pos + new Vector3 (900.0f, 0, 0);
			prevPage.transform.position = pos + new Vector3 (-900.0f, 0, 0);
			
			Up.enabled = false;
			Down.enabled = false;
			
			// Page has slid to +900, so prevPage is now centred: the references rotate so it
			// becomes Page, and the old nextPage wraps to prevPage.
			if (progress >= 1.0f) {
				MovingUp = false;
				TemPage = nextPage;
				nextPage = Page;
				Page = prevPage;
				prevPage = TemPage;
				
				UpdateMat ();
			}
		}
		
		if (MovingDown) {
			progress += Time.fixedDeltaTime * 2.0f;
			
			Vector3 pos = Vector3.Lerp (new Vector3 (0, 0, 0), new Vector3 (targetX, 0, 0), progress);
			
			Page.transform.position = pos;
			nextPage.transform.position = pos + new Vector3 (900.0f, 0, 0);
			prevPage.transform.position = pos + new Vector3 (-900.0f, 0, 0);
			
			Up.enabled = false;
			Down.enabled = false;
			
			if (progress >= 1.0f) {
				MovingDown = false;
				TemPage = prevPage;
				prevPage = Page;
				Page = nextPage;
				nextPage = TemPage;
				
				UpdateMat ();
			}
			
		}

		// PingPong goes from 0 to 1 and back every two seconds, so both arrows fade between white
		// and clear together.
		colorProgress = Mathf.PingPong (Time.time, 1);
		Up.color = Color.Lerp (Color.white, Color.clear, colorProgress);
		Down.color = Up.color;
	}

	/// <summary>
	/// UpdateMat runs first so the side sprites hold the pages around the current index before
	/// sliding. Movement of at least 50 pixels to the right steps back, and movement to the left
	/// steps forward.
	/// </summary>
	void Swipe()
	{
		UpdateMat ();
		if (Alpha.x < Omega.x) {
			if(Vector3.Distance(Alpha, Omega) >= 50.0f)
			{
				pageIndex--;
				
				if (pageIndex < 0) {
					pageIndex = 0;
					return;
				}

				progress = 0;
				
				targetX = -900;
				
				Up.enabled = true;
				Down.enabled = true;
				
				// UpdateMat fills nextPage only for indices of 2 or more, so going back to page 0
				// loads Mat[0] into it here.
				if (pageIndex <= 0) {
					nextPage.renderer.material = Mat [0];
					pageIndex = 0;
					
					Up.enabled = false;
					Down.enabled = true;
				}
				
				MovingUp = false;
				MovingDown = true;
			}

		} else {
			if(Alpha.x > Omega.x)
			{
				if(Vector3.Distance(Alpha, Omega) >= 50.0f)
				{
					pageIndex++;
					
					if(pageIndex > Mat.Count-1)
					{
						NextPage = true;
						PlayerPrefs.SetInt("EndTutor", 1);
						FadeInOut.FadeIn(new Color(0,0,0,0), 1.0f, true, false);
						return;
					}
					
					targetX = 900;
					
					MovingUp = true;
					MovingDown = false;
					progress = 0;
					
					Up.enabled = true;
					Down.enabled = true;
					
					if(pageIndex == Mat.Count)
					{
						Up.enabled = true;
						Down.enabled = false;
					}
					
					// With the final page next, UpdateMat's bound (pageIndex + 1 < Mat.Count - 1)
					// left prevPage unfilled, so Mat[7] is loaded here.
					if(pageIndex == Mat.Count-1)
					{
						prevPage.renderer.material = Mat[7];
						pageIndex = Mat.Count-1;
					}
				}
			}
		}
	}

	/// <summary>
	/// nextPage gets the earlier page and prevPage the later one, matching the slide directions;
	/// with eight materials, pageIndex 3 gives them Mat[2] and Mat[4]. An index of 8 or more only
	/// hides the arrows.
	/// </summary>
	void UpdateMat()
	{
		if (pageIndex >= 8) {
			Up.enabled = false;
			Down.enabled = false;
			return;
		}

		if (pageIndex - 1 > 0) {
			nextPage.renderer.material = Mat [pageIndex - 1];
			Up.enabled = false;
		}
		Page.renderer.material = Mat [pageIndex];

		if (pageIndex + 1 < Mat.Count - 1) {
			prevPage.renderer.material = Mat [pageIndex + 1];
			Down.enabled = false;
		}
	}

	void BackButton()
	{
		if (PlayerPrefs.GetInt ("EndTutor") == 1) {
						NextPage = true;
						FadeInOut.FadeIn (Color.black, 1.0f, true, false);
				} else {
						Application.LoadLevel(0);
						FadeInOut.FadeIn(Color.black, 1.0f, true, false);
				}
	}
}
