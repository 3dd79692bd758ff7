/*
 * Table-setup popup. Each time it is shown, it fills its labels from the NgonNgu factory and
 * restores the type, rule, seat count, stake slider and both toggles from ObscuredPrefs. The
 * public methods are UI callbacks, and each one writes its choice back and saves at once, so the
 * prefs hold the current setup. UpdateKieuChoi drives UpdateMucCuoc, which turns the slider
 * position and chip balance into the stored "moneyBet". LoadPlayScene then checks the balance
 * against "moneyBet" and either moves to the play scene or offers the add-chips popup.
 */
using MellaTor;
using NgonNgu = MellaTor.NgonNgu;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class PopupTaoBan : MonoBehaviour {
	public Text PopupTitle;
	public Text CapDoTitle;
	public Text CapDoText;
	public Text MucCuocTitle;
	public Text MucCuocText;
	public Text KieuChoiTitle;
	public Text SoNguoiTitle;
	public Text PlayText;
	public Text GoiYText;
	public Text BaCaoText;
	public Text BaTienText;
	public GameObject GoiYObj;
	public Slider SliderMucCuoc;
	public Dropdown KieuChoiDropDown;
	public Dropdown LuatChoiDropDown;
	public Dropdown SoNguoiDropDown;
	public Toggle BaCao;
	public Toggle BaTien;
	public GameObject PopupThemXu;

	void OnEnable () {
		GoiYObj.SetActive (false);
		PopupTitle.text = NgonNgu.NgonNguFactory.Instance.CreateTable;
		CapDoTitle.text = NgonNgu.NgonNguFactory.Instance.LevelLabel;
		CapDoText.text = Config.LevelManager.MoneyToLevelName (ObscuredPrefs.GetLong ("playerXu"));
		KieuChoiTitle.text = NgonNgu.NgonNguFactory.Instance.Type;
		SoNguoiTitle.text = NgonNgu.NgonNguFactory.Instance.NumberPlayer;
		PlayText.text = NgonNgu.NgonNguFactory.Instance.Play;
		BaCaoText.text = NgonNgu.NgonNguFactory.Instance.BaCao;
		BaTienText.text = NgonNgu.NgonNguFactory.Instance.BaTien;

		KieuChoiDropDown.ClearOptions ();
		KieuChoiDropDown.AddOptions (new System.Collections.Generic.List<string> {
			NgonNgu.NgonNguFactory.Instance.KieuChoiName (0),
			NgonNgu.NgonNguFactory.Instance.KieuChoiName (1)
		});
		KieuChoiDropDown.value = ObscuredPrefs.GetInt ("kieuChoi");

		LuatChoiDropDown.ClearOptions ();
		LuatChoiDropDown.AddOptions (new System.Collections.Generic.List<string> {
			NgonNgu.NgonNguFactory.Instance.LuatChoiName (0),
			NgonNgu.NgonNguFactory.Instance.LuatChoiName (1)
		});
		LuatChoiDropDown.value = ObscuredPrefs.GetInt ("luatChoi");

		// A stored seat count of 0 is replaced by 4 before the dropdown is set from it.
		if(ObscuredPrefs.GetInt("soNguoiChoi") == 0){
			ObscuredPrefs.SetInt("soNguoiChoi", 4);
		}
		// Dropdown index and seat count mirror each other around 8, so 4 players gives index 4 and
		// 3 players gives index 5. UpdateSoNguoi applies the inverse.
		SoNguoiDropDown.value = 8 - ObscuredPrefs.GetInt ("soNguoiChoi", 4);

		MucCuocTitle.text = NgonNgu.NgonNguFactory.Instance.Bet;
		SliderMucCuoc.value = ObscuredPrefs.GetInt("mucCuocValue", 1);

		bool bacao = ObscuredPrefs.GetBool("3cao", true);
		bool batien = ObscuredPrefs.GetBool("3tien", true);

		BaCao.isOn = bacao;
		BaTien.isOn = batien;

		// This runs last so that "moneyBet" and the stake text match the restored type and slider.
		// It writes the same type value back.
		UpdateKieuChoi (ObscuredPrefs.GetInt ("kieuChoi"));
	}

	/// <summary>
	/// Builds the stake list for the current balance and type, shows one entry and stores it as
	/// "moneyBet", which LoadPlayScene and RealPlay read.
	/// </summary>
	public void UpdateMucCuoc(){
		KieuChoi kieu = (KieuChoi)ObscuredPrefs.GetInt ("kieuChoi");
		var moneyBet = Config.LevelManager.GetMoneyBet (ObscuredPrefs.GetLong ("playerXu"), kieu);

		// The Chuan type lets the player pick a stake. On return from another type, the slider
		// position stashed in "mucCuocValueOld" is restored. -1 there, or no key yet, means
		// nothing is stashed.
		if(kieu == KieuChoi.Chuan){
			if (ObscuredPrefs.GetInt ("mucCuocValueOld", -1) != -1) {
				ObscuredPrefs.SetInt ("mucCuocValue", ObscuredPrefs.GetInt ("mucCuocValueOld"));
				SliderMucCuoc.value =  ObscuredPrefs.GetInt ("mucCuocValue");
			}

			// The slider value is cast straight to an index into moneyBet, so the slider range has
			// to stay within the list's bounds.
			int index = (int)SliderMucCuoc.value;
			SliderMucCuoc.interactable = true;
			MucCuocText.text = moneyBet[index].ToString ("N0", Const.CultureXu);
			ObscuredPrefs.SetLong ("moneyBet", moneyBet[index]);
			ObscuredPrefs.SetInt ("mucCuocValue", index);
			// Clearing the stash lets the next switch away save a fresh position.
			ObscuredPrefs.SetInt ("mucCuocValueOld", -1);
		
		}else{
			// The position is stashed only once, so repeated calls in a non-Chuan type keep the
			// first position. Example: with the slider at 2, switching away stashes 2 and moves
			// the slider to max; switching back restores 2 and the stake becomes moneyBet[2].
			if (ObscuredPrefs.GetInt ("mucCuocValueOld", -1) == -1) {
				ObscuredPrefs.SetInt ("mucCuocValueOld", (int)SliderMucCuoc.value);
			}
			// The slider is pinned to max and locked, and the stake is the first list entry
			// whatever the slider shows.
			SliderMucCuoc.value = SliderMucCuoc.maxValue;
			SliderMucCuoc.interactable = false;
			MucCuocText.text = moneyBet [0].ToString ("N0", Const.CultureXu);
			ObscuredPrefs.SetLong ("moneyBet", moneyBet [0]);
		}

		ObscuredPrefs.Save();
	}

	public void UpdateKieuChoi(int kc){
		ObscuredPrefs.SetInt ("kieuChoi", kc);
		ObscuredPrefs.Save();
		UpdateMucCuoc ();
	}

	public void UpdateLuatChoi(int luatChoi){
		// This reads the newly selected rule from the dropdown. When it is BaCao, the BaTien
		// toggle is forced off and locked.
		if (LuatChoiDropDown.value == (int)LuatChoi.BaCao) {
			BaTien.isOn = false;
			BaTien.interactable = false;			
		} else {
			BaTien.interactable = true;
			// The stored rule is still the previous one here because it is only written below.
			// Leaving BaCao turns BaTien back on, while other changes keep its state.
			if (ObscuredPrefs.GetInt ("luatChoi") == (int)LuatChoi.BaCao) {
				BaTien.isOn = true;
			}	
		}	

		ObscuredPrefs.SetInt ("luatChoi", luatChoi);
		ObscuredPrefs.Save();
		// Saves both toggles, including any BaTien change made above.
		UpdateToggle ();
	}

	public void UpdateSoNguoi(int sn){		
		// Example: dropdown index 6 stores 2 players.
		ObscuredPrefs.SetInt ("soNguoiChoi", 8 - sn);
		ObscuredPrefs.Save();
	}

	public void UpdateToggle(){
		ObscuredPrefs.SetBool ("3cao", BaCao.isOn);
		ObscuredPrefs.SetBool ("3tien", BaTien.isOn);
		ObscuredPrefs.Save();
	}

	public void OpenGoiY(int index){
		GoiYText.text = NgonNgu.NgonNguFactory.Instance.GoiY (index);
		GoiYObj.SetActive (true);
	}

	public void LoadPlayScene(){
		// Example: 5,000 chips and a 5,000 stake leave 0, which is enough, while 4,999 chips is
		// not.
		long xuleftover = ObscuredPrefs.GetLong ("playerXu") - ObscuredPrefs.GetLong ("moneyBet");
		if (xuleftover >= 0) {
			GameObject.Find ("Canvas").SetActive (false);
			PlayerPrefs.SetString ("capDoVanBai", Config.LevelManager.MoneyToLevelName (ObscuredPrefs.GetLong ("playerXu")));
			// -1 makes RealPlay.KhoiTaoNguoiChoi build a fresh table instead of reusing the
			// previous players.
			ObscuredPrefs.SetInt ("NguoiChoiDauTien", -1);
			ObscuredPrefs.Save();
			Singleton<ScreenFaderSingleton>.Instance.FadeAndLoadNextLevel ();
		} else {
			NotiBoard.OpenNoti (NgonNgu.NgonNguFactory.Instance.DontEnoughChip, ()=>{
				PopupThemXu.SetActive (true);
			});
		}
	}
}
