/*
 * Fills one row of a world ranking list from UserRank.Instance.WorldrankData and keeps it in step
 * with that shared dictionary. setRank stores the row's zero-based position, names the GameObject,
 * shows the place as a sprite or a number and then calls SetData. SetData looks up the entry,
 * writes score, name, country flag, level, hero and pet, and tints the background. Update shows
 * the no-data marker while the dictionary holds too few entries for this row, and a click opens a
 * detail panel built from whatever the row currently shows.
 */
using System;
using JalreTia;
using Aunp.Data;
using Definition_DataType;
using UnityEngine;
using Utils;

public class Rank_script : MonoBehaviour
{
	public UISprite back;

    public UISprite  star;

    public UISprite  thumb_back;

    public UISprite  userrank;

	public UISprite  userchar;

	public UISprite  userpet;

	public UILabel userlevel;

	public UILabel username;

	public UILabel userscore;

    public UILabel  userRanking;

	public UITexture  textureImg;
	
	public UISprite  isSend;


	public UIButton sendBtn;

	
	private int buttonType;
	
	private int bFlag;
	
	public GameObject ObjectRank;
	
	public GameObject ObjectLevel;
	
	public GameObject ObjectHero;
	
	public GameObject ObjectPet;
	
	public GameObject ObjectScore;
	
	public GameObject ObjectNoData;
	
	public GameObject ObjectLoading;
	
	private UIPanel m_dragPannel;

	private Bounds m_desiredBounds;
	
	private int _rank;

	public GameObject m_PanelgameObject;

	private Rank m_rankData;

	/// <summary>
	/// The loading marker starts visible and is hidden by SetData once an entry, or the lack of
	/// one, is known.
	/// </summary>
	private void Awake()
	{
		this.ObjectLoading.SetActive(true);
	}

	/// <summary>
	/// Dictionary keys start at 1 while _rank starts at 0, so row 0 reads key 1; returns null when
	/// the dictionary has fewer than _rank entries or lacks the key.
	/// </summary>
	private Rank GetRankData()
	{
		if (UserRank.Instance.WorldrankData.Count < this._rank)
		{
			return null;
		}
		if (UserRank.Instance.WorldrankData.ContainsKey(this._rank + 1))
		{
			return UserRank.Instance.WorldrankData[this._rank + 1];
		}
		return null;
	}

	private void SetData()
	{
		// The previous entry is kept so score and name are rewritten only on the first fill or
		// when the row now belongs to a different account (authseq).
		Rank previousRankData = this.m_rankData;
		this.m_rankData = this.GetRankData();
		// With no entry only the loading marker is hidden; the no-data marker is left to Update.
		if (this.m_rankData == null)
		{
			this.ObjectLoading.SetActive(false);
		}
		else
		{
			this.ObjectNoData.SetActive(false);
			if (previousRankData != null)
			{
				if (previousRankData.getAuthseq() != this.m_rankData.getAuthseq())
				{
					this.setScore(this.m_rankData.getPoint());
					this.setUserName(this.m_rankData.getNickname());
				}
			}
			else
			{
				this.setScore(this.m_rankData.getPoint());
				this.setUserName(this.m_rankData.getNickname());
			}
			// The image URL field carries "country,level,hero,pet"; when it contains "null" the
			// defaults kr, level 1, hero 1 and pet 1 are used. For "us,12,0,2" the row shows the
			// us flag, level 12, sprite hero_1 and pet_3. The field must have at least four parts
			// with integers in parts 1 to 3, or the indexing and int.Parse throw.
			if (this.m_rankData.getImgurl().Contains("null"))
			{
				string[] defaultParts = "kr,1,1,1".Split(new char[]
				{
					','
				});
				this.setCountry(defaultParts[0]);
				this.setLevel(int.Parse(defaultParts[1]));
				this.setChar(int.Parse(defaultParts[2]));
				this.setPet(int.Parse(defaultParts[3]));
				this.ObjectLoading.SetActive(false);
			}
			else
			{
				string[] parts = this.m_rankData.getImgurl().Split(new char[]
				{
					','
				});
				this.setCountry(parts[0]);
				this.setLevel(int.Parse(parts[1]));
				this.setChar(int.Parse(parts[2]));
				this.setPet(int.Parse(parts[3]));
				this.ObjectLoading.SetActive(false);
			}
			// The player's own row is yellow; other rows are gray for odd _rank and white for
			// even, matching the tint setRank applies first.
			if (this.m_rankData.getAuthseq() == RalrevikPacket.Instance.AUTHSEQ)
			{
                this.back.color = new Color(1f, 1f, 0f, 1f);
			}
			else if (this._rank % 2 == 1)
			{
				this.back.color = new Color(0.7f, 0.7f, 0.7f, 1f);
			}
			else
			{
				this.back.color = new Color(1f, 1f, 1f, 1f);
			}
		}
	}
    /// <summary>
    /// Fills level, hero, pet and country from WorldrankUserInfo for this entry's account, only
    /// while the loading marker is still visible; needs m_rankData set by SetData beforehand.
    /// </summary>
    private void UserObjectInfo()
    {
        if (this.ObjectLoading.activeInHierarchy && UserRank.Instance.WorldrankUserInfo.ContainsKey(m_rankData.getAuthseq()))
        {
            this.setLevel(UserRank.Instance.WorldrankUserInfo[m_rankData.getAuthseq()].lv);
            this.setChar(UserRank.Instance.WorldrankUserInfo[m_rankData.getAuthseq()].heroType);
            this.setPet(UserRank.Instance.WorldrankUserInfo[m_rankData.getAuthseq()].petType);
            this.setCountry(UserRank.Instance.WorldrankUserInfo[m_rankData.getAuthseq()].country);
            this.ObjectLoading.SetActive(false);
        }
    }
	/// <summary>
	/// Sprite names are one-based, so type 0 shows hero_1; setPet follows the same rule.
	/// </summary>
	private void setChar(int type_char)
	{
		this.ObjectHero.SetActive(true);
		this.userchar.spriteName = "hero_" + (type_char+1);
		this.userchar.MakePixelPerfect();
	}
	private void setPet(int type_pet)
	{
		this.ObjectPet.SetActive(true);
		this.userpet.spriteName = "pet_" + (type_pet+1);
		this.userpet.MakePixelPerfect();
	}

	private void setUserName(string name)
	{
		this.ObjectScore.SetActive(true);
		this.username.text = name;
	}

	/// <summary>
	/// Negative scores show the text "No score" instead of a number.
	/// </summary>
	private void setScore(long score)
	{
		if (score >= 0L)
		{
			// The format prints 0 as "0" and 1234567 as "1,234,567".
			this.userscore.text = string.Format("{0:###,###,###,##0}", score);
		}
		else
		{
			this.userscore.text = "No score";
		}
	}

	private void setLevel(int level)
	{
		this.ObjectLevel.SetActive(true);
		this.userlevel.text = level.ToString();
	}

    /// <summary>
    /// rank is zero-based; the GameObject name is padded to four digits, e.g. "rankList0007" for
    /// rank 7.
    /// </summary>
    private void setRank(int rank)
    {
        base.gameObject.name = "rankList" + string.Format("{0:0000}", rank);
        this._rank = rank;
        // Places 1 to 3 (rank 0 to 2) use the ranking_text sprites and hide the number label.
        if (rank < 3)
        {
            this.userrank.spriteName = "ranking_text_" + (rank+1);
            this.userrank.enabled = true;
            this.userRanking.enabled = false;
        }
        else
        {
            this.userrank.enabled = false;
            this.userRanking.enabled = true;
            this.userRanking.text = (rank + 1) + "";

            Vector3 originalscal = userRanking.transform.localScale;

            // The label is squeezed horizontally as the number grows: up to 3 digits keep the
            // current scale, 4 digits (places 1000 to 9999) use x 22, 5 digits 18, 6 digits 14 and
            // longer 12.
            if (this.userRanking.text.Length < 4)
            {
                this.userRanking.transform.localScale = originalscal;
            }
            else if (this.userRanking.text.Length < 5)
            {
                this.userRanking.transform.localScale = new Vector3(22, originalscal.y, originalscal.z);
            }
            else if (this.userRanking.text.Length < 6)
            {
                this.userRanking.transform.localScale = new Vector3(18, originalscal.y, originalscal.z);
            }
            else if (this.userRanking.text.Length < 7)
            {
                this.userRanking.transform.localScale = new Vector3(14, originalscal.y, originalscal.z);
            }
            else
            {
                this.userRanking.transform.localScale = new Vector3(12, originalscal.y, originalscal.z);
            }
        }

		// Only odd rows are tinted here; SetData then sets the final color.
		if (rank % 2 == 1)
		{
            this.back.color = new Color(0.7f, 0.7f, 0.7f, 1f);
		}
		this.ObjectRank.SetActive(true);
		this.SetData();
	}

	/// <summary>
	/// Runs each frame; while WorldrankData has no more than _rank entries the no-data marker is
	/// shown. SetData hides it again when an entry is found.
	/// </summary>
	private void Update()
	{
		if (UserRank.Instance.WorldrankData.Count <= this._rank)
		{
			this.ObjectNoData.SetActive(true);
			return;
		}
	}

    /// <summary>
    /// Each call creates a fresh material with the Unlit/Transparent Colored shader and loads the
    /// flag from Resources at "flag/&lt;code&gt;-hd", e.g. "flag/kr-hd"; codes with no texture fall
    /// back to "flag/default_country-hd".
    /// </summary>
    public void setCountry(string countrycode)
    {
        UITexture cTextureScript = textureImg.GetComponent<UITexture>();
        Material newMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
        cTextureScript.material = newMaterial;
        Texture2D newTexture = Resources.Load("flag/" + countrycode + "-hd") as Texture2D;
        if (newTexture == null)
        {
            newTexture = Resources.Load("flag/default_country-hd") as Texture2D;
        }
        cTextureScript.material.mainTexture = newTexture;
    }

	/// <summary>
	/// Clicks are ignored until SetData has found an entry.
	/// </summary>
	private void OnBoxClick()
	{
        if (this.m_rankData == null)
        {
            return;
        }
        // For the player's own row the name label is first refreshed to the current nickname so
        // the panel shows the latest name.
        if (this.m_rankData.getAuthseq() == RalrevikPacket.Instance.AUTHSEQ && this.username.text != RalrevikPacket.Instance.m_MyUserInfo.getNickname())
        {
            this.username.text = RalrevikPacket.Instance.m_MyUserInfo.getNickname();
        }
		// A new detail panel is instantiated on each click, fed with the label texts, sprite names
		// and flag texture now on the row.
		GameObject infoPanel = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("prefabs/020_RankInfo_Panel"));
		RankDetailInfo detailInfo = infoPanel.GetComponent<RankDetailInfo>();
		detailInfo.Show_panel(this.username.text, userlevel.text, this.userscore.text, this.userchar.spriteName, this.userpet.spriteName, this.textureImg.GetComponent<UITexture>().mainTexture, false);
	}
}
