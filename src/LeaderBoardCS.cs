/*
 * Sends leaderboard, ranking and friend-list requests to a server gateway as XML forms, then
 * passes each reply to the scene object that displays it. Every coroutine builds a
 * Root/Player/Command document and appends a key from GlobalConfigObject.GetNextKey. It posts the
 * document with a hash of it, waits on the WWW request and parses the reply with
 * ktServer.xmlParser. When a reply carries an SK element, the coroutine stores that key through
 * GlobalConfigObject.SetSecurityKey, and many coroutines then call a reload or resend instead of
 * using the data. SetServer must supply the KtServer before any coroutine other than
 * GetLastWeekChamp runs, and most replies are also copied into ktServer.DLString.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security;
public class LeaderBoardCS : MonoBehaviour
{
	/// <summary>
	/// Source of the log flag, hashing, gateway URL, XML parser and the board callbacks. It is null
	/// until SetServer or GetLastWeekChamp assigns it, and every coroutine uses it.
	/// </summary>
	KtServer ktServer;
	
	void Start ()
	{
		
	}

	/// <summary>
	/// Must run before the coroutines: all of them except GetLastWeekChamp use ktServer without
	/// looking it up.
	/// </summary>
	public void SetServer(KtServer kts)
	{
		ktServer = kts;
	}
	
	/// <summary>
	/// Submits a score for Mode together with wave, combo and play statistics from
	/// GlobalConfigObject. On a transport error or a key refresh it resubmits through
	/// ktServer.WriteLeaderBoard. Otherwise it reports the returned rank and then refreshes the
	/// cube count or reloads a board. Score must be an integer string, because int.Parse throws on
	/// both resubmit paths.
	/// </summary>
	public IEnumerator UpdateRecord(string ID, string Mode, string Score)
	{
		
		string InfoString = "{" + '"' + "Wave" + '"'  + ":" + '"' + GlobalConfigObject.GetWave().ToString() + '"';	
		InfoString +=       "," + '"' + "Combo" + '"'  + ":" + '"' + GlobalConfigObject.GetCombo().ToString() + '"';	
		InfoString += "}";
		InfoString = "Wave : " + GlobalConfigObject.GetWave().ToString() + " / "; 
		InfoString = InfoString + "Combo : " + GlobalConfigObject.GetCombo().ToString() ;
		
		// ID, Mode and Score go through SecurityElement.Escape, so characters such as '<' and '&'
		// in them become entities and cannot open new elements. The statistics, Info and key come
		// straight from GlobalConfigObject.
		string InputString = "<Root><Player><Command>UpdateRecord</Command>" +
												"<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
												"<Mode>" + SecurityElement.Escape(Mode) + "</Mode>" + 
												"<Score>" + SecurityElement.Escape(Score) + "</Score>" + 
												"<Info>" + InfoString + "</Info>" + 
												"<Statistics>" + 
													"<Blocks>" + GlobalConfigObject.GetCubesGot() + "</Blocks>" +
													"<Mode>" + 	GlobalConfigObject.GameTimesString() + "</Mode>" +
													"<Item>" + GlobalConfigObject.GetUsedSpecialCubeTimes() + "</Item>" +
												"</Statistics>" +
												"<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		// The psc hash is taken over the fixed "RocketCube:" prefix plus InputString as built,
		// before UnEscapeURL, not over xmlString.
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			
			// Transport failure: the same score, parsed to int, goes back to
			// ktServer.WriteLeaderBoard.
			ktServer.WriteLeaderBoard(int.Parse(Score));
		}
		else
		{
			Debug.Log(www.text);
			ktServer.DLString = www.text	;
			
			
			XMLNode recordInfoXML = ktServer.xmlParser.Parse(www.text);	
			
			// A non-empty SK in the reply means the server handed out a new key. The key is stored
			// and the score is sent again instead of the rank being read.
			string key = recordInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
			
			if(!string.IsNullOrEmpty(key))
			{
				GlobalConfigObject.SetSecurityKey(key);
				ktServer.WriteLeaderBoard(int.Parse(Score));
			}
			else
			{
				// The player's rank is read as text from the Player node and passed unparsed to
				// WriteLeaderBoardDown.
				string userRank = recordInfoXML.GetValue("Root>0>Player>0>Rank>0>_text");
				ktServer.WriteLeaderBoardDown(userRank);
				
				// The loaded scene picks the follow-up. In RocketQubeGame the cube count is
				// refreshed. Elsewhere Mode chooses the Country or Global full reload, and any
				// other Mode reloads nothing.
				if (Application.loadedLevelName == "RocketQubeGame")
				{
					ktServer.UpdateCubeNum(GlobalConfigObject.GetNumCubes());
				}
				else
				{
					if(Mode == "Country")
						ktServer.LoadCountryLeaderBoardFull();
					else if(Mode=="Global")
						ktServer.LoadGlobalLeaderBoardFull();
				}
			}
		}
	}
	
	/// <summary>
	/// Submits Score under the fixed Friend mode after a one-second WaitForSeconds, during which
	/// DLString holds a status message. A transport error and a key refresh both resubmit through
	/// WriteFBLeaderBoard, and Score must parse as an int there. Otherwise RCBuyCubeMenu refreshes
	/// the cube count and any other scene reloads the friend board.
	/// </summary>
	public IEnumerator UpdateFBRecord(string ID, string Score)
	{
		ktServer.DLString = "Sending score" + Score + " to FB...";
		yield return new WaitForSeconds(1);
		
		string InputString = "<Root><Player><Command>UpdateRecord</Command>" +
												"<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
												"<Mode>Friend</Mode>" + 
												"<Score>" + SecurityElement.Escape(Score) + "</Score>" + 
												"<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		ktServer.DLString = "Sending FB...";
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			
			ktServer.WriteFBLeaderBoard(int.Parse(Score));
		}
		else
		{
			Debug.Log(www.text);
			ktServer.DLString = www.text	;
			XMLNode recordInfoXML = ktServer.xmlParser.Parse(www.text);	
			string key = recordInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
			if(!string.IsNullOrEmpty(key))
			{
				GlobalConfigObject.SetSecurityKey(key);
				ktServer.WriteFBLeaderBoard(int.Parse(Score));
			}
			else
			{
				if (Application.loadedLevelName == "RCBuyCubeMenu")
				{
					ktServer.UpdateCubeNum(GlobalConfigObject.GetNumCubes());
				}
				else
				{
					ktServer.LoadFBLeaderBoard();
				}
			}
			}	
			
	}
	public IEnumerator GetRecord(string ID, string Type, string Level)
	{
		
		string InputString = "<Root><Player><Command>GetRecord</Command>" +
												"<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
												"<Type>" + SecurityElement.Escape(Type) + "</Type>" + 
												"<Level>" + SecurityElement.Escape(Level) + "</Level>" + 
												"<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
		}
		
		Debug.Log(www.text);
		XMLNode recordInfoXML = ktServer.xmlParser.Parse(www.text);	
		string key = recordInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		
		if(!string.IsNullOrEmpty(key))
		{
			GlobalConfigObject.SetSecurityKey(key);
		}
		// DLString is assigned last, after the key has been handled, so it holds this reply once
		// the coroutine ends.
		ktServer.DLString = www.text;
	}
	
	/// <summary>
	/// Fetches the friend ranking with a fixed Count of 6 and hands the parsed Player node and the
	/// reply text to the LeaderBoardLogic on Main Camera. A transport error and a key refresh both
	/// go to ktServer.LoadFBLeaderBoard.
	/// </summary>
	public IEnumerator GetFBRanking(string ID, string Count)
	{
		LeaderBoardLogic LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();
		
		// Count must parse as an int. If FriendsData holds fewer entries, Count becomes that size
		// plus one: 3 friends and Count "10" give "4".
		if(LBL.FriendsData.Count < int.Parse(Count))
			Count = (LBL.FriendsData.Count+1).ToString();
		
		string InputString = "<Root><Player><Command>GetRank</Command>" +
		                     "<Mode>Friend</Mode>" +
												"<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
												"<Count>6</Count>" + 									
												"<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			ktServer.LoadFBLeaderBoard();
		}
		else
		{
			Debug.Log(www.text);
			ktServer.DLString = www.text;
			
			// Empty <Info/> elements are deleted from the stored reply before parsing, and this
			// cleaned text is what LBL.CurNodeString receives later.
			ktServer.DLString = ktServer.DLString.Replace("<Info/>", string.Empty);
			
			XMLNode rankInfoXML = ktServer.xmlParser.Parse(ktServer.DLString);	
			
			string key = rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
			
			if(!string.IsNullOrEmpty(key))
			{
				GlobalConfigObject.SetSecurityKey(key);
				ktServer.LoadFBLeaderBoard();
			}
			else
			{
				// The player's own rank text reaches LoadLeaderboardDown before the list is handed
				// to LBL.
				string userRank = rankInfoXML.GetValue("Root>0>Player>0>Rank>0>_text");
				ktServer.LoadLeaderboardDown(userRank);
				
				// CurNodeString and CurNode are both assigned before ListRankingReady is called.
				LBL.CurNodeString = ktServer.DLString;
				LBL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
				
				LBL.ListRankingReady();
				
			}
		}
	}
	
	/// <summary>
	/// Requests the friend ranking around the player, two entries back and two forward, and gives
	/// the result to LBL.ListSecondPart. A transport error and a key refresh both call
	/// ktServer.LoadSecondPartFBLeaderBoard.
	/// </summary>
	public IEnumerator GetSecondPartFBRanking(string ID)
	{
		LeaderBoardLogic LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();
		
		string InputString = "<Root><Player><Command>GetRank</Command>" +
		                     "<Mode>Friend</Mode>" +
												"<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
												"<Backward>2</Backward>" +
												"<Forward>2</Forward>" +
												"<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			ktServer.LoadSecondPartFBLeaderBoard();
		}
		else
		{
			Debug.Log(www.text);
			ktServer.DLString = www.text;
			
			// Same <Info/> removal as in GetFBRanking, so LBL gets the cleaned text.
			ktServer.DLString = ktServer.DLString.Replace("<Info/>", string.Empty);
			
			XMLNode rankInfoXML = ktServer.xmlParser.Parse(ktServer.DLString);	
			string key = rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
			
			if(!string.IsNullOrEmpty(key))
			{
				GlobalConfigObject.SetSecurityKey(key);
				ktServer.LoadSecondPartFBLeaderBoard();
			}
			else
			{
				string userRank = rankInfoXML.GetValue("Root>0>Player>0>Rank>0>_text");
				ktServer.LoadLeaderboardDown(userRank);
				
				LBL.CurNodeString = ktServer.DLString;
				LBL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
								
				LBL.ListSecondPart();
				
			}
		}
	}
	
	/// <summary>
	/// Asks for the Country ranking with Count 155 to get the weekly date code for the
	/// CubeWarIntroLogic on Main Camera. On success it stores the Player node and the Weekly
	/// Datecode, then calls CIL.GetLastWeekChamp. A transport error calls CIL.GetLastWeekDateCode.
	/// </summary>
	public IEnumerator GetDateCode(string ID, string Count)
	{
		
		string InputString = "<Root><Player><Command>GetRank</Command>" +
												"<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
		                     "<Mode>Country</Mode>" +
		                     "<Count>155</Count>" +
		                     "<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		// CIL is looked up before the yield so that both branches can use it. If Main Camera is
		// missing, Find returns null and GetComponent throws here.
		CubeWarIntroLogic CIL = GameObject.Find("Main Camera").GetComponent<CubeWarIntroLogic>();
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			CIL.GetLastWeekDateCode();
		}
		else
		{
			Debug.Log(www.text);
			ktServer.DLString = www.text;
			
			XMLNode rankInfoXML = ktServer.xmlParser.Parse(www.text);	
			
			string key = rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
			
			if(!string.IsNullOrEmpty(key))
			{
				// On a key refresh the key is stored and the date code is asked for again.
				GlobalConfigObject.SetSecurityKey(key);
				CIL.GetLastWeekDateCode();
			}
			else
			{
				Debug.Log ("newKey : " + key);
				Debug.Log ("rankInfoXML.count : " + rankInfoXML.Count);
				
				CIL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
				
				// The date code sits at Player > Weekly > Datecode. It is stored on CIL before
				// GetLastWeekChamp is called.
				CIL.CurWeekDatecode = rankInfoXML.GetValue("Root>0>Player>0>Weekly>0>Datecode>0>_text");
				
				Debug.Log (CIL.CurWeekDatecode);
				CIL.GetLastWeekChamp();
				
			}
		}
	}
	
	/// <summary>
	/// Fetches the top 6 of the global ranking for the leaderboard screen. Both the error path and
	/// the key-refresh path ask for the global ranking again.
	/// </summary>
	public IEnumerator GetGlobalRankings(string ID, string Count)
	{
		// The request carries a fixed Count of 6; the Count parameter is not placed in it.
		string InputString = "<Root><Player><Command>GetRank</Command>" +
												"<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
												"<Mode>Global</Mode>" +
												"<Count>6</Count>" +
												"<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			ktServer.LoadGlobalLeaderBoardFull();
		}
		else
		{
			Debug.Log(www.text);
			ktServer.DLString = www.text;
			
			// CheckXmlAbbreviationError expands the last self-closed element into an open/close
			// pair before parsing, and LBL.CurNodeString receives this expanded text.
			ktServer.DLString = CheckXmlAbbreviationError(ktServer.DLString);
			
			XMLNode rankInfoXML = ktServer.xmlParser.Parse(ktServer.DLString);	
			
			string key = rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
			
			if(!string.IsNullOrEmpty(key))
			{
				GlobalConfigObject.SetSecurityKey(key);
				ktServer.LoadGlobalLeaderBoardFull();
			}
			else
			{
				Debug.Log ("rankInfoXML.count : " + rankInfoXML.Count);
				
				LeaderBoardLogic LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();
				
				LBL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
				LBL.CurNodeString = ktServer.DLString;
				Debug.Log ("CIL.CurNode count : " + LBL.CurNode.Count);
				// StartListGlobalRanking runs only after both CurNode and CurNodeString have been
				// set from this reply.
				LBL.StartListGlobalRanking();
			}
		}
	}
	
	
	/// <summary>
	/// Follows the flow of GetGlobalRankings for the weekly Country board with a fixed Count of
	/// 155. A transport error and a key refresh both call LoadCountryLeaderBoardFull again, and a
	/// normal reply goes to LBL.StartListCountryRanking.
	/// </summary>
	public IEnumerator GetCountryRankings(string ID, string Count)
	{
		string InputString = "<Root><Player><Command>GetRank</Command>" +
												"<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
												"<Mode>Country</Mode>" +
												"<Datecode>Weekly</Datecode>" +
												"<Count>155</Count>" +
												"<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			ktServer.LoadCountryLeaderBoardFull();
		}
		else
		{
			Debug.Log(www.text);
			ktServer.DLString = www.text;
			
			ktServer.DLString = CheckXmlAbbreviationError(ktServer.DLString);
			
			XMLNode rankInfoXML = ktServer.xmlParser.Parse(ktServer.DLString);	
			
			string key = rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
			
			if(!string.IsNullOrEmpty(key))
			{
				GlobalConfigObject.SetSecurityKey(key);
				ktServer.LoadCountryLeaderBoardFull();
			}
			else
			{
				
				Debug.Log ("rankInfoXML.count : " + rankInfoXML.Count);
				
				LeaderBoardLogic LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();
				
				LBL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
				LBL.CurNodeString = ktServer.DLString;
				Debug.Log ("CIL.CurNode count : " + LBL.CurNode.Count);
				LBL.StartListCountryRanking();
			}
		}
	}
	
	public IEnumerator GetSecondPartGlobalRankings(string ID)
	{
		string InputString = "<Root><Player><Command>GetRank</Command>" +
		                     "<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
		                     "<Mode>Global</Mode>" +
		                     "<Backward>1</Backward>" +
		                     "<Forward>1</Forward>" +
		                     "<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
	
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
		}
		
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		ktServer.DLString = CheckXmlAbbreviationError(ktServer.DLString);
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(ktServer.DLString);	
		
		string key = rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key))
		{
			GlobalConfigObject.SetSecurityKey(key);
		}
		
		Debug.Log ("rankInfoXML.count : " + rankInfoXML.Count);
		
		LeaderBoardLogic LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();
		
		LBL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
		LBL.CurNodeString = ktServer.DLString;
		Debug.Log ("CIL.CurNode count : " + LBL.CurNode.Count);
		
		LBL.ListSecondPartGlobalRanking();
	}
	
	/// <summary>
	/// Requests the weekly Country ranking with the caller's Count, escaped, and one entry on
	/// either side of the player. The result goes to LBL.ListSecondPartCountryRanking, with the
	/// same no-resend handling as the Global variant.
	/// </summary>
	public IEnumerator GetSecondPartCountryRankings(string ID, string Count)
	{
		string InputString = "<Root><Player><Command>GetRank</Command>" +
		                     "<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
		                     "<Mode>Country</Mode>" +
		                     "<Datecode>Weekly</Datecode>" +
		                     "<Count>" + SecurityElement.Escape(Count) + "</Count>" +
		                     "<Backward>1</Backward>" +
		                     "<Forward>1</Forward>" +
		                     "<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);

		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
		}
		
		Debug.Log(www.text);
		ktServer.DLString = www.text;
		ktServer.DLString = CheckXmlAbbreviationError(ktServer.DLString);
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(ktServer.DLString);	
		
		string key = rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key))
		{
			GlobalConfigObject.SetSecurityKey(key);
		}
		
		Debug.Log ("rankInfoXML.count : " + rankInfoXML.Count);
		
		LeaderBoardLogic LBL = GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>();
		
		LBL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
		LBL.CurNodeString = ktServer.DLString;
		Debug.Log ("CIL.CurNode count : " + LBL.CurNode.Count);
		
		LBL.ListSecondPartCountryRanking();
	}
	
	/// <summary>
	/// Fetches the top three of the weekly Country ranking for the intro scene. A transport error
	/// and a key refresh call CIL.ReGetCurTopThree, and a normal reply goes to
	/// CIL.ListGlobalRanking.
	/// </summary>
	public IEnumerator GetCurTopThree(string ID)
	{
		string InputString = "<Root><Player><Command>GetRank</Command>" +
												"<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
												"<Mode>Country</Mode>" +
												"<Datecode>Weekly</Datecode>" +
												"<Count>3</Count>" +
												"<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		CubeWarIntroLogic CIL = GameObject.Find("Main Camera").GetComponent<CubeWarIntroLogic>();
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			CIL.ReGetCurTopThree();
		}
		else
		{
			Debug.Log(www.text);
			ktServer.DLString = www.text;
			
			ktServer.DLString = CheckXmlAbbreviationError(ktServer.DLString);
			
			XMLNode rankInfoXML = ktServer.xmlParser.Parse(ktServer.DLString);	
			
			string key = rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
			
			if(!string.IsNullOrEmpty(key))
			{
				GlobalConfigObject.SetSecurityKey(key);
				CIL.ReGetCurTopThree();
			}
			else
			{
				
				Debug.Log ("rankInfoXML.count : " + rankInfoXML.Count);
				
				CIL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
				CIL.curNodeString = ktServer.DLString;
				Debug.Log ("CIL.CurNode count : " + CIL.CurNode.Count);
				CIL.ListGlobalRanking();
			}
		}
	}
	
	/// <summary>
	/// Fetches the first 100 entries of the Country ranking for the given DateCode. A transport
	/// error and a key refresh call CIL.GetLastWeekChamp, and a normal reply goes to
	/// CIL.ListLastWeekChamp.
	/// </summary>
	public IEnumerator GetLastWeekChamp(string ID, string DateCode)
	{
		// Replaces the ktServer field with the KtServer on ktServerMgr_Dummy, so this coroutine
		// works without SetServer. That instance stays in the field for every later coroutine on
		// this component.
		ktServer = GameObject.Find("ktServerMgr_Dummy").GetComponent <KtServer>();
		
		string InputString = "<Root><Player><Command>GetRank</Command>" +
		                     "<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
		                     "<Mode>Country</Mode>" +
		                     "<Datecode>" + SecurityElement.Escape(DateCode) +"</Datecode>" +
		                     "<Count>100</Count>" +
		                     "<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);

		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		CubeWarIntroLogic CIL = GameObject.Find("Main Camera").GetComponent<CubeWarIntroLogic>();
		yield return www;
		
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			CIL.GetLastWeekChamp();
		}
		else
		{
			Debug.Log(www.text);
			ktServer.DLString = www.text;
			XMLNode rankInfoXML = ktServer.xmlParser.Parse(www.text);	
			
			string key = rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
			
			if(!string.IsNullOrEmpty(key))
			{
				GlobalConfigObject.SetSecurityKey(key);
				CIL.GetLastWeekChamp();
			}
			else
			{
				Debug.Log ("rankInfoXML.count : " + rankInfoXML.Count);
				
				CIL.curNodeString = www.text;
				CIL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
				
				Debug.Log ("LBL.CurNode count : " + CIL.CurNode.Count);
				
				CIL.ListLastWeekChamp();
			}
		}
	}
	
	
	
	/// <summary>
	/// Sends the same request as GetCurTopThree but never resends. The key is stored if present,
	/// and the parsed reply always goes to CIL.ListGlobalRanking, even after a transport error.
	/// </summary>
	public IEnumerator GetIntroGlobalRankings(string ID)
	{
		string InputString = "<Root><Player><Command>GetRank</Command>" +
		                     "<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
		                     "<Mode>Country</Mode>" +
		                     "<Datecode>Weekly</Datecode>" +
		                     "<Count>3</Count>" +
		                     "<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);

		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
		}
		
		Debug.Log(www.text);
		
		ktServer.DLString = www.text;
		
		ktServer.DLString = CheckXmlAbbreviationError(ktServer.DLString);
		
		CubeWarIntroLogic CIL = GameObject.Find("Main Camera").GetComponent<CubeWarIntroLogic>();
		
		XMLNode rankInfoXML = ktServer.xmlParser.Parse(ktServer.DLString);	
		
		string key = rankInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		if(!string.IsNullOrEmpty(key))
		{
			GlobalConfigObject.SetSecurityKey(key);
		}
		
		Debug.Log ("rankInfoXML.count : " + rankInfoXML.Count);
		
		CIL.CurNode = rankInfoXML.GetNode("Root>0>Player>0");
		CIL.curNodeString = ktServer.DLString;
		Debug.Log ("LBL.CurNode count : " + CIL.CurNode.Count);
		CIL.ListGlobalRanking();
	}
	
	
	/// <summary>
	/// Adds one friend by user name. Whatever the reply, it then resubmits the best score through
	/// WriteFBLeaderBoard and sets Ready2 on the LoginFBBtn of LoginFBBtn_Dummy, so that object
	/// must exist in the loaded scene.
	/// </summary>
	public IEnumerator AddFriend(string ID, string FriendUserName)
	{
		string InputString = "<Root><Player><Command>AddFriends</Command>" +
												"<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
												"<Friend>" +
		                           "<Username>" + SecurityElement.Escape(FriendUserName) + "</Username>" +
		                     	"</Friend>" +
		                     	"<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
				
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			
		}
		
		ktServer.DLString = www.text;
		
		ktServer.DLString = CheckXmlAbbreviationError(ktServer.DLString);
		
		XMLNode FriendInfoXML = ktServer.xmlParser.Parse(ktServer.DLString);	
		string key = FriendInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		
		if(!string.IsNullOrEmpty(key))
		{
			GlobalConfigObject.SetSecurityKey(key);
		}
				
		Debug.Log(www.text);
		
		ktServer.WriteFBLeaderBoard(GlobalConfigObject.GetBestScore());
		
		GameObject.Find("LoginFBBtn_Dummy").GetComponent<LoginFBBtn>().Ready2 = true;
	}
	
	/// <summary>
	/// Adds every name in one request; an empty list sends a document with no Friend element.
	/// </summary>
	public IEnumerator AddFriend(string ID, List<string> FriendsUserName)
	{
		string InputString = "<Root><Player><Command>AddFriends</Command><ID>" + SecurityElement.Escape(ID) + "</ID>";
		
		// Each name becomes its own Friend/Username element, escaped like the ID, in list order.
		foreach(string frUsername in FriendsUserName)
		{
			InputString += "<Friend>" + "<Username>" + SecurityElement.Escape(frUsername) + "</Username>" + "</Friend>";	
		}
		
		InputString += "<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			
			// A transport error restarts the friend fetch for the current scene. FacebookLogin
			// uses LoginFBBtn.GetFriends, LeaderBoard uses LeaderBoardLogic.GetFriendsPlaying, and
			// any other scene triggers nothing.
			if(Application.loadedLevelName == "FacebookLogin")
			{
				GameObject.Find("LoginFBBtn_Dummy").GetComponent<LoginFBBtn>().GetFriends();
			}
			else if(Application.loadedLevelName == "LeaderBoard")
			{
				GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>().GetFriendsPlaying();
			}
		}
		else
		{
			if (ktServer.ShowLog) Debug.Log(www.text);
			
			XMLNode FriendInfoXML = ktServer.xmlParser.Parse(www.text);	
			string key = FriendInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
			
			if(!string.IsNullOrEmpty(key))
			{
				GlobalConfigObject.SetSecurityKey(key);
				
				if(Application.loadedLevelName == "FacebookLogin")
				{
					GameObject.Find("LoginFBBtn_Dummy").GetComponent<LoginFBBtn>().GetFriends();
				}
				else if(Application.loadedLevelName == "LeaderBoard")
				{
					GameObject.Find("Main Camera").GetComponent<LeaderBoardLogic>().GetFriendsPlaying();
				}
			}
			else
			{
				// Only a reply without a new key updates DLString, writes the best score to the
				// friend board and sets Ready2.
				ktServer.DLString = www.text;
				
				ktServer.WriteFBLeaderBoard(GlobalConfigObject.GetBestScore());
		
				GameObject.Find("LoginFBBtn_Dummy").GetComponent<LoginFBBtn>().Ready2 = true;
			}
		}
	}
	
	/// <summary>
	/// Removes one friend. It stores any returned key and the raw reply in DLString, with no
	/// follow-up call.
	/// </summary>
	public IEnumerator RemoveFriend(string ID, string FriendUserName)
	{
		string InputString = "<Root><Player><Command>RemoveFriends</Command>" +
		                     "<ID>" + SecurityElement.Escape(ID) + "</ID>" + 
		                     "<Friend>" +
		                     "<Username>" + SecurityElement.Escape(FriendUserName) + "</Username>" +
		                     "</Friend>" +
		                     "<SK>" + GlobalConfigObject.GetNextKey() + "</SK></Player></Root>";
		
		
		if (ktServer.ShowLog) Debug.Log(InputString);
		string xmlString = WWW.UnEscapeURL(InputString);
		string psc_value = ktServer.Hash("RocketCube:" + InputString);
		WWWForm form = new WWWForm();
		form.AddField("xml", xmlString);
		form.AddField("DebugFlags", ktServer.ServerDebugFlag);
		form.AddField("psc", psc_value);
		
		Debug.Log("xmlString: " + xmlString);
		Debug.Log ("psc_value : " + psc_value);
		
		WWW www = new WWW(ktServer.GetGatewayURL(), form);
		
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log(www.error);
			
		}
		
		XMLNode FriendInfoXML = ktServer.xmlParser.Parse(www.text);	
		string key = FriendInfoXML.GetValue("Root>0>Player>0>SK>0>_text");
		
		if(!string.IsNullOrEmpty(key))
		{
			GlobalConfigObject.SetSecurityKey(key);
		}
		
		Debug.Log(www.text);
		ktServer.DLString = www.text;
	}
	
	/// <summary>
	/// Rewrites the last self-closed element in the text as an open/close pair. It finds the last
	/// "/&gt;", scans backward to the nearest '&lt;' and takes the characters between them as the
	/// name. Every "&lt;Name/&gt;" with that exact name is then replaced. In
	/// "&lt;Root&gt;&lt;Info/&gt;&lt;/Root&gt;" the '/' is at 11 and '&lt;' at 6, so the name is
	/// Substring(7, 4) = "Info" and the result is
	/// "&lt;Root&gt;&lt;Info&gt;&lt;/Info&gt;&lt;/Root&gt;". Self-closed elements with other names
	/// stay as they are.
	/// </summary>
	public string CheckXmlAbbreviationError(string Original)
	{
		int lastStartIndex = 0;
		int lastEndIndex = 0;
		bool IsFirst = false;
		
		string abbreVarNode = string.Empty;
		
		if(Original.Contains("/>"))
		{
			
			lastStartIndex = Original.LastIndexOf("/>");
			
			// The loop ends right after a '<' is found, because i then falls below the new
			// lastEndIndex. Index 0 is never checked, so if no '<' lies between 1 and the "/>",
			// lastEndIndex stays 0 and the name starts at index 1.
			for(int i= lastStartIndex;i > lastEndIndex;i--)
			{
			Debug.Log(i);
				if(Original[i] == '<' && IsFirst == false)
				{
					lastEndIndex = i;
					IsFirst = true;
				}
			}
			
			Debug.Log("FirstIndex : " + lastEndIndex.ToString());
			Debug.Log("LastIndex : "  + lastStartIndex.ToString());
			

			// The start index skips the '<' and the length stops before the '/'. For "<A/>" at
			// index 0 that gives Substring(1, 1) = "A".
			abbreVarNode = Original.Substring(lastEndIndex+1, lastStartIndex- lastEndIndex-1);
			Debug.Log (abbreVarNode);
		}
		
		// Replace acts on every occurrence of the exact "<Name/>" string, not only the last one
		// found.
		string Edited = Original.Replace("<" + abbreVarNode + "/>","<" + abbreVarNode + "></" + abbreVarNode + ">");
		
		Debug.Log (Edited);
		
		return Edited;
	}
	

}
