/*
 * Shows one leaderboard row: it fills the rank, name and score texts from strings, loads an avatar
 * or a flag sprite, and swaps the row background for a gold or highlighted version. Outside the
 * menu level and outside one-minute mode, the row follows the scroll offset each frame.
 */
using UnityEngine;

public class LeaderBoardContents : MonoBehaviour
{
    [System.Serializable]
    public class LeaderBoardData
    {
        public Texture Tex;
        public string userName;
        public string Rank = "0";
        public string Name = "Tester";
        public string Score = "65535";
    }

    LeaderBoardLogic LBL;

    public exSprite flag_ex = null;
    public exSpriteFont rank_ex = null;
    public exSpriteFont name_ex = null;
    public exSpriteFont nameT_ex = null;

    public exSpriteFont score_ex = null;
    public exSprite tex_ex = null;
    public exSprite Main = null;

    public string CurTextureName = "LeaderBoard";

    public GameObject avatarPlane;
    public float startY;
    public float m_PosY;

    public LeaderBoardData m_Data;

    private static KtServer m_ktServerMgr;

    public exAtlas FlagAtlas;

    void Start()
    {
        // Looks up the camera and the server object by scene name; Update needs the camera's logic
        // component whenever the level check passes.
        LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();

        m_ktServerMgr = (KtServer)GameObject.Find("ktServerMgr_Dummy").GetComponent(typeof(KtServer));
    }

    void Update()
    {
        if (Application.loadedLevel != (int)BasicGameLogic.LEVELS.LEVEL_MENU && GlobalConfigObject.GetGameMode() != GlobalConfigObject.GameMode.ONEMIN)
        {
            // The row position is its own start offset minus the shared scroll value, so every row
            // moves together.
            m_PosY = startY - LBL.StandardY;
            transform.position = new Vector3(transform.position.x, m_PosY, transform.position.z);
        }
    }

    private KtServer KTServer;

    public void SetData(string R, string N, string S, string Username)
    {
        m_Data.Rank = R;
        m_Data.Name = N;
        m_Data.Score = S;
        m_Data.userName = Username;
        rank_ex.text = m_Data.Rank;
        name_ex.text = m_Data.Name;
        score_ex.text = m_Data.Score;

        // The user name must hold at least one colon; the text after the first colon is the id
        // used to fetch the profile image.
        string[] tokens = m_Data.userName.Split(':');
        Facebook.instance.fetchProfileImageForUserId(tokens[1], delegate(Texture2D tex)
        {
            // The image arrives in a callback, and the avatar is replaced only when a texture came
            // back.
            if (tex != null)
            {
                avatarPlane.renderer.material.mainTexture = tex;
            }
        }

            );
    }

    public void SetGold()
    {
        // Maps LeaderBoard to LeaderBoard3 and LeaderBoard2 to LeaderBoard4; any other name is
        // left alone, so repeat calls change nothing.
        if (CurTextureName == "LeaderBoard")
        {
            Main.SetSprite(FlagAtlas, FlagAtlas.GetIndexByName("LeaderBoard3"));
            CurTextureName = "LeaderBoard3";
        }
        else if (CurTextureName == "LeaderBoard2")
        {
            Main.SetSprite(FlagAtlas, FlagAtlas.GetIndexByName("LeaderBoard4"));
            CurTextureName = "LeaderBoard4";
        }
    }

    public void SetHighLight()
    {
        // Uses the current background name with an "_on" suffix, so it reflects any earlier
        // SetGold.
        Main.SetSprite(FlagAtlas, FlagAtlas.GetIndexByName(CurTextureName+"_on"));
    }

    public void SetCountryData(string R, string N, string S, string spriteName)
    {
        m_Data.Rank = R;
        m_Data.Name = N;
        m_Data.Score = S;
       
        rank_ex.text = m_Data.Rank;

        name_ex.text = m_Data.Name;

        // Long country names are split over the two name lines; other names stay on the first line
        // only.
        if (N == "Antigua and Barbuda")
        {
            name_ex.text = "Antigua";
            nameT_ex.text = "and Barbuda";
        }
        else if(N=="Dominican Republic")
        {
            name_ex.text = "Dominican";
            nameT_ex.text = "Republic";
        }
        else if(N=="Sao Tome and Principe")
        {
            name_ex.text = "Sao Tome";
            nameT_ex.text = "and Principe";
        }
        else if(N=="St. Vincentand The Grenadines")
        {
            name_ex.text = "St. Vincentand";
            nameT_ex.text = "The Grenadines";
        }
        else if(N=="Trinidad and Tobago")
        {
            name_ex.text = "Trinidad";
            nameT_ex.text = "and Tobago";
        }
        else if(N=="United Arab Emirates")
        {
            name_ex.text = "United ";
            nameT_ex.text = "Arab Emirates";
        }

        flag_ex.SetSprite(FlagAtlas, FlagAtlas.GetIndexByName(spriteName));

        score_ex.text = m_Data.Score;

        // Each rank moves the row 150 units down: rank 3 gives -450. int.Parse throws if the rank
        // text is not a whole number.
        startY = int.Parse(m_Data.Rank) * -150;
    }

    public void SetGlobalData(string R, string N, string S, string spriteName)
    {
        // Updates only the three texts; the flag sprite and start offset stay as they were.
        m_Data.Rank = R;
        m_Data.Name = N;
        m_Data.Score = S;

        rank_ex.text = m_Data.Rank;
        name_ex.text = m_Data.Name;
        score_ex.text = m_Data.Score;


    }
}
