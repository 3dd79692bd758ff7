/*
 * Holds the reward tables and returns rewards from them. Dealer and video rewards pick a table
 * entry by the level computed from the stored "playerXu" balance, clamped to the table's last
 * index. Card rewards map a purchase value to a reward. Store product ids are first translated to
 * a value through a second dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;
using System;

namespace Config
{
    class Parameters
    {
        /// <summary>
        /// Indexed by player level, one entry per level.
        /// </summary>
        private ObscuredLong[] dealerSalary;
        private ObscuredLong _giftXu;
        private ObscuredLong firstSalary;
        private ObscuredLong[] _Video_Salary;
        /// <summary>
        /// Keyed by card value, with the reward as the value. GetCardSalary(ObscuredLong) falls
        /// back to ten times the value for keys not listed here.
        /// </summary>
        Dictionary<ObscuredLong, ObscuredLong> cardSalary;
        Dictionary<string, ObscuredLong> _idIAP2Value;
        public Parameters()
        {
            dealerSalary = new ObscuredLong[] {
                100,200,500,1000,2000,5000,10000,20000,
                50000,100000,200000
            };
            _giftXu = 200L;
            firstSalary = 600L;
            _Video_Salary = new ObscuredLong[] { 200L, 400L, 1000L, 2000L, 4000L, 10000L, 20000L, 40000L ,100000L, 200000L, 400000L };

            cardSalary = new Dictionary<ObscuredLong, ObscuredLong>();
            cardSalary.Add(10000L, 10000L);
            cardSalary.Add(20000L, 30000L);
            cardSalary.Add(50000L, 150000L);
            cardSalary.Add(100000L, 500000L);
            cardSalary.Add(200000L, 2000000L);
            cardSalary.Add(500000L, 10000000L);

            _idIAP2Value = new Dictionary<string, ObscuredLong>();
            _idIAP2Value.Add("10k", 10000L);
            _idIAP2Value.Add("20k", 20000L);
            _idIAP2Value.Add("50k", 50000L);
            _idIAP2Value.Add("100k", 100000L);
            _idIAP2Value.Add("200k", 200000L);
            _idIAP2Value.Add("500k", 500000L);
        }

        public ObscuredLong DealerSalary { get { return GetSalaryDealer(); } }
        public ObscuredLong FirstSalary { get { return firstSalary; } }
        public ObscuredLong VideoSalary { get { return GetSalaryVideo(); } }
        public ObscuredLong ThuongTetSalary
        {
            get {
                // Random between twice and four times the video reward.
                return (long)UnityEngine.Random.Range((long)GetSalaryVideo() * 2L, (long)GetSalaryVideo() * 4L);
            }
        }


        /// <summary>
        /// This is a two-step lookup from product id to value to reward. An id that is missing from
        /// _idIAP2Value makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public ObscuredLong GetCardSalary(string id)
        {
            return cardSalary[_idIAP2Value[id]];
        }

        public ObscuredLong GetCardSalary(ObscuredLong cardValue)
        {
            if (cardSalary.ContainsKey(cardValue))
            {
                return cardSalary[cardValue];
            }
            // Example: a value of 30000 is not in the table, so the reward is 300000.
            return (long)cardValue*10L;
        }

        private ObscuredLong GetSalaryVideo()
        {
            int level = LevelManager.MoneyToLevel(ObscuredPrefs.GetLong("playerXu"));
            // The clamp keeps a level past the end of the table on the last entry rather than
            // throwing.
            if (level >= _Video_Salary.Length)
            {
                level = _Video_Salary.Length-1;
            }
            return _Video_Salary[level];
        }

        

        private ObscuredLong GetSalaryDealer()
        {
            int level = LevelManager.MoneyToLevel(ObscuredPrefs.GetLong("playerXu"));
            if (level >= dealerSalary.Length)
            {
                level = dealerSalary.Length-1;
            }
            return dealerSalary[level];
        }
    }
}
