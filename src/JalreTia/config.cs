/*
 * Holds the server, login and item settings as public fields with fixed defaults. Only the login
 * id sits behind a property, which reads and writes the protected field directly.
 */
namespace JalreTia
{
	public class Config
	{
		public string ip = "game-server.example";

		public string loginps = "YOUR_LOGIN_SECRET";

		public string gameid = "YOUR_GAME_ID";

		public string port = "8080";

		public int gamever = 1;

		public int maketid = 1;

		public string Appid = "com.example.bricksfree";

		public int setAuthtype = 2;

		protected string loginid = string.Empty;

		public int CHARGE_ITEMID = 3;

		public int TIME_ITEMID = 16;

		public int DEFAULT_CHARGENUM = 5;

		public int DEFAULT_CHARGETIME = 600;
		public string LoginID
		{
			get
			{
				return this.loginid;
			}
			set
			{
				this.loginid = value;
			}
		}
	}
}
