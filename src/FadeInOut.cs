/*
 * Draws a full-screen colour plane whose alpha ramps over a set time, kept alive across scene
 * loads. All fade state is static, so one fade runs at a time and a new FadeIn or FadeOut call
 * replaces the one in progress. FadeIn and FadeOut only set the state; Update advances the timer
 * each frame and writes the alpha until the fade ends. Both need Start to have run on an instance,
 * since they use the texture it stores.
 */
using UnityEngine;


public class FadeInOut : MonoBehaviour
{	
	private enum FadeOp
	{
		FADEIN,		
		FADEOUT,
		NONE,
	}
	
	private static float m_Time;
	private static float m_fadeTime=1.0f;
	private static GUITexture m_fadePlanGUITex;
	
	private static Color m_fadeColor;
	private static Color m_fontColor;
	private static FadeOp m_fadeOP;
	
	private static bool m_bEnable;
	private static bool m_forceUpdate;
	
	public bool DebugMode;
	private static bool EndCashplay;
		
	private void Awake()
	{
		DontDestroyOnLoad(this);
	}
			
	// Use this for initialization
	void Start ()
	{
		m_fadePlanGUITex					=		gameObject.GetComponent<GUITexture>();
		// Centres a screen-sized rectangle on the object so the plane covers the whole view.
		m_fadePlanGUITex.pixelInset			=		new Rect(-Screen.width*0.5f,-Screen.height*0.5f,Screen.width,Screen.height);	
		m_fadePlanGUITex.enabled			=		false;
		m_bEnable							=		false;
		m_forceUpdate						=		false;
		m_fadeOP							=		FadeOp.NONE;
		m_Time								=		0;	
		m_fontColor							=		Color.white;
		
		// Adds a ShowLogo component when the fade plane starts.
		gameObject.AddComponent<ShowLogo>();
	}
	
	// Update is called once per frame
	void Update ()
	{			
		if(m_bEnable)
		{
			// With forceUpdate the timer gains the fixed step every frame instead of the frame's
			// real duration.
			if(m_forceUpdate)
				m_Time=m_Time+Time.fixedDeltaTime;
			else
				m_Time=m_Time+Time.deltaTime;
			
			// For example, with a fade time of 2 and 0.5 seconds elapsed the rate is 0.25, so a
			// fade-out shows alpha 0.75. A fade time of 0 gives an infinite rate, clamped here to
			// 1, so the fade ends on its first frame.
			float timeRate=m_Time/m_fadeTime;
			if(timeRate>=1.0f)
				timeRate=1.0f;
			//fade in
			switch(m_fadeOP)
			{
			case FadeOp.FADEIN:
			{
				float alpha=timeRate;
				if(alpha>=1.0f)
				{
					alpha=1.0f;
					// A finished fade-in leaves the plane enabled and opaque.
					m_fadeOP=FadeOp.NONE;
					m_bEnable=false;
					m_Time=0;
					if (EndCashplay)
					{
						EndCashplay = false;
						// The cashplay report is sent once, only when the fade-in started with
						// shouldEndCashplay completes.
						BasicGameLogic.Instance.ReportCashplay();
					}
				}
				Color fade=m_fadeColor;
				fade.a=alpha;
				m_fadePlanGUITex.color=fade;
			}
			break;
			
			case FadeOp.FADEOUT:
			{
				float alpha=1-timeRate;
				if(alpha<=0.0f)
				{
					alpha=0.0f;
					m_fadeOP=FadeOp.NONE;
					m_bEnable=false;
					m_Time=0;
					// Unlike fade-in, a finished fade-out hides the plane.
					m_fadePlanGUITex.enabled=false;
				}
				Color fade=m_fadeColor;
				fade.a=alpha;
				m_fadePlanGUITex.color=fade;
			}
			break;
			//error, just disable images directly
			default:
			{
				m_fadePlanGUITex.enabled=false;
				m_bEnable=false;
				m_Time=0;
			}
			break;
			
			}//end of switch
		}//end of m_bEnable
		
		
	}
	
	
	public static void FadeIn(Color fadeColor,float fadeTime,bool forceUpdate=false,bool shouldEndCashplay=false)
	{
		m_bEnable=true;
		m_forceUpdate=forceUpdate;
		m_fadePlanGUITex.enabled=true;
		EndCashplay = shouldEndCashplay;
		m_fadeOP=FadeOp.FADEIN;
		m_fadeColor=fadeColor;
		m_fadeTime=fadeTime;
		m_Time=0;
    }
	
	public static void FadeOut(Color fadeColor,float fadeTime,bool forceUpdate=false)
	{
		m_bEnable=true;
		m_forceUpdate=forceUpdate;
		m_fadePlanGUITex.enabled=true;
		m_fadeOP=FadeOp.FADEOUT;
		m_fadeColor=fadeColor;
		m_fadeTime=fadeTime;
		m_Time=0;
	}
	
		
	public static bool IsFade()
	{
		// True from a FadeIn or FadeOut call until Update finishes that fade.
		return (m_fadeOP!=FadeOp.NONE);
    }
	
	private void OnGUI()
	{
		if(DebugMode)
		{
			GUI.Label(new Rect(20,200,500,150),"DEBUG : fade plane exist ");
		}
	}
}
