/*
 * Drives the on-screen card table for a match. It spawns one card object per sprite under
 * Resources/Cards and picks the seat layout that matches the player count. It then moves, fans,
 * dims and tweens those cards as the game logic calls its public methods. Card ids passed in are
 * indices into the spawned card list, and seat ids index the per-seat arrays filled by TimObject.
 * Seat 0 gets its own cards laid out face up and clickable, while the other seats are animated
 * with a shared proxy. Awake must finish before any public call, and at match end KetThuc shows
 * rank effects while a coroutine handles the promo video, coin update, ads and level-up before
 * enabling replay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using Manager;
using System;
using Config;

public class GameObjectManager : MonoBehaviour
{

    #region GameObject
    /// <summary>
    /// Deck in the middle of the table. Cards are parented here between matches, and played cards
    /// and money texts drift toward it. It is hidden when the counter reaches zero or the match
    /// ends.
    /// </summary>
    public GameObject _boBaiMiddle;
    /// <summary>
    /// One face-down proxy reused for every card dealt or drawn by seats other than 0. It flies to
    /// that seat's back card while the real card is placed there directly.
    /// </summary>
    public GameObject _tempMatBai;
    /// <summary>
    /// Position marker: it is reparented under a seat and given a local offset so that its world
    /// position can serve as the iTween target for a real card.
    /// </summary>
    public GameObject _matBaiVoHinh;
    public GameObject _buttonChoiLai;
    public GameObject _buttonFlip;
    public GameObject _buttonTua;
    public GameObject _toggleAutoFlip;
    public GameObject _popupThemXU;
    /// <summary>
    /// One seat layout per player count: index N-1 is used for N players and all the others are
    /// deactivated.
    /// </summary>
    public GameObject[] PlayersContent;
    public GameObject[] PlayerObjs;
    #endregion GameObject
    #region Text
    public Text _numberCardLeft;
    public Text _danhText;
    public Text _sortText;
    public Text _autoHitText;
    public Text _tuaText;
    public Text _endText;
    public Text _choiTiepText;
    public Text _choQuaText;
    #endregion Text
    public VideoPromoteManager VideoPromoteManager;
    public AudioSource _voiceSources;

    /// <summary>
    /// Static, yet reassigned on every Awake; SetupPlayerAvatar indexes it with each player's
    /// IdAvt.
    /// </summary>
    private static Sprite[] _avatarsSprites;
    /// <summary>
    /// Per-seat arrays, all sized to the player count in TimObject and indexed by seat. A back card
    /// marks where a seat's hidden hand sits and is hidden once that hand is played or revealed.
    /// </summary>
    private GameObject[] _backCards;
    private GameObject[] _borderAvatars;
    private GameObject[] _chats;
    private GameObject[] _avatars;
    private GameObject[] _players;
    private Image[] _emotionImages;
    private Text[] _nameTexts;
    private Text[] _xuTexts;
    private GameObject _mainCanvas;
    /// <summary>
    /// Remembers the one card that currently carries the hint click handler, so HienBanTay can
    /// detach that handler before wiring a new card.
    /// </summary>
    private GameObject _laBaiAn;
    private UnityEngine.Events.UnityAction _anBaiListener;
    private List<GameObject> _baiDaChon = new List<GameObject>();
    private List<GameObject> _boBaiObj = new List<GameObject>();
    private List<GameObject> _danhSachBanTay = new List<GameObject>();
    /// <summary>
    /// Rank and result texts and flares go in _listTextParticle, and floating coin-change texts go
    /// in _listTextMoney; each list has its own clear method.
    /// </summary>
    private List<GameObject> _listTextParticle = new List<GameObject>();
    private List<GameObject> _listTextMoney = new List<GameObject>();

    /// <summary>
    /// Cards each seat has played, keyed by seat index and rebuilt empty by KhoiTaoBien. DanhBai
    /// fills it, BoiDenBaiDaDanh dims it and LatUpBoBai turns it face down.
    /// </summary>
    private Dictionary<int, List<GameObject>> _dsBaiDaDanh = new Dictionary<int, List<GameObject>>();
    private Dictionary<int, List<GameObject>> _dsBaiDaAn = new Dictionary<int, List<GameObject>>();

    private GameObject preFlareLose;
    private GameObject preTextDec;
    private GameObject preFlareWin;
    private GameObject preTextInc;
    /// <summary>
    /// Cards left in the deck as shown on the label. It drops once per card dealt to each seat and
    /// once per draw, and the deck hides when it reaches zero.
    /// </summary>
    private int _soBaiConLai = 52;
    /// <summary>
    /// Size and face sprite of the first spawned card, read in Awake and used to space fanned and
    /// played cards.
    /// </summary>
    private Vector2 size;
    private Sprite spriteLaBai;
    private RealPlay _context;
    private MatchState _matchState;
    /// <summary>
    /// True from KetThuc until the next BatDauVanBai. While set, money texts are kept alive and
    /// HienThiBaiConLai no longer re-whitens seat 0's cards.
    /// </summary>
    private bool _isKetThuc = false;
    private bool _activeButtonTua = false;
    /// <summary>
    /// Set when ShowVideoKetThuc shows an end-of-match promo; ThayDoiXu reads it to label seat 0's
    /// win as doubled.
    /// </summary>
    private bool showedVideoPromote;

    /// <summary>
    /// Order matters here. The canvas and RealPlay are needed by LoadBoBai and TimObject, and the
    /// card list must exist before its first card's size and sprite are read. TimObject must fill
    /// the seat arrays before BatDauVanBai builds per-seat lists from them.
    /// </summary>
    void Awake()
    {
        _mainCanvas = GameObject.Find("Canvas");
        _context = GetComponent<RealPlay>();

        _avatarsSprites = AvatarSprites.GetSprites();
        SetText();
        LoadBoBai();
        TimObject();

        // Every card is treated as having the first card's size. If Resources/Cards holds no
        // sprite, this index throws.
        size = _boBaiObj[0].GetComponent<RectTransform>().sizeDelta;
        spriteLaBai = _boBaiObj[0].GetComponent<Image>().sprite;

        BatDauVanBai();
        SetupObjBegin();

        Singleton<Manager.Audio>.Instance.PlaySoundJoin();
    }

    #region LoadObject and init text
    private void SetText()
    {
        _danhText.text = MellaTor.NgonNgu.NgonNguFactory.Instance.Danh;
        _choQuaText.text = MellaTor.NgonNgu.NgonNguFactory.Instance.ChoQua;
        _sortText.text = MellaTor.NgonNgu.NgonNguFactory.Instance.SapXep;
        _tuaText.text = MellaTor.NgonNgu.NgonNguFactory.Instance.TuaNhanh;
        _endText.text = MellaTor.NgonNgu.NgonNguFactory.Instance.KetThuc;
        _choiTiepText.text = MellaTor.NgonNgu.NgonNguFactory.Instance.NewMatch;
        _autoHitText.text = MellaTor.NgonNgu.NgonNguFactory.Instance.AutoHit;
        // Under the BaCao rule, the remaining-card counter starts at 36 instead of 52.
        // The counter only drives the label and hiding the deck; it does not limit which cards are
        // dealt.
        if (ObscuredPrefs.GetInt("luatChoi") == (int)MellaTor.LuatChoi.BaCao)
        {
            _soBaiConLai = 36;
        }
    }

    public void BatDauVanBai()
    {
        ChuyenHetBaiVaoGiua();
        KhoiTaoBien();
    }

    /// <summary>
    /// Spawns one card per sprite in Resources/Cards, in the order LoadAll returns them, so a card
    /// id is its position in that load order. Each card is scaled 2x, placed at the deck and moved
    /// behind the canvas's other children.
    /// </summary>
    private void LoadBoBai()
    {
        GameObject prfLaBai = Resources.Load<GameObject>("LaBai");

        foreach (Sprite sprite in Resources.LoadAll<Sprite>("Cards"))
        {
            GameObject laBai = Instantiate(prfLaBai, _mainCanvas.transform);
            laBai.transform.localScale = Vector3.one * 2;
            laBai.transform.localPosition = _boBaiMiddle.transform.localPosition;
            laBai.transform.GetComponent<Image>().sprite = sprite;
            laBai.transform.SetAsFirstSibling();
            _boBaiObj.Add(laBai);
        }
    }

    /// <summary>
    /// Walks the seats only to get indices 0..N-1. For each one it hides the turn border and
    /// assigns fresh, empty played and captured lists, replacing any left over from the last match.
    /// </summary>
    private void KhoiTaoBien()
    {
        int i = 0;
        foreach (GameObject player in _players)
        {
            _borderAvatars[i].SetActive(false);
            _dsBaiDaDanh[i] = new List<GameObject>();
            _dsBaiDaAn[i] = new List<GameObject>();
            _baiDaChon = new List<GameObject>();
            i++;
        }
        _isKetThuc = false;

    }

    /// <summary>
    /// worldPositionStays false, followed by localPosition zero, stacks each card exactly on the
    /// deck; SetAsFirstSibling puts each card behind the ones moved before it.
    /// </summary>
    private void ChuyenHetBaiVaoGiua()
    {
        foreach (GameObject lb in _boBaiObj)
        {
            lb.transform.SetParent(_boBaiMiddle.transform, false);
            lb.transform.localPosition = Vector3.zero;
            lb.transform.SetAsFirstSibling();
        }
    }

    /// <summary>
    /// Finds each seat's children by fixed names (Player1.., BackCard, Avatar with Body, TenText,
    /// ChipText, Emotion and Border, and Chat), and a missing name throws here. For example, with 3
    /// players PlayersContent[2] is the active layout, and its Player1..Player3 become seats 0..2.
    /// </summary>
    private void TimObject()
    {
        int i = 0;
        GameObject PlayerContent = PlayersContent[_context.GetThongSoVanBai.SoNguoiChoi - 1];
        _players = new GameObject[_context.GetThongSoVanBai.SoNguoiChoi];

        //get player master
        for (i = 0; i < _context.GetThongSoVanBai.SoNguoiChoi; i++)
        {
            _players[i] = PlayerContent.transform.Find("Player" + (i + 1)).gameObject;
            Debug.Log("tim duoc player: " + _players[i].name);
        }

        _backCards = new GameObject[_players.Length];
        _avatars = new GameObject[_players.Length];
        _emotionImages = new Image[_players.Length];
        _nameTexts = new Text[_players.Length];
        _xuTexts = new Text[_players.Length];
        _chats = new GameObject[_players.Length];
        _borderAvatars = new GameObject[_players.Length];

        i = 0;
        foreach (GameObject player in _players)
        {
            //player
            _backCards[i] = player.transform.Find("BackCard").gameObject;
            GameObject avatarInfo = player.transform.Find("Avatar").gameObject;
            _avatars[i] = avatarInfo.transform.Find("Body").gameObject;
            _nameTexts[i] = avatarInfo.transform.Find("TenText").GetComponent<Text>();
            Debug.Log("Name: " + _nameTexts[i].name);
            _xuTexts[i] = avatarInfo.transform.Find("ChipText").GetComponent<Text>();
            _emotionImages[i] = avatarInfo.transform.Find("Emotion").GetComponent<Image>();
            _chats[i] = player.transform.Find("Chat").gameObject;
            _chats[i].SetActive(false);
            _borderAvatars[i] = avatarInfo.transform.Find("Border").gameObject;
            i++;
        }

        // Prefabs for the flares and texts shown by HetBaiLat and KetThuc.
        preFlareLose = Resources.Load<GameObject>("Particles/FlareLose");
        preTextDec = Resources.Load<GameObject>("Texts/MoneyDecrease");
        preFlareWin = Resources.Load<GameObject>("Particles/FlareWin");
        preTextInc = Resources.Load<GameObject>("Texts/MoneyIncrease");

        //active player content
        foreach (GameObject g in PlayersContent)
        {
            g.SetActive(false);
        }
        PlayerContent.SetActive(true);
    }
    #endregion LoadObject and init text
    /// <summary>
    /// Stores the state and toggles the controls. ChoNguoiKhac and any unlisted state leave the UI
    /// unchanged.
    /// </summary>
    public void SetMatchState(MatchState matchState)
    {
        _matchState = matchState;
        switch (matchState)
        {
            case MatchState.ChiaBai:
                _buttonFlip.SetActive(false);
                _buttonChoiLai.SetActive(false);
                _toggleAutoFlip.SetActive(false);
                _buttonTua.SetActive(false);
                break;
            case MatchState.BatDauVan:
                _boBaiMiddle.SetActive(false);
                _toggleAutoFlip.SetActive(true);
                Debug.Log("[BatDauVanBai]");
                break;
            case MatchState.ChoNguoiKhac:
                break;
            case MatchState.KetThuc:
                _buttonTua.SetActive(false);
                _toggleAutoFlip.SetActive(false);
                _buttonFlip.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Seat 0's hand is animated by a coroutine, so this method returns before that deal finishes.
    /// On other seats each real card is snapped onto the back card with a zero-duration tween and
    /// placed first among the seat's children, so later children draw over it; the counter is not
    /// touched on this path.
    /// </summary>
    public void ChiaBai(int indexP, List<int> danhSachBai, Action<int> chonLaBai = null)
    {
        if (indexP == 0)
            StartCoroutine(HienThiChiaBai(danhSachBai));
        else
            for (int i = 0; i < danhSachBai.Count; i++)
            {
                int j = danhSachBai[i];
                _boBaiObj[j].transform.SetParent(_players[indexP].transform);
                _boBaiObj[j].transform.SetAsFirstSibling();

                _matBaiVoHinh.transform.SetParent(_players[indexP].transform);
                _matBaiVoHinh.transform.localPosition = _backCards[indexP].transform.localPosition;

                iTween.MoveTo(_boBaiObj[j], _matBaiVoHinh.transform.position, 0);
            }
    }

    /// <summary>
    /// Assumes dsNguoiChoi is in seat order and has no more entries than there are seats. Each
    /// IdAvt must be a valid index into the avatar sprite array.
    /// </summary>
    public void SetupPlayerAvatar(List<ThongTinNguoiChoi> dsNguoiChoi)
    {
        for (int i = 0; i < dsNguoiChoi.Count; i++)
        {
            _avatars[i].GetComponent<Image>().sprite = _avatarsSprites[dsNguoiChoi[i].IdAvt];
            _nameTexts[i].text = dsNguoiChoi[i].Ten;
            _xuTexts[i].text = Util.MoneyToString(dsNguoiChoi[i].SoXu);
        }
    }

    /// <summary>
    /// Forwards a click on a seat 0 card to the caller's callback with that card's id. It throws at
    /// click time if DiChuyenLaBai was given no callback.
    /// </summary>
    private void UpDownLaBai(Action<int> chonLaBai, int labai)
    {
        chonLaBai(labai);
    }

    /// <summary>
    /// Deals round-robin: for each card slot i, every seat in turn takes one step, spaced by
    /// ThoiGianChiaBai. Only seat 0 receives the listed cards, while the other seats only see the
    /// proxy fly to their back card. The counter drops once per seat per slot, so 3 cards across 4
    /// seats lower it by 12.
    /// </summary>
    IEnumerator HienThiChiaBai(List<int> danhSachBai)
    {
        for (int i = 0; i < danhSachBai.Count; i++)
        {
            for (int indexP = 0; indexP < _players.Length; indexP++)
            {
                Vector3 translate = Vector3.zero;
                int lb = danhSachBai[i];
                if (indexP == 0)
                {
                    // Fans seat 0's cards to the right of its back card: slot i sits at x = 20 + i
                    // * size.x * HienThiBai_X, so slot 0 is at 20 and each later card adds one
                    // spacing step.
                    translate = new Vector3(20 + i * size.x * Const.HienThiBai_X, 0, 0);
                    _boBaiObj[lb].transform.SetParent(_players[indexP].transform);
                    _boBaiObj[lb].transform.localScale = Vector2.one * Const.ScaleSizeLaBai;
                    _boBaiObj[lb].transform.SetAsLastSibling();

                    _matBaiVoHinh.transform.SetParent(_players[indexP].transform);
                    _matBaiVoHinh.transform.localPosition = _backCards[indexP].transform.localPosition + translate;

                    iTween.MoveTo(_boBaiObj[lb], _matBaiVoHinh.transform.position, Const.ThoiGianPhatBai);
                    _soBaiConLai -= 1;
                    RefreshSoBaiConLai();
                }
                else
                {

                    // A single proxy serves every other seat, so each step snaps it back to the
                    // deck before its next flight.
                    _tempMatBai.transform.localPosition = _boBaiMiddle.transform.localPosition;
                    _tempMatBai.GetComponent<Image>().enabled = true;
                    _tempMatBai.transform.SetAsLastSibling();

                    iTween.MoveTo(_tempMatBai, _backCards[indexP].transform.position, Const.ThoiGianPhatBai);
                    _soBaiConLai -= 1;
                    RefreshSoBaiConLai();
                }
                Singleton<Manager.Audio>.Instance.PlaySoundDiv();
                yield return new WaitForSeconds(Const.ThoiGianChiaBai);
            }
        }
        // After the last step the proxy is hidden; DiChuyenLaBai turns it back on.
        RefreshSoBaiConLai();
        _tempMatBai.SetActive(false);
    }
    /// <summary>
    /// Reveals a seat's listed cards around its back card, dims them and hides the back card. Seat
    /// 0 fans to the right as in the deal, seat 2 fans to the left so that its last card lands on
    /// the back card, and any other seat stacks vertically.
    /// </summary>
    public void HienThiBaiConLai(int indexP, List<int> danhSachBai)
    {
        for (int i = 0; i < danhSachBai.Count; i++)
        {
            Vector3 translate = Vector3.zero;
            if (indexP == 0)
                translate = new Vector3(20 + i * size.x * Const.HienThiBai_X, 0, 0);
            else if (indexP == 2)
                translate = new Vector3((-danhSachBai.Count + i + 1) * size.x / Const.HienThiBai_X, 0, 0);
            else
                translate = new Vector3(0, -size.y * danhSachBai.Count / 3 + (danhSachBai.Count - i) * size.y / 1.5f, 0);

            int lb = danhSachBai[i];
            _boBaiObj[lb].transform.SetParent(_players[indexP].transform);
            // Every revealed card is dimmed first. For seat 0 before the end,
            // GetComponentInChildren checks the card itself first and so returns this same Image,
            // which undoes the dimming.
            _boBaiObj[lb].GetComponent<Image>().color = Const.BoiDenLaBai_Nhat;
            if (indexP == 0)
            {
                if (!_isKetThuc)
                {
                    _boBaiObj[lb].GetComponentInChildren<Image>().color = Color.white;
                }
                _boBaiObj[lb].transform.localScale = Vector2.one * Const.ScaleSizeLaBai;
                _baiDaChon.Clear();
            }
            else
            {
                // Other seats' cards keep the spawn scale of 2.
                _boBaiObj[lb].transform.localScale = Vector2.one * 2;
            }

            _boBaiObj[lb].transform.SetAsLastSibling();

            _matBaiVoHinh.transform.SetParent(_players[indexP].transform);
            _matBaiVoHinh.transform.localPosition = _backCards[indexP].transform.localPosition + translate;
            iTween.MoveTo(_boBaiObj[lb], _matBaiVoHinh.transform.position, Const.ThoiGianPhatBai);
        }
        _backCards[indexP].SetActive(false);
    }

    /// <summary>
    /// Only the border of the seat whose turn it is stays on.
    /// </summary>
    public void SetBorderDenLuot(int indexP)
    {
        foreach (GameObject b in _borderAvatars)
        {
            b.SetActive(false);
        }
        _borderAvatars[indexP].SetActive(true);
    }

    public void HienThiChoQua(int indexP)
    {
        _chats[indexP].GetComponentInChildren<Text>().text = MellaTor.NgonNgu.NgonNguFactory.Instance.BoLuot;
        _chats[indexP].SetActive(true);
    }

    /// <summary>
    /// The bubble stays up until LatUpBoBai hides every bubble; a new message only replaces its
    /// text.
    /// </summary>
    public void Chat(int indexP, string content)
    {
        _chats[indexP].GetComponentInChildren<Text>().text = content;
        _chats[indexP].SetActive(true);
    }

    /// <summary>
    /// Spawns a pointing-hand hint. With laBai -1 it points at the deck at full scale, half a card
    /// below its centre. With a card id it points at that card at half scale, a quarter card below,
    /// and makes a click on that card call anBai. Every spawned hand is kept until XoaHetBanTay
    /// runs.
    /// </summary>
    public void HienBanTay(int indexPlayer, int laBai, Action anBai = null)
    {
        GameObject thongBaoTrenBai = null;
        Vector3 scaleAnimate = Vector3.one;
        float y = -size.y / 2;

        if (laBai == -1)
        {
            thongBaoTrenBai = _boBaiMiddle;
            scaleAnimate = Vector3.one;
            y = -size.y / 2;
        }
        else
        {
            thongBaoTrenBai = _boBaiObj[laBai];
            scaleAnimate = Vector3.one / 2;
            y = -size.y / 4;
            // The previous hint's listener is removed first, so one tap runs anBai once. A null
            // anBai throws only when the card is clicked, not here.
            if (_laBaiAn != null)
                _laBaiAn.GetComponent<Button>().onClick.RemoveListener(_anBaiListener);
            _laBaiAn = thongBaoTrenBai;
            _anBaiListener = () => { anBai(); };
            _laBaiAn.GetComponent<Button>().onClick.AddListener(_anBaiListener);
        }

        GameObject prfAnimationHand = Resources.Load<GameObject>("Prefab/HandAnimate");
        GameObject objAnimationHand = Instantiate(prfAnimationHand, thongBaoTrenBai.transform);
        objAnimationHand.transform.localPosition = new Vector3(0, y);
        objAnimationHand.transform.localScale = scaleAnimate;
        _danhSachBanTay.Add(objAnimationHand);
    }

    /// <summary>
    /// Destroys every hint hand. The click handler on the last hinted card stays attached until the
    /// next card hint replaces it.
    /// </summary>
    public void XoaHetBanTay()
    {
        for (int i = 0; i < _danhSachBanTay.Count; i++)
        {
            Destroy(_danhSachBanTay[i]);
        }
        _danhSachBanTay.Clear();
    }

    /// <summary>
    /// Moves one drawn card to a seat and lowers the counter by one. On other seats the real card
    /// is placed straight onto the back card, behind its siblings, while the proxy flies there. On
    /// seat 0 the card flies into slot soLaBai - 1 of the fan and becomes clickable.
    /// </summary>
    public void DiChuyenLaBai(int indexP, int laBai, int soLaBai = 0, Action<int> chonLaBai = null)
    {
        _boBaiObj[laBai].transform.SetParent(_players[indexP].transform, true);
        if (indexP != 0)
        {
            // The proxy starts at local zero under its current parent, not at the deck.
            _tempMatBai.transform.localPosition = Vector3.zero;
            _tempMatBai.SetActive(true);
            _tempMatBai.GetComponent<Image>().enabled = true;
            _boBaiObj[laBai].transform.localPosition = _backCards[indexP].transform.localPosition;
            _boBaiObj[laBai].transform.localScale = Vector2.one * 2;
            _boBaiObj[laBai].transform.SetAsFirstSibling();
            iTween.MoveTo(_tempMatBai, _backCards[indexP].transform.position, Const.ThoiGianPhatBai);
        }
        else
        {
            _matBaiVoHinh.transform.SetParent(_players[indexP].transform, true);
            // soLaBai is the hand size after the draw, so a 4th card (soLaBai 4) goes to slot 3,
            // the same x that HienThiChiaBai uses for slot 3. A soLaBai of 0 gives slot -1, to the
            // left of the back card.
            Vector3 translate = new Vector3(20 + (soLaBai - 1) * size.x * Const.HienThiBai_X, 0, 0);
            _matBaiVoHinh.transform.localPosition = _backCards[indexP].transform.localPosition + translate;
            _boBaiObj[laBai].transform.localScale = Vector2.one * Const.ScaleSizeLaBai;
            _boBaiObj[laBai].transform.SetAsLastSibling();

            // Each call adds one more listener, and DanhBai removes all of them when the card is
            // played.
            _boBaiObj[laBai].GetComponent<Button>().onClick.AddListener(() => { UpDownLaBai(chonLaBai, laBai); });
            iTween.MoveTo(_boBaiObj[laBai], _matBaiVoHinh.transform.position, Const.ThoiGianPhatBai);
        }
        _soBaiConLai--;
        RefreshSoBaiConLai();
        Singleton<Manager.Audio>.Instance.PlaySoundClick();
    }

    /// <summary>
    /// Plays the three cards in h.ListCard, whose x, y and z are cast to card ids. Each card turns
    /// white, moves under Canvas/Cards at the played scale, starts from the seat's back card, loses
    /// its click handlers and drifts toward the deck. The card is then recorded as played by that
    /// seat, and a score bubble is shown.
    /// </summary>
    public void DanhBai(int indexP, HitCard h)
    {
        float dy = 0;
        float dx = 0;
        Debug.Log("Nguoi choi: " + indexP + " danh la bai: " + h.ListCard);
        for (int i = 0; i < 3; i++)
        {
            int lb = -1;
            switch (i)
            {
                case 0:
                    lb = (int)h.ListCard.x;
                    break;
                case 1:
                    lb = (int)h.ListCard.y;
                    break;
                case 2:
                    lb = (int)h.ListCard.z;
                    break;
            }
            _boBaiObj[lb].GetComponentInChildren<Image>().color = Color.white;
            _boBaiObj[lb].transform.SetParent(GameObject.Find("Canvas/Cards").transform, true);
            _boBaiObj[lb].transform.localScale = Vector2.one * Const.ScaleSizeLaBai_DaDanh;
            _boBaiObj[lb].transform.position = _backCards[indexP].transform.position;
            _boBaiObj[lb].GetComponent<Button>().onClick.RemoveAllListeners();
            _boBaiObj[lb].transform.SetAsLastSibling();
            Vector3 denBoBai = _boBaiMiddle.transform.position - _boBaiObj[lb].transform.position;
            // The card lands at the back card plus a fifth of the horizontal and about half of the
            // vertical distance to the deck, plus a spread. The spread is (i-1) * 0.7 * size.x /
            // pixelsPerUnit, so cards 0, 1 and 2 sit left, centred and right; dx and dy stay zero.
            Vector3 translate1 = new Vector3(denBoBai.x / 5, denBoBai.y / 2.1f, 0);
            Vector3 translate2 = new Vector3((size.x * (i - 1) * 0.7f) / spriteLaBai.pixelsPerUnit + dx, dy, 0);

            iTween.MoveTo(_boBaiObj[lb], _backCards[indexP].transform.position + translate1 + translate2,
            Const.ThoiGianPhatBai);

            _dsBaiDaDanh[indexP].Add(_boBaiObj[lb]);
        }
        _backCards[indexP].SetActive(false);
        Chat(indexP, GetNameHitcard(h));
        Singleton<Manager.Audio>.Instance.PlaySoundHitCard();
    }

    /// <summary>
    /// Maps a hand score to its bubble text. Scores 10, 11 and 12 get yellow rich-text labels and 0
    /// a grey one; any other score is shown plain, e.g. 7 becomes "7 " followed by the Score word.
    /// </summary>
    private string GetNameHitcard(HitCard h)
    {
        if (h.Score == 10)
            return "<color=#ffff00ff>10 " + MellaTor.NgonNgu.NgonNguFactory.Instance.Score  + "</color>";
        else if (h.Score == 11)
            return "<color=#ffff00ff>" + MellaTor.NgonNgu.NgonNguFactory.Instance.BaTien + "</color>";
        else if (h.Score == 12)
            return "<color=#ffff00ff>" + MellaTor.NgonNgu.NgonNguFactory.Instance.BaCao + "</color>";
        else if (h.Score == 0)
            return "<color=#D0D0D0FF>" + MellaTor.NgonNgu.NgonNguFactory.Instance.Zero + "</color>";
        return h.Score.ToString() + " " + MellaTor.NgonNgu.NgonNguFactory.Instance.Score;
    }

    /// <summary>
    /// Gives every played card the deck's sprite, taken from the first Image on the deck or its
    /// children with inactive ones included, and hides all chat bubbles. Played cards stay
    /// recorded, so KetThuc can still dim them.
    /// </summary>
    public void LatUpBoBai()
    {
        foreach (KeyValuePair<int, List<GameObject>> lb in _dsBaiDaDanh)
        {
            foreach (GameObject go in lb.Value)
            {
                go.GetComponent<Image>().sprite = _boBaiMiddle.GetComponentInChildren<Image>(true).sprite;
            }
        }

        foreach (GameObject c in _chats)
        {
            c.SetActive(false);
        }
    }

	/// <summary>
	/// Shows a floating coin-change text per seat, with index i as the seat, and plays a sound for
	/// seat 0's result. A zero change never gets a text, even after the end, because it falls
	/// through to continue. The list needs at least one entry, since entry 0 picks the sound.
	/// </summary>
	public void ThayDoiXu(List<ObscuredLong> soTienThayDoi)
    {
        GameObject preTextDec = Resources.Load<GameObject>("Texts/MoneyDecrease");
        GameObject preTextInc = Resources.Load<GameObject>("Texts/MoneyIncrease");
        for (int i = 0; i < soTienThayDoi.Count; i++)
        {
            if ((long)soTienThayDoi[i] != 0 || _isKetThuc == true)
            {
                GameObject text;
                string chuoiThem = string.Empty;
                if ((long)soTienThayDoi[i] > 0)
                {
                    text = Instantiate(preTextInc, _avatars[i].transform, false);
                    chuoiThem = "+";
                }
                else if ((long)soTienThayDoi[i] < 0)
                {
                    text = Instantiate(preTextDec, _avatars[i].transform, false);
                }
                else
                {
                    continue;
                }

                // N0 prints a grouped whole number for the current culture, and a negative value
                // carries its own minus sign, so only gains need the + prefix.
                text.GetComponent<Text>().text = chuoiThem + soTienThayDoi[i].ToString("N0");
                text.GetComponent<Text>().fontSize = 130;
                Debug.Log("x2: " + i + ":" + soTienThayDoi[i] + ":" + showedVideoPromote + ":" + VideoPromoteManager.IsRewarded);
                // A rewarded win for seat 0 shows half the amount followed by x2. For example,
                // 3000 becomes +1,500x2, with the separator set by culture; integer division drops
                // an odd remainder.
                if (i == 0 && (long)soTienThayDoi[i] > 0 && showedVideoPromote && VideoPromoteManager.IsRewarded)
                {
                    text.GetComponent<Text>().text = chuoiThem + ((long)soTienThayDoi[i]/2).ToString("N0") + "x2";
                }
                text.GetComponent<Canvas>().overrideSorting = true;
                text.GetComponent<Canvas>().sortingLayerName = "UI";
                text.GetComponent<Canvas>().sortingOrder = 1;
                // The offset toward the deck is measured from the text's spawn point on the avatar
                // but added to the seat's back-card position.
                Vector3 denBoBai = _boBaiMiddle.transform.position - text.transform.position;
                Vector3 translate1 = new Vector3(denBoBai.x / 5, denBoBai.y / 2, 0);
                iTween.MoveTo(text, _backCards[i].transform.position + translate1, Const.ThoiGianPhatBai);
                // Texts shown mid-match destroy themselves after ThoiGianChangeXu. Texts shown
                // after the end stay until XoaAllTextMoney removes them.
                if (!_isKetThuc)
                    Destroy(text, Const.ThoiGianChangeXu);
                _listTextMoney.Add(text);
                Debug.Log("So xu: " + i + ": " + soTienThayDoi[i]);
            }
        }

        // Mid-match, a zero change for seat 0 plays the clap, the same as a gain; after the end it
        // gets its own sound.
        if (!_isKetThuc)
        {
            if ((long)soTienThayDoi[0] < 0)
            {
                Singleton<Manager.Audio>.Instance.PlayAudio("Aww");
            }
            else
            {
                Singleton<Manager.Audio>.Instance.PlayAudio("Clap");
            }
        }
        else
        {
            if ((long)soTienThayDoi[0] < 0)
            {
                Singleton<Manager.Audio>.Instance.PlayAudio("Lose");

            }
            else if ((long)soTienThayDoi[0] > 0)
            {
                Singleton<Manager.Audio>.Instance.PlayAudio("Win");

            }
            else
            {
                Singleton<Manager.Audio>.Instance.PlayAudio("GoodResult");
            }
        }
    }

	/// <summary>
	/// Clears earlier rank effects, then gives every seat a win flare and a text with its rank
	/// number, and hides its back card. The keys of dsXepHang must be 0..Count-1. If seat 0 ranks 1
	/// or 2, _activeButtonTua is set.
	/// </summary>
	public void HetBaiLat(Dictionary<int, int> dsXepHang)
    {
        XoaAllTextVaParticle();
        if ((dsXepHang[0] == 1 || dsXepHang[0] == 2) && !_activeButtonTua)
        {
            _activeButtonTua = true;
        }
        for (int i = 0; i < dsXepHang.Count; i++)
        {
            GameObject particle = null;
            GameObject text = null;
            Debug.Log("Xep hang nguoi choi: " + i + ":" + dsXepHang[i]);

            particle = Instantiate(preFlareWin, _avatars[i].transform, false);
            text = Instantiate(preTextInc, _avatars[i].transform, false);
            text.GetComponent<Text>().text = dsXepHang[i].ToString();

            _backCards[i].SetActive(false);
            if (text != null)
            {
                text.GetComponent<Text>().resizeTextForBestFit = true;
                text.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Wrap;
                text.GetComponent<Canvas>().overrideSorting = true;
                text.GetComponent<Canvas>().sortingLayerName = "UI";
                text.GetComponent<Canvas>().sortingOrder = 1;
                _listTextParticle.Add(text);
            }
            if (particle != null)
            {
                particle.GetComponent<Canvas>().overrideSorting = true;
                particle.GetComponent<Canvas>().sortingLayerName = "UI";
                particle.GetComponent<Canvas>().sortingOrder = 0;
                _listTextParticle.Add(particle);
            }
        }
    }

	/// <summary>
	/// Sets _isKetThuc and clears the table UI. Then, for each ranked seat, it dims the played
	/// cards and shows a win flare and text for rank 1, or a lose flare and text for any other
	/// rank. The coin update, promo and level-up run in ShowVideoKetThuc, which this method starts
	/// and does not wait for.
	/// </summary>
	public void KetThuc(List<ObscuredLong> soTienThayDoi, Dictionary<int, int> dsXepHang)
    {
        _isKetThuc = true;
        SetupObjEnd();
        for (int i = 0; i < dsXepHang.Count; i++)
        {
            BoiDenBaiDaDanh(i);
            Debug.Log("Xep hang nguoi choi: " + i + ":" + dsXepHang[i]);
            GameObject particle;
            GameObject text;
            switch (dsXepHang[i])
            {
                case 1:
                    particle = Instantiate(preFlareWin, _avatars[i].transform, false);
                    text = Instantiate(preTextInc, _avatars[i].transform, false);
                    text.GetComponent<Text>().text = MellaTor.NgonNgu.NgonNguFactory.Instance.Thang.ToUpper();
                    break;
                default:
                    particle = Instantiate(preFlareLose, _avatars[i].transform, false);
                    text = Instantiate(preTextDec, _avatars[i].transform, false);
                    text.GetComponent<Text>().text = MellaTor.NgonNgu.NgonNguFactory.Instance.Thua.ToUpper();
                    break;
            }
            text.GetComponent<Text>().resizeTextForBestFit = true;
            text.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Wrap;
            text.GetComponent<Canvas>().overrideSorting = true;
            text.GetComponent<Canvas>().sortingLayerName = "UI";
            text.GetComponent<Canvas>().sortingOrder = 1;
            text.GetComponent<Text>().fontSize = 100;
            particle.GetComponent<Canvas>().overrideSorting = true;
            particle.GetComponent<Canvas>().sortingLayerName = "UI";
            particle.GetComponent<Canvas>().sortingOrder = 0;
            _listTextParticle.Add(particle);
            _listTextParticle.Add(text);
        }

        //Check Show Video
        StartCoroutine(ShowVideoKetThuc(soTienThayDoi));
    }
    /// <summary>
    /// After half of ThoiGianChoAI, offers a win or a lose promo based on seat 0's change, with
    /// none for zero. When one is shown, it waits until both isDone and isFillingDone are true.
    /// With no promo it runs UpdateXu, pauses 2 s and shows an interstitial; with an unrewarded
    /// promo it runs UpdateXu only; with a rewarded promo it skips UpdateXu. Level-up handling and
    /// the replay button follow in every case.
    /// </summary>
    IEnumerator ShowVideoKetThuc(List<ObscuredLong> soTienThayDoi)
    {
        yield return new WaitForSeconds(Const.ThoiGianChoAI / 2f);
        if ((long)soTienThayDoi[0] > 0)
        {
            if (VideoPromoteManager.ShowEndGamePromoteWin())
            {
                showedVideoPromote = true;
                yield return new WaitUntil(() => VideoPromoteManager.isDone == true && VideoPromoteManager.isFillingDone == true);
            }
        }
        else if ((long)soTienThayDoi[0] < 0)
        {
            if (VideoPromoteManager.ShowEndGamePromoteLose())
            {
                showedVideoPromote = true;
                yield return new WaitUntil(() => VideoPromoteManager.isDone == true && VideoPromoteManager.isFillingDone == true);
            }
        }
        yield return new WaitForSeconds(0.5f);
        Debug.Log(VideoPromoteManager.IsRewarded);
        if (!showedVideoPromote)
        {
            _context.UpdateXu();
            yield return new WaitForSeconds(2f);
            Singleton<AdMobManager>.Instance.ShowInterstitial();
        }
        else if (!VideoPromoteManager.IsRewarded)
        {
            _context.UpdateXu();
        }
        // One callback starts a new match through _context and the other spawns the level-up
        // particle; LevelManager decides when each one runs.
        LevelManager.XuLyLevelUp(delegate
        {
            _context.TaoBanChoiMoi();
        }, delegate
        {
            Instantiate(Resources.Load("Particles/Levelup"));
        },
        null);

        _buttonChoiLai.SetActive(true);
    }

    /// <summary>
    /// A non-null sprite means an emotion is already on screen, so a new one is dropped, not
    /// queued, until the 5 s coroutine clears it.
    /// </summary>
    public void ShowEmotion(int index, Sprite myEmotionSprite)
    {
        if (_emotionImages[index].sprite == null)
        {
            StartCoroutine(ShowEmotionCoroutine(index, myEmotionSprite));
        }
    }
    IEnumerator ShowEmotionCoroutine(int index, Sprite myEmotionSprite)
    {
        _emotionImages[index].transform.SetAsLastSibling();
        _emotionImages[index].sprite = myEmotionSprite;
        _emotionImages[index].gameObject.SetActive(true);
        yield return new WaitForSeconds(5);
        _emotionImages[index].sprite = null;
        _emotionImages[index].gameObject.SetActive(false);
    }

    public void PlayVoice(int index, AudioClip[] audio)
    {
        StartCoroutine(PlayVoiceCoroutine(index, audio));
    }

    /// <summary>
    /// Does nothing when the giong_noi switch is off. Otherwise it waits for the voice source to go
    /// quiet, then plays each clip in turn and waits out its length so the clips never overlap. A
    /// null array returns only after that wait.
    /// </summary>
    IEnumerator PlayVoiceCoroutine(int index, AudioClip[] audio)
    {
        if (!Switcher.Get("giong_noi"))
        {
            yield break;
        }
        yield return new WaitUntil(() => !_voiceSources.isPlaying);

        if (audio == null)
        {
            yield break;
        }

        foreach (AudioClip au in audio)
        {
            _voiceSources.PlayOneShot(au);

            yield return new WaitForSeconds(au.length);
        }
    }

    public void OpenThemXu()
    {
        _popupThemXU.SetActive(true);
    }

    /// <summary>
    /// Turning auto on swaps the flip button for _buttonTua and turning it off swaps back; the
    /// toggle is also set to b.
    /// </summary>
    public void BatTatAutoFlip(bool b)
    {
        if (b)
        {
            _buttonFlip.SetActive(false);
            _buttonTua.SetActive(true);
        }
        else
        {
            _buttonFlip.SetActive(true);
            _buttonTua.SetActive(false);
        }
        _toggleAutoFlip.GetComponent<Toggle>().isOn = b;
    }

    /// <summary>
    /// The deck is hidden at zero or below. In this class only SetupObjBegin shows it again.
    /// </summary>
    private void RefreshSoBaiConLai()
    {
        _numberCardLeft.text = _soBaiConLai.ToString();
        if (_soBaiConLai <= 0)
        {
            _boBaiMiddle.SetActive(false);
        }
    }

    /// <summary>
    /// Uses the same tint that HienThiBaiConLai applies to revealed hands.
    /// </summary>
    private void BoiDenBaiDaDanh(int indexP)
    {
        foreach (GameObject laBai in _dsBaiDaDanh[indexP])
        {
            laBai.GetComponent<Image>().color = Const.BoiDenLaBai_Nhat;
        }
    }

    private void SetupObjBegin()
    {
        _boBaiMiddle.SetActive(true);
        _tempMatBai.SetActive(true);
        _popupThemXU.SetActive(false);
    }

    /// <summary>
    /// Prepares the end screen: hides the deck, the proxy, the flip button and the toggle, empties
    /// the selection, destroys earlier rank effects and turns off every turn border.
    /// </summary>
    private void SetupObjEnd()
    {
        _boBaiMiddle.SetActive(false);
        _tempMatBai.SetActive(false);
        _buttonFlip.SetActive(false);
        _toggleAutoFlip.SetActive(false);
        _baiDaChon.Clear();
        XoaAllTextVaParticle();
        foreach (GameObject b in _borderAvatars)
        {
            b.SetActive(false);
        }
    }

    /// <summary>
    /// Unity treats destroyed objects as equal to null, so entries that are already gone are
    /// skipped; the list is then emptied.
    /// </summary>
    private void XoaAllTextVaParticle()
    {
        for (int i = 0; i < _listTextParticle.Count; i++)
        {
            if (_listTextParticle[i] != null)
                Destroy(_listTextParticle[i]);
        }
        _listTextParticle.Clear();
    }

    /// <summary>
    /// Removes only the entries that carry a Text, leaving flares in the list. i steps back after
    /// each removal so that the element sliding into slot i is still checked. For example, with
    /// [text, flare], the text is removed at slot 0, i returns to 0 and the flare is kept.
    /// </summary>
    private void XoaAllText()
    {
        for (int i = 0; i < _listTextParticle.Count; i++)
        {
            if (_listTextParticle[i] != null && _listTextParticle[i].GetComponent<Text>() != null)
            {
                GameObject text = _listTextParticle[i];
                _listTextParticle.Remove(text);
                Destroy(text);
                i--;
            }
        }
    }

    /// <summary>
    /// Destroys every tracked coin text, including mid-match ones already queued for a timed
    /// destroy.
    /// </summary>
    private void XoaAllTextMoney()
    {
        for (int i = 0; i < _listTextMoney.Count; i++)
        {
            if (_listTextMoney[i] != null)
            {
                Destroy(_listTextMoney[i]);
            }
        }
        _listTextMoney.Clear();
    }
}
