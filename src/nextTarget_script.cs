/*
 * Shows the next world-ranking entry the player has to beat during play. Start resets the play
 * score and begins at rank 50. Update re-runs the search while no target score is known or once
 * the player's score passes it. The search walks down the rank number until it finds an entry
 * scoring above the player, then fills in the flag, nickname and score labels.
 */
using UnityEngine;

public class nextTarget_script : MonoBehaviour 
{
	public UILabel targetText;

	//record board user
	public UILabel username;
	public UILabel userscore;
	public UITexture textureImg;
	public UISprite bkTextureImg;

	private int curScore = 0;
	private int mTargetRank = 50; // start user 50

	void Disable()
	{
		targetText.renderer.enabled = false;
		username.renderer.enabled = false;
		userscore.renderer.enabled = false;
	}
	
	void Enable()
	{
		targetText.renderer.enabled = true;
		username.renderer.enabled = true;
		userscore.renderer.enabled = true;
	}
	
	void Check_NextTarget()
	{
		// Rank numbers below 1 end the search, which also bounds the recursion further down.
		if( mTargetRank < 1 )
			return;

		if( UserRank.Instance.WorldrankData.ContainsKey(mTargetRank) )
		{
			int tempscore = (int)UserRank.Instance.WorldrankData[mTargetRank].getPoint();

			if( BaseGame.GetPlayScore() < tempscore )
			{
				Enable();
				string tempnick = UserRank.Instance.WorldrankData[mTargetRank].getNickname();
				string tempcountry = GetNextCountryCode(mTargetRank);
				SetNextTargetData(tempcountry,tempnick,tempscore);
				// The flag code is taken from the first two characters of the entry's image URL.
				// This replaces the flag set just above from the country lookup.
				setCountry(UserRank.Instance.WorldrankData[mTargetRank].getImgurl().Substring(0,2));
				curScore = tempscore;
			}
			else
			{
				// Example: at rank 50 with 1,000 points and the player on 1,200, this steps to 49,
				// then 48 and onward until an entry above 1,200 appears.
				while( mTargetRank >= 0 )
				{
					if( UserRank.Instance.WorldrankData.ContainsKey(mTargetRank) )
					{
						tempscore = (int)UserRank.Instance.WorldrankData[mTargetRank].getPoint();
						
						if( BaseGame.GetPlayScore() < tempscore )
						{
							Enable();
							string tempnick = UserRank.Instance.WorldrankData[mTargetRank].getNickname();
							string tempcountry = GetNextCountryCode(mTargetRank);
							SetNextTargetData(tempcountry,tempnick,tempscore);
							break;
						}
					}
					mTargetRank--;
				}
			}
		}
		else
		{
			// A missing rank is skipped by recursing with the next lower number.
			mTargetRank--;
			Check_NextTarget();
		}
	}


	string GetNextName(int rank)
	{
		if( UserRank.Instance.WorldrankData.ContainsKey(rank) )
		{
			return UserRank.Instance.WorldrankData[rank].getNickname();
		}

		return string.Empty;
	}

	string GetNextCountryCode(int rank)
	{
		if( UserRank.Instance.WorldrankUserInfo.ContainsKey(UserRank.Instance.WorldrankData[rank].getAuthseq()))
		{
			// The country comes from the user-info table keyed by the entry's authseq. An unknown
			// authseq gives an empty string.
			return UserRank.Instance.WorldrankUserInfo[UserRank.Instance.WorldrankData[rank].getAuthseq()].country;
		}

		return string.Empty;
	}

	private void setCountryCode(Aunp.Base.BasePacket packet)
	{
		Aunp.Packet.ObjectInfoPacket object_info_packet = (Aunp.Packet.ObjectInfoPacket)packet;
		
		for(int m = 0; m < object_info_packet.getItemCount(); m++)
		{
			Aunp.Data.ObjectInfo object_info = object_info_packet.getResult(m);
			
			switch(object_info.getmObjectType())
			{
				case (int)JalreTia.Ralrevik_ObjectType._1_USER:
				{
					setCountry(object_info.getDataToString("countrycode"));
				}
				break;
				
				default:break;
			}
		}
	}


	// Use this for initialization
	void Start () 
	{
		BaseGame.SetPlayScore( 0 );
		mTargetRank = 50;
		Check_NextTarget();
	}

	void SetNextTargetData( string _countrycode, string _nick,int _score)
	{
		setCountry(_countrycode);
		setNick(_nick);
		setScore(_score);
	}

	public void setCountry(string code)
	{
		UITexture texture = textureImg.GetComponent<UITexture>();
		
		// A new material is created on each call. The flag is loaded from Resources, falling back
		// to the default flag when the code has no matching texture.
		Material tempmat = new Material( Shader.Find("Unlit/Transparent Colored"));		
		
		texture.material = tempmat;
		
		Texture2D flagTexture = Resources.Load("flag/"+code+"-hd") as Texture2D;
		if( flagTexture == null)
		{
			flagTexture = Resources.Load("flag/default_country-hd") as Texture2D;
		}

		texture.material.mainTexture = flagTexture;
	}

	public void setNick(string name)
	{
		this.username.text = mTargetRank + ". " + name;
	}
	
	public void setScore(int score)
	{
		// The #,# format groups thousands, so 1234567 shows as 1,234,567.
		this.userscore.text =score.ToString("#,#");
	}

	// Update is called once per frame
	void Update () 
	{
		// A curScore of 0 means no target score has been recorded yet.
		if( curScore == 0 || BaseGame.GetPlayScore() > curScore )
		{
			Check_NextTarget();
		}
	}




}
