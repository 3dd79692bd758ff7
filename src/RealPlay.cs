/*
 * Match controller for the play scene. Awake builds the match settings, the player list, one
 * AILab.Analyze per seat and the EnviromentReal that runs the game, then subscribes to its events
 * and starts its DanhBai coroutine. The handlers turn environment events into view updates through
 * GameObjectManager, track the turn and match state, and make AI seats react with emotions. Seat 0
 * is the human; AI reactions only target seats from 1. The player list is static and outlives this
 * component across scene loads, while the public methods are UI entry points forwarded to the
 * environment or the scene fader.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MellaTor;
using NgonNgu = MellaTor.NgonNgu;

public class RealPlay : MonoBehaviour
{
	private readonly List<int> _laBaiSeDanh = new List<int>();
	private int _luotTurnHienTai;  // luot hien tai
	private MatchState _matchState;
	private LoaiSort _loaiXepBai;
	private GameObjectManager _objManager;
	private EnviromentReal _enviroment;
	private ThongSoVanBai _thongSoVanBai;
	/// <summary>
	/// This list is static so the players survive a scene reload. KhoiTaoNguoiChoi reuses them
	/// unless "NguoiChoiDauTien" is -1.
	/// </summary>
	private static List<ThongTinNguoiChoi> _playerInfos;

	private List<AILab.Analyze> _aiAnalyzes = new List<AILab.Analyze>();

	private string[] _aiTypes;

	/// <summary>
	/// This is not wall-clock time: it grows by Const.ThoiGianChoAI per turn change and is added to
	/// "timePlayer" when the match ends.
	/// </summary>
	private float playedTime;

	private int _roundIndex;

	/// <summary>
	/// Set once HetBaiLat has run the end-of-hand reactions, so later HetBaiLat and KetThucVanBai
	/// calls don't repeat them. KhoiTaoVanBai resets it.
	/// </summary>
	private bool emotionVeNhat = false;

	bool _batDauVongMoi = true;

	bool _pausing;

	void Awake()
	{
		_objManager = GetComponent<GameObjectManager>();
		KhoiTao();
		// Handlers are attached before the coroutine starts so the first events reach them.
		SetupHandler ();
		StartCoroutine (_enviroment.DanhBai());
	}

	private void KhoiTao()
	{
		// The order matters: the settings supply SoNguoiChoi, and the players must exist before
		// the AI reads their avatars and the environment takes the list.
		KhoiTaoVanBai();
		KhoiTaoNguoiChoi ();
		KhoiTaoAI();
		KhoiTaoMoiTruong();
		Singleton<AdVideoManager>.Instance.LoadAd ();
	}

	private void KhoiTaoVanBai(){
		if (_thongSoVanBai == null) {
			_thongSoVanBai = new ThongSoVanBai ();
		}
		PlayerPrefs.SetInt ("level", Config.LevelManager.MoneyToLevel (ObscuredPrefs.GetLong ("playerXu")));
		PlayerPrefs.Save ();
		Singleton<AdMobManager>.Instance.LoadInterstitial();
		Singleton<AdMobManager>.Instance.HideBanner ();
		emotionVeNhat = false;
	}

	private void KhoiTaoAI()
	{
		_aiAnalyzes = new List<AILab.Analyze>();
		// There is one analyzer per seat, seat 0 included, so _aiAnalyzes indexes match seat
		// numbers.
		for (int t = 0; t < _thongSoVanBai.SoNguoiChoi; t++) {
			_aiAnalyzes.Add(new AILab.Analyze(this, t, _playerInfos[t].IdAvt));
		}
	}

	private void KhoiTaoNguoiChoi()
	{
		_aiTypes = new string[_thongSoVanBai.SoNguoiChoi];
		// Any value other than -1 reuses the static list from the previous scene, and
		// PopupTaoBan.LoadPlayScene writes -1 to force a new table.
		if (ObscuredPrefs.GetInt("NguoiChoiDauTien") != -1) {
			for (int t = 0; t < _thongSoVanBai.SoNguoiChoi; t++) {
				// The previous instance removed these handlers in OnDestroy, so they are attached
				// afresh here.
				_playerInfos [t].ChangeHandler += CapNhatAvatar;
			}	

			//neu la nguoi choi moi thi tra nguoi choi da o no ra
			for (int t = 1; t < _thongSoVanBai.SoNguoiChoi; t++) {
				long xuleftover = _playerInfos [t].SoXu - ObscuredPrefs.GetLong ("moneyBet");
				// Only in Chuan is an AI seat that can't cover the stake refilled in place. The
				// same object keeps its ChangeHandler subscriptions while taking the new player's
				// name, chips and avatar. Example: with 200 chips held and a new player holding
				// 5,000, ThemXu gets 4,800.
				if (xuleftover < 0 && _thongSoVanBai.KieuChoi == KieuChoi.Chuan) {
					ThongTinNguoiChoi newPlayer = Util.RandomNguoiChoiMoi (t, _playerInfos, _thongSoVanBai.Level);
					ThongTinNguoiChoi oldplayer = _playerInfos [t];
					NotiBoard.OpenNoti (oldplayer.Ten + " " + NgonNgu.NgonNguFactory.Instance.Lose + ", " + newPlayer.Ten + " " + NgonNgu.NgonNguFactory.Instance.Replace, ()=>{
						
					});
					oldplayer.Ten = newPlayer.Ten;
					oldplayer.ThemXu (newPlayer.SoXu - oldplayer.SoXu);
					oldplayer.IdAvt = newPlayer.IdAvt;
				}	
			}		
			//Neu choi dang ki
			if (_thongSoVanBai.KieuChoi == KieuChoi.Chuan) {
				// Seat 0 chips are brought to the stored balance by passing the difference.
				_playerInfos [0].ThemXu (ObscuredPrefs.GetLong ("playerXu") - _playerInfos [0].SoXu);
			}

			_playerInfos [0].Ten = ObscuredPrefs.GetString ("playerName");
			_playerInfos [0].IdAvt = ObscuredPrefs.GetInt("nameAvatar");
			_objManager.SetupPlayerAvatar (_playerInfos);
		}else {
			TaoBanChoiMoi ();
			_objManager.SetupPlayerAvatar (_playerInfos);
		}
	}

	public void TaoBanChoiMoi(){
		_playerInfos = new List<ThongTinNguoiChoi>();

		if (_thongSoVanBai.KieuChoi == KieuChoi.Chuan) {
			// Only Chuan seats the human from prefs; otherwise every seat comes from
			// RandomNguoiChoi.
			_playerInfos.Add(new ThongTinNguoiChoi(ObscuredPrefs.GetLong("playerXu"), ObscuredPrefs.GetString("playerName"), ObscuredPrefs.GetInt("nameAvatar")));
		}			
		
		_playerInfos.AddRange(Util.RandomNguoiChoi(_thongSoVanBai));

		if (_thongSoVanBai.KieuChoi == KieuChoi.Chuan) {
			// Example: if RandomNguoiChoi returns 4 players, adding the human makes 5 and this
			// trims the list back to 4.
			_playerInfos.RemoveAt (_playerInfos.Count - 1);
		}

		for (int t = 0; t < _thongSoVanBai.SoNguoiChoi; t++) {
			_playerInfos [t].ChangeHandler += CapNhatAvatar;
		}	
	}

	private void KhoiTaoMoiTruong()
	{
		_enviroment = new EnviromentReal(_thongSoVanBai, _playerInfos, new List<string>(_aiTypes));
	}

	private void CapNhatAvatar(object sender, EventArgs e){
		_objManager.SetupPlayerAvatar (_playerInfos);
	}

	private void CapNhatXuNguoiChoi(object sender, EventArgs e){
		// Fired by a rewarded ad. Seat 0 chips are synced to "playerXu" by the difference, then
		// the avatars are redrawn.
		_playerInfos[0].ThemXu (ObscuredPrefs.GetLong("playerXu") - _playerInfos[0].SoXu);
		_objManager.SetupPlayerAvatar (_playerInfos);
	}

	private void ChiaBai(object sender, EventArgs e)
	{
		ChiaBaiEventArgs arg = (ChiaBaiEventArgs)e;		
		SetMatchState(MatchState.ChiaBai);		
		 // Cards are sorted ascending before they are dealt to the view.
		 _objManager.ChiaBai(arg.PlayerIndex, 
			MellaTor.GameRules.XepBaiTangDan (arg.DanhSachQuanBai)
		);
	}

	private void NguoiChoiBatDau(object sender, EventArgs e)
	{
		WaitForPlayerEventArgs arg = (WaitForPlayerEventArgs)e;
		_objManager.SetBorderDenLuot(arg.PlayerIndex);
		_luotTurnHienTai = arg.PlayerIndex;
		SetMatchState(MatchState.BatDauVan);
		// At match start, this reapplies the stored auto-flip choice, which is on by default.
		BatTatAuto (ObscuredPrefs.GetBool ("autoFlip", true));
	}

	private void ChoNguoiChoi(object sender, EventArgs e)
	{
		WaitForPlayerEventArgs arg = (WaitForPlayerEventArgs)e;
	}

	private void ThayDoiXu(object sender, EventArgs e){
		ThayDoiXuEventArgs arg = (ThayDoiXuEventArgs)e;
		_objManager.ThayDoiXu (arg.SoXuThayDoi);
		SetMatchState (MatchState.ChoNguoiKhac);
	}

	private void DanhBai(object sender, EventArgs e){
		NguoiChoiLaBaiEventArgs arg = (NguoiChoiLaBaiEventArgs)e;
		_batDauVongMoi = false;
		_objManager.DanhBai (arg.PlayerIndex, arg.LaBai);
		// A play scoring 9 or more makes another AI seat react with KinhNgac, and a score of 0
		// with ThoiHang. Util.RandomKhac receives 1, the seat count and the playing seat.
		if (arg.LaBai.Score >= 9) {
			_aiAnalyzes[Util.RandomKhac(1, _thongSoVanBai.SoNguoiChoi, arg.PlayerIndex)].Action(new AILab.EventHit(AILab.ActionType.KinhNgac, 1));
		} else if (arg.LaBai.Score == 0) {
			_aiAnalyzes[Util.RandomKhac(1, _thongSoVanBai.SoNguoiChoi, arg.PlayerIndex)].Action(new AILab.EventHit(AILab.ActionType.ThoiHang, 2));
		}
		Debug.Log ("Nguoi choi: " + arg.PlayerIndex + " danh la bai: " + arg.LaBai.ListCard);
	}

	private void ChoQua(object sender, EventArgs e){
		DoiLuotEventArgs arg = (DoiLuotEventArgs)e;
		// The human's own pass triggers no AI reaction.
		if (arg.PlayerIndex != 0) {
			_aiAnalyzes [arg.PlayerIndex].Action (new AILab.EventHit (AILab.ActionType.ChoQua, 1));
		}
		_objManager.HienThiChoQua (arg.PlayerIndex);
	}

	private void DoiLuot(object sender, EventArgs e)
	{
		DoiLuotEventArgs arg = (DoiLuotEventArgs)e;
		_objManager.SetBorderDenLuot(arg.PlayerIndex);
		_luotTurnHienTai = arg.PlayerIndex;
		// Only the human's turn sets Danh; every AI turn sets ChoNguoiKhac.
		if (arg.PlayerIndex == 0) {
			SetMatchState(MatchState.Danh);
		} else {
			SetMatchState(MatchState.ChoNguoiKhac);
		}
		playedTime += Const.ThoiGianChoAI;
	}

	private void ResetVongBai(object sender, EventArgs e){
		_objManager.LatUpBoBai ();
		_batDauVongMoi = true;
		_roundIndex++;
	}

	private void KetThucVanBai(object sender, EventArgs e)
	{
		KetThucVanEventArgs arg = (KetThucVanEventArgs)e;
		_objManager.KetThuc(arg.SoXuThayDoi, arg.DanhSachXepHang);
		SetMatchState(MatchState.KetThuc);
		ObscuredPrefs.SetFloat ("timePlayer", ObscuredPrefs.GetFloat ("timePlayer") + playedTime);
		ObscuredPrefs.SetInt ("SoVanDaChoi", ObscuredPrefs.GetInt ("SoVanDaChoi") + 1);
		ObscuredPrefs.Save ();

		Debug.Log ("Ket thuc van bai");
		// The loop starts at 1 to skip the human. A seat ranked 1 gets VoDoi only if HetBaiLat has
		// not already run the reactions.
		for(int t = 1; t < arg.DanhSachXepHang.Count; t++) {	
			if (arg.DanhSachXepHang [t] == 1 && !emotionVeNhat) {
				_aiAnalyzes [t].Action (new AILab.EventHit (AILab.ActionType.VoDoi, 1));
			}
					
		}
	}

	private void HetBaiLat(object sender, EventArgs e){
		HetBaiLatEventArgs arg = (HetBaiLatEventArgs)e;
		_objManager.HetBaiLat (arg.DanhSachXepHang);
		if (!emotionVeNhat) {
			for(int t = 1; t < arg.DanhSachXepHang.Count; t++) {	
				if (arg.DanhSachXepHang [t] == 1) {
					// Rank 1 reacts after half the reaction delay. Rank 5 reacts with KinhNgac
					// after the full delay while another seat reacts with ThoiHang.
					_aiAnalyzes [t].Action (new AILab.EventHit (AILab.ActionType.VoDoi, 1), Const.ThoiGianPhanUng/2f);
				} else if (arg.DanhSachXepHang [t] == 5) {
					_aiAnalyzes[t].Action(new AILab.EventHit(AILab.ActionType.KinhNgac, 1), Const.ThoiGianPhanUng);
					_aiAnalyzes[Util.RandomKhac(1, _thongSoVanBai.SoNguoiChoi, t)].Action(new AILab.EventHit(AILab.ActionType.ThoiHang, 2));
				}
			}
			emotionVeNhat = true;
		}
	}

	private void DuoiNguoiChoi(object sender, EventArgs e){
		WaitForPlayerEventArgs arg = (WaitForPlayerEventArgs)e;
	}

	private void SetMatchState(MatchState state)
	{
		// The field and the view's state are always set together here.
		_matchState = state;
		_objManager.SetMatchState(_matchState);
	}

	public void ShowEmotion(int index, Sprite myEmotionSprite, float time = 0)
	{
		// The emotion is delayed by time seconds through a coroutine, and PlayVoice below works
		// the same way.
		StartCoroutine(ShowEmotionIcon(index, myEmotionSprite, time));
	}

	IEnumerator ShowEmotionIcon(int index, Sprite myEmotionSprite, float time)
	{
		yield return new WaitForSeconds(time);
		_objManager.ShowEmotion(index, myEmotionSprite);
	}

	public void PlayVoice(int index, AudioClip[] myAudioVoice, float time = 0)
	{
		StartCoroutine(PlayVoiceSound(index, myAudioVoice, time));
	}

	IEnumerator PlayVoiceSound(int index, AudioClip[] myAudioVoice, float time)
	{
		yield return new WaitForSeconds(time);
		_objManager.PlayVoice(index, myAudioVoice);
	}

	public void NguoiChoiLatBai(){
		_enviroment.NguoiChoiHanhDong (MellaTor.ActionHit.Flip);
	}

	/// <summary>
	/// Saves the choice and updates both the environment and the view, and switching it off also
	/// calls NgungTua. The click sound plays even when NguoiChoiBatDau calls this.
	/// </summary>
	public void BatTatAuto(bool b){
		ObscuredPrefs.SetBool ("autoFlip", b);
		_enviroment.BatTatAuto (b);
		_objManager.BatTatAutoFlip (b);
		if (b) {
			NotiBoard.FadeText (NgonNgu.NgonNguFactory.Instance.FadeText_BatTuDong);
		} else {
			NotiBoard.FadeText (NgonNgu.NgonNguFactory.Instance.FadeText_TatTuDong);
			_enviroment.NgungTua ();
		}
		Singleton<Audio>.Instance.PlaySoundClick();
	}

	public void MienThuaXu(){
		_enviroment.MienThuaXu ();
	}
		
	public void NhanDoiXu(){
		_enviroment.NhanDoiXu ();
	}

	public void UpdateXu(){
		_enviroment.UpdateXu ();
	}

	public void PauseToggle(){
		// _pausing starts false, so the first call passes true.
		_pausing = !_pausing;
		_enviroment.PauseToggle (_pausing);
	}

	public void ChoiLai(){		
		// This is the same balance check as PopupTaoBan.LoadPlayScene, and the reload leaves
		// "NguoiChoiDauTien" as it is.
		long xuleftover = ObscuredPrefs.GetLong ("playerXu") - ObscuredPrefs.GetLong ("moneyBet");
		if (xuleftover >= 0) {
			Singleton<ScreenFaderSingleton>.Instance.FadeAndReloadLevel ();
		} else {
			NotiBoard.OpenNoti (NgonNgu.NgonNguFactory.Instance.DontEnoughChip, ()=>{
				_objManager.OpenThemXu();
			});
		}
	}

	public void TuaTruyenThong(){
		_enviroment.TuaTruyenThong ();
	}

	public void BackScene(){
		NotiBoard.OpenNotiChoosen (NgonNgu.NgonNguFactory.Instance.BackToMenu + "?", () => {
			Singleton<ScreenFaderSingleton>.Instance.FadeAndLoadPreviousLevel();
		});
	}

	public ThongSoVanBai GetThongSoVanBai{
		get{
			// Lazily creates the settings the same way KhoiTaoVanBai does, so whichever runs first
			// creates the single instance the other keeps.
			if (_thongSoVanBai == null) {
				_thongSoVanBai = new ThongSoVanBai ();
			}
			return _thongSoVanBai;
		}
	}

	// Set event handler
	void SetupHandler(){
		Singleton<AdVideoManager>.Instance.OnAdRewarded += CapNhatXuNguoiChoi;
		_enviroment.ChiaBaiHandler += ChiaBai;
		_enviroment.ChoNguoiChoiHandler += ChoNguoiChoi;
		_enviroment.NguoiChoiBatDauHandler += NguoiChoiBatDau;
		_enviroment.ThayDoiXuHandler += ThayDoiXu;
		_enviroment.DanhBaiHandler += DanhBai;
		_enviroment.DoiLuotHandler += DoiLuot;
		_enviroment.ChoQuaHandler += ChoQua;
		_enviroment.KetThucHandler += KetThucVanBai;
		_enviroment.ResetVongBaiHandler += ResetVongBai;
		_enviroment.HetBaiLatHandler += HetBaiLat;
	}

	void OnDestroy(){
		try{
			// Exceptions raised while reaching the ad singleton during teardown are swallowed, so
			// the environment handlers below still get removed.
			Singleton<AdVideoManager>.Instance.OnAdRewarded -= CapNhatXuNguoiChoi;
		}catch (Exception){
		}
		_enviroment.ChiaBaiHandler -= ChiaBai;
		_enviroment.ChoNguoiChoiHandler -= ChoNguoiChoi;
		_enviroment.NguoiChoiBatDauHandler -= NguoiChoiBatDau;
		_enviroment.ThayDoiXuHandler -= ThayDoiXu;
		_enviroment.DanhBaiHandler -= DanhBai;
		_enviroment.DoiLuotHandler -= DoiLuot;
		_enviroment.ChoQuaHandler -= ChoQua;
		_enviroment.KetThucHandler -= KetThucVanBai;
		_enviroment.ResetVongBaiHandler -= ResetVongBai;
		_enviroment.HetBaiLatHandler -= HetBaiLat;
		// The static players outlive this component, so their handlers are removed here or they
		// would keep calling a destroyed object.
		for (int t = 0; t < _thongSoVanBai.SoNguoiChoi; t++) {
			_playerInfos [t].ChangeHandler -= CapNhatAvatar;
		}	
	}
}
