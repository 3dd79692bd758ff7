/*
 * Runs one round of a three-card game for the seats given in _thongSoVanBai, indexed 0 to
 * SoNguoiChoi-1. DanhBai drives the order: it charges the entry stake, then BatDauVanBai runs Init
 * and ChiaBai to deal three cards to each seat, then each seat acts once through NguoiChoiDanhBai,
 * and finally TinhXepHang ranks the hands and KetThucVanBai applies the coin changes computed by
 * the TinhXu object. The hand, rank and HitCard dictionaries are keyed by seat index and shared by
 * these steps. Init passes the hand and rank dictionaries to the TinhXu object it builds, and
 * subclasses override the virtual steps.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;
using UnityEngine;

namespace MellaTor
{
    public class Enviroment
    {
        #region Const Value

        public static bool ThanhDebug = Const.ThanhDebug;
        
        #endregion
        
        #region Member declare

        protected EnviromentType _enviromentType = EnviromentType.Play;
        protected List<ThongTinNguoiChoi> _thongTinNguoiChoi = new List<ThongTinNguoiChoi>();
        
        protected VanBaiState _trangThaiVanBai;
        protected ThongSoVanBai _thongSoVanBai;

        /// <summary>
        /// Each seat's dealt cards. The field is readonly, so Init replaces the list for each seat
        /// in place rather than swapping the dictionary.
        /// </summary>
        protected readonly Dictionary<int, List<int>> _danhSachBaiHienTai =
            new Dictionary<int, List<int>>();

        protected int _turnCount;

        protected float _timeWaitToHit;

        protected float delayAI;
        
        protected TinhXu _tinhXu;

        protected int _roundIndex;

        /// <summary>
        /// Each seat's rank after TinhXepHang. The value -1 marks an unranked seat, and seats whose
        /// hands compare equal share a rank.
        /// </summary>
        protected Dictionary<int, int> _danhSachXepHang = new Dictionary<int, int>();
        protected ObscuredInt _nguoiChoiDauTien = -1;
        protected int currentTurn;
        protected Dictionary<int,HitCard> _danhSachHitCard = new Dictionary<int, HitCard>();

        protected int _thuTuXepHang = 1;

        protected List<ObscuredLong> soXuThayDoi = new List<ObscuredLong>();

        #endregion
        
        #region Common

        protected Enviroment()
        {
            _thongSoVanBai = new ThongSoVanBai();
        }

        /// <summary>
        /// Stores the caller's player list itself, not a copy, so coin changes made through ThemXu
        /// land on the caller's entries.
        /// </summary>
        protected Enviroment(ThongSoVanBai thongSo, List<ThongTinNguoiChoi> nc, List<string> aitype)
        {
            _thongSoVanBai = thongSo;
            _thongTinNguoiChoi = nc;
        }

        #endregion

        #region BatDauVanBai

        protected void BatDauVanBai()
        {
            _trangThaiVanBai = VanBaiState.BatDau;

            Init();

            ChiaBai();
        }

        /// <summary>
        /// Must run before ChiaBai, which adds cards to the lists created here. It also resets the
        /// rank of each seat to -1, which TinhXepHang relies on.
        /// </summary>
        protected void Init()
        {
            for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                _danhSachBaiHienTai[i] = new List<int>();
                _danhSachXepHang[i] = -1;
            }

            _thuTuXepHang = 1;
            _turnCount = 0;

            _tinhXu = new TinhXu(_thongSoVanBai, _thongTinNguoiChoi, _danhSachXepHang, _danhSachBaiHienTai);
        }

        protected virtual void ChiaBai()
        {
            var deck = XaoBai();
            // Deals round-robin. With 4 players, 12 cards are dealt and card i goes to seat i % 4,
            // so seat 1 receives deck[1], deck[5] and deck[9].
            var cardDistributed = _thongSoVanBai.SoNguoiChoi * 3;

            for (int i = 0; i < cardDistributed; i++)
            {
                _danhSachBaiHienTai[i % _thongSoVanBai.SoNguoiChoi].Add(deck[i]);

                if(Const.ThanhDebug)
                    Debug.Log("Chia con: " + deck[i] + " cho nguoi choi: " + i % _thongSoVanBai.SoNguoiChoi);
            }

            // Sorting ascending puts each seat's three cards into the Vector3 from low to high.
            // The deal always gives every seat exactly three cards, so indexes 0 to 2 exist.
            for (int i = _thongSoVanBai.SoNguoiChoi - 1; i >= 0; i--)
            {
                _danhSachBaiHienTai[i].Sort();
                var cards = _danhSachBaiHienTai[i];
                _danhSachHitCard[i] = new HitCard(i, new Vector3(cards[0], cards[1], cards[2]));
            }
        }

        protected List<int> XaoBai()
        {
            int maxCard = 52;

            // A stored "luatChoi" of BaCao selects the short 36-card deck, with card values 0..35
            // instead of 0..51.
            if (ObscuredPrefs.GetInt("luatChoi") == (int)LuatChoi.BaCao)
            {
                maxCard = 36;
            }

            var result = new List<int>();
            for (int i = 0; i < maxCard; i++)
            {
                result.Add(i);
            }

            // Each position is swapped with an index of the unshuffled tail, so every order is
            // equally likely; Random.Range with int bounds excludes maxCard, so k stays a valid
            // index.
            for (int i = 0; i < maxCard; i++)
            {
                int k = Random.Range(i, maxCard);
                int t = result[i];
                result[i] = result[k];
                result[k] = t;
            }
          
            return result;
        }

        #endregion

        #region DanhBai

        /// <summary>
        /// Although written as a coroutine, it contains no yield before the loop ends, so the whole
        /// round finishes within the first MoveNext.
        /// </summary>
        public virtual IEnumerator DanhBai()
        {
            TruTienCuocDauGame();
            
            BatDauVanBai();

            // Init, called by BatDauVanBai, resets _turnCount, so each call plays a full round.
            currentTurn = 0;

            while (true)
            {
                NguoiChoiDanhBai(_danhSachHitCard[currentTurn]);
                if(ThanhDebug)
                    Debug.Log(_turnCount + ". Den luot nguoi choi: " + currentTurn);
                _turnCount++;
                // Advances the seat and wraps at SoNguoiChoi. With 3 players, seats 0, 1 and 2
                // act, and the loop ends when _turnCount reaches 3.
                currentTurn = ++currentTurn % _thongSoVanBai.SoNguoiChoi;

                if (_turnCount >= _thongSoVanBai.SoNguoiChoi)
                {
                    TinhXepHang();
                    KetThucVanBai();
                    break;
                }
            }

            yield break;
        }

        protected virtual void NguoiChoiDanhBai(HitCard hitCard)
        {
            //Virtual
        }

        #endregion

        #region Getter

        public ThongSoVanBai GetThongSoVanBai
        {
            get { return _thongSoVanBai; }
        }

        public List<ThongTinNguoiChoi> GetThongTinNguoiChoi
        {
            get { return _thongTinNguoiChoi; }
        }

        #endregion

        #region FinishRound

        protected virtual void KetThucVanBai()
        {
            if(ThanhDebug)
                Debug.Log("Ket thuc game!");

            TinhXu();
        }

        /// <summary>
        /// Applies the list returned by TinhXuFinish to each player by seat index, so that list
        /// needs at least SoNguoiChoi entries.
        /// </summary>
        protected virtual void TinhXu()
        {
            soXuThayDoi = _tinhXu.TinhXuFinish();

            for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                _thongTinNguoiChoi[i].ThemXu(soXuThayDoi[i]);
            }
        }

        /// <summary>
        /// Score-mode games (KieuChoi.Diem) and games with one player or fewer pay no stake.
        /// Otherwise soXuThayDoi is rebuilt so that each seat holds minus SoTienCuoc, and that
        /// amount is added to the player.
        /// </summary>
        protected virtual void TruTienCuocDauGame()
        {
            if(_thongSoVanBai.KieuChoi == KieuChoi.Diem || _thongSoVanBai.SoNguoiChoi <= 1)
                return;
            
            soXuThayDoi.Clear();
            
            for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
            {
                soXuThayDoi.Add(-(long)_thongSoVanBai.SoTienCuoc);
                _thongTinNguoiChoi[i].ThemXu(soXuThayDoi[i]);
                
                if(Const.ThanhDebug)
                    Debug.Log("So xu thay doi: " + soXuThayDoi[i]);
            }
        }

        /// <summary>
        /// Each pass takes the first unranked seat and scans all unranked seats for a hand that
        /// SoSanh rates bigger (it returns 1). The pass gives the current rank to the biggest hand
        /// and to every hand comparing equal (0), then restarts. Example: A beats B, and B ties C,
        /// so the first pass gives A rank 1 and the second gives B and C rank 2.
        /// </summary>
        protected virtual void TinhXepHang()
        {
            int xepHang = 1;
            bool next = true;
            int pass = 0;
            while (next)
            {
                next = false;
                for (int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++)
                {
                    if (_danhSachXepHang[i] == -1)
                    {
                        HitCard biggest = _danhSachHitCard[i];
                        for (int j = 0; j < _thongSoVanBai.SoNguoiChoi; j++)
                        {
                            int ss = GameRules.SoSanh(_danhSachHitCard[j], biggest);

                            if (i != j && _danhSachXepHang[j] == -1 && ss == 1)
                            {
                                biggest = _danhSachHitCard[j];
                            }
                        }

                        Debug.Log("[BXH] " + xepHang + ". " + biggest.PlayerIndex + " - score: " + biggest.Score);
                        // <-- CHECK NGUOICHOIDAUTIEN -->
                        if (xepHang == 1)
                        {
                            // The seat that places first is written to prefs as NguoiChoiDauTien,
                            // and Save writes it out at once.
                            ObscuredPrefs.SetInt("NguoiChoiDauTien", biggest.PlayerIndex);
                            ObscuredPrefs.Save();
                        }
                        // <-- CHECK NGUOICHOIDAUTIEN -->

                        _danhSachXepHang[biggest.PlayerIndex] = xepHang;
                        for (int j = 0; j < _thongSoVanBai.SoNguoiChoi; j++)
                        {
                            if (biggest.PlayerIndex != j && GameRules.SoSanh(_danhSachHitCard[j], biggest) == 0)
                            {
                                _danhSachXepHang[j] = xepHang;
                            }
                        }

                        xepHang++;
                        next = true;
                        break;
                    }
                }
                pass++;
                // Each productive pass ranks at least one seat, so the loop stops after at most
                // SoNguoiChoi+1 passes.
                if(pass > _thongSoVanBai.SoNguoiChoi)
                    break;
            }
        }


        /// <summary>
        /// Only logs each seat whose coin count is zero or below. Nothing is removed from the
        /// lists.
        /// </summary>
        protected virtual void DuoiNguoiChoi()
        {
            for(int i = 0; i < _thongSoVanBai.SoNguoiChoi; i++){
                if(_thongTinNguoiChoi[i].SoXu <= 0){
                    Debug.Log("Nguoi choi " + i + " het tien, out game !!");
                }
            }
        }

        #endregion
    }
}
