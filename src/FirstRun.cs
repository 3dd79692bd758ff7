/*
 * On start, a first run resets the level, opens the language popup and stores the app version; a
 * returning player is welcomed, may be offered an update when the stored version is higher than
 * the running one, and then reaches the bonus in NhanThuongTet. Returning players reach that bonus
 * after any update-dialog button, when no update is needed, or when version parsing fails.
 */
using UnityEngine;

public class FirstRun : MonoBehaviour {

	public GameObject PopupLanguage;
	public GameObject effectTet;

	static System.Action kk;
    Config.Parameters _parameter = new Config.Parameters();
    void Start () {
		Switcher.Set ("nap_card", false);
        if (Switcher.Get ("first_run"))
        {
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("levelPlayer", 0);
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
			PopupLanguage.SetActive (true);
			PlayerPrefs.SetString ("nowVersion", Application.version);
			PlayerPrefs.Save ();
        }
		else
		{
			GuideGame.Instance.WelcomeBack ();
			try {
				System.Version myVersion = new System.Version(Application.version);
				System.Version nowVersion = new System.Version(PlayerPrefs.GetString("nowVersionAndroid"));
				var stringNewFeatures = PlayerPrefs.GetString("newFeatures");
				
				if (myVersion.CompareTo(nowVersion) == -1)
				{
				// Shown when the offer was never cancelled or once games played pass soVanUpdate;
				// when it is skipped, no bonus check runs.
				if (!Switcher.Get("cancelUpdate") ||  CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SoVanDaChoi") > PlayerPrefs.GetInt("soVanUpdate")) {
						NotiBoard.OpenNotiChoosen(MellaTor.NgonNgu.NgonNguFactory.Instance.UpdateAvailable +  "\n" + stringNewFeatures ,
							"Ok",
							MellaTor.NgonNgu.NgonNguFactory.Instance.Cancel,
							MellaTor.NgonNgu.NgonNguFactory.Instance.Later,
							MellaTor.NgonNgu.NgonNguFactory.Instance.Notification,
							() =>
							{
								Application.OpenURL("market://details?id=" + Application.identifier);
								NhanThuongTet();
							},
							() =>
							{
								Switcher.Set("cancelUpdate", true);
								// With 12 games played and SoVanBaiChoiDeReview at 30, soVanUpdate
								// becomes 42, so the offer returns once more than 42 games have
								// been played.
								PlayerPrefs.SetInt("soVanUpdate", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("SoVanDaChoi") + Const.SoVanBaiChoiDeReview);
								PlayerPrefs.Save();
								NhanThuongTet();
							},
							() =>
							{
								NhanThuongTet();
							});
					}
				}
				else
				{					
					NhanThuongTet();			

				}
			}
			catch(System.Exception e)
			{
				// A stored version that Version cannot parse, such as an empty string, lands here,
				// so the bonus check still runs.
				NhanThuongTet();
				Debug.Log("Error format version: " + e.ToString());
			}
		}

      // Runs on both first and returning starts.
      Singleton<AdVideoManager>.Instance.IsReady();

    }

	/// <summary>
	/// Only Vietnamese-language players before a fixed cutoff get the bonus; ThuongTet receives the
	/// reward callback, which shows a note, adds ThuongTetSalary to playerXu, saves and spawns
	/// effectTet.
	/// </summary>
	void NhanThuongTet()
	{
		if(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("language") != "vietnamese")
		{
			return;
		}
		System.DateTime myDate1J = System.DateTime.Parse("03/30/2018 00:00:00 AM", System.Globalization.CultureInfo.InvariantCulture);
		if(System.DateTime.Compare(myDate1J, System.DateTime.Now) == 1)
		{
			Singleton<GameSparksManager>.Instance.ThuongTet(()=>
				{
					NotiBoard.OpenNoti("Hãy truy cập game hằng ngày để nhận lì xì tết Mậu Tuất 2018 nhé.\n" + "Hôm nay bạn nhận được lì xì: " + _parameter.ThuongTetSalary +" Xu", 
						"Chúc mừng năm mới",()=>
						{

						});
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetLong("playerXu", CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetLong("playerXu") + _parameter.ThuongTetSalary);
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
					Instantiate(effectTet);
				}, null);
		}

		
	}

}
