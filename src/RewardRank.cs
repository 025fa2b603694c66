using UnityEngine;

/// <summary>
/// One row of the world last-week ranking. The row is filled through two chained server requests.
/// </summary>
public class RewardRank : MonoBehaviour {
	private int _rank;
	public UISprite _Hero;
	public UISprite _Pet;
	public UILabel _Level;
	public UITexture textureImg;
	public UILabel _Score;
	public UILabel _Name;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	#region local function
	private void SetRank(int rank){
		_rank = rank;
		// A rank missing from the data leaves the row blank and sends no request.
		if(!UserPreWeekRank.Instance.WorldPreWeekrankData.ContainsKey(_rank))
			return;
		_Score.text = UserPreWeekRank.Instance.WorldPreWeekrankData[rank].getPoint().ToString("#,0");
		_Name.text = UserPreWeekRank.Instance.WorldPreWeekrankData[rank].getNickname();
		// The first request fetches user info by authseq. Its callback then requests that user's
		// objects.
		JalreTia.RalrevikPacket.Instance.sendGameUserInfoPacket(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(RankUserInfo),UserPreWeekRank.Instance.WorldPreWeekrankData[rank].getAuthseq());
	}
	
	private void RankUserInfo(Aunp.Base.BasePacket packet){
		Aunp.Packet.UserInfoPacket userInfoPacket = (Aunp.Packet.UserInfoPacket)packet;
		// Only the first result is read; a failed request (a null packet or an error with no
		// result) leaves the row as it is.
		Aunp.Data.UserInfo Info = userInfoPacket == null ? null : userInfoPacket.getResult(0);
		if(Info == null)
			return;
		JalreTia.RalrevikPacket.Instance.sendUserObjectInfo(new JalreTia.RalrevikPacket.onGameRalrevikResultPacket(UserObjectInfo),Info.getAuthseq());
	}
	
	private void UserObjectInfo(Aunp.Base.BasePacket packet){
		Aunp.Packet.ObjectInfoPacket objectInfoPacket = (Aunp.Packet.ObjectInfoPacket)packet;
		if(objectInfoPacket == null)
			return;
		
		// Only the user object fills the row. If several arrive, the last one wins.
		for(int i=0; i<objectInfoPacket.getItemCount(); i++){
			Aunp.Data.ObjectInfo Info = objectInfoPacket.getResult(i);
			
			if(Info.getmObjectType() == (int)JalreTia.Ralrevik_ObjectType._1_USER){
				_Level.text = Info.getDataToInt("week_lv").ToString();
				
				_Hero.gameObject.SetActive(true);
				_Hero.spriteName = "hero_" + (Util_Game.ConvertType(Info.getDataToString("week_hero")) + 1);
				_Hero.MakePixelPerfect();
				_Pet.gameObject.SetActive(true);
				_Pet.spriteName = "pet_" + (Util_Game.ConvertType(Info.getDataToString("week_pet")) + 1);
				_Pet.MakePixelPerfect();
				
				setCountryTexture(Info.getDataToString("countrycode"));
			}
		}
	}
	
	
	//국가코드에 맞는 png를 이미지에 적용시킨다.
	public void setCountryTexture(string countryName){
		Material tempMaterial;
		Material shaderMaterial;
		
		// Every call creates and assigns a new material.
		tempMaterial = new Material(Shader.Find("Unlit/Transparent Colored"));
		textureImg.material = tempMaterial;
		
		var flagTexture = Resources.Load("flag/" + countryName + "-hd") as Texture2D;
		shaderMaterial = textureImg.material;
		
		if(flagTexture == null){
			flagTexture = Resources.Load("flag/" + "default_country" + "-hd") as Texture2D;
		}
		shaderMaterial.mainTexture = flagTexture;
		
	}
	#endregion
}
